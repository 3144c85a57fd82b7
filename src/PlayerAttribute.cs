/*
 * Tracks one player's hit points and role skills. Start reads the saved role's hp and skill list,
 * setting a flag and a cooldown for each skill, and LoseHp applies damage. Each frame Update
 * copies the role state into GameManager for this player's slot, refreshes the hp bar, and then
 * either handles death (relive skill, delayed relive panel or a death animation played once,
 * depending on mode) or, while alive, runs SkillUpdate for the burst and magic-shield skills. The
 * controller slot and animations come from the PlayerAnimation on the same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PlayerAttribute : MonoBehaviour {
	public GameObject defense;
	public MonsterHp hpSlider;
	/// <summary>
	/// Cooldown per skill name, filled by loadAttribute; a duplicate skill name makes
	/// Dictionary.Add throw.
	/// </summary>
	private Dictionary<string, CD> cds = new Dictionary<string, CD> ();
	public int hp;
	public int maxhp;
	private PlayerAnimation animationcontrol;
	private RoleState state=RoleState.IDLE;
	private RoleSkill[] skills;
	private bool crazy = false;



	//发疯
	public static int crazycount=0;
	/// <summary>
	/// Burst conditions are only tested once more than 0.2 s has built up in crazytimeCounting,
	/// which is reset only when a burst fires.
	/// </summary>
	private float crazytimeinterval=0.2f;
	private float crazybufftime;
	private float crazytimeCounting;
	private float crazybufftimeCounting;
	//魔法盾
	private bool magicshield = false;
	private GameObject magicshieldObjinit;
	private GameObject magicshieldObj;

	//复活
	private bool relive=false;
	/// <summary>
	/// Set when the delayed relive panel is started so the coroutine runs once; Relive clears it.
	/// </summary>
	private bool showrelive=false;
	public int relivecount=0;
	void Awake(){
		magicshieldObj=Resources.Load("Prefabs/magicshield") as GameObject;
		
	}

	void Start(){
		animationcontrol=GetComponent<PlayerAnimation>();
		
		loadAttribute();
		if(hpSlider){
			hpSlider.gameObject.SetActive(false);
		}
	}

	void Update () {
		//把自己的状态传递给游戏总控制
		//当前的游戏状态
		
		if(animationcontrol.controller==JoyControl.P1){
			GameManager.playerState = state;
		}else{
			GameManager.playerState2p = state;
		}
		
		//hp条
		if(hpSlider){
			hpSlider.SetSliderValue((float)hp/(float)maxhp);
		}

		//角色血量不足移除
		if (hp <= 0) {
			if(state!=RoleState.DEAD){
				// The relive skill is spent on the first death: hp returns to max and the flag is
				// cleared, so the next time hp reaches zero the player dies.
				if(relive==false){
					state=RoleState.DEAD;
					animationcontrol.SetAnimation ("dead", false);
					animationcontrol.AddAnimation ("dead_fall", true, 0.0F);
					AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.fall1), transform.position);
				}else if(relive==true){
					hp=maxhp;
					EffectManager.initPref(EffectEnum.E_Relive,transform.position);
					relive=false;
				}
				
				
				

			}else if(GameManager.gamemode==GameMode.INFINITE2P ||
				GameManager.gamemode==GameMode.LOCALFLGHT ||
			         GameManager.gamemode==GameMode.AIFLGHT){
				// Once dead in the two-player and fight modes, the death animation is replayed
				// once per slot, guarded by the GameManager flags.
				state=RoleState.DEAD;
				if(animationcontrol.controller==JoyControl.P1 && !GameManager.deadeffectover){
					animationcontrol.SetAnimation("dead", false);
					animationcontrol.AddAnimation("dead_fall", true, 0.0F);
					GameManager.deadeffectover=true;
				}
				if(animationcontrol.controller==JoyControl.P2 && !GameManager.deadeffectover2p){
					animationcontrol.SetAnimation ("dead", false);
					animationcontrol.AddAnimation ("dead_fall", true, 0.0F);
					GameManager.deadeffectover2p=true;
				}
				
			}else{
				
				// In other modes, with relivecount 0 the relive panel is opened after a delay;
				// otherwise deadeffectover is set instead.
				if(!GameManager.deadeffectover && !showrelive){
					if(relivecount==0){
						
						StartCoroutine(waitShowRelive());
					}else{
						GameManager.deadeffectover=true;
					}
						
						
					
				}
			}
				
		}else{
			
				SkillUpdate ();
			
		}
	}
	/// <summary>
	/// Restores full hp and plays appear; LoseHp ignores damage while appear is the current
	/// animation.
	/// </summary>
	public void Relive(){
		EffectManager.initPref(EffectEnum.E_Relive,transform.position);
		hp=maxhp;
		showrelive=false;
		animationcontrol.SetAnimation("appear", false);
		animationcontrol.AddAnimation ("idle", true, 0.0F);
		state=RoleState.IDLE;
	}
	private void loadAttribute(){
		
		int rid = Global.savedata.account.role;
							Role info = Global.foodielocation.getRoleInfo (rid);
							// The base hp is overwritten by the level-based hp below; the TRY
							// mode keeps its 10000.
							maxhp=hp=info.hp;
							
							this.name = info.name;
							if(GameManager.gamemode==GameMode.TRY){

								maxhp=hp=10000;
							}
							
							//更新角色的属性
							RoleUpdate ru = Global.foodielocation.getroleUpdate(rid,Global.savedata.getRole(rid).level);
							if(GameManager.gamemode!=GameMode.TRY){
								maxhp=hp=ru.hp;
							}
							//角色的技能
							skills = Global.foodielocation.getroleskill (info.skillid);
							// Each known skill name sets its flag; every skill, known or not, gets
							// a cooldown keyed by its name.
							for (int i=0; i< skills.Length; i++) {
									switch (skills [i].skillname) {
									case "burst":
											crazy = true;
											crazybufftime = skills [i].bufftime;
											break;
									case "magicshield":
											magicshield = true;
											break;
									case "addcoin":
											GameManager.coinBuff = true;
											break;
									case "relive":
											relive = true;
											break;
									}
									CD cd = new CD (skills [i].skillname, skills [i].cd, 0);
									cds.Add (skills [i].skillname, cd);
							}
							
							
	}



	public void LoseHp (int value) {
		// The hp bar hidden in Start appears on the first hit, even one ignored below.
		if(hpSlider && !hpSlider.gameObject.activeSelf){
			hpSlider.gameObject.SetActive(true);
		}
		if(animationcontrol.currentAnimation=="appear"){
			return;
		}
		
		if (GameManager.gameproduce != GameProduce.OVER) {
						// Damage only lands while hp is above 0 and the game is not over. Example:
						// hp 10 taking 15 is clamped to 0 with no hurt animation; taking 10
						// reaches exactly 0 and still plays hurt.
						if (hp > 0) {
							hp = hp - value;
							if(hp<0){
								hp=0;
							}else{
								// A Boomerang role plays its no-weapon hurt only when out of
								// bullets; with bullets left no hurt animation plays.
								if(animationcontrol.roleinfo.bullet=="Boomerang"){
									if(GetComponent<Shoot>().bulletCount==0){
										animationcontrol.SetAnimation("hurt_noweapon", false);
										animationcontrol.AddAnimation ("idle_noweapon", true, 0.0F);	
									}
								}else{
									animationcontrol.SetAnimation("hurt", false);
									animationcontrol.AddAnimation ("idle", true, 0.0F);
								}
								
							}
							
						}
				}
	}

	/// <summary>
	/// After 1 s the game is paused with timeScale 0 and the relive panel opens.
	/// </summary>
	IEnumerator waitShowRelive(){
		showrelive=true;
		
		yield return new WaitForSeconds(1f);
		Time.timeScale=0;
		animationcontrol.uicontrol.ShowRelive();

	}
	public void SkillUpdate () {
		
			// Every cooldown ticks on each frame SkillUpdate runs, even outside GAMING.
			foreach (KeyValuePair<string, CD> c in cds) {
				
					c.Value.update ();

		}
		if (GameManager.gameproduce == GameProduce.GAMING) {
			if (crazy) {
				//炸死的技能
				if(GameManager.Burstmode==true){
					// Buff time counts only while Burstmode is on; reaching crazybufftime turns it
					// off and restarts the count.
					crazybufftimeCounting+=Time.deltaTime;
				}
				crazytimeCounting += Time.deltaTime;
				if(crazybufftimeCounting>=crazybufftime){
					//移除角色血量富裕出来的buff
					GameManager.Burstmode=false;
					crazybufftimeCounting=0;
				}
				
				
				if (crazytimeCounting > crazytimeinterval) {
						
						bool bleffect = false;
				if(GameManager.maptype!=MapType.BOSS){
					// Fires only on non-boss maps, when more than 5 monsters move or hp is below
					// half, e.g. under 100 of 200.
					if (GameControl.getMovingMonstercount () > 5 || hp < maxhp * 0.5f) {
							bleffect = true;
					}
				}else{
					
				}
						//n怪物的数量 or 血量上限
		

						if (bleffect) {
								//show特效
								CD cd = getCD ("burst");
								if (cd.canUse ()) {
										cd.UseSkill ();
										GameObject effect = EffectManager.initPref (EffectEnum.E_Burst, transform.position);
										effect.transform.parent = this.transform;
										// Gives the effect the buff's duration as its DestroySelf
										// time.
										effect.GetComponent<DestroySelf>().time=crazybufftime;
									GameManager.Burstmode=true;
									
									crazytimeCounting=0;
										
								}
						}
				}
		}

			if (magicshield) {
				CD cd = getCD ("magicshield");
		
				// A shield is spawned only when none exists (a destroyed one compares equal to
				// null) and its cooldown allows; while one exists UseSkill is called every frame.
				if(magicshieldObjinit==null){
						if (cd.canUse ()) {
								cd.UseSkill ();
								magicshieldObjinit = Instantiate (magicshieldObj, transform.position, magicshieldObj.transform.rotation) as GameObject;
								magicshieldObjinit.transform.parent = gameObject.transform;
						}
				}else{
					cd.UseSkill();
				}
				
				}
	}
	
	}

	/// <summary>
	/// Looks up the cooldown stored under the skill name.
	/// </summary>
	CD getCD (string n) {
		CD _return = new CD("1",0,0);
		cds.TryGetValue(n, out _return);
		return _return;
	}


	
}
