/*
 * Drives one player character. At startup it picks the defense prop for the game mode, resets
 * every role skeleton's skin, shows only the saved role's skeleton, and feeds that role's bullet
 * prefab and sound into the Shoot component on the same object. Start hooks each skeleton's Spine
 * events to HandleEvent, so shots and reloads fire at the moments the animations mark. During
 * play, left/right input walks through unlocked roles via chooseleftRole and chooserightRole,
 * which pass the chosen id to changeRole; that swaps skeleton, bullet and fire point and writes
 * the id back to GameManager for this player's slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
/// <summary>
/// The numeric values are the indices into the defense array that updateDefense compares against.
/// </summary>
public enum Defense{
	HOUSE=0,BRACKET=1,TANK=2,SHIP=3
}
public class PlayerAnimation : MonoBehaviour {
	
	


	[HideInInspector]
	public string currentAnimation = string.Empty;
	public Defense dtype=Defense.HOUSE;
	public GameObject[] defense;
	public SkeletonDataAsset[] skeletondataAssets;
	public weaponInfo weaponinfo;
	public Role roleinfo;
	public JoyControl controller=JoyControl.P1;
	private Shoot shoot;
	public SkeletonAnimation[] roleSkeletons;
	private SkeletonAnimation skeletonAnimation;
	public UIControl uicontrol;
	/// <summary>
	/// 1-based id of the role shown; it is 0 after Awake so the first changeRole call from Start is
	/// not skipped as a repeat.
	/// </summary>
	int nowroleid;
	/// <summary>
	/// Makes the first right-step count from role 1; only chooserightRole reads it.
	/// </summary>
	bool first=true;
	void Awake(){
		// DEMO, and TRY unless the trial role is 5, stand on the bracket; every other mode stands
		// on the ship. For example TRY with tryroleid 5 gives SHIP, index 3.
		if(GameManager.gamemode==GameMode.DEMO){
			dtype=Defense.BRACKET;
		}else if(GameManager.gamemode==GameMode.TRY){
			if(GameManager.tryroleid!=5){
				dtype=Defense.BRACKET;
			}else{
				dtype=Defense.SHIP;
			}
		}else{
			dtype=Defense.SHIP;
		}
		updateDefense();
		//把全部的角色chongzhi
		for (int i = 0; i < roleSkeletons.Length; i++)
		{
			// Scene 2 gives every skeleton one skin; elsewhere all share a default and only the P2
			// player's first skeleton gets its own.
			if(GameManager.Sceneindex==2){
				roleSkeletons[i].initialSkinName="hero_glass_001";
			}else{
				roleSkeletons[i].initialSkinName="item_0001";
				if(controller==JoyControl.P2 && i==0){

					roleSkeletons[i].initialSkinName="hero_2P_001";
				}
			}
			
			// Rebuilds the skeleton so the skin set just above takes effect.
			roleSkeletons[i].Reset();
		}
		roleinfo = Global.foodielocation.getRoleInfo(Global.savedata.account.role);
		// Role ids are 1-based while the array is 0-based, so role id 3 shows roleSkeletons[2] and
		// hides the rest.
		for(int i=0; i<roleSkeletons.Length; i++){
			if(i==roleinfo.id-1){
				roleSkeletons[i].gameObject.SetActive(true);
				skeletonAnimation = roleSkeletons[i];
			}else{
				roleSkeletons[i].gameObject.SetActive(false);
			}
		}
		
		shoot=GetComponent<Shoot>();
		weaponinfo = Global.foodielocation.getWeaponInfo(Global.savedata.account.weapon);
			// The bullet prefab is looked up by name under Resources/Prefabs/Bullet; changeRole
			// repeats this step for each new role.
			shoot.bullet = Resources.Load("Prefabs/Bullet/" + roleinfo.bullet) as GameObject;
			shoot.shootsound=roleinfo.shootSound;
			
		// Publishes this object in the GameManager slot that matches its controller.
		if(this.controller==JoyControl.P1){
			GameManager.playerObj=this.gameObject;
		}else{
			GameManager.playerObj2p=this.gameObject;
		}
		nowroleid=0;
		// In AI fight with swapped stance, P1 is moved left and mirrored by the negative x scale,
		// while P2 stands on the right unmirrored.
		if(GameManager.gamemode==GameMode.AIFLGHT && GameManager.pvpChangeStance){
			if(controller==JoyControl.P1){
			this.transform.localPosition=new Vector3(-6.6f,0f,0f);
			this.transform.localScale=new Vector3(-0.4f,0.4f,0.4f);
		}
		if(controller==JoyControl.P2){
			this.transform.localPosition=new Vector3(6f,0f,0f);
			this.transform.localScale=new Vector3(0.4f,0.4f,0.4f);
		}
		}
		
	}
	public void updateDefense(){
		for(int i=0;i<defense.Length;i++){
			if(i==(int)dtype){
				defense[i].SetActive(true);
			}else{
				defense[i].SetActive(false);
			}
		}
	}
	void Start(){
		

		// startgame and the relive flow in PlayerAttribute both use the UIControl found here.
		uicontrol=GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
		skeletonAnimation.GetComponent<SkeletonRenderer>().Reset();
		for(int i=0; i<roleSkeletons.Length; i++){
			roleSkeletons[i].state.Event += HandleEvent;
			// sharedMaterial changes the material asset used by every renderer sharing it, here to
			// mid grey at 128/255 per channel.
			roleSkeletons[i].renderer.sharedMaterial.color=new Color(128f/255f,128f/255f,128f/255f);
		}
		// Only UP and DOWN maps show the ready-go banner at start, and only when the UI allows
		// normal-mode updates.
		if(GameManager.maptype!=MapType.BOSS){
			switch(GameManager.maptype){
				case MapType.UP:
				case MapType.DOWN:
					//开场的时候也要判断下当前组合状态
					if(uicontrol.isCanNormalModeUpdate==true){
						startgame();
					}
				break;
			}
		}
		
		//同步当前角色
		if(GameManager.gamemode==GameMode.TRY){
			// TRY forces the trial role; the other listed modes restore the role last stored for
			// this player.
			changeRole(GameManager.tryroleid);
		}else if(GameManager.gamemode==GameMode.INFINITE ||GameManager.gamemode==GameMode.INFINITE2P ||GameManager.gamemode==GameMode.DEMO){
			if(this.controller==JoyControl.P1){
				changeRole(GameManager.nowRoleIDP1);
			}else{
				changeRole(GameManager.nowRoleIDP2);
			}
			
		}
		// In AI fight P2 takes the PvP role id and P1 its stored role.
		if(GameManager.gamemode==GameMode.AIFLGHT){
			if(controller==JoyControl.P2){
				changeRole(GameManager.pvpCurrentRoleID);
			}
		}
		if(GameManager.gamemode==GameMode.AIFLGHT){
			if(controller==JoyControl.P1){
				changeRole(GameManager.nowRoleIDP1);
			}
		}
		
	}
	public void startgame(){
		// The banner is parented to the UI root with unit scale and zero offset, so it sits at the
		// UI root's centre.
		GameObject startcooperation=Instantiate(Resources.Load("Prefabs/UI/readygo")) as GameObject;
		startcooperation.transform.parent=uicontrol.transform;
		startcooperation.transform.localScale=Vector3.one;
		startcooperation.transform.localPosition=Vector3.zero;
	}
	public void changeRole(int id){
		// Does nothing when the id is already shown or the shooter has no bullets left, so a role
		// cannot be switched while empty.
		if(this.nowroleid==id){
			return;
		}
		if(shoot.bulletCount==0){
			return;
		}
		
		bool playeffect=true;
		this.nowroleid=id;
		// Out-of-range ids wrap: with 5 roles, 6 becomes 1 and 0 becomes 5.
		if(id>Global.foodielocation.roles.Count){
			this.nowroleid=1;
		}else if(id<=0){
			this.nowroleid=Global.foodielocation.roles.Count;
		}
		for(int i=0; i<roleSkeletons.Length; i++){
				if(i==this.nowroleid-1){
					roleSkeletons[i].gameObject.SetActive(true);
					skeletonAnimation = roleSkeletons[i];
				}else{
					roleSkeletons[i].gameObject.SetActive(false);
				}
		}
		
		if(playeffect==true){
			EffectManager.initPref(EffectEnum.E_rolechange, transform.position);
		}
		
		// skeletonAnimation already points at the new skeleton here, so idle is queued on it.
		this.AddAnimation("idle", true, 0.0F);
		// Any existing flying weapon is destroyed before JudgeFlyWeapon sets up the new role's.
		if(shoot.flyweapon){
			Destroy(shoot.flyweapon.gameObject);
		}
		shoot.JudgeFlyWeapon(this.nowroleid);
			roleinfo = Global.foodielocation.getRoleInfo(this.nowroleid);
			// A bulletcount of 0 in the role data keeps the current count instead of refilling it.
			if(roleinfo.bulletcount!=0){
				shoot.bulletCount=roleinfo.bulletcount;
			}
			shoot.bullet = Resources.Load("Prefabs/Bullet/" + roleinfo.bullet) as GameObject;
			shoot.shootsound=roleinfo.shootSound;
			
			//转换子弹位置
		shoot.ChangeShootPos(id);
		if(this.controller==JoyControl.P1){
			GameManager.nowRoleIDP1=id;
		}else{
			GameManager.nowRoleIDP2=id;
		}
	}
	
	/// <summary>
	/// Maps Spine animation event names to Shoot calls: shoot_boom uses shoothxb, reload reloads,
	/// and unknown names are ignored.
	/// </summary>
	private void HandleEvent (AnimationState state, int trackIndex, Spine.Event e) {
		switch(e.Data.name) {
				case "shoot_bow":
					shoot.shoot();
				break;
				case "shoot_magic":
					shoot.shoot();
				break;
		case "shoot_pao":
			shoot.shoot();
			break;
		case "shoot_boom":
			shoot.shoothxb();
			break;
		case "shoot_gun":
			shoot.shoot();
			break;
		case "reload":
			shoot.reload();
			break;
				
		}
	}

	/// <summary>
	/// Choose the leftrole.
	/// </summary>
	public void chooseleftRole(){

					// Steps down from the current id, skipping roles the save marks locked (id 0)
					// or that ifcanchange refuses; below 1 it searches the role list from its end.
					// Example: at role 3 with role 2 locked, count 1 tries 2 and fails, count 2
					// tries role 1, which ifcanchange accepts whenever it is unlocked.
					int rid = nowroleid;
					int count = 1;
					bool canissouch = true;
					while (canissouch) {
						if(nowroleid-count>0){
							if(Global.savedata.getRole(nowroleid-count).id!=0){
							rid=nowroleid-count;
							if(ifcanchange(rid)==true){
								break;
							}
							}
							
						}else{
							// The wrap-around search takes the first unlocked, allowed role from
							// the highest list entry down, and clearing canissouch ends the outer
							// loop.
							for(int i=Global.foodielocation.roles.Count-1; i>=0; i--){
								if(Global.savedata.getRole(Global.foodielocation.roles[i].id).id!=0){
								rid=Global.foodielocation.roles[i].id;
							
									if(ifcanchange(rid)==true){
										canissouch=false;
										break;
										
									}
								}
								
							}
						}
						count++;
					}
					changeRole (rid);

	}
	public void chooserightRole(){
			if(first){
				nowroleid=1;
				first=false;
			}

					int rid = nowroleid;
					int count = 1;
					bool canissouch = true;
					while (canissouch) {
						// Mirrors chooseleftRole: steps upward and, past the last role, searches
						// the list from its start.
						if(nowroleid+count<=Global.foodielocation.roles.Count){
							if(Global.savedata.getRole(nowroleid+count).id!=0){
								rid=nowroleid+count;
								if(ifcanchange(rid)==true){
									break;
								}
							}
							
						}else{
							for(int i=0; i<Global.foodielocation.roles.Count; i++){
								if(Global.savedata.getRole(Global.foodielocation.roles[i].id).id!=0){
									rid=Global.foodielocation.roles[i].id;
								
									if(ifcanchange(rid)==true){
										canissouch=false;
										break;
										
									}
								}
								
							}
						}
						count++;
					}

					changeRole (rid);
	}

	/// <summary>
	/// Hero 1 is always allowed; in the two-player modes a hero the other player uses is refused.
	/// </summary>
	private  bool ifcanchange(int id){
		if(id==1){
			return true;
		}
		// Outside these two modes any id passes.
		if(GameManager.gamemode==GameMode.INFINITE2P ||GameManager.gamemode==GameMode.LOCALFLGHT){
			switch(this.controller){
				case JoyControl.P1:
					if(id==GameManager.nowRoleIDP2)
						return false;
					break;
				case JoyControl.P2:
					if(id==GameManager.nowRoleIDP1)
						return false;
					break;

			}
		}

	return true;
	}

	




	void Update () {
		
		
		
		// Runs only when track 0 has an entry and currentLevel is not 0; the entry's name is
		// mirrored into currentAnimation, which PlayerAttribute.LoseHp reads.
		if (skeletonAnimation.state.GetCurrent (0) != null && GameManager.currentLevel != 0) {
			currentAnimation = skeletonAnimation.state.GetCurrent (0).animation.name;
			// Role switching needs GAMING, no special bullet and a non-TRY mode; a Time.timeScale
			// of 0, as set while the relive panel shows, also blocks it.
			if (GameManager.gameproduce == GameProduce.GAMING && shoot.bulletSpecial == null && GameManager.gamemode != GameMode.TRY) {
								if(Time.timeScale!=0){
									if (this.controller == JoyControl.P1) {
										// P1 uses the arrow keys; joystick buttons 4 and 5 only
										// count outside 2P mode.
										if (Input.GetKeyDown (KeyCode.LeftArrow) || (Input.GetKeyDown (KeyCode.JoystickButton4)&&!GameManager.is2pMode())) {
										//判断当前角色是否解锁
											chooseleftRole();
										} else if (Input.GetKeyDown (KeyCode.RightArrow) || (Input.GetKeyDown (KeyCode.JoystickButton5)&&!GameManager.is2pMode())) {
											chooserightRole();
										}
									} else {
										// P2 also reacts to the GameManager left/right flags,
										// which are cleared after use so one set causes one
										// switch.
										if (Input.GetKeyDown (KeyCode.JoystickButton4) || Input.GetKeyDown (KeyCode.A) || GameManager.left) {
											chooseleftRole ();
											GameManager.left = false;
										} else if (Input.GetKeyDown (KeyCode.JoystickButton5) || Input.GetKeyDown (KeyCode.D) || GameManager.right) {
											chooserightRole ();
											GameManager.right = false;
										}
									}
								}
			
			}
		}
	}

	/// <summary>
	/// Replaces whatever plays on track 0 and records the name at once, before Update reads it
	/// again.
	/// </summary>
	public void SetAnimation (string anim, bool loop) {
		skeletonAnimation.state.SetAnimation(0, anim, loop);
		currentAnimation = anim;
	}
	/// <summary>
	/// Plays appear for 1.5 s, then queues idle and shows a talk line; wolfGoAway differs only in
	/// the line shown.
	/// </summary>
	IEnumerator wolfComing(){
		this.SetAnimation("appear", true);
		yield return new WaitForSeconds(1.5f);
		this.AddAnimation("idle", true, 0.0F);
		uicontrol.InitPlayerTalk("狼来啦！！", true);
	}
	IEnumerator wolfGoAway(){
		this.SetAnimation("appear", true);
		yield return new WaitForSeconds(1.5f);
		this.AddAnimation("idle", true, 0.0F);
		uicontrol.InitPlayerTalk("狼逃走啦！！", true);
	}
	/// <summary>
	/// Queues the animation after the current entry on track 0 instead of cutting it off.
	/// </summary>
	public void AddAnimation (string anim, bool loop, float delay) {
		skeletonAnimation.state.AddAnimation(0, anim, loop, delay);
	}
	
}
