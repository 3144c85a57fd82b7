using UnityEngine;

/// <summary>
/// Air ship boss: drifts at (speedX, speedy), turned back by the BounceWall walls (tag "AirShip"),
/// until hp reaches zero; then it sinks and is destroyed, as the fish boss does.
/// </summary>
public class AirShipBoss : MonsterFather {
	public float speedX;
	public float speedy;

	void Start () {
		LoadAttribute(1);
		speedX = Random.Range(0f, 0.6f);
		speedy = Random.Range(0f, 0.6f);
	}

	void Update () {
		GameManager.bossState = state;
		if(monsterHp)
		{
			monsterHp.SetSliderValue((float)hp / (float)maxHp);
		}
		switch(path)
		{
		case MovePath.FALL:
			if(transform.position.y < -3f)
			{
				GameManager.bossdeadeffectover = true;
				path = MovePath.STOP;
			}
			break;
		case MovePath.STOP:
			EffectManager.initPref(EffectEnum.E_Firehit, transform.position);
			Destroy(gameObject);
			break;
		default:
			if(hp <= 0)
			{
				if(monsterHp)
				{
					Destroy(monsterHp.gameObject);
				}
				state = RoleState.DEAD;
				path = MovePath.FALL;
				rigidbody2D.gravityScale = 0.05f;
				break;
			}
			transform.position += new Vector3(speedX, speedy) * Time.deltaTime * info.speed;
			break;
		}
	}
}
