/*
 * Drives a Spine-animated boss through an entrance walk, a looping skill cycle, a fall on death
 * and a final stop, all from Update's call to Logic. Logic reads the next skill from strings of
 * the form type*count*rest*handle and starts its animation once the rest timer, the patrol and the
 * cooldown allow. The attacks themselves come from Spine events routed by HandleEvent to the spawn
 * methods, and each of those raises attCount. When attCount reaches the entry's count, Logic
 * advances skillindex and queues the closing animation. Below half health, entries come at random
 * from the anger list and animations take the _nu suffix.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DragonBoss : MonsterFather{

	/// <summary>
	/// Logic resets it to zero and moves to the next entry once it reaches the entry's shot count.
	/// </summary>
	private int attCount;//技能发射子弹次数
	/// <summary>
	/// Wraps back to 0 when it runs past the end of skillsorderList, so the order repeats.
	/// </summary>
	private int skillindex = 0;//释放技能的次序
	public Transform firelinePos;
	private Vector2 initPos;//初始位置
	public Transform[] paths;//所有的巡航路线
	public Transform[] movesPath;//战斗时的巡逻路线
	/// <summary>
	/// Each entry is split on '*' into type, shot count, rest seconds and a move flag; e.g.
	/// "fireball*3*2*y" fires three times, then rests 2 seconds while patrolling between two
	/// movesPath points.
	/// </summary>
	public List<string> skillsorderList = new List<string>();//技能列表
	/// <summary>
	/// Only the type and rest fields of these entries are used; the shot count is rolled as 1 or 2
	/// instead.
	/// </summary>
	public List<string> angerskillsorderList = new List<string>();//被打到较少时候的技能列表
	/// <summary>
	/// Vector2.zero means no patrol endpoints are chosen yet, so the next patrol draws new ones.
	/// </summary>
	private Vector2 targetPos1 = Vector2.zero;
	private Vector2 targetPos2 = Vector2.zero;
	/// <summary>
	/// Rest timer; it counts down only while no attack animation is playing.
	/// </summary>
	private float timeCounting;
	private bool moveBattle;
	/// <summary>
	/// Must be true before a new skill can start; patrolling sets it when the second point is
	/// reached.
	/// </summary>
	private bool arrived=false;
	private UIControl uicontrol;
	/// <summary>
	/// Set once health drops below half; nothing in this class clears it.
	/// </summary>
	private bool anger;

	/// <summary>
	/// Subscribes HandleEvent so that Spine animation events trigger the attacks, and records the
	/// start position that supermoving returns to.
	/// </summary>
	void Start () {
		uicontrol = GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
		skeletonAnimation.state.Event += new Spine.AnimationState.EventDelegate(HandleEvent);
		getSkills();
		SetUpDiff();
		initPos = transform.position;
	}
	
	/// <summary>
	/// Unknown event names match no case and are ignored.
	/// </summary>
	void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e){
		switch(e.Data.name){
		case "fireball":
			ShootFire();
			break;
		case "fireline":
			FireLine();
			break;
		case "supermove":
			SuperMove();
			break;
		case "wind":
			Wind();
			break;
		case "call":
			Call();
			break;
		}
	}

	/// <summary>
	/// Track 0's animation name feeds isAttacking and the end-of-skill checks; the linecast to
	/// groundcheck on the Ground layer refreshes the ground flags before Logic runs.
	/// </summary>
	void Update () {
		GameManager.bossState = state;
		currentAnimation = skeletonAnimation.state.GetCurrent(0).animation.name;
		RaycastHit2D hit = Physics2D.Linecast(transform.position, groundcheck.position, 1 << LayerMask.NameToLayer ("Ground"));
		grounded = hit;
		if (hit)
			groundTag=hit.transform.tag;
		if(monsterHp)
			monsterHp.SetSliderValue((float)hp/(float)maxHp);
		Logic();
	}

	void Logic(){

		//更新cds
		foreach(CD cur in cds){
			cur.update();
		}

		// Nothing moves until needPos has an entry, and everything stops once the game is over.
		if(needPos.Count>0&&GameManager.gameproduce!=GameProduce.OVER){
			// A zero dir means the entrance walk has no heading yet, so it aims horizontally at
			// needPos[0] at the boss's own height; supermoving zeroes dir so the heading is
			// recomputed after Move1 restarts.
			if(dir==Vector2.zero){
				targetPos =  new Vector3(needPos[0].x,transform.position.y);
				dir=(targetPos-(Vector2)transform.position).normalized;
			}

			//是否在释放技能
			bool atking = isAttacking();

			if(atking){
				state = RoleState.GOD;
			}
			else{
				state = RoleState.IDLE;
			}

			// The casts avoid integer division; e.g. hp 49 of maxHp 100 gives 0.49 and turns anger
			// on.
			if((float)hp/(float)maxHp<0.5f){
				anger = true;
			}


			switch(path){
			case MovePath.Move1:{//移动到指定路径

				//方向
				if(needPos[0].x>transform.position.x){
					// Faces the target by the sign of the x scale, keeping its size.
					transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1,this.transform.localScale.y,1f);
				}
				else{
					transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1,this.transform.localScale.y,1f);
				}


					transform.position += (Vector3)dir*speed*Time.deltaTime;
					// The walk ends within 0.2 units of the target or once the boss is right of
					// it; the skill loop then takes over and the game is set running.
					if(Vector2.Distance(transform.position,targetPos)<0.2f||transform.position.x>targetPos.x){
						path = MovePath.Move2;
						GameManager.gameproduce = GameProduce.GAMING;
					}
	
			}break;
			case MovePath.Move2:{//在指定路径循环移动
		
				// At zero health the boss is retagged, plays dead then a looping fall, and sinks
				// under low gravity in FALL.
				if(hp<=0){
					tag="DEAD";
					path = MovePath.FALL;
					AudioSource.PlayClipAtPoint(SoundsManager.getByName("fall1"),transform.position);
					SetAnimation("dead",false);
					AddAnimation("fall",true);
					rigidbody2D.gravityScale = 0.1f;
				}


				//获取技能技能和中间休息的时间
					
					//技能列表中的索引超出
				if(skillindex>=skillsorderList.Count)
					skillindex=0;
				
				// Fields are 0 type, 1 shot count, 2 rest seconds and 3 "y" to patrol after the
				// skill; an entry with fewer than four fields or a non-numeric count throws.
				string[] fields = skillsorderList[skillindex].Split('*');
				string skilltype = fields[0];
				int attcount = int.Parse(fields[1]);
				string angerstr = string.Empty;
				float resttime = float.Parse(fields[2]);
				string handle = fields[3];
					
				// In anger a random entry and a fresh count of 1 or 2 are drawn on every frame,
				// while handle still comes from the normal entry.
				if(anger){
					fields = angerskillsorderList[Random.Range(0,angerskillsorderList.Count)].Split('*');
					skilltype = fields[0];
					attcount = Random.Range(1,3);
					angerstr = "_nu";
					resttime = float.Parse(fields[2]);
				}

				//到达发射次数，结束
				if(attCount>=attcount){
					skillindex++;
					attCount=0;

					// Only the fire skills get a closing animation here; supermove ends in
					// supermoving, and wind and summon already queue idle.
					if(currentAnimation=="skill_sprfire02"){
						skeletonAnimation.state.AddAnimation(0,"skill_sprfire03",false,2);
						AddAnimation("idle",true);
					}
					if(currentAnimation=="skill_fire01"||currentAnimation=="skill_fire02"){
						skeletonAnimation.state.AddAnimation(0,"skill_fire03",false,2);
						AddAnimation("idle",true);
					}

					
					if(currentAnimation=="skill_sprfire02_nu"){
						skeletonAnimation.state.AddAnimation(0,"skill_sprfire03_nu"	,false,2);
						AddAnimation("idle_nu"	,true);
					}
					if(currentAnimation=="skill_fire01_nu"||currentAnimation=="skill_fire02_nu"){
						skeletonAnimation.state.AddAnimation(0,"skill_fire03_nu"	,false,2);
						AddAnimation("idle_nu"	,true);
					}
					return;
				}

				//攻击中不执行
				if(!atking){
		
					//休息时间结束
					timeCounting-=Time.deltaTime;

					if(moveBattle){
						if(!arrived){
							
								//获取路径
							if(targetPos1==Vector2.zero){
								int a1 = Random.Range(0,movesPath.Length);
								int a2 = Random.Range(0,movesPath.Length);
								while(a2==a1){
									a2 = Random.Range(0,movesPath.Length);
								}
								targetPos1 = movesPath[a1].position;
								targetPos2 = movesPath[a2].position;
							}
							
							dir=Vector2.zero;
							
							
							// Walks to the first point; on reaching it targetPos1 becomes
							// targetPos2, so the else branch then walks to the second point and
							// sets arrived.
							if(targetPos1!=targetPos2){
								dir=(targetPos1-(Vector2)transform.position).normalized;
								transform.position+=(Vector3)dir*speed*Time.deltaTime;
								if(Vector2.Distance(transform.position,targetPos1)<0.5f){
									targetPos1 = targetPos2;
								}
							}
							else{
								dir=(targetPos2-(Vector2)transform.position).normalized;
								transform.position+=(Vector3)dir*speed*Time.deltaTime;
								if(Vector2.Distance(transform.position,targetPos2)<0.5f){
									arrived = true;
								}
							}
								
						}
					}
					else{
						// Without patrol, the boss counts as arrived at once.
						arrived = true;
					}
					
						
				}

				// The timer is reloaded even when the cooldown then blocks the skill, so a blocked
				// skill waits another full rest.
				if(timeCounting<=0&&arrived){
					timeCounting = resttime;

						//释放技能CD
					CD cd = getSkillCD(skilltype);

					if(cd.canUse()&&!atking&&cd.canUse()){

							//是否战斗时移动
						if(handle == "y"){
							// Decides whether the boss patrols during the rest that follows this
							// skill.
							moveBattle = true;
						}
						else{
							moveBattle = false;
						}

						cd.UseSkill();
						arrived = false;
						// Clearing the endpoints makes the next patrol draw new points.
						targetPos1 = targetPos2 = Vector2.zero;
						
						switch (skilltype) {
						case "fireball":{
							SetAnimation("skill_sprfire01"+angerstr,false);
							AddAnimation("skill_sprfire02"+angerstr,true);
						}break;
						case "supermove":{
							SetAnimation("skill_spr01"+angerstr,false);
							AddAnimation("skill_spr02"+angerstr,true);
						}
							break;
						case "fireline":{
							SetAnimation("skill_fire01"+angerstr,false);
							AddAnimation("skill_fire02"+angerstr,true);
						}break;
						case "wind":{
							SetAnimation("skill_wind01"+angerstr,false);
							AddAnimation("idle"+angerstr,true);	
						}break;
						case "call":{
							SetAnimation("skill_summon01"+angerstr,false);
							AddAnimation("idle"+angerstr,true);	
						}break;
						default:break;
				
						}
				
					}
				}
				
			}break;
			// Once the fall takes the boss below y -10, STOP marks it dead, stops its audio and
			// flags the death effect to GameManager on every later frame.
			case MovePath.FALL:{
				if(transform.position.y<-10)
					path = MovePath.STOP;
			}break;
			case MovePath.STOP:{
				state=RoleState.DEAD;
				audio.Stop();
				GameManager.bossdeadeffectover = true;
			}break;
		}
		}
	}

	/// <summary>
	/// Keyboard triggers for each skill's normal animation pair; they skip cooldowns, counts and
	/// anger.
	/// </summary>
	void testSkill(){
		if(Input.GetKeyDown(KeyCode.U)){
			SetAnimation("skill_sprfire01",false);
			AddAnimation("skill_sprfire02",true);
		}
		else if(Input.GetKeyDown(KeyCode.I)){
			SetAnimation("skill_spr01",false);
			AddAnimation("skill_spr02",true);
		}
		else if(Input.GetKeyDown(KeyCode.O)){
			SetAnimation("skill_fire01",false);
			AddAnimation("skill_fire02",true);
		}
		else if(Input.GetKeyDown(KeyCode.P)){
			SetAnimation("skill_wind01",false);
			AddAnimation("idle",true);
		}
		else if(Input.GetKeyDown(KeyCode.Y)){
			SetAnimation("skill_summon01",false);
			AddAnimation("idle",true);
		}
	}

	//是否在攻击动画
	bool isAttacking(){
		// The _nu list holds the angry versions of the same animations.
		if(currentAnimation=="skill_fire01"||currentAnimation=="skill_fire02"||
		   currentAnimation=="skill_fire03"||currentAnimation=="skill_sprfire01"
		   ||currentAnimation=="skill_sprfire02"||currentAnimation=="skill_sprfire03"
		   ||currentAnimation=="skill_spr01"||currentAnimation=="skill_spr02"){
			return true;
		}
		else if(currentAnimation=="skill_fire01_nu"||currentAnimation=="skill_fire02_nu"||
		   currentAnimation=="skill_fire03_nu"||currentAnimation=="skill_sprfire01_nu"
		   ||currentAnimation=="skill_sprfire02_nu"||currentAnimation=="skill_sprfire03_nu"
		   ||currentAnimation=="skill_spr01_nu"||currentAnimation=="skill_spr02_nu"){
			return true;
		}
		// The wind and summon animations are not listed, so rest and patrol keep running while
		// they play.
		return false;
	}

	void Call(){
		StartCoroutine(callDragon());
	}

	/// <summary>
	/// Spawns two monsters one second apart at firelinePos, each with 15 max health, a UI health
	/// bar and the call skill's attack; attCount rises only once, after both.
	/// </summary>
	IEnumerator callDragon(){
		for(int i=0;i<2;i++){
			GameObject weapon = Instantiate(Resources.Load("Prefabs/monster_dragon01"),firelinePos.position,new Quaternion()) as GameObject;
			MonsterWeapon mw = weapon.GetComponent<MonsterWeapon>();
			mw.maxhp = 15;
			mw.hpSlider = uicontrol.InitMonsterHp(mw.gameObject);
			EffectManager.initPref(EffectEnum.E_Firework, firelinePos.position);
			mw.att = getSkillCD("call").att;
			yield return new WaitForSeconds(1f);
		}
		attCount++;
	}

	void Wind(){
		GameObject wind = Instantiate(Resources.Load("Prefabs/Bullet/wind"),firelinePos.position,new Quaternion()) as GameObject;
		MonsterWeapon bullet = wind.GetComponent<MonsterWeapon>();
		// Moves the spawned wind from firelinePos to a fixed world point.
		bullet.transform.position = new Vector3(4f,-5);
		attCount++;
	}

	void FireLine(){
		GameObject fireline = Instantiate(Resources.Load("Prefabs/Bullet/fireline"),firelinePos.position,new Quaternion()) as GameObject;
		MonsterWeapon bullet = fireline.GetComponent<MonsterWeapon>();
		// x is the straight-line distance and y the height gap, so asin(y/x) gives the elevation,
		// and /3.14*180 turns it into degrees; e.g. the player 5 units away and 2.5 above gives
		// about 30, applied as -30 about X.
		float x = Vector2.Distance(firelinePos.position,GameManager.playerObj.transform.position);
		float y = GameManager.playerObj.transform.position.y-firelinePos.position.y;
		float sin = y/x;
		float offheight = Mathf.Asin(sin)/3.14f*180;
		bullet.transform.rotation = Quaternion.Euler(new Vector3(offheight*-1,90,90));
		bullet.name="fireline";
		bullet.att = getSkillCD("fireline").att;
		bullet.gamecontrol = gamecontrol;

		attCount++;
	}

	void ShootFire(){
		GameObject fireball = Instantiate(Resources.Load("Prefabs/Bullet/fireball"),shootPos.position,new Quaternion()) as GameObject;
		MonsterWeapon bullet = fireball.GetComponent<MonsterWeapon>();
		// Aims at a point 0.5 above the player and turns the fireball about Z by the elevation
		// angle.
		float x = Vector2.Distance(shootPos.position,GameManager.playerObj.transform.position+new Vector3(0,0.5f,0));
		float y = GameManager.playerObj.transform.position.y+0.5f-shootPos.position.y;
		float sin = y/x;
		float offheight = Mathf.Asin(sin)/3.14f*180;
		bullet.transform.rotation = Quaternion.Euler(new Vector3(0,0,offheight));
		bullet.name="fireball";
		bullet.att = getSkillCD("fireball").att;
		bullet.gamecontrol = gamecontrol;
		bullet.direction = (GameManager.playerObj.transform.position- shootPos.position+new Vector3(0,0.5f,0)).normalized;
		attCount++;
	}

	void SuperMove(){
		StartCoroutine(supermoving());
	}

	/// <summary>
	/// Dashes toward a point 1.3 below the player at 3.5 times speed for about two seconds, then
	/// snaps back to initPos and restarts the entrance walk through Move1.
	/// </summary>
	IEnumerator supermoving(){
		AudioSource.PlayClipAtPoint(SoundsManager.getByName("dragon_supermove"),transform.position);
		Vector3 direction = (GameManager.playerObj.transform.position-new Vector3(0,1.3f)-transform.position).normalized;
		float timecounting = 0;
		while(timecounting<2f){
			transform.position+=direction*Time.deltaTime*speed*3.5f;
			yield return new WaitForEndOfFrame();
			timecounting+=Time.deltaTime;
		}
		transform.position = initPos;
		path = MovePath.Move1;
		attCount++;
		dir=Vector2.zero;
		SetAnimation("idle",true);
	}

	/// <summary>
	/// Touching the player deals the boss's att, rounded down.
	/// </summary>
	void OnTriggerEnter2D(Collider2D c){
		switch(c.tag){
		case "Player":{
			PlayerAttribute pa = c.GetComponent<PlayerAttribute>();
			pa.LoseHp(Mathf.FloorToInt(att));
		}break;
		}
	}

		//在scene中标出巡航路线的位置
		void OnDrawGizmos(){
				// Draws a unit cube at each cruise point in the Scene view.
				if(paths.Length>0){
						foreach(Transform t in paths){
								Gizmos.DrawCube(t.position,Vector3.one);
						}
				}
		}
}
