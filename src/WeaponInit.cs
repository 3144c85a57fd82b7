/*
 * Drives one projectile or weapon pickup whose behaviour is chosen by the WeaponType in wt. Awake
 * and Start set up type-specific state, such as hiding burst children or taking a homing target.
 * Update then either moves a fired projectile (canShoot true) or, for an unfired pickup, keeps it
 * at the holder's shootPos or waits for a touch that calls takeSpecial. On trigger contact,
 * OnTriggerEnter2D finds the struck MonsterFather, rolls a critical hit and sends damage through
 * the target's own methods; each weapon group decides whether the hit consumes the projectile.
 * Some types spawn further WeaponInit objects (burst children, thunder, water storms, trace
 * bullets) and copy controller, att and attID into them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class WeaponInit : MonoBehaviour {
	/// <summary>
	/// Looked up by tag in Start; destroySelf calls StopCombo on it.
	/// </summary>
	private GameControl gamecontrol;
	/// <summary>
	/// Hit identifier passed to the damage calls; STAR gives its current value to each thunder it
	/// spawns and then increments its own, so successive thunders get successive ids.
	/// </summary>
	public int attID;
	public WeaponType wt;
	public Vector3 direction=Vector3.left;
	/// <summary>
	/// 旋转向量
	/// </summary>
	public Vector3  rotateVec=Vector3.zero;
	/// <summary>
	/// Per-frame boomerang speed, recomputed from timeCounting on each leg of the flight; other
	/// types do not use it.
	/// </summary>
	private float nowspeed;
	public float speed=4;
	/// <summary>
	/// 暴击几率
	/// </summary>
	public float crital;
	/// <summary>
	/// Base damage; a critical roll in OnTriggerEnter2D scales it by 1.5 into att1, while balloon
	/// hits and black-hole vortices use this unscaled value.
	/// </summary>
	public int att;
	/// <summary>
	/// 是否允许发射
	/// </summary>
	public bool canShoot;
	/// <summary>
	/// 是否使用重力
	/// </summary>
	public bool useGravity;
	/// <summary>
	/// 回旋剑的方向
	/// </summary>
	public MoveDirection dir=MoveDirection.LEFT;
	/// <summary>
	/// True while a player's Shoot holds this object in its bulletSpecial slot; Update then pins it
	/// to shootPos instead of moving it.
	/// </summary>
	public bool beTaken;
	/// <summary>
	/// 发射点
	/// </summary>
	public Transform shootPos;

	private float fNeed;
	/// <summary>
	/// 当前计数器
	/// </summary>
	public float timeCounting;
	/// <summary>
	/// 散弹玩枪子弹
	/// </summary>
	public WeaponInit[] smallweapons;
	/// <summary>
	/// joystick控制者
	/// </summary>
	public JoyControl controller=JoyControl.P1;
	/// <summary>
	/// 是否改变方向
	/// </summary>
	private bool changeDir2p;

	/// <summary>
	/// 追踪导弹的目标
	/// </summary>
	private MonsterFather mf;
	/// <summary>
	/// 是否命中怪物
	/// </summary>
	private bool hitMonster=false;
	/// <summary>
	/// 是否命中气球
	/// </summary>
	private bool hitBalloon=false;
	/// <summary>
	/// 指向单位
	/// </summary>
	public AppointTarget appointtarget=AppointTarget.ALL;
	/// <summary>
	/// 着火特效
	/// </summary>
	public GameObject fireEffect;
	/// <summary>
	/// 子弹穿透
	/// </summary>
	public bool passAtt=false;
	/// <summary>
	/// 已经换方向
	/// </summary>
	public bool haveChangeDir;
	/// <summary>
	/// 抖动后恢复初始值
	/// </summary>
	public int shakeNum=1;

	/// <summary>
	/// THREEBOW children stay inactive until the first fired Update frame releases them; a
	/// BOOMERANG's sprite stays hidden until Update shows it once canShoot is true.
	/// </summary>
	void Awake(){
		switch(wt){
		case WeaponType.THREEBOW:
			//隐藏散弹
			for(var t=0;t<smallweapons.Length;t++){
				smallweapons[t].gameObject.SetActive(false);
			}
			break;
		case WeaponType.BOOMERANG:
			GetComponent<SpriteRenderer>().enabled = false;
			break;
		}

	}
	/// <summary>
	/// Mirrors the projectile so it travels the other way; changeDir2p is toggled, and Update uses
	/// it to choose the mirrored boomerang paths.
	/// </summary>
	public void ChangeDirecition(){
		transform.localScale=new Vector3(transform.localScale.x*-1,transform.localScale.y,transform.localScale.z);
		direction=new Vector3(direction.x*-1,direction.y);
		changeDir2p=!changeDir2p;
		switch(wt){
		case WeaponType.THREEBOW:
		case WeaponType.SUPERBULLET01:
			// Burst children are flipped too, which only matters while they are still attached;
			// Start or the first fired Update detaches them and destroys this object.
			for(var t=0;t<smallweapons.Length;t++){
				smallweapons[t].direction=new Vector3(smallweapons[t].direction.x*-1,smallweapons[t].direction.y);
			}
			break;
		case WeaponType.BOOMERANG:
		case WeaponType.BOOMERANGRETURN:
			// In mirrored mode RIGHT is the outbound leg, toward x = 12, so this starts a mirrored
			// boomerang on its way out.
			dir=MoveDirection.RIGHT;
		
			break;
		case WeaponType.WATER:
			// WATER gets a fixed 90 degree yaw on top of the scale flip.
			transform.rotation=Quaternion.Euler(0,90,0);
			break;
		}
	}
	// Use this for initialization
	void Start () {
		// The GameControl lookup runs for every object, but type setup runs only for objects that
		// are already fired when Start runs; pickups skip it.
		gamecontrol=GameObject.FindWithTag("GameControl").GetComponent<GameControl>();
		if(canShoot){
		  switch(wt){
		   case WeaponType.NOMRAL:
				//大闹天宫金箍棒
				if(GameManager.Sceneindex==2){
					// In scene index 2 a normal projectile moves at half speed (4 becomes 2) and
					// carries a bubble effect placed 0.4 units to its left.
					speed=speed/2;
					GameObject qipaoef=EffectManager.initPref(EffectEnum.E_QipaoBall,transform.position+new Vector3(-0.4f,0));	
					qipaoef.transform.parent=transform;
				}
			break;
		case WeaponType.BOOMERANGRETURN:
			//大闹天宫金箍棒
			if(GameManager.Sceneindex==2){
				GameObject qipaoef=EffectManager.initPref(EffectEnum.E_QipaoBall,transform.position+new Vector3(-0.4f,0));	
				qipaoef.transform.parent=transform;
				// Unlike the NOMRAL case, the bubble is then snapped onto the projectile's own
				// position.
				qipaoef.transform.localPosition=Vector3.zero;
			}
			break;
		case WeaponType.SUPERBULLET01:
			// SUPERBULLET01 hands its att, controller and attID to each child and detaches them so
			// they survive, then destroys itself; the children, with canShoot set, move on their
			// own.
			for(var t=0;t<smallweapons.Length;t++){
				smallweapons[t].canShoot=true;
				smallweapons[t].att=this.att;
				smallweapons[t].controller=this.controller;
				smallweapons[t].transform.parent=null;
				smallweapons[t].attID=attID;
			}
			Destroy(gameObject);
			break;
		case WeaponType.THUNDERATTACK:
			// THUNDERATTACK keeps its collider for only 0.1 s, so it can hit only during that
			// window.
			StartCoroutine(waitDestroyCollider());
			break;
		case WeaponType.TRACE:
			// TRACE takes its homing target once here; Update swaps it when the target's hp
			// reaches zero.
			mf=GameManager.getmonsterTrace();
			break;
			}
		}

	}
	void Update () {
		// Pressing K plays the critical-hit shake and effect at this object's position,
		// independent of any hit.
		if(Input.GetKeyDown(KeyCode.K)){
			critalEffect();
		}
		if(canShoot){
			timeCounting+=Time.deltaTime;
			switch(wt){
				case WeaponType.TRACE:
					if(mf!=null){
						// A dead target is replaced, and the projectile does not move in that
						// frame; if the replacement is null, the next frames fall back to straight
						// flight.
						if(mf.hp<=0){
							mf=GameManager.getmonsterTrace();
						}else{
							// Aims one unit above the target's pivot and moves at speed units per
							// second along that unit vector.
							Vector3 vd=(mf.transform.position+new Vector3(0,1)-transform.position).normalized;
							transform.position+=vd*speed*Time.deltaTime;
							if(transform.FindChild("t")!=null){
								// Turns the sprite so its child "t" points along the travel
								// direction; the value from GameManager.Angle is scaled by 180/π
								// into degrees and applied negated about Z.
								float angle=GameManager.Angle(vd,(transform.FindChild("t").position-transform.position).normalized)*180/Mathf.PI;
								transform.Rotate(0,0,-angle);
							}
						}
					}else{
						// With no target, TRACE flies straight along direction at speed.
						transform.position+=direction*speed*Time.deltaTime;
					}
					break;
				case WeaponType.NOMRAL:
				case WeaponType.BOWPATH:
				case WeaponType.GUN02:
				case WeaponType.BLACKHOLE:
				case WeaponType.STAR:
				case WeaponType.WATER:
					// Straight movers spin by rotateVec scaled by speed and advance at twice speed
					// per second; for example, speed 4 with a unit direction covers 8 units per
					// second.
					transform.Rotate(rotateVec*Time.deltaTime*speed);
					transform.position+=speed*direction*Time.deltaTime*2;
					break;
				case WeaponType.SPECIAL1:
					// SPECIAL1 gets a single AddForce on its first fired frame; clearing
					// useGravity stops the force from being reapplied, so physics carries it after
					// that.
					if(useGravity){
						this.GetComponent<Rigidbody2D>().AddForce(direction*speed);
						useGravity=false;
					}
					break;
				case WeaponType.BOOMERANG:
				case WeaponType.BOOMERANGRETURN:
					// Reveals the sprite that Awake hid.
					if(GetComponent<SpriteRenderer>()){
						GetComponent<SpriteRenderer>().enabled=true;
					}
					// Spin is scaled to 0.1 of speed in scene 2 and to 0.3 elsewhere.
					float rotationspeed = (GameManager.Sceneindex==2?0.1f:0.3f);
					transform.Rotate(rotateVec*Time.deltaTime*speed*rotationspeed);
					// Unmirrored boomerang: LEFT is the outbound leg toward x = -3.5, and RIGHT is
					// the return leg homing on the owner.
					if(!changeDir2p){
						switch(dir){
							case MoveDirection.LEFT:
								direction=(new Vector3(-3.5f,transform.position.y)-transform.position).normalized;
								// Outbound speed falls by 17 per second from speed. With speed 4,
								// nowspeed is 2.3 after 0.1 s and reaches 1 after about 0.18 s; in
								// scene 2 it is 2 − 4.25t and reaches 1 after about 0.24 s.
								nowspeed=speed-timeCounting*17;
								if (GameManager.Sceneindex==2){
									nowspeed=speed*0.5f-timeCounting*17*0.25f;
								}
								transform.position+=direction*nowspeed*Time.deltaTime;
								// The leg ends when speed falls to 1 or x passes -2.45; resetting
								// timeCounting makes the return leg ramp up from speed 1.
								if(transform.position.x<-2.45||nowspeed<=1){
									direction=new Vector2(-0.5f,transform.position.y);
									dir=MoveDirection.RIGHT;
									timeCounting=0;
									nowspeed=1;
								}
								break;
							case MoveDirection.RIGHT:
								// Return speed grows by 13 per second from 1, for example 2.3
								// after 0.1 s. The direction is re-aimed each frame at the owner
								// (P2's object for P2, otherwise P1's), which replaces the
								// direction set when the leg began.
								nowspeed=1+timeCounting*13;
								Vector3 tmppos;
								if(controller==JoyControl.P2){
									direction=(GameManager.playerObj2p.transform.position-transform.position).normalized;
									tmppos=GameManager.playerObj2p.transform.position;
								}else{
									direction=(GameManager.playerObj.transform.position-transform.position).normalized;
									tmppos=GameManager.playerObj.transform.position;
								}
								transform.position+=direction*nowspeed*Time.deltaTime;
								// Past x = 10.5 the boomerang jumps straight onto the owner's
								// position.
								if(transform.position.x>10.5f){
									//手里的回旋镖
									transform.position=tmppos;
								}
							
								break;
							}
					}else{
						// Mirrored path: RIGHT is outbound toward x = 12 with the same
						// 17-per-second decay but no scene 2 scaling, and it ends when speed drops
						// to 1 or x passes 11.
						switch(dir){
						case MoveDirection.RIGHT:
							direction=(new Vector3(12,transform.position.y)-transform.position).normalized;
							nowspeed=speed-timeCounting*17;
							transform.position+=direction*nowspeed*Time.deltaTime;
							if(transform.position.x>11||nowspeed<=1){
								direction=new Vector2(0.5f,transform.position.y);
								dir=MoveDirection.LEFT;
								timeCounting=0;
							}
							break;
						case MoveDirection.LEFT:
							Vector3 tmppos;
							if(controller==JoyControl.P2){
								direction=(GameManager.playerObj2p.transform.position-transform.position).normalized;
								tmppos=GameManager.playerObj2p.transform.position;
							}else{
								direction=(GameManager.playerObj.transform.position-transform.position).normalized;
								tmppos=GameManager.playerObj.transform.position;
							}
							// The mirrored return homes on the owner at 1 + 13t and snaps onto the
							// owner once x drops below 0.2.
							nowspeed=1+timeCounting*13;
							transform.position+=direction*nowspeed*Time.deltaTime;
							if(transform.position.x<0.2f){
								transform.position=tmppos;
							}
							break;
						}
					}
					break;
				case WeaponType.THREEBOW:
					// THREEBOW releases its hidden children on the first fired frame, copying
					// controller and att and detaching them, then destroys itself.
					for(var t=0;t<smallweapons.Length;t++){
						smallweapons[t].gameObject.SetActive(true);
						smallweapons[t].canShoot=true;
						smallweapons[t].controller=controller;
						smallweapons[t].att=this.att;
						smallweapons[t].transform.parent=null;
						smallweapons[t].controller=controller;
					}
					Destroy(gameObject);
					break;
				case WeaponType.BIGBLACKHOLE:
					// Spawns a large vortex at the fixed point (5, 0) for this controller and
					// removes the pickup in the same frame.
					GameManager.VortexBig(new Vector2(5,0),controller);
					Destroy(gameObject);
					break;
				case WeaponType.FIRERAIN:
					// Clearing canShoot makes the fire rain run once; the object itself is not
					// destroyed here.
					GameManager.FireRain(controller);
					canShoot=false;
					break;
				case WeaponType.RPG:
					// canShoot is cleared before the coroutine starts so later frames do not start
					// it again.
					canShoot=false;
					StartCoroutine(traceBullet());
					break;
				case WeaponType.SUPERWATER:
					// The storm prefab depends on mirroring: WaterStorm2 after ChangeDirecition
					// has toggled changeDir2p, WaterStorm otherwise. It spawns at shootPos for P1
					// or P2 with this controller, then this object is removed.
					GameObject prefabs=Resources.Load("Prefabs/Bullet/WaterStorm") as GameObject;
					if(changeDir2p){
						prefabs=Resources.Load("Prefabs/Bullet/WaterStorm2") as GameObject;
					}
					switch(controller){
					case JoyControl.P1:
						GameObject prefabins=GameObject.Instantiate(prefabs,shootPos.position,prefabs.transform.rotation)as GameObject;
						prefabins.GetComponent<WeaponInit>().controller=controller;
						break;
					case JoyControl.P2:
						prefabins=GameObject.Instantiate(prefabs,shootPos.position,prefabs.transform.rotation)as GameObject;
						prefabins.GetComponent<WeaponInit>().controller=controller;
						break;
					}
					Destroy(gameObject);
					break;
				case WeaponType.WATERSTORM:
					// The storm spins clockwise about Z at 70 degrees per second.
					transform.localEulerAngles=new Vector3(0,0,transform.localEulerAngles.z-Time.deltaTime*70);
					break;
			}
		}else{
			// Unfired: a held weapon follows its holder's shootPos until the game reaches OVER,
			// then drops when its Rigidbody2D becomes non-kinematic.
			if(beTaken){
				if(GameManager.gameproduce!=GameProduce.OVER){
					if(shootPos){
						transform.position=shootPos.position;
					}
				}else{
					this.GetComponent<Rigidbody2D>().isKinematic=false;
					useGravity=false;
				}
			}else{
				switch(wt){
					case WeaponType.NOMRAL:
					case WeaponType.SPECIAL1:
					case WeaponType.BOOMERANG:
					case WeaponType.THREEBOW:
					case WeaponType.SUPERGUN01:
					case WeaponType.SUPERGUN02:
					case WeaponType.SUPERGUN03:
						// A loose pickup of these types is collected when any touch's ray hits an
						// object named checkweaponCollision; the break stops checking further
						// touches after one pickup. The ray uses 3D physics, so only a 3D collider
						// on that object can be hit.
						for(var t=0;t<Input.touches.Length;t++){
							Ray uiRay=Camera.main.ScreenPointToRay(Input.touches[t].position);
							RaycastHit hitInfo;
							if(Physics.Raycast(uiRay,out hitInfo)){
								if(hitInfo.transform.name=="checkweaponCollision"){
									takeSpecial();
									break;
								}
							}
						}
					break;
				}

			}
		}
	}
	/// <summary>
	/// 是否着火
	/// </summary>
	/// <param name="attup">If set to <c>true</c> raise the attack.</param>
	public void FireBalloon(bool attup){
		// With attup set, att becomes 100 for these five types. All but BOOMERANGRETURN also gain
		// passAtt, so monster and balloon hits stop destroying them, and NOMRAL also doubles its
		// size.
		switch(wt){
		case WeaponType.NOMRAL:
			if(attup){
				att=100;
			}
			passAtt=true;
			transform.localScale*=2;
			break;
		case WeaponType.WATER:
			if(attup){
				att=100;
			}
			passAtt=true;
			break;
		case WeaponType.BLACKHOLE:
			if(attup){
				att=100;
			}
			passAtt=true;
			break;
		case WeaponType.STAR:
			if(attup){
				att=100;
			}
			passAtt=true;
			break;
		case WeaponType.BOOMERANGRETURN:
			if(attup){
				att=100;
			}
			break;
		}

		// The fire visual is switched on for any type that has one assigned.
		if(fireEffect){
			fireEffect.SetActive(true);
		}
	}
	/// <summary>
	/// 导弹攻击
	/// </summary>
	/// <returns>The bullet.</returns>
	IEnumerator traceBullet(){
		// Spawns ten TraceBullet copies at shootPos 0.3 s apart (at 0, 0.3 … 2.7 s), then destroys
		// this object after the last wait, 3 s after starting.
		GameObject prefabs=Resources.Load("Prefabs/Bullet/TraceBullet") as GameObject;
		for(var t=0;t<10;t++){
			GameObject.Instantiate(prefabs,shootPos.position,prefabs.transform.rotation);
			yield return new WaitForSeconds(0.3f);
		}
		Destroy(gameObject);
	}
	/// <summary>
	/// 拿起技能，放在特殊武器的位置
	/// </summary>
	public void takeSpecial(){
		// Defaults to P1's Shoot; only P2 switches to the second player's.
		Shoot sh=GameManager.playerObj.GetComponent<Shoot>();
		switch(controller){
			case JoyControl.P1:
				sh=GameManager.playerObj.GetComponent<Shoot>();
				break;
			case JoyControl.P2:
				sh=GameManager.playerObj2p.GetComponent<Shoot>();
				break;
		}
		switch(wt){

			case WeaponType.SPECIAL1:
			case WeaponType.BOOMERANG:
			case WeaponType.BOWPATH:
			case WeaponType.THREEBOW:
			case WeaponType.RPG:
			case WeaponType.BIGBLACKHOLE:
			case WeaponType.FIRERAIN:
			case WeaponType.SUPERWATER:
				//将子弹变为trigger
				
				if(this.GetComponent<Collider2D>()){
					this.GetComponent<Collider2D>().isTrigger=true;
				}
				// Pickup succeeds only into an empty slot; if the player already holds a special,
				// this object stays where it is, though its collider has already become a trigger.
				if(sh.bulletSpecial==null){
					//放在角色手里
					sh.bulletSpecial=this;
					this.beTaken=true;
					this.shootPos=sh.shootPos;
					AudioSource.PlayClipAtPoint(SoundsManager.getByName("paopao"),transform.position);
					if(this.GetComponent<TweenScale>()){
						Destroy(this.GetComponent<TweenScale>());
					}
				}
				break;
			case WeaponType.SUPERGUN01:
				
				// Gun pickups change the player's bullet type through ChangeBullet and are
				// consumed at once, whether or not a special is held.
				sh.ChangeBullet("SuperBullet01",5,string.Empty);
				Destroy(gameObject);
				break;
			case WeaponType.SUPERGUN02:
				sh.ChangeBullet("SuperBullet02",5,"weapon_gun03");
				Destroy(gameObject);
				break;
			case WeaponType.SUPERGUN03:
				sh.ChangeBullet("SuperBullet03",5,string.Empty);
				Destroy(gameObject);
				break;
		}
	}
	void OnBecameVisible(){
	}
	/// <summary>
	/// An object that leaves every camera's view is destroyed, except BOOMERANGRETURN, which is
	/// kept so it can leave the screen and still come back.
	/// </summary>
	void OnBecameInvisible(){
		//除去回旋镖
		if(wt!=WeaponType.BOOMERANGRETURN){
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// 暴击
	/// </summary>
	void critalEffect(){

		// Shake strength comes from shakeNum; the Bam effect spawns at the projectile's world
		// position.
		ThinksquirrelSoftware.Utilities.CameraShake.Shake(shakeNum, new Vector3(0.6f, 0.7f, 0), Vector3.zero, 0.05f, 35.0f,0.2f, 0,true);
		EffectManager.initPref(EffectEnum.E_Bam,transform.position);
	}
	//暴击
	void critalEffect(Vector2 pos){
		// This overload converts the hit position with GameManager.WorldToUI before spawning the
		// effect.
		ThinksquirrelSoftware.Utilities.CameraShake.Shake(shakeNum, new Vector3(0.6f, 0.7f, 0), Vector3.zero, 0.05f, 35.0f,0.2f, 0,true);
		EffectManager.initPref(EffectEnum.E_Bam,GameManager.WorldToUI(pos));
	}
	/// <summary>
	/// 击飞怪物
	/// </summary>
	/// <param name="monster">Monster.</param>
	/// <param name="strenth">Strenth.</param>
	void pushMonster(Transform monster,float strenth,bool singerdir){
		// Velocity is zeroed first so the force does not add to the old motion. A monster at or
		// left of the projectile's x, or any monster when singerdir is true, is pushed toward −x;
		// otherwise toward +x. For example, a monster at x 1 and a projectile at x 2 gives
		// (−strenth, 0).
		monster.GetComponent<Rigidbody2D>().velocity=Vector2.zero;
		if(monster.position.x<=transform.position.x||singerdir){
			monster.GetComponent<Rigidbody2D>().AddForce(new Vector2(strenth*-1,0f),ForceMode2D.Force);
		}else{
			monster.GetComponent<Rigidbody2D>().AddForce(new Vector2(strenth,0f),ForceMode2D.Force);
		}
	}
	/// <summary>
	/// 自毁
	/// </summary>
	public void destroySelf(){
		// A projectile that struck a monster but never a balloon ends the owner's combo when it is
		// removed; in every other case it is only destroyed.
		if(hitMonster&&!hitBalloon){
			gamecontrol.StopCombo(controller);
		}
		Destroy(gameObject);
	}
	/// <summary>
	/// 碰撞处理
	/// </summary>
	void OnTriggerEnter2D(Collider2D c){
		// The monster is read from the collider, or else from the nearest ancestor that has
		// MonsterFather; if none does, the walk ends at the root and monsterFater is null.
		MonsterFather monsterFater;
		if(c.GetComponent<MonsterFather>()){
			monsterFater=c.GetComponent<MonsterFather>();
		}else{
			Transform traans=c.transform;
			while(traans.parent){
				traans=traans.parent;
				if(traans.GetComponent<MonsterFather>()){
					break;
				}
			}
			monsterFater=traans.GetComponent<MonsterFather>();
		}
		// Contact with players is handled for fired and unfired objects alike.
		if(c.tag=="Player"||c.tag=="Player2P"){
			switch(wt){
			case WeaponType.NOMRAL:
			case WeaponType.BOOMERANGRETURN:
			case WeaponType.BLACKHOLE:
			case WeaponType.STAR:
			case WeaponType.WATER:
				//大闹天宫金箍棒，自动装备，只击退，不损血
				if((c.tag=="Player"&&controller==JoyControl.P2)||(c.tag=="Player2P"&&controller==JoyControl.P1)){
						c.GetComponent<PlayerAttribute>().LoseHp(0);
				}
				break;
			case WeaponType.SPECIAL1:
			case WeaponType.BOOMERANG:
			case WeaponType.THREEBOW:
			case WeaponType.RPG:
			case WeaponType.SUPERGUN01:
			case WeaponType.SUPERGUN02:
			case WeaponType.SUPERGUN03:
			case WeaponType.BIGBLACKHOLE:
			case WeaponType.FIRERAIN:
			case WeaponType.SUPERWATER:
				// Pickup types are collected by touching either player through takeSpecial, which
				// picks the Shoot by this object's controller, not by which player touched it.
				takeSpecial();
				break;
			}
		}
		if(canShoot){
			// disAtt is the damage-falloff flag passed to LoseHp and Vortex; some branches clear
			// it when passAtt is set.
			bool disAtt=true;//衰减伤害
			float dispower=0;//伤害反弹力量
			int att1=att;
			bool critalAtt=false;
			// crital is a percentage. With crital 25, a roll of at most 25 out of 0–100 makes the
			// hit critical, and att1 becomes att × 1.5 rounded by GameManager.Round, e.g. 10 → 15.
			if(crital>=Random.Range(0f,100f)){
				att1=GameManager.Round(att1*1.5f);
				critalAtt=true;
			}
			switch(wt){
	#region NORMAL
			// Consumed group: monster, balloon and boss hits destroy the projectile only when the
			// target's method returns true (and, for monsters and balloons, passAtt is off). Bird
			// or bomb weapons, money trees, rewards and obstacles always consume it; Energy never
			// does.
			case WeaponType.NOMRAL:
			case WeaponType.TRACE:
			case WeaponType.WATER:
				switch(c.tag){
					case "Monster":
						// Monsters are hit only while on MovePath.Move2 or JUMP; on other paths
						// the projectile passes with no effect on them.
						if(monsterFater.path==MovePath.Move2||monsterFater.path==MovePath.JUMP){
							hitMonster=true;
							if(monsterFater.LoseHp(att1,transform.position,true,attID,true,this,controller)&&!passAtt){
								destroySelf();
							}
							monsterFater.joycontrol=controller;
							if(critalAtt){
								critalEffect();//暴击效果
							}
							//怪物受到击飞
							pushMonster(monsterFater.transform,dispower,false);
						}
						break;
					case "Balloon"://气球
						hitBalloon=true;
						Balloon balloon=c.GetComponent<Balloon>();
						if(balloon.ShootBalloon(att,attID,this,controller)&&!passAtt){
							destroySelf();
						}
						break;
					case "MonsterWeapon":
						MonsterWeapon mw=c.GetComponent<MonsterWeapon>();
						if(mw.mwt==MonsterWeaponType.BIRD||mw.mwt==MonsterWeaponType.BOMB){
							mw.LoseHp(att1);
							destroySelf();
							if(critalAtt){
								critalEffect();//暴击效果
							}
						}
						break;
					case "BossBody":
						Transform p = c.transform;
						// The loop walks up to the root transform, where the boss's MonsterFather
						// is read.
						for(; p.transform.parent;p=p.transform.parent){
						}
						MonsterFather mf=p.GetComponent<MonsterFather>();
						if(mf.BossLoseHP(att1,transform.position,c.gameObject,true,this)){
							destroySelf();
						}
						mf.joycontrol=controller;
						if(critalAtt){
							critalEffect();//暴击效果
						}
						break;
					case "MonsterWeaponN"://金钱树
						destroySelf();
						// The money-tree effect spawns at the collider's bounds centre; the
						// collider can still be read because Destroy takes effect at the end of
						// the frame.
						EffectManager.initPref(EffectEnum.E_Coll1,GetComponent<Collider2D>().bounds.center);
						break;
					case "Reward":
						GameReward gamereward=c.GetComponent<GameReward>();
						gamereward.Shoot(controller);
						destroySelf();
						break;
					case "Obstacle":
						Obstacle obs=c.GetComponent<Obstacle>();
						obs.LoseHp(att1);
						destroySelf();
						if(critalAtt){
							critalEffect();//暴击效果
						}
						break;
					case "Energy":
						Energy energy=c.GetComponent<Energy>();
						energy.Shoot(controller);
						break;
				}
				
				break;
			// Piercing group: no case here destroys the projectile, so a returning boomerang or a
			// GUN02 shot keeps hitting along its path; critical effects appear at the struck
			// object.
			case WeaponType.BOOMERANGRETURN:
			case WeaponType.GUN02:
					switch(c.tag){
						case "Monster":
							if(monsterFater.path==MovePath.Move2||monsterFater.path==MovePath.JUMP){
								monsterFater.LoseHp(att1,transform.position,false,attID,true,null,controller);
								if(critalAtt){
									critalEffect(c.transform.position);//暴击效果
								}
								monsterFater.joycontrol=controller;
								//怪物受到击飞
								pushMonster(monsterFater.transform,dispower,false);
								hitMonster=true;
							}
							break;
						case "Balloon"://气球
							Balloon balloon=c.GetComponent<Balloon>();
							balloon.ShootBalloon(att,attID,this,controller);
							hitBalloon=true;
							break;
						case "MonsterWeapon":
							MonsterWeapon mw=c.GetComponent<MonsterWeapon>();
							if(mw.mwt==MonsterWeaponType.BIRD||mw.mwt==MonsterWeaponType.BOMB){
								mw.LoseHp(att1);
								if(critalAtt){
									critalEffect(c.transform.position);//暴击效果
								}
							}
							break;
						case "BossBody":
							Transform p = c.transform;
							for(; p.transform.parent;p=p.transform.parent){
							}
							MonsterFather mf=p.GetComponent<MonsterFather>();
							mf.BossLoseHP(att1,transform.position,c.gameObject,true,null);
							mf.joycontrol=controller;		
							if(critalAtt){
								critalEffect(c.transform.position);//暴击效果
							}
							break;
						case "Reward":
							GameReward gamereward=c.GetComponent<GameReward>();
							gamereward.Shoot(controller);
							break;
						case "Obstacle":
							Obstacle obs=c.GetComponent<Obstacle>();
							obs.LoseHp(att1);
							if(critalAtt){
								critalEffect(c.transform.position);//暴击效果
							}
							break;
						case "Energy":
							Energy energy=c.GetComponent<Energy>();
							energy.Shoot(controller);
							break;
					}
					break;
	#endregion
	#region 直接伤害
			/*
			 * 直接伤害
			 */
			case WeaponType.BLACKHOLE:
				bool makeforece=false;
				switch(c.tag){
					case "Monster":
						if(monsterFater.path==MovePath.Move2||monsterFater.path==MovePath.JUMP){
							// With passAtt the black hole deals undiminished damage, and its
							// vortex also gets disAtt false.
							if(passAtt)
								disAtt=false;
							if(monsterFater.LoseHp(att1,transform.position,false,attID,disAtt,this,controller)&&!passAtt){
								destroySelf();
							}
							if(critalAtt){
								critalEffect(c.transform.position);//暴击效果
							}
							monsterFater.joycontrol=controller;
							//怪物受到击飞
							pushMonster(monsterFater.transform,dispower,false);
							// makeforece marks a hit that spawns the vortex; a piercing black
							// hole's balloon hit does not set it.
							makeforece=true;
							hitMonster=true;
						}
						break;
					case "Balloon"://气球
						Balloon balloon=c.GetComponent<Balloon>();
						if(balloon.ShootBalloon(att,attID,this,controller)&&!passAtt){
							destroySelf();
						}
						if(!passAtt){
							makeforece=true;
						}
						hitBalloon=true;
						break;
					case "MonsterWeapon":
						MonsterWeapon mw=c.GetComponent<MonsterWeapon>();
						if(mw.mwt==MonsterWeaponType.BIRD||mw.mwt==MonsterWeaponType.BOMB){
							mw.LoseHp(att1);
							if(critalAtt){
								critalEffect(c.transform.position);//暴击效果
							}
							destroySelf();
							makeforece=true;
						}
						break;
					case "MonsterWeaponN"://金钱树
						destroySelf();
						EffectManager.initPref(EffectEnum.E_Coll1,GetComponent<Collider2D>().bounds.center);
						break;
					case "BossBody":
						Transform p = c.transform;
						for(; p.transform.parent;p=p.transform.parent){
						}
						MonsterFather mf=p.GetComponent<MonsterFather>();
						if(mf.BossLoseHP(att1,transform.position,c.gameObject,true,this)){
							destroySelf();
						}
						mf.joycontrol=controller;
						if(critalAtt){
							critalEffect(c.transform.position);//暴击效果
						}
						makeforece=true;
						break;
					case "Reward":
						GameReward gamereward=c.GetComponent<GameReward>();
						gamereward.Shoot(controller);
						destroySelf();
						makeforece=true;
						break;
					case "Obstacle":
						Obstacle obs=c.GetComponent<Obstacle>();
						obs.LoseHp(att1);
						if(critalAtt){
							critalEffect(c.transform.position);//暴击效果
						}
						destroySelf();
						makeforece=true;
						break;
					case "Energy":
						Energy energy=c.GetComponent<Energy>();
						energy.Shoot(controller);
						makeforece=true;
						break;
				}
				if(makeforece){
					//产生黑洞
					Bounds b=GetComponent<Collider2D>().bounds;
					// The vortex has radius 2.5, is centred on the collider and uses the unscaled
					// att.
					GameManager.Vortex(b.center,2.5f,att,controller,disAtt);
				}
				break;
			case WeaponType.SPECIAL1:
				// SPECIAL1 plays the crit effect on any contact, before knowing whether the tag
				// deals damage; BossBody contact does nothing, and nothing here destroys the
				// projectile.
				if(critalAtt){
					critalEffect();//暴击效果
				}
				switch(c.tag){
					case "Monster":
						if(monsterFater.path==MovePath.Move2||monsterFater.path==MovePath.JUMP){
							monsterFater.LoseHp(att1,transform.position,false,attID,true,null,controller);
							monsterFater.joycontrol=controller;
						}
						break;
					case "MonsterWeapon":
						MonsterWeapon mw=c.GetComponent<MonsterWeapon>();
						mw.LoseHp(att1);
						break;
					case "BossBody":
						break;
					case "Reward":
						GameReward gamereward=c.GetComponent<GameReward>();
						gamereward.Shoot(controller);
						break;
					case "Obstacle":
						Obstacle obs=c.GetComponent<Obstacle>();
						obs.LoseHp(att1);
						break;
					case "Energy":
						Energy energy=c.GetComponent<Energy>();
						energy.Shoot(controller);
						break;
				}
				break;
			case WeaponType.BOOMERANG:
			case WeaponType.BOWPATH:
			case WeaponType.WATERSTORM:
				// Same shape as SPECIAL1, but monster hits pass false for the falloff flag and
				// balloons are hit with no weapon reference.
				if(critalAtt){
					critalEffect();//暴击效果
				}
				switch(c.tag){
					case "Monster":
						if(monsterFater.path==MovePath.Move2||monsterFater.path==MovePath.JUMP){
							monsterFater.LoseHp(att1,transform.position,false,attID,false,null,controller);
							monsterFater.joycontrol=controller;
						}
						break;
					case "Balloon"://气球
						Balloon balloon=c.GetComponent<Balloon>();
						balloon.ShootBalloon(att,attID,null,controller);
						break;
					case "MonsterWeapon":
						MonsterWeapon mw=c.GetComponent<MonsterWeapon>();
						mw.LoseHp(att1);
						break;
					case "BossBody":
						break;
					case "Reward":
						GameReward gamereward=c.GetComponent<GameReward>();
						gamereward.Shoot(controller);
						break;
					case "Obstacle":
						Obstacle obs=c.GetComponent<Obstacle>();
						obs.LoseHp(att1);
						break;
					case "Energy":
						Energy energy=c.GetComponent<Energy>();
						energy.Shoot(controller);
						break;
				}
				break;
			case WeaponType.THUNDERATTACK:
				// A boss body shows its critical hit at the hit point, in its own branch.
				if(critalAtt&&c.tag!="BossBody"){
					critalEffect();//暴击效果
				}
				switch(c.tag){
					case "Monster":
						// appointtarget filters what a thunder hurts: MONSTER thunders skip
						// balloons, and BALLOON thunders skip monsters; the other tags are hit
						// regardless.
						if(appointtarget==AppointTarget.ALL||appointtarget==AppointTarget.MONSTER){
							if(passAtt){
								disAtt=false;
							}
							if(monsterFater.path==MovePath.Move2||monsterFater.path==MovePath.JUMP){
								monsterFater.LoseHp(att1,transform.position,false,attID,disAtt,null,controller);
								monsterFater.joycontrol=controller;
								hitMonster=true;
							}
						}
						break;
					case "Balloon"://气球
						if(appointtarget==AppointTarget.ALL||appointtarget==AppointTarget.BALLOON){
							Balloon balloon=c.GetComponent<Balloon>();
							balloon.ShootBalloon(att,attID,null,controller);
							hitBalloon=true;
						}
						break;
					case "MonsterWeapon":
						MonsterWeapon mw=c.GetComponent<MonsterWeapon>();
						if(mw.mwt==MonsterWeaponType.BIRD||mw.mwt==MonsterWeaponType.BOMB){
							mw.LoseHp(att1);
						}
						break;
					case "BossBody":
						Transform p = c.transform;
						for(; p.transform.parent;p=p.transform.parent){
						}
						MonsterFather mf=p.GetComponent<MonsterFather>();
						mf.BossLoseHP(att1,transform.position,c.gameObject,true,null);
						mf.joycontrol=controller;
						if(critalAtt){
							critalEffect(c.transform.position);//暴击效果
						}
						break;
					case "Reward":
						GameReward gamereward=c.GetComponent<GameReward>();
						gamereward.Shoot(controller);
						break;
					case "Obstacle":
						Obstacle obs=c.GetComponent<Obstacle>();
						obs.LoseHp(att1);
						break;
					case "Energy":
						Energy energy=c.GetComponent<Energy>();
						energy.Shoot(controller);
						break;
				}
				break;
	#endregion
		// STAR deals no damage itself (0 damage, id −1). When the target's call returns true, it
		// spawns a thunder that carries att and does the real damage.
		case WeaponType.STAR:
			switch(c.tag){
				case "Monster":
					if(passAtt){
						disAtt=false;
					}
					// A piercing star survives and its thunder pierces too; otherwise the star is
					// removed. Destroy is deferred to the end of the frame, so initThunder can
					// still read this transform.
					if(monsterFater.LoseHp(0,transform.position,false,-1,disAtt,this,controller)){
						if(!passAtt){
							Destroy(gameObject);
						}
						WeaponInit thunder=initThunder();
						thunder.passAtt=this.passAtt;
						thunder.att=this.att;
						thunder.attID=attID++;
						thunder.appointtarget=AppointTarget.MONSTER;
						thunder.controller=this.controller;
					}
					break;
				case "MonsterWeapon":
					MonsterWeapon mw1=c.GetComponent<MonsterWeapon>();
					if(mw1.mwt==MonsterWeaponType.BIRD||mw1.mwt==MonsterWeaponType.BOMB){
						WeaponInit thunder=initThunder();
						thunder.att=this.att;
						thunder.attID=attID++;
					// A thunder spawned from a bird or bomb hit is limited to balloons.
					thunder.appointtarget=AppointTarget.BALLOON;
					thunder.controller=this.controller;
						Destroy(gameObject);
					}
					break;
				case "Balloon"://气球
					Balloon balloon=c.GetComponent<Balloon>();
					if(balloon.ShootBalloon(0,-1,this,controller)){
						WeaponInit thunder=initThunder();
						thunder.att=this.att;
						thunder.attID=attID++;
						thunder.appointtarget=AppointTarget.BALLOON;
						thunder.controller=this.controller;
						if(!passAtt){
						Destroy(gameObject);}
					}
					break;
				case "Reward":
				case "Obstacle":
				case "BossBody":
					// These tags spawn a thunder that keeps the prefab's appointtarget, and they
					// always consume the star.
					WeaponInit thunder2=initThunder();
					thunder2.att=this.att;
					thunder2.attID=attID++;
					thunder2.controller=this.controller;
					Destroy(gameObject);
					break;
				case "Energy":
					Energy energy=c.GetComponent<Energy>();
					energy.Shoot(controller);
					break;
			}
			break;
			}
		}
	}
	/// <summary>
	/// 初始化雷电
	/// </summary>
	WeaponInit initThunder(){
		// Callers fill att, attID and controller right after this returns, which is before the
		// clone gets any Start, Update or trigger callback.
		GameObject prefabs=Resources.Load("Prefabs/Bullet/ThunderBullet") as GameObject;
		GameObject prefabins=GameObject.Instantiate(prefabs,transform.position,prefabs.transform.rotation)as GameObject;
		return prefabins.GetComponent<WeaponInit>();
	}
	/// <summary>
	/// 破坏碰撞区域
	/// </summary>
	/// <returns>The destroy collider.</returns>
	IEnumerator waitDestroyCollider(){
		// Only the collider is removed after 0.1 s; the object itself is not destroyed here.
		yield return new WaitForSeconds(0.1f);
		Destroy(GetComponent<Collider2D>());
	}

	/// <summary>
	/// While the "Player"-tagged player overlaps an unfired NOMRAL, SPECIAL1 or BOOMERANG and
	/// PressUp1P is set, the weapon goes into an empty bulletSpecial slot. Unlike takeSpecial, this
	/// leaves the collider and any TweenScale as they are and plays "hit1".
	/// </summary>
	void OnTriggerStay2D(Collider2D c){
		switch(wt){
			case WeaponType.NOMRAL:
			case WeaponType.SPECIAL1:
			case WeaponType.BOOMERANG:
			switch(c.tag){
				case "Player":
					if(PlayerEventRecieve.PressUp1P&&!canShoot){
						Shoot sh=c.GetComponent<Shoot>();
						if(sh.bulletSpecial==null){
							//放在角色手里
							sh.bulletSpecial=this;
							this.beTaken=true;
							this.shootPos=sh.shootPos;
							AudioSource.PlayClipAtPoint(SoundsManager.getByName("hit1"),transform.position);
						}
					}
					break;
				}
			break;
		}
		
	}
}
