/*
 * Runs a boss enemy built on MonsterFather. Each frame Update checks ground contact, reads the
 * current Spine animation and hands control to fake or real logic by monster type. The real boss
 * walks in, summons a pig, mounts a bird on trigger, then cycles a list of named skills gated by
 * cooldowns and a timer; each skill is a coroutine that sets state and animations. The projectiles
 * themselves are spawned from Spine events in HandleEvent, so hits follow animation timing.
 * tribbleattack clones this whole object as fake copies that run only LogicFake and destroy
 * themselves after their attack02 shot.
 */
using UnityEngine;
using System.Collections;
public class BossCat : MonsterFather {
	UIControl uicontrol;
	public float speedX;	
	public float speedy;
	/// <summary>
	/// Index into skillsorderList of the next skill to try; wraps back to 0 after the last entry.
	/// </summary>
	int skillindex =0;
	/// <summary>
	/// Skill names must match the cases in LogicReal's switch; the list needs at least one entry
	/// before Move2 indexes it.
	/// </summary>
	public System.Collections.Generic.List<string> skillsorderList = new System.Collections.Generic.List<string> (); 
	float targetRotZ;
	float angel;

	GameObject boss_cat01pig;
	GameObject pig;
	RaycastHit2D hit;
	GameObject kunaiObj;
	GameObject shurikenObj;
	GameObject tribblekunaiObj;
	GameObject birObj;
	/// <summary>
	/// Birds spawned by superkill; destroyed ones read as null and are pruned while the skill
	/// waits.
	/// </summary>
	System.Collections.Generic.List<GameObject> birds = new System.Collections.Generic.List<GameObject>();
	public Transform shootPosShuriken;

	//初始化设定boss普通状态
	void Start () {
		// Prefabs are loaded once here and cloned later by the skills and by the Spine event
		// handler.
		boss_cat01pig = Resources.Load ("Prefabs/boss_cat01pig") as GameObject;
		kunaiObj = Resources.Load ("Prefabs/Bullet/kunai01") as GameObject;
		shurikenObj = Resources.Load ("Prefabs/Bullet/shuriken01") as GameObject;
		tribblekunaiObj = Resources.Load ("Prefabs/Bullet/tribblekunai01") as GameObject;
		birObj = Resources.Load ("Prefabs/boss_cat01bird") as GameObject;
		uicontrol = GameObject.FindWithTag ("UIControl").GetComponent<UIControl> ();
		if(skeletonAnimation){
			skeletonAnimation.state.Event += HandleEvent;	
		}		
		LoadAttribute (1);
		getSkills ();
	}
	
	/// <summary>
	/// Maps Spine event names to effects: attack02 passes true for fake copies so they remove
	/// themselves after firing, and attack05 takes 100 hp straight from the player.
	/// </summary>
	void HandleEvent(Spine.AnimationState state,int trackIndex,Spine.Event e){
		switch (e.ToString()) {
		case "attack01":
			shootkunai();
			this.state = RoleState.IDLE;
			break;
		case "attack02":
			if(monstertype== MonsterType.FAKECAT){
				StartCoroutine(shoottribblekunai(true));
			}else{
				StartCoroutine(shoottribblekunai(false));
			}
			break;
		case "attack03":
			shootbigDart();
			break;
		case "attack05":
			GameManager.playerObj.GetComponent<PlayerAttribute>().LoseHp(100);
			EffectManager.initPref(EffectEnum.E_zhanji,GameManager.playerObj.transform.position);
			break;
		case "attack06":
			break;
		}
	}
	
	void Update () {		
		// Linecast from the boss down to groundcheck, tested only against the Ground layer through
		// the bitmask.
		hit = Physics2D.Linecast (transform.position, groundcheck.position, 1 << LayerMask.NameToLayer ("Ground"));
		grounded = hit;
		if (hit) {
			groundTag = hit.transform.tag;
		} else {
			groundTag = string.Empty;
		}
		if(grounded){
			shadow.enabled = true;
		}else{
			shadow.enabled = false;
		}
		if(skeletonAnimation){
			// Track 0 holds the main animation that the AIRINTO check in LogicReal compares
			// against.
			currentAnimation = skeletonAnimation.state.GetCurrent(0).animation.name;
		}
		switch(monstertype){
		case MonsterType.FAKECAT:
			LogicFake ();
			break;
		default:
			LogicReal ();
			break;
		}
		
	}
	/// <summary>
	/// Moves at half speed and reports arrival within 0.1 units, so callers retry every frame until
	/// it returns true. With leftright false the facing stays fixed at negative x scale.
	/// </summary>
	bool movetoTarget(Vector2 targetPos,bool leftright){		
		dir = (targetPos-new Vector2(transform.position.x,transform.position.y)).normalized;
		float nowSpeed = speed*0.5f;
		if(leftright){
			if(targetPos.x>transform.position.x){
				transform.localScale = new Vector3 (Mathf.Abs (transform.localScale.x) * -1, transform.localScale.y, 1);
			}else{
				transform.localScale = new Vector3 (Mathf.Abs (transform.localScale.x), transform.localScale.y, 1);
			}
		}else{
			transform.localScale = new Vector3 (Mathf.Abs (transform.localScale.x) * -1, transform.localScale.y, 1);
		}
		if (Vector2.Distance(transform.position,targetPos)>=0.1f) {
			transform.position += (Vector3)dir * nowSpeed * Time.deltaTime;
			return false;
		}
		return true;
	}
	/// <summary>
	/// Five times normal speed: with speed 4 and deltaTime 0.02 a step is 0.4 units, so within 0.4
	/// units the boss lands exactly on the target. Facing flips only when the target lies to the
	/// right.
	/// </summary>
	bool quicktoTarget(Vector2 targetPos){
		dir = (targetPos-(Vector2)transform.position).normalized;
		float nowSpeed = speed*5f;
		if(targetPos.x>transform.position.x){
			transform.localScale = new Vector3 (Mathf.Abs (transform.localScale.x) * -1, transform.localScale.y, 1);
		}	
		// One frame's travel: within it the boss snaps onto the target instead of stepping past.
		float costdist = nowSpeed*Time.deltaTime;
		if (Vector2.Distance(transform.position,targetPos)>=costdist) {
			transform.position += (Vector3)dir * nowSpeed * Time.deltaTime;
			return false;
		}
		transform.position = targetPos;
		return true;
	}
	/// <summary>
	/// Flies the pig at twice speed, one step per fixed update, until it is within 0.1 units; the
	/// boss then plays its jump animations and regains full gravity.
	/// </summary>
	IEnumerator flypigtopos(Vector3 pos){
		while (Vector3.Distance(pig.transform.position,pos)>0.1f) {		
			Vector3 dir = (pos-pig.transform.position).normalized;
			float nowSpeed = speed*2f;
			if(pos.x>pig.transform.position.x){
				pig.transform.localScale = new Vector3 (Mathf.Abs (pig.transform.localScale.x) * -1, pig.transform.localScale.y, 1);
			}else{
				pig.transform.localScale = new Vector3 (Mathf.Abs (pig.transform.localScale.x), pig.transform.localScale.y, 1);
			}
			pig.transform.position += dir * nowSpeed * Time.deltaTime;
			yield return new WaitForFixedUpdate ();
		}
		SetAnimation("jump_01",false);
		AddAnimation("jump_02",true);
		rigidbody2D.gravityScale =1;
	}
	/// <summary>
	/// Fake copies wait in Move1 until tribbleattack switches them to Move2, then play att_02 once;
	/// STOP keeps the attack from repeating.
	/// </summary>
	void LogicFake(){
		switch(path){
		case MovePath.Move2:
			SetAnimation("att_02",false);
			AddAnimationLate("idle",true,0.7f);
			path = MovePath.STOP;
			break;
		}
	}
	void LogicReal(){		
		if(monsterHp){
			monsterHp.SetSliderValue((float)hp/(float)maxHp);
		}

		// Publishes the boss state each frame and ticks every skill cooldown in cds.
		GameManager.bossState = state;
		foreach(var c in cds){
			c.update();
		}
		switch(path){
		case MovePath.Move1:
			// Walks to x 0.5; the null check spawns the pig only once, even though arrival stays
			// true on later frames.
			if (movetoTarget (new Vector2 (0.5f, transform.position.y), true)) {
				if(pig==null){
					pig = Instantiate (boss_cat01pig, new Vector3 (-4, -1),Quaternion.identity) as GameObject;
					pig.transform.rotation = boss_cat01pig.transform.rotation;
					StartCoroutine(flypigtopos(new Vector3(transform.position.x,-1)));
				}
			}
			// Ends the AIRINTO entry by returning to IDLE once none of the listed animations is
			// playing.
			if(currentAnimation!="idle"){
				if(state == RoleState.AIRINTO&& !isAnimation("jump_02") && !isAnimation("att_05")
				   &&!isAnimation("att_06")&&!isAnimation("stun"))
					state = RoleState.IDLE;
			}
		break;
		case MovePath.Move2:
			// At zero hp the boss falls slowly (gravity 0.05) through the FALL case, which
			// destroys it below y -7.
			if(hp <= 0){
				if(monsterHp){
					Destroy(monsterHp.gameObject);
				}
				state = RoleState.DEAD;
				path = MovePath.FALL;
				rigidbody2D.gravityScale = 0.05f;
				StopAllCoroutines();
				SetAnimation("stun",true);
			}
			// The timer counts down only in IDLE. When the current skill's cooldown is ready and
			// the timer is below 0, the index advances and the skill starts: with [normalattack,
			// bigdart] and index 0, normalattack runs and the index becomes 1. While the cooldown
			// is not ready the index stays and the boss bobs to random heights.
			if(!isAttacking() ){
				if (state == RoleState.IDLE) {
					skilltimeCounting-=Time.deltaTime;
					string skills = skillsorderList[skillindex];
					CD cd = getSkillCD(skills);
					if(cd.canUse()){
						if(skilltimeCounting<0 ){
							skillindex++;
							if(skillindex>=skillsorderList.Count){
								skillindex=0;
							}	
							switch(skills){
							case "bigdart":
								StartCoroutine(bigdart());
								break;
							case "superkill":
								StartCoroutine(superkill());
								break;
							case "normalattack":
								StartCoroutine(normalattack());
								break;
							case "tribbleattack":
								StartCoroutine(tribbleattack());
								break;
							}
							cd.UseSkill();
							skilltimeCounting = 5;
						}
					}else{
						if (movetoTarget (targetPos, false)) {
							// Picks a new height in [-2.5, 1.5) at the current x once the previous
							// one is reached.
							targetPos = new Vector2(transform.position.x,Random.Range(-2.5f,1.5f));
						}
					}
				}
			}
		break;
		case MovePath.FALL:
			GameManager.bossdeadeffectover = true;
			state = RoleState.DEAD;
			if(transform.position.y<-7){
				path = MovePath.STOP;
				Destroy(this.gameObject);
			}
			break;
		}
	}
	/// <summary>
	/// Runs in GOD state and spawns four birds at x 1.4, 3.9, 6.4 and 8.9, 0.2 s apart. If all are
	/// destroyed within 8 s the skill ends in IDLE with no attack. Otherwise the boss dashes to
	/// each survivor, then to the player for att_05, whose attack05 event deals the damage. After
	/// one second it returns above the pig.
	/// </summary>
	IEnumerator superkill(){
		state = RoleState.GOD;
		for(int i=0;i<4;i++){
			SetAnimation("att_06",false);
			AddAnimation("idle",true);
			GameObject bird = Instantiate(birObj,new Vector3(1.4f+i*2.5f,-5.5f),Quaternion.identity) as GameObject;
			birds.Add(bird);
			yield return new WaitForSeconds(0.2f);
		}
		bool attack = true;
		float timecounting =0;
		while(timecounting<8){
			// Walking backwards keeps RemoveAt from skipping the element that shifts into the
			// freed slot.
			for(int i=birds.Count-1;i>=0;i--){
				if(birds[i] ==null){
					birds.RemoveAt(i);
				}
			}
			if (birds.Count == 0) {
				state = RoleState.IDLE;
				attack=false;
				break;
			}
			timecounting+= Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
		if(attack){
			SetAnimation("jump_01",false);
			AddAnimation("jump_02",true);
			// Detaches the pig so it stays put while the boss dashes between birds.
			pig.transform.parent = null;
			for(int i=0;i<birds.Count;i++){			
				if(birds[i]){
					while(!quicktoTarget(birds[i].transform.position)){
						yield return new WaitForFixedUpdate();
					}
					EffectManager.initPref(EffectEnum.E_rolechange,transform.position);
					yield return new WaitForSeconds(0.2f);
				}
			}
			birds.Clear();
			if(GameManager.playerObj){
				while(!quicktoTarget(GameManager.playerObj.transform.position)){
				}
				SetAnimation("att_05",false);
				AddAnimationLate("idle",true,0.9f);
			}
			yield return new WaitForSeconds(1);
			transform.position = pig.transform.position + new Vector3(0,1,0);
			state = RoleState.IDLE;
		}
	}
	/// <summary>
	/// Only plays the animation; the shuriken comes from the attack03 event, which also sets
	/// ATTACKREADY.
	/// </summary>
	IEnumerator bigdart(){
		state = RoleState.ATTACK;
		SetAnimation("att_03",false);
		yield return new WaitForSeconds(0.8f);
		AddAnimation ("idle", true);
		yield return new WaitForSeconds(2f);
	}
	void shootbigDart(){
		state = RoleState.ATTACKREADY;
		GameObject weapon = Instantiate(shurikenObj,shootPosShuriken.position,Quaternion.identity) as GameObject;
		MonsterWeapon mw = weapon.GetComponent<MonsterWeapon>();
		mw.att = 1;
		mw.attacker = this.transform;
	}
	/// <summary>
	/// After a 0.6 s mudra in GOD state the boss drops to y -0.88 and spawns three fakes. All of
	/// them, and then the boss itself, start att_02 together.
	/// </summary>
	IEnumerator tribbleattack(){
		state = RoleState.GOD;
		SetAnimation("mudra",false);
		AddAnimationLate("idle",true,0.6f);
		yield return new WaitForSeconds (0.6f);
		state = RoleState.ATTACK;
		while(true){
			if(movetoTarget(new Vector3(transform.position.x,-0.88f),false)){
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		Vector3 pos1 = new Vector3(transform.position.x,1.6f);
		Vector3 pos3 = new Vector3(transform.position.x,-3.6f);
		Vector3 pos4 = new Vector3(transform.position.x,0.4f);
		Vector3 pos5 = new Vector3(transform.position.x,-2.25f);
		System.Collections.Generic.List<Vector3> poses = new System.Collections.Generic.List<Vector3>();
		poses.Add(pos1);
		poses.Add(pos3);
		poses.Add(pos4);
		poses.Add(pos5);
		for(int i=0;i<3;i++){
			// The clone copies this whole object, including a pig parented under it, so that child
			// is destroyed on the copy.
			GameObject fake = Instantiate(gameObject) as GameObject;
			MonsterFather mf = fake.GetComponent<MonsterFather>();
			mf.monstertype = MonsterType.FAKECAT;
			mf.path = MovePath.Move1;
			mf.hp = 1;
			fakers.Add(mf);
			if(fake.transform.FindChild("boss_cat01pig(Clone)")){
				Destroy(fake.transform.FindChild("boss_cat01pig(Clone)").gameObject);
			}
			// Each fake takes a random remaining slot, which is then removed: 4 slots give indices
			// 0–3, then 0–2, then 0–1, leaving one slot unused.
			int idx = Random.Range(0,poses.Count);
			mf.transform.position = poses[idx];
			poses.RemoveAt(idx);
			EffectManager.initPref(EffectEnum.E_rolechange,mf.transform.position);
			yield return new WaitForSeconds(0.1f);
		}
		for(int i=0;i<fakers.Count;i++){
			fakers[i].path = MovePath.Move2;
		}
		// fakers is cleared so the next tribbleattack switches only its own copies.
		fakers.Clear();
		SetAnimation("att_02",false);
		yield return new WaitForSeconds(0.7f);
		AddAnimation ("idle", true);
	}
	/// <summary>
	/// Five att_01 swings, 0.667 s apart; each attack01 event fires a kunai and sets IDLE, and the
	/// state is set to IDLE again at the end.
	/// </summary>
	IEnumerator normalattack(){
		state = RoleState.ATTACK;
		for (int i=0; i<5; i++) {
			SetAnimation("att_01",false);
			yield return new WaitForSeconds(0.667f);
			AddAnimation ("idle", true);
		}
		state = RoleState.IDLE;
	}
	void shootkunai(){
		GameObject weapon = Instantiate(kunaiObj,shootPos.position,Quaternion.identity) as GameObject;
		MonsterWeapon mw = weapon.GetComponent<MonsterWeapon>();
		mw.att = 5;
	}
	/// <summary>
	/// For fakes (des true) the clone destroys itself one second after firing.
	/// </summary>
	IEnumerator shoottribblekunai(bool des){
		GameObject weapon = Instantiate(tribblekunaiObj,shootPos.position,Quaternion.identity) as GameObject;
		weapon.transform.rotation = tribblekunaiObj.transform.rotation;
		MonsterWeapon mw = weapon.GetComponent<MonsterWeapon>();
		mw.att = 5;
		state = RoleState.IDLE;
		yield return new WaitForSeconds(1);
		if(des){
			Destroy(gameObject);
			EffectManager.initPref(EffectEnum.E_rolechange,transform.position);
		}
	}
	bool isAttacking(){
		if (skeletonAnimation) {
			return false;
		}
		return false;
	}
	/// <summary>
	/// Bird contact while IDLE, with a bird not yet parented, makes the boss perch 0.6 units above
	/// it and parents the bird under the boss. Gravity is set to zero, the game phase switches to
	/// GAMING and Move2 starts with a first random height. A MonsterWeaponN projectile is always
	/// consumed, but it costs 20 hp only when the boss is stunned.
	/// </summary>
	void OnTriggerEnter2D(Collider2D c){
		switch (c.tag) {
		case "Bird":
			if(state == RoleState.IDLE && c.transform.parent == null){
				transform.position = c.transform.position + new Vector3(0,0.6f);
				rigidbody2D.gravityScale =0;

				c.transform.parent = transform;
				rigidbody2D.isKinematic = true;
				rigidbody2D.isKinematic = false;
				GameManager.gameproduce = GameProduce.GAMING;
				path= MovePath.Move2;
				targetPos = new Vector2(transform.position.x,Random.Range(-2.5f,1.5f));
			}
			break;
		case "MonsterWeaponN":
			Destroy(c.gameObject);
			if(state==RoleState.STUN){
				hp -=20;
				EffectManager.initPref(EffectEnum.E_Bomb, transform.position);
				state = RoleState.IDLE;
				SetAnimation("hurt",true);
				AddAnimationLate("idle",true,0.3f);
			}else{
				state = RoleState.IDLE;
			}
			break;
		}
	}
}
