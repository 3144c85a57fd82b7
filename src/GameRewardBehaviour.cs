using UnityEngine;

/// <summary>
/// A reward target in a level (tag "Reward"). The first bullet that hits it pays the points of
/// its GameReward row (by id) to that player, with the row's sound, as Energy.Shoot picks up an item.
/// </summary>
public class GameReward : MonoBehaviour {
	public int id;
	public GameControl gamecontrol;
	private bool shootalready;

	void Start () {
		gamecontrol = GameObject.FindWithTag("GameControl").GetComponent<GameControl>();
	}

	public void Shoot(JoyControl by)
	{
		if(shootalready)
			return;
		shootalready = true;
		gameReward info = new gameReward();
		foreach(gameReward r in Global.foodielocation.gamerewards)
		{
			if(r.id == id)
				info = r;
		}
		AudioSource.PlayClipAtPoint(SoundsManager.getByName(info.sound), transform.position);
		EffectManager.initPref(EffectEnum.E_Pickitem, GameManager.WorldToUI(transform.position));
		gamecontrol.InitPoint(GameManager.WorldToUI(transform.position), GameManager.WorldToUI(transform.position), Color.white, info.point, false, by);
		Destroy(this.gameObject);
	}
}
