/*
 * A pickup that drifts around until a player touches it, or until 3 seconds pass in single-player
 * modes. Shoot then either explodes a BOOM item or sends an ENERGY item flying to that player's
 * special slot, where it waits as specialweapon. Touching the waiting item fires the role's
 * special bullet through LoadCurrentSpecial. An EnergyPig in the scene walks toward the energy on
 * Start, can hold one energy, and is sent back when the matching player claims it.
 */
using UnityEngine;
using System.Collections;

public class Energy : MonoBehaviour {
	public GameControl gamecontrol;
	public FlyItemType type;
	private Vector2 targetPos;
	public FlyItem info;

	public float speedX;
	public float speedy;

	public GameObject effect;

	private JoyControl controller;

	public bool fly;

	private float timeCouting;

	public bool specialweapon;

	private GameObject specialB;

	private EnergyPig energpig;

	private bool shootalready;


	void Start () {
		gamecontrol = GameObject.FindWithTag("GameControl").GetComponent<GameControl>();

		info = Global.foodielocation.getflyitem(1);

		// Both components start between 0 and 0.6, so the item first drifts up and right;
		// BounceWall flips the signs at the edges.
		speedX = Random.Range(0,0.6f);
		speedy = Random.Range(0,0.6f);

		if(GameObject.FindWithTag("EnergyPig"))
			energpig = GameObject.FindWithTag("EnergyPig").GetComponent<EnergyPig>();

		if(energpig)
			energpig.MoveToEnergy();
			
	}

	/// <summary>
	/// Spawns the role's special bullet at this item, facing away from the player who used it. It
	/// also attaches a burst effect to that player and restarts GameControl's ShowTime.
	/// </summary>
	void LoadCurrentSpecial(GameObject taget)
	{
		Role r = Global.foodielocation.getRoleInfo(controller == JoyControl.P1?GameManager.nowRoleIDP1:GameManager.nowRoleIDP2);

		specialB = Resources.Load("Prefabs/Bullet/" + r.bulletspecial) as GameObject;
		
		GameObject weapon = (GameObject)Instantiate(specialB,transform.position,specialB.transform.rotation);

		WeaponInit w = weapon.GetComponent<WeaponInit>();
		w.controller = controller;
		w.takeSpecial();
		// P2's bullet is turned around, except in AI fights with pvpChangeStance, where P1's is
		// turned instead.
		if(GameManager.gamemode == GameMode.AIFLGHT)
		{
			if(GameManager.pvpChangeStance)
			{
				if(controller == JoyControl.P1)
				{
					w.ChangeDirecition();
				}
			}else
			{
				if(controller == JoyControl.P2)
				{
					w.ChangeDirecition();
				}
			}
		}else
		{
			if(controller == JoyControl.P2)
			{
				w.ChangeDirecition();
			}
		}
		
		w.controller = controller;

		w.att = 10000;

		AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood),transform.position);

		// Destroy takes effect at the end of the frame, so the rest of this method still runs.
		Destroy(this.gameObject);

		GameObject effect = EffectManager.initPref(EffectEnum.E_Burst,taget.transform.position);
		
		effect.transform.parent = taget.transform;
		taget.GetComponent<Shoot>().burstEffect = effect;

		ParticleSystem particle = effect.GetComponent<ParticleSystem>();
		particle.Play();

		if(gamecontrol)
		{
			gamecontrol.StopAllCoroutines();

			gamecontrol.StartCoroutine(gamecontrol.ShowTime());
		}
	}

	void Update () {
		if(fly)
		{
			// Lerp by 5 * deltaTime closes a fixed share of the remaining gap each frame, so the
			// item slows as it nears the slot; the 0.2 threshold ends the flight.
			transform.position = Vector2.Lerp(transform.position,targetPos,5 * Time.deltaTime);
			if(Vector2.Distance(transform.position,targetPos) < 0.2f)
			{
				fly = false;

				specialweapon = true;

				transform.rotation = Quaternion.Euler(0,0,25);

				// The Lead3 guide is shown only once, and PlayerPrefs records that it was shown.
				if(PlayerPrefs.GetInt("Lead3",0) == 0 && GameObject.FindWithTag("UIControl"))
				{
					GameObject.FindWithTag("UIControl").GetComponent<UIControl>().LeadFoolish(3);
					PlayerPrefs.SetInt("Lead3",1);
				}
			}
		}else if(!specialweapon)
		{
			transform.position += new Vector3(speedX,speedy) * Time.deltaTime * 7;

			timeCouting += Time.deltaTime;

			// After 3 seconds Shoot is called again every frame, but shootalready lets only the
			// first call take effect.
			if(timeCouting >= 3)
			{
				if(GameManager.gamemode != GameMode.INFINITE2P && GameManager.gamemode != GameMode.AIFLGHT && GameManager.gamemode != GameMode.LOCALFLGHT)

				Shoot(JoyControl.P1);
			}
		}
	}

	public void Shoot(JoyControl control)
	{
		// Prevents a second claim, e.g. a player's touch after the automatic 3-second shot.
		if(shootalready)
			return;

		shootalready = true;

		controller = control;

		switch(controller)
		{
		case JoyControl.P1:
			targetPos = GameObject.FindWithTag("SpecialPosP1").transform.position;
			break;
		case JoyControl.P2:
			targetPos = GameObject.FindWithTag("SpecialPosP2").transform.position;
			break;
		}

		switch(type)
		{
		case FlyItemType.ENERGY:
			EffectManager.initPref(EffectEnum.E_Pickitem,GameManager.WorldToUI(transform.position));
			if(effect)
				effect.SetActive(true);

			fly = true;

			break;
		case FlyItemType.BOOM:
			
			GameManager.Boom(transform.position,3.4f,20,control);

			Destroy(this.gameObject);
			break;
		}

		if(energpig)
		{

			bool catchit = false;
					
			// The pig collects for P1, except in AI fights with pvpChangeStance, where it collects
			// for P2.
			if(GameManager.gamemode != GameMode.AIFLGHT)
			{
				if(controller == JoyControl.P1)
				{
					catchit = true;
				}
			}else
			{
				if(GameManager.pvpChangeStance)
				{
					if(controller == JoyControl.P2)
					{
						catchit = true;
					}
				}else
				{
					if(controller == JoyControl.P1)
					{
						catchit = true;
					}
				}
			}

			
			if(catchit)
			{
				print(energpig.energy);

				// If the pig already holds an energy this one is removed; otherwise it becomes the
				// held one.
				if(energpig.energy != null)
				{
					Destroy(this.gameObject);
				}else
				{
					energpig.energy = this;
				}
			}
		}

	}


	IEnumerator waitFly(float time)
	{
		yield return new WaitForSeconds(time);
		fly = true;
	}

	public void OnTriggerEnter2D (Collider2D c) {
		if(specialweapon)
		{
			switch(c.tag)
			{
			case "Player":

				controller = JoyControl.P1;
				LoadCurrentSpecial(c.gameObject);
				// Only the side the pig collects for sends it back.
				if(!GameManager.pvpChangeStance)
				{
					if(energpig)
					{
						energpig.GetBack();
					}
				}
					
				break;
			case "Player2P":

				controller = JoyControl.P2;
				LoadCurrentSpecial(c.gameObject);
				if(GameManager.pvpChangeStance)
				{
					if(energpig)
					{
						energpig.GetBack();
					}
				}

				break;
			case "Energy":

				Energy e = c.GetComponent<Energy>();

				// A waiting special weapon is removed when it touches another energy that is
				// waiting or still flying.
				if(e.specialweapon || e.fly)
				{
					Destroy(this.gameObject);
				}
				break;
			}
		}else
		{
			switch(c.tag)
			{
			case "Player":

				Shoot(JoyControl.P1);

				break;
			case "Player2P":

				Shoot(JoyControl.P2);

				break;
			}
		}
	}
}
