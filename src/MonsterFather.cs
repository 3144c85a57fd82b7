/*
 * Holds the shared behaviour of a monster: stats loaded from level tables, damage handling, Spine
 * animation control, bullet spawning and removal. Several damage entry points (normal weapon hits,
 * boss hits, fire, ice, lightning, black hole) change the shared hp, state and joycontrol fields,
 * then report kills and points to gamecontrol so the shooting player is credited. Many of these
 * paths read info, which LoadAttribute fills. The bullet coroutine reads cds, which getSkills
 * fills. Animation calls go through wrappers that keep currentAnimation in step with track 0.
 * Death goes through Dead, or through a shrinking coroutine that ends in Dead or Destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterFather : MonoBehaviour {
	/// <summary>
	/// Passed to gamecontrol.RemoveMonster. The black-hole path sends it twice: once from
	/// RotateAndSmall and again from Dead.
	/// </summary>
	public int Initnum;							//在gameController上用來判斷index
	public monsterInfo info;					//怪物基本資料
	public MonsterUpdate infoupdate;			//怪物等級資料
	public MonsterName monstername;				//怪物名稱
	public MonsterType monstertype;				//怪物類型
	public MovePath path;						//行動方式
	public MoveDirection rootDir;				//胖子受傷時的移動方向

	/// <summary>
	/// Clamping differs by path. LoseHp, SpecialLoseHp and the boss handlers floor hp at 0, while
	/// Explose, Froze, LightingHit and repeat Bigsorption calls can leave it negative.
	/// </summary>
	public int hp;								//怪物現在的hp
	public int maxHp;							//怪物原始的hp
	
	public float speed;							//怪物移動速度
	public float balloonSpeed;					//怪物浮空速度
	public int att;								//怪物攻擊
	public RoleState state;						//以下判斷現在狀態
	public bool grounded;
	
	public string groundTag = string.Empty;
	
	public Transform groundcheck;
	public Transform head;						//魚,怪物重生位置.
	public Transform balloonPos;				//氣球連接位置.
	
	public MonsterHp monsterHp;					//怪物上面的hpbar
	public Balloon balloonInit;					//氣球
	public Transform pointInitTrans;			//puzzle位置.
	public Transform shootPos;					//射擊位置
	
	public GameControl gamecontrol;				
	/// <summary>
	/// LoadAttribute sets this from the table. Explose and SpecialKill double it, so repeated calls
	/// compound, e.g. 100 becomes 200 and then 400.
	/// </summary>
	public int pointvalue;
	public Vector2 dir = Vector2.zero;			//移動方向
	public Color balloonColor;					
	public SkeletonAnimation skeletonAnimation; //動畫
	public List<Vector2> needPos = new List<Vector2>();
	public Vector2 targetPos = Vector2.zero;	// 隨機射飛的時後目的地
	public int queueNum;						//現在射飛的怪在被射飛的怪物群中是第幾個
	public string currentAnimation = string.Empty;
	public Animator animator;
	/// <summary>
	/// LoseHp triggers the wood dodge only while this is 0 and increments it afterwards; nothing in
	/// this class resets it.
	/// </summary>
	public int attackCount = 0;					//用來判斷是否第一次碰到木劍
	
	public GameObject absorbWeapon;				//魚怪吸到的武器
	
	public List<CD> cds = new List<CD>();		//技能
	
	public GameObject root;						//離子
	public GameObject ropebear;					//套環怪
	public DistanceJoint2D joint;				//怪物在吊著的joint
	public string balloonName;
	public SpriteRenderer shadow;
	public bool canJump;
	/// <summary>
	/// Chooses which player the Attack methods aim at, and is copied into every MonsterWeapon they
	/// spawn.
	/// </summary>
	public bool p2; 							// can't be true if there's no 2p
	/// <summary>
	/// Names the energy to spawn when the monster dies; empty means none. checkEnergy clears it
	/// after spawning so it is spawned once.
	/// </summary>
	public string boomEnergy = string.Empty;
	public List<MonsterFather> fakers = new List<MonsterFather>();		//魔術師的分身

	protected float skilltimeCounting;
	
	/// <summary>
	/// Each listed case destroys the GameObject, and only EXPLOSE spawns an effect first. Destroy
	/// is deferred to the end of the frame, so Initnum is still readable for RemoveMonster. A value
	/// outside these cases destroys nothing but still removes the entry.
	/// </summary>
	public void Dead(DeadType dt){
		switch(dt){
		case DeadType.FALLDEAD:
			Destroy(this.gameObject);
			break;
		case DeadType.GOINSIDE:
			Destroy(this.gameObject);
			break;
		case DeadType.BLACKHOLE:
			Destroy(this.gameObject);
			break;
		case DeadType.EXPLOSE:
			EffectManager.initPref(EffectEnum.E_GroundExplode, this.transform.position);
			Destroy(this.gameObject);
			break;
		}	
		
		if(gamecontrol)
			gamecontrol.RemoveMonster(Initnum);
	}
	
	/// <summary>
	/// Set by each damage entry point before scoring, so points and energy go to the player who
	/// made the hit.
	/// </summary>
	public JoyControl joycontrol;//判斷是誰射的
	
	/// <summary>
	/// Fire damage. It reveals the hp bar, plays the hit effect, then tests hp &lt; 0 for the kill
	/// bonus. With hp 30, damage 30 leaves 0 and gives no bonus; damage 31 leaves -1, scores 2000
	/// and doubles pointvalue.
	/// </summary>
	public void Explose(int damage,JoyControl controller)
	{
		joycontrol = controller;
		
		if(monsterHp && !monsterHp.gameObject.activeSelf)
			monsterHp.gameObject.SetActive(true);
		
		EffectManager.initPref(EffectEnum.E_Firehit, this.transform.position);
		
		hp -= damage;
		HitEffect(this.transform.position);
		
		if(hp < 0)
		{
			if(gamecontrol)
				gamecontrol.totalkillbyone(2000);
			pointvalue *= 2;
			if(balloonInit)
				gamecontrol.ShootCombo(true,GameManager.WorldToUI(pointInitTrans.position),controller);
		}
	}
	
	/// <summary>
	/// Must be run with StartCoroutine. Each call deals 20. A lethal hit detaches the monster,
	/// spawns energy, scores 1000, releases the balloon, then freezes it. The second ice effect
	/// appears at 0.5 s, and physics returns at 1.5 s so the frozen body falls.
	/// </summary>
	public IEnumerator Froze(JoyControl controller = JoyControl.NONE)
	{
		joycontrol = controller;
		
		hp -= 20;
		if(hp <= 0)
		{
			if(ropebear)
			{
				Destroy(ropebear);
				// Unparent before the destroyed ring monster takes this child down with it.
				this.transform.parent = null;
			}
			if(root)
				Destroy(root);
			
			checkEnergy();
			
			gamecontrol.totalkillbyone(1000);
			
			gamecontrol.InitPoint(GameManager.WorldToUI(pointInitTrans.position),GameManager.WorldToUI(this.transform.position),
				Color.white,pointvalue,false,joycontrol);
			
			if(balloonInit)
			{
				balloonInit.fly();
				this.transform.parent = null;
			}
			GameObject iceEff = EffectManager.initPref(EffectEnum.E_Ice, this.transform.position);
			iceEff.transform.parent = this.transform;
			
			// Kinematic so physics cannot move it while frozen; Spine time scale 0 stops the
			// animation, and nothing here sets it back.
			rigidbody2D.isKinematic = true;
			path = MovePath.FALL;
			SetTimeScale(0f);
			
			yield return new WaitForSeconds(0.5f);
			
			iceEff = EffectManager.initPref(EffectEnum.E_Ice2, this.transform.position);
			iceEff.transform.parent = this.transform;
			
			yield return new WaitForSeconds(1f);
			rigidbody2D.isKinematic = false;
		}
	}
	
	/// <summary>
	/// A balloon monster passes the pull to its balloon. Other monsters set flytopos and targetPos,
	/// except SHIPMEMBER and CAPTAIN, which ignore the pull.
	/// </summary>
	public void sorption(Vector2 targetpos)
	{
		if(balloonInit)
		{
			balloonInit.Sorption(targetpos);
		}else if(monstertype != MonsterType.SHIPMEMBER && 
			monstertype != MonsterType.CAPTAIN)
		{
			flytopos = true;
			targetPos = targetpos;
		}
	}
	
	public bool beenTraced = false;
	
	/// <summary>
	/// Black-hole hit of 20 per call. Only a lethal call made while flytopos is false scores 3000,
	/// spawns energy, pins hp to 0 and starts the shrink. Later calls only subtract further, e.g. 0
	/// becomes -20.
	/// </summary>
	public void Bigsorption(Vector2 targetpos,JoyControl controller = JoyControl.NONE)
	{
		joycontrol = controller;
		
		hp -= 20;
		if(hp <= 0)
		{
			if(ropebear)
			{
				Destroy(ropebear);
				this.transform.parent = null;
			}
			if(root)
				Destroy(root);
			
			if(!flytopos)
			{
				gamecontrol.totalkillbyone(3000);
				checkEnergy();
				targetPos = targetpos;			
				flytopos = true;
				hp = 0;
				if(balloonInit)
				{
					this.transform.parent = null;
					balloonInit.fly();
				}
				
				if(gamecontrol)
					gamecontrol.InitPoint(GameManager.WorldToUI(pointInitTrans.position),GameManager.WorldToUI(this.transform.position),
				              Color.white,pointvalue,false,joycontrol);
				
				StartCoroutine(RotateAndSmall());
			}
		}
	}
	
	/// <summary>
	/// Removes the monster from gamecontrol first, then each fixed step divides the scale by (1 +
	/// dt) and spins 360°/s until |scale.x| ≤ 0.1. From scale 1 at dt 0.02 that takes about 117
	/// steps.
	/// </summary>
	IEnumerator RotateAndSmall()
	{
		if(gamecontrol)
			gamecontrol.RemoveMonster(Initnum);
		
		rigidbody2D.isKinematic = true;
		while(Mathf.Abs(transform.localScale.x) > 0.1f)
		{
			transform.localScale /= (1 + Time.deltaTime);
			transform.Rotate(new Vector3(0,0,180) * Time.deltaTime * 2); 
			yield return new WaitForFixedUpdate();
		}
		
		Dead(DeadType.BLACKHOLE); 
	}
	
	/// <summary>
	/// Shrinks four times more slowly, about 462 steps from 1 at dt 0.02, and destroys the object
	/// without calling gamecontrol.
	/// </summary>
	public IEnumerator Small()
	{
		rigidbody2D.isKinematic = true;
		while(Mathf.Abs(transform.localScale.x) > 0.1f)
		{
			transform.localScale /= (1 + Time.deltaTime/4);
			yield return new WaitForFixedUpdate();
		}
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Set while the monster is being pulled to targetPos. Bigsorption checks it so a kill scores
	/// only once, and WoodSKill clears it.
	/// </summary>
	public bool flytopos;
	
	
	/// <summary>
	/// Explodes through Dead, then drops this monster from gamecontrol's danger list; the deferred
	/// Destroy keeps this valid for that call.
	/// </summary>
	public void landKill()
	{
		Dead (DeadType.EXPLOSE);
		gamecontrol.removeDangerMonster(this);
	}
	
	
	
	
	/// <summary>
	/// Sets hp to 0 without destroying the object, and doubles the points. A balloon monster
	/// credits the combo to P1.
	/// </summary>
	public void SpecialKill()
	{
		AudioSource.PlayClipAtPoint(SoundsManager.getByName(info.hitsound), this.transform.position);
		hp = 0;
		pointvalue *= 2;
		
		if(balloonInit)
			gamecontrol.ShootCombo(true,GameManager.WorldToUI(pointInitTrans.position),JoyControl.P1);
	}
	
	/// <summary>
	/// Spawns the energy 2 units above the monster. It is shot to P1 outside the three versus
	/// modes, and to joycontrol in AIFLGHT and LOCALFLGHT. In INFINITE2P it is spawned but not
	/// shot. It then removes the glow child and clears boomEnergy.
	/// </summary>
	public void checkEnergy()
	{
		if(boomEnergy != string.Empty)
		{
			GameObject init = gamecontrol.InitEnergy(this.transform.position + new Vector3(0,2),boomEnergy);
			
			if(init.GetComponent<Energy>())
			{
				if(GameManager.gamemode != GameMode.INFINITE2P && GameManager.gamemode != GameMode.AIFLGHT
				&& GameManager.gamemode != GameMode.LOCALFLGHT)
					init.GetComponent<Energy>().Shoot(JoyControl.P1);
				
				if(GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT)
					init.GetComponent<Energy>().Shoot(joycontrol);
					
			}
			
			if(this.transform.FindChild("E_lightgreen(Clone)"))
				Destroy(this.transform.FindChild("E_lightgreen(Clone)").gameObject);
			
			boomEnergy = string.Empty;
		}
	}
	/// <summary>
	/// Ignores GOD state and does not set joycontrol; hp is floored at 0. SetAnimation skips if
	/// "hurt" is already current, but idle is still queued.
	/// </summary>
	public void SpecialLoseHp(int count)
	{
		AudioSource.PlayClipAtPoint(SoundsManager.getByName(info.hitsound), this.transform.position);
		
		SetAnimation("hurt",false);
		AddAnimation("idle",true);
		
		hp -= count;
		if(hp < 0)
			hp = 0;
		
		EffectManager.initPref(EffectEnum.E_Blood, this.transform.position);
	}
	
	/// <summary>
	/// Only an effect and a subtraction: no sound, clamp or kill scoring.
	/// </summary>
	public void LightingHit(int damage)
	{
		EffectManager.initPref(EffectEnum.E_Thunder, this.transform.position);
		hp -= damage;
	}
	
	/// <summary>
	/// Returns false only when the hit is rebounded. The wood dodge and GOD immunity return true
	/// with no damage. Order: reveal the hp bar (not for fake decoys), check skills, play the hit
	/// effect, check GOD, then apply damage.
	/// </summary>
	public bool LoseHp(int count, Vector2 weaponPos, bool singerpos, int attid, bool triggerSkill, 
		WeaponInit weapon,JoyControl control)
	{
		joycontrol = control;
		
		if(monsterHp && !monsterHp.gameObject.activeSelf 
			&& (monstertype != MonsterType.FAKEDOWN && monstertype != MonsterType.FAKECAT)
			)
			monsterHp.gameObject.SetActive(true);
		
			if(triggerSkill)
		{
				bool attCanTrigger = true;	
				
				// Piercing weapons and weapons with att above 200 bypass both the wood dodge and
				// the rebound.
				if(weapon != null)
				{
					if(weapon.passAtt || weapon.att > 200)
						attCanTrigger = false;
				}
				
				// The first qualifying hit is dodged by a swap; water weapons don't trigger it,
				// but a null weapon does.
				if(info.bullet == "wood" && attackCount == 0)
				{
					if(weapon == null || weapon.wt != WeaponType.WATER)
					{
						if(attCanTrigger)
						{
							StartCoroutine(WoodSKill());
							attackCount ++;
							return true;
						}
					}
				}
			
				// Needs a living balloon monster and a weapon with nonzero att. The weapon is
				// turned back at its shooter and no damage is taken.
				if(info.bullet == "rebound" && hp > 0 && balloonInit != null 
					&& weapon != null && attCanTrigger && weapon.att != 0)
				{
					Rebound(string.Empty,weapon);
					return false;
				}
			
		}
		
		// singerpos sends a point at x 1000, so the hurt animation plays "front" for any monster
		// left of that.
		HitEffect(!singerpos ? weaponPos : new Vector2(1000,0));
		
		if(state == RoleState.GOD)
		   return true;
		
		hp -= count;
		// The kill is counted only when hp drops below 0. With hp 10, a 10 hit leaves 0 and no
		// kill call; an 11 hit goes to -1, is clamped to 0 and calls totalkillbyone.
		if( hp < 0)
		{
			if(weapon != null && weapon.passAtt && balloonInit)
					gamecontrol.ShootCombo(true,GameManager.WorldToUI(pointInitTrans.position),control);
			
			hp = 0;
			if(gamecontrol)
				gamecontrol.totalkillbyone(attid);
		}
		
		return true;
	}
	
	/// <summary>
	/// Converts the player's weapon in place: it adds a MonsterWeapon aimed at whoever fired it,
	/// copies att, and removes the WeaponInit component. The animation changes only for a nonempty
	/// anim that differs from the current one.
	/// </summary>
	public void Rebound(string anim, WeaponInit wi){
		
		
		if(anim != string.Empty && currentAnimation != anim)
		{
			SetAnimationBreak(anim,false);
			AddAnimation("idle", true);
		}
		
		GameObject wobj = wi.gameObject;
		MonsterWeapon m  = wobj.AddComponent<MonsterWeapon>();
		m.mwt = MonsterWeaponType.TOPLAYER;
		m.p2 = wi.controller ==  JoyControl.P2;
		m.att = wi.att;
		Destroy(wi);
	}
	
	void WeaponTrigger(Collider2D c)
	{
		// Plays the rebound attack pose once; it is not restarted while "att_01" is current.
		if(info.bullet == "rebound" && hp > 0 && balloonInit != null 
			&& currentAnimation != "att_01")
		{
			
			SetAnimationBreak("att_01",false);
			AddAnimation("idle", true);
		}
	}
	
	 /// <summary>
	 /// Swap dodge. The monster is GOD for 0.75 s while the hp bar, skeleton and balloon skin are
	 /// hidden, and it is moved 2 units down. It then reappears and is set to IDLE, whatever its
	 /// state was before.
	 /// </summary>
	 IEnumerator WoodSKill()
	{
		flytopos = false;
		
		state = RoleState.GOD;
		EffectManager.initPref(EffectEnum.E_wood, this.transform.position);
		if(balloonInit)
		{
			balloonInit.HideSkeleton(false);
			balloonInit.transform.Translate(0,-1,0);
		}
		if(monsterHp)
			monsterHp.gameObject.SetActive(false);
		
		if(skeletonAnimation)
			skeletonAnimation.renderer.enabled = false;
		
		transform.Translate(0,-2,0);
		// At y -3 the drop gives -5, which is clamped to -4. z becomes 0 because the Vector3 is
		// built from two values.
		if(transform.position.y < - 4)
			transform.position = new Vector3(transform.position.x, -4);
		yield return new WaitForSeconds(.75f);
		if(monsterHp)
			monsterHp.gameObject.SetActive(true);
		EffectManager.initPref(EffectEnum.E_rolechange, transform.position);
		
		state = RoleState.IDLE;
		
		if(skeletonAnimation)
			skeletonAnimation.renderer.enabled = true;
		if(balloonInit)
		{
			balloonInit.HideSkeleton(true);
		}
		
	}
	
	/// <summary>
	/// Picks three spots: the current position, 2.5 below, and 1 left with 1.25 below. Two clones
	/// with hp 1, the "shu3" skin and the FAKEDOWN type take random spots and are listed in fakers.
	/// The original takes the last spot.
	/// </summary>
	public void Tribble()
	{
		Vector3 _posLeft = transform.position;
		Vector3 _posDown =  transform.position +  new Vector3(0, -2.5f);
		Vector3 _posRight = transform.position + new Vector3(-1, -1.25f);
		
		
		List<Vector3> posToReplace = new List<Vector3>();
		posToReplace.Add(_posLeft);
		posToReplace.Add(_posDown);
		posToReplace.Add(_posRight);
		
		for(int i  = 0 ; i < 2 ; i++)
		{
			GameObject fakeObj = Instantiate(this.gameObject) as GameObject;
			MonsterFather fakeMonster = fakeObj.GetComponent<MonsterFather>();
			fakeMonster.monstertype = MonsterType.FAKEDOWN;
			fakeMonster.hp = 1;
			fakeMonster.path = MovePath.Move1;
			fakeMonster.skeletonAnimation.initialSkinName = "shu3";
			fakeMonster.skeletonAnimation.Reset();
			fakers.Add(fakeMonster);
			
			// Removing each picked spot keeps the spots distinct: 3 choices, then 2, leaving 1 for
			// the original.
			int randInt = Random.Range(0, posToReplace.Count);


			fakeMonster.transform.position = posToReplace[randInt];
			posToReplace.RemoveAt(randInt);
			EffectManager.initPref(EffectEnum.E_rolechange, fakeMonster.transform.position);
			
		}
		transform.position = posToReplace[0];
		EffectManager.initPref(EffectEnum.E_rolechange, posToReplace[0]);
	}
	
	/// <summary>
	/// monster_fish01 gets no effects at all. monsterID 0 skips sound and animation but still
	/// bleeds. The hurt animation is "front" when the hit's x is greater than the monster's.
	/// </summary>
	void HitEffect(Vector2 weaponPos)
	{
		if(monstername == MonsterName.monster_fish01)
		{
			return;
		}
		
		if(info.monsterID != 0)
		{
			AudioSource.PlayClipAtPoint(SoundsManager.getByName(info.hitsound),this.transform.position);
			AudioSource.PlayClipAtPoint(SoundsManager.getByName("monster_Expo3"),this.transform.position);
			
			string orientation = string.Empty;
			if(weaponPos.x > this.transform.position.x)
				orientation = "front";
			else
				orientation = "back";
			
			SetAnimationBreak("hurt_" + orientation,false);
			switch(monstertype)
			{
			case MonsterType.SHIPMEMBER:
				AddAnimation("idle_02",true);
				break;
			default:
				AddAnimation("idle",true);
				break;
			}			
		}
		
		EffectManager.initPref(EffectEnum.E_Blood, this.transform.position);
	}
	
	/// <summary>
	/// Dispatches on the name string in info. Unknown names take no damage and return true, and the
	/// fish boss always returns true.
	/// </summary>
	public bool BossLoseHP(int value, Vector2 pos, GameObject c, bool triggerSkill, WeaponInit weapon)
	{
		switch(info.monsterName)
		{
		case "boss_fish01":
			FishBossLoseHp(value, pos, c);
			return true;
		case "boss_cat01":
			return CatBossLoseHp(value, pos, c, triggerSkill, weapon);
		case "boss_joker01":
			return JokerBossLoseHp(value, pos, c, triggerSkill, weapon);
		default:
			return true;
		}
	}
	
	/// <summary>
	/// GOD ignores the hit. From IDLE with skills on and a weapon, there is a 50% chance (Range
	/// 0–99 &lt; 50) to rebound and return false. A hit during ATTACKREADY stuns the boss. The hurt
	/// animation plays only from IDLE.
	/// </summary>
	bool CatBossLoseHp(int value, Vector2 pos, GameObject c, bool triggerSkill, WeaponInit weapon)
	{
		if(state == RoleState.GOD)
			return true;
		
		bool attackAble = true;
		
		if(state != RoleState.IDLE)
			attackAble = false;
		
		if(triggerSkill)
			if(attackAble)
				if(weapon != null)
					if(UnityEngine.Random.Range(0,100) < 50)
		{
					SetAnimation("att_04",false);
					AddAnimationLate("idle",true,0.3f);
					Rebound( string.Empty, weapon);

					return false;
				}
		
		if(state == RoleState.ATTACKREADY)
		{
			state = RoleState.STUN;
			SetAnimation("stun",true);
		}
		
		hp -= value;
		if( hp < 0)   
			hp = 0;
		
		if(attackAble)
		{
			SetAnimation("hurt",false);
			AddAnimationLate("idle",true,0.2f);
		}
		
		EffectManager.initPref(EffectEnum.E_Blood, pos, Quaternion.Euler(new Vector3(13,13,13)), 5);
		
		return true;
	}
	
	/// <summary>
	/// A hit from the left plays "hurt_front". The follow-up idle matches the form, and FORMFINAL
	/// reuses idle_04. GOD skips both the animation and the damage. A non-lethal FORM1 hit switches
	/// the path to JUMP.
	/// </summary>
	bool JokerBossLoseHp(int value, Vector2 pos, GameObject c, bool triggerSkill, WeaponInit weapon)
	{
		BossJoker joker = gameObject.GetComponent<BossJoker>();
		bool stuned = true;
				
		if(state == RoleState.GOD)
			stuned = false;
				
		if(stuned)
		{
			if(pos.x < gameObject.transform.position.x)
				SetAnimation("hurt_front",false);
			else
				SetAnimation("hurt_back",false);
			
			switch(joker.jokerpath)
			{
			case JokerPath.FORM1:
				AddAnimationLate("idle_01",true,0.2f);
				break;
			case JokerPath.FORM2:
				AddAnimationLate("idle_02",true,0.2f);
				break;
			case JokerPath.FORM3:
				AddAnimationLate("idle_03",true,0.2f);
				break;
			case JokerPath.FORM4:
				AddAnimationLate("idle_04",true,0.2f);
				break;
			case JokerPath.FORMFINAL:
				AddAnimationLate("idle_04",true,0.2f);
				break;
			}
		}
		
		if(state == RoleState.GOD)
			return true;
				
		hp -= value;
		if(hp < 0)
			hp = 0;		
		else if(joker.jokerpath == JokerPath.FORM1)
			path = MovePath.JUMP;
	
		EffectManager.initPref(EffectEnum.E_Blood, pos, Quaternion.Euler(new Vector3(13,13,13)), 5);
		
		return true;
	}
	
	/// <summary>
	/// A collider named "teeth" drops a tooth instead of taking damage. Otherwise the damage is
	/// floored at 0. From IDLE, there is a 50% chance to fire the beam while alive in Move2,
	/// followed by the hurt animation; other states only play a plain hit sound.
	/// </summary>
	void FishBossLoseHp(int value, Vector2 pos, GameObject c) 
	{
		bool attackAble = true;
		
		if(state != RoleState.IDLE)
			attackAble = false;
		
		if(c.name == "teeth")
			gameObject.GetComponent<FishBoss>().dropteeth();
		else{
			hp -= value;
			if( hp < 0)
				hp = 0;
			
			EffectManager.initPref(EffectEnum.E_Blood, pos, Quaternion.Euler(new Vector3(13,13,13)), 5);
			
			if(attackAble)
				{
				if(UnityEngine.Random.Range(0,100) < 50 && hp > 0 && path == MovePath.Move2)
					StartCoroutine(gameObject.GetComponent<FishBoss>().beam());
				
				AudioSource.PlayClipAtPoint(SoundsManager.getByName(info.hitsound),this.transform.position);
				SetAnimationBreak("hurt",false);
				
				if(state == RoleState.STUN)
					AddAnimation("dead_01",true);
				else
					AddAnimation("idle",true);
			}
			else
				AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.hit1),this.transform.position);
		}
	}
	
	
	/// <summary>
	/// Queues on track 0 after the current entry with no delay. It does not update
	/// currentAnimation, so isAnimation keeps reporting the last animation that was set.
	/// </summary>
	public void AddAnimation(string anim, bool loop)
	{
		if(skeletonAnimation)
			skeletonAnimation.state.AddAnimation(0,anim,loop, 0);
	}
	
	public void AddAnimationLate(string anim, bool loop, float t)
	{
		if(skeletonAnimation)
			skeletonAnimation.state.AddAnimation(0, anim, loop, t);
	}
	
	public bool isAnimation(string anim)
	{
		return currentAnimation == anim;
	}
	
	/// <summary>
	/// Skips when anim is already current, so looping states aren't restarted; SetAnimationBreak
	/// forces a restart.
	/// </summary>
	public void SetAnimation(string anim, bool loop)
	{
		if(currentAnimation != anim && skeletonAnimation)
		{
			skeletonAnimation.state.SetAnimation(0,anim,loop);
			currentAnimation = anim;
		}
	}
	
	public void SetAnimationBreak(string anim, bool loop)
	{
		if(skeletonAnimation)
		{
			skeletonAnimation.state.SetAnimation(0,anim,loop);
			currentAnimation = anim;
		}
	}
	
	/// <summary>
	/// Confuses every player present and mists the scene.
	/// </summary>
	public void Shout()
	{
		EffectManager.initPref(EffectEnum.E_Shout,shootPos.position);
		
		if(GameManager.playerObj)
			GameManager.playerObj.GetComponent<PlayerEventRecieve>().Confused();
		if(GameManager.playerObj2p)
			GameManager.playerObj2p.GetComponent<PlayerEventRecieve>().Confused();
		
		if(gamecontrol)
			gamecontrol.MistScene();
	}
	
	
	/// <summary>
	/// Fires once, or twice 0.1 s apart for dart01, using cds[0].att, so getSkills must have run.
	/// The force is (force.x × x-distance, force.y) / 5: a prefab force of (2,10) at distance 10
	/// gives (4,2).
	/// </summary>
	public IEnumerator Attack() {
		int attcount = 1;
		if(info.bullet == "dart01")
			attcount = 2;
		
		for(int i = 0;i <attcount;i ++)
		{
			AudioSource.PlayClipAtPoint(SoundsManager.getByName("monsteratt01"),this.transform.position);
			GameObject weapon =  Instantiate(Resources.Load("Prefabs/Bullet/" + info.bullet),
			                                 shootPos.position,new Quaternion()) as GameObject;
			MonsterWeapon mw = weapon.GetComponent<MonsterWeapon>();
			mw.gamecontrol = gamecontrol;
			mw.p2 = p2;
			mw.att = cds[0].att;
			
			float playerX = 0;
			if(p2)
				playerX = GameManager.playerObj2p.transform.position.x;
			else
				playerX = GameManager.playerObj.transform.position.x;
			
			float _x = Mathf.Abs(shootPos.transform.position.x - playerX);
			
			mw.Force = new Vector2(mw.Force.x * _x, mw.Force.y) / 5;

			yield return new WaitForSeconds(0.1f);
		}
	}
	
	
	/// <summary>
	/// Same aiming, except that in AIFLGHT with pvpChangeStance it targets the other player. The
	/// prefab's own att is kept.
	/// </summary>
	public void Attack(string n){
		AudioSource.PlayClipAtPoint(SoundsManager.getByName("monsteratt01"),this.transform.position);
		GameObject weapon =  Instantiate(Resources.Load("Prefabs/Bullet/" + n),
		                                 shootPos.position,new Quaternion()) as GameObject;
		MonsterWeapon mw = weapon.GetComponent<MonsterWeapon>();
		mw.gamecontrol = gamecontrol;
		mw.p2 = p2;
		
		float playerX = 0;
		
		if(p2)
			playerX = GameManager.playerObj2p.transform.position.x;
		else
			playerX = GameManager.playerObj.transform.position.x;
		
		if(GameManager.gamemode == GameMode.AIFLGHT && GameManager.pvpChangeStance)
		{
			if(p2)
				playerX = GameManager.playerObj.transform.position.x;
			else
				playerX = GameManager.playerObj2p.transform.position.x;
		}
		
		float _distance = Mathf.Abs(shootPos.transform.position.x - playerX);
		
		mw.Force = new Vector2(mw.Force.x * _distance, mw.Force.y) / 5;
	}
	
	/// <summary>
	/// Like the overload above, but it spawns at pos and measures the distance from there.
	/// </summary>
	public void Attack(string n, Transform pos)
	{
		AudioSource.PlayClipAtPoint(SoundsManager.getByName("monsteratt01"),this.transform.position);
		GameObject weapon =  Instantiate(Resources.Load("Prefabs/Bullet/" + n),
		                                 pos.position,new Quaternion()) as GameObject;
		MonsterWeapon mw = weapon.GetComponent<MonsterWeapon>();
		mw.gamecontrol = gamecontrol;
		mw.p2 = p2;

		float playerX = 0;
		
		if(p2)
			playerX = GameManager.playerObj2p.transform.position.x;
		else
			playerX = GameManager.playerObj.transform.position.x;
		
		if(GameManager.gamemode == GameMode.AIFLGHT && GameManager.pvpChangeStance)
		{
			if(p2)
				playerX = GameManager.playerObj.transform.position.x;
			else
				playerX = GameManager.playerObj2p.transform.position.x;
		}
		
		float _distance = Mathf.Abs(pos.position.x - playerX);
		
		mw.Force = new Vector2(mw.Force.x * _distance, mw.Force.y) / 5;
	}
	
	/// <summary>
	/// Replaces the whole list; the bullet coroutine reads its first entry.
	/// </summary>
	public void getSkills()
	{
		cds = Global.foodielocation.getMonsterSkill(info.monsterName);
	}
	
	public void SetUpDiff(){
		
	}
	
	/// <summary>
	/// Returns the first skill with that name, or null.
	/// </summary>
	public CD getSkillCD(string n){
		foreach(CD cd in cds){
			if(cd.skillName == n)
				return cd;
		}
		return null;
	}

	/// <summary>
	/// Resets hp and maxHp to the level value, so it also heals. It also resets pointvalue, undoing
	/// any earlier doubling.
	/// </summary>
	public void LoadAttribute(int level){
		monsterInfo init = Global.foodielocation.getMonsterInfo(monstername.ToString());
		MonsterUpdate _infoupdate = Global.foodielocation.getMonsterUpdateInfo(monstername.ToString(), level);
		
		pointvalue = init.pointValue;
		info = init;
		infoupdate = _infoupdate;
		
		canJump = init.jump;
		hp = maxHp = _infoupdate.hp;
		att = _infoupdate.att;
		speed = _infoupdate.speed;
		balloonSpeed = _infoupdate.balloonSpeed;
	}
	
	public void SetTimeScale(float t)
	{
		skeletonAnimation.state.TimeScale = t;
	}
}
