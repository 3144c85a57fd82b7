/*
 * Runs the in-battle interface across the game modes. Start shows or hides HUD parts by
 * GameManager.gamemode and map type. Update rolls the score counters toward their targets, runs
 * the relive countdown, polls pause keys, player-two shooting and tutorial overlays, and
 * FixedUpdate polls player-one shooting. Gameplay code pushes values in through public setters and
 * asks for floating labels and health bars, which are parented under this object. Panels are
 * opened by activating a GameObject and giving input focus to its ControlUITV through
 * ChangeTVControl, which remembers the previous controller so that focus can be handed back.
 * Relive, purchase and restart flows freeze play with Time.timeScale = 0, spend from
 * Global.savedata, and end by restoring timeScale or by loading a scene after a 0.4 s delay.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIControl : MonoBehaviour
{

	/// <summary>
	/// Diamond cost of one relive for each player. Yes sets it to 40 for the super relive and 20
	/// otherwise, then charges it once for each of GameManager.playerObj and playerObj2p that
	/// exists. For example, two players on a normal relive cost 20 + 20 = 40.
	/// </summary>
	private int relivemoneynumber = 20;//复活需要的钻石数量

	public GameObject pauseMenu;
	public GameObject pauseinTry;
	public GameObject pausePVPNetPanel;

	public GameObject pauseMission;
	public GameObject pauseBtns;
	/// <summary>
	/// loseGame has the same panel type as winGame. LoseGame fills it through SetLoseGameValue,
	/// while loseGamePanel is the GameObject that is actually activated and focused.
	/// </summary>
	public winGamePanel winGame;
	public winGamePanel loseGame;
	public GameObject loseGamePanel;
	public InfiniteGameOverPanel infiniteGamePanel;
	public PVPGameOverPanel pvpGamePanel;
	public PVPNetGameOverPanel pveNetGamePanel;
	public GameObject tryRoleOverPanel;

	public UILabel totalPointLabel;
	public UILabel totalPointLabelP1;
	public UILabel totalPointLabelP2;
	public UILabel showTime;
	public UILabel DangerMonsterCountLabel;
	public UILabel currentLevelLabel;
	public GameObject pointLabelObj;
	public GameObject comboLabelObj;

	/// <summary>
	/// Loaded from Resources in Awake. InitMonsterHp, InitBossHp and InitBalloonHp instantiate
	/// these prefabs.
	/// </summary>
	GameObject MonsterHpPrefab;
	GameObject BalloonHpPrefab;
	public GameObject fullpowerRed;
	public GameObject fullpowerBlue;
	public GameObject fullpowerYellow;

	public Transform PointLabelsTrans;
	//技能计时器
	public UISprite redSlider;
	public UISprite blueSlider;
	public UISprite yellowSlider;

	public UISlider redLastSLider;
	public UISlider blueLastSlider;
	public UISlider yellowLastSlider;

	public GameObject redSkill;
	public GameObject blueSkill;
	public GameObject yellowSkill;

	public GameObject talkpaopaoObj;

	GameControl gamecontrol;
	PlayerEventRecieve eventrecieve1p;
	Shoot shoot1p;
	PlayerEventRecieve eventrecieve2p;
	Shoot shoot2p;

	public LevelProgress levelProgress;
	public UILabel redSkillLabel;
	public UILabel blueSkillLabel;
	public UILabel yellowSkillLabel;
	public UISlider BalloonSpeedslider;
	public UISlider monsterHpSlider;
	public UISlider monsterInitTimeSlider;
	public Camera uicamera;

	//时间
	public UILabel timeLable;
	//警报
	public WaitHiding warning;
	/// <summary>
	/// Static so other scripts can read it. Outside the PVP modes, Update sets it to false while
	/// the single score is still rolling up and to true once the score has reached its target.
	/// </summary>
	public static bool coinOver = false; //////金币动画结束

	/// <summary>
	/// Each now/target pair drives one rolling number. The Update* setters change only the int
	/// target, and Update moves the float toward it by 21220 per second of scaled time, snapping to
	/// the target once it is reached. At 60 fps a step is about 354, so a jump from 0 to 5000 takes
	/// about 15 frames, and the counters stand still while timeScale is 0.
	/// </summary>
	private float nowPoint;
	private int targetPoint;

	private float nowPointP1;
	private int targetPointP1;

	private float nowPointP2;
	private int targetPointP2;

	/// <summary>
	/// Set by UpdateToalTime. In the PVP modes Update shows it rounded in showTime.
	/// </summary>
	private float countTime;
	//任务列表
	public GameMissionUI missionUI2, missionUI3;

	/// <summary>
	/// The combo label currently on screen. InitCombo destroys it before spawning the next one, so
	/// at most one combo label made here exists at a time.
	/// </summary>
	private GameObject combo;
	public Transform comboPos;

	public GameObject winLabel;
	public GameObject loseLabel;
	public GameObject timeEndLabel;

	//领导武器
	public GameObject leadWeaponObj;
	//随机武器
	public GameObject propWeaponObj;
	//上下移动
	public GameObject upBtn;
	public GameObject downBtn;
	public TweenScale tween02;
	public GameObject tween03;

	//战斗警示
	private GameObject noticeObj;

	public AccountUI accountUI;
	public GameObject singlerelivePanel;
	public GameObject doublerelivePanel;
	public GameObject p1relivePanel;
	public GameObject singleReliveHaveItemPanel;
	//3秒复活
	public UISlider timerLastSlider;
	public float timeLength;

	public UILabel priceRelive;
	/// <summary>
	/// Controller of whichever relive panel ShowRelive opened. It starts disabled, and Update
	/// enables it once the countdown is at 3 or below while the jewel shop is closed.
	/// </summary>
	private ControlUITV reliveControlUITV;

	//充值框
	public GameObject buyHeart;
	public GameObject buyJewel;
	public UILabel bulletcountLabel1p;
	public UILabel bulletcountLabel2p;
	public GameObject tryrolePanel;
	public GameObject leadWeaponPanel;

	public GameObject p2Obj;
	public GameObject currentLevel;
	public GameObject PointLabels;
	public GameObject Missions;

	//无限提示
	public InfiniteTip infinitetip;
	//控制器开关
	public bool cancontrol = true;
	/// <summary>
	/// controlTV is the controller that currently receives input. lastcontrolTV is the one it
	/// replaced; ChangeTVControl(null) restores it and CloseSelectRechargePanel returns focus to
	/// it.
	/// </summary>
	private ControlUITV controlTV;
	private ControlUITV lastcontrolTV;
	//载入动画
	public TweenScale loading;

	/// <summary>
	/// Relive countdown in real seconds; any value above 0 means a relive offer is counting.
	/// relivePauseTime is the real time the current countdown started, and it is reset each time
	/// the countdown restarts.
	/// </summary>
	public float reliveTimeCounting;
	public float relivePauseTime;
	public UISlider reliveslider;
	/// <summary>
	/// CloseSelectRechargePanel does nothing while this is false.
	/// </summary>
	public bool canCloseSelectRechargePanel = true;

	public MonsterHp bossHP;
	/// <summary>
	/// Kept in fields so the recharge callback in BuyRole and BuyMonkey can re-read the same role's
	/// price after a top-up.
	/// </summary>
	private int currentRoleIndex;
	private Role currentRole;

	public UISprite guanOrBoSprite;

	public GameObject buyPowerPanel;
	public UILabel buyPowerText;

	public GameObject[] leadfoolish;
	public GameObject showP1P2Sprite;
	public GameObject enterRelivePanel;
	public GameObject enterRechargePanel;
	public GameObject phoneButtons;
	public GameObject buttonEffect;
	public GameObject eatFeederBtn;
	public UILabel accountNickNameLabel;
	public UILabel robotNickNameLabel;
	public UISprite accountSpriteName;
	public UISprite robotSpriteName;
	public UIFont[] fonts;

	//选择充值界面
	public GameObject SelectRechargePanel;
	/// <summary>
	/// False while the first-level intro runs. In that state Start skips the tutorial check and
	/// ResetPhoneControlUI keeps the phone buttons hidden. waittoDo sets it back to true.
	/// </summary>
	public bool isCanNormalModeUpdate = true;
	/// <summary>
	/// Real-time deadline for closing tutorial overlay 3, set to one second after the first key
	/// press. Zero means no key has been pressed yet.
	/// </summary>
	private float closeTimeLength;
	//萌小弟
	private GameObject sosPigBrother;
	public GameObject tobeContinue;
	/// <summary>
	/// Filled on the first ShowOrHideGameObject call. playerLocalScale keeps the player's original
	/// scale so that hiding it at scale zero can be undone.
	/// </summary>
	private GameObject playerObj;
	private GameObject bro;
	private GameObject rope;
	private Vector3 playerLocalScale;
	public GameObject BuyMonkeyRolePanel;
	/// <summary>
	/// Real time at which InitLeadWeapon froze the game. ClickTryHeroBtn ignores clicks during the
	/// first 1.5 s after it.
	/// </summary>
	private float leadweaponPauseTime;
	/// <summary>
	/// Gate for swipe role changes. It is cleared by the move and shoot buttons and by finger
	/// movement, and recomputed from the swipe's start and end positions when a touch ends.
	/// </summary>
	private bool canChangeRole = true;
	private bool isBuymonkey;
	private bool endTouch;
	private Vector3 startFingerPos;
	private Vector3 endFingerPos;
	/// <summary>
	/// Loads the prefabs here, before any Start in the scene runs, so requests for health bars or
	/// notices find them ready. The intro check also runs here so that isCanNormalModeUpdate is
	/// settled before Start reads it.
	/// </summary>
	void Awake ()
	{
		isCanNormalModeUpdate = true;
		MonsterHpPrefab = Resources.Load ("Prefabs/MonsterHp") as GameObject;
		BalloonHpPrefab = Resources.Load ("Prefabs/BalloonHp") as GameObject;
		noticeObj = Resources.Load ("Prefabs/UI/Note") as GameObject;
		CheckPlayFirstEnterFightAnimation ();
	}
	// Use this for initialization
	void Start ()
	{
		// Shares the UI camera through GameManager.
		GameManager.uicamera = uicamera;	
	
		// Needs objects tagged GameControl and Player in the scene. Without them these lookups
		// throw.
		gamecontrol = GameObject.FindWithTag ("GameControl").GetComponent<GameControl> ();

		eventrecieve1p = GameObject.FindWithTag ("Player").GetComponent<PlayerEventRecieve> ();
		shoot1p = eventrecieve1p.GetComponent<Shoot> ();

		// Player-two references exist only in these modes. Update calls Shoot2p and ReleaseShoot2p
		// only in INFINITE2P, LOCALFLGHT and AIFLGHT, so shoot2p is always set when those calls
		// run.
		if (GameManager.gamemode == GameMode.INFINITE2P || GameManager.gamemode == GameMode.LOCALFLGHT || GameManager.gamemode == GameMode.AIFLGHT) {

			eventrecieve2p = GameObject.FindWithTag ("Player2P").GetComponent<PlayerEventRecieve> ();
			shoot2p = eventrecieve2p.GetComponent<Shoot> ();
			showP1P2Sprite.SetActive (true);
		} else {
			p2Obj.SetActive (false);
		}
			
		// Infinite modes hide the mission list, level progress and danger count and switch the
		// level sprite to the wave variant. Boss maps hide the same three parts but keep the
		// sprite.
		if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P) {
						
			missionUI2.transform.parent.gameObject.SetActive (false);
			levelProgress.gameObject.SetActive (false);			
			DangerMonsterCountLabel.transform.parent.gameObject.SetActive (false);
			guanOrBoSprite.spriteName = "zd_bo";

		} else if (GameManager.maptype == MapType.BOSS) {
			DangerMonsterCountLabel.transform.parent.gameObject.SetActive (false);
			missionUI2.transform.parent.gameObject.SetActive (false);
			levelProgress.gameObject.SetActive (false);


		}
		// The player-two bullet count is shown only in two-player infinite mode.
		if (GameManager.gamemode != GameMode.INFINITE2P) {
			bulletcountLabel2p.enabled = false;
		}
		//试玩模式 去掉任务和关卡准备界面
		if (GameManager.gamemode == GameMode.TRY) {
			currentLevel.SetActive (false);
			PointLabels.SetActive (false);
			Missions.SetActive (false);
			DangerMonsterCountLabel.transform.parent.gameObject.SetActive (false);

		}
		// PVP modes swap the single score for the two named sides. With pvpChangeStance in an AI
		// fight, P1's label moves to x -930 and P2's to x 750, and the objects tagged SpecialPosP1
		// and SpecialPosP2 are moved too.
		if (GameManager.gamemode == GameMode.LOCALFLGHT || GameManager.gamemode == GameMode.AIFLGHT) {
			missionUI2.transform.parent.gameObject.SetActive (false);
			levelProgress.gameObject.SetActive (false);			
			DangerMonsterCountLabel.transform.parent.gameObject.SetActive (false);
			guanOrBoSprite.spriteName = "zd_bo";

			SetPVPPanelValue ();
			if (GameManager.gamemode == GameMode.AIFLGHT && GameManager.pvpChangeStance) {
				totalPointLabelP1.transform.localPosition = new Vector3 (-930, -4, 1357);
				totalPointLabelP2.transform.localPosition = new Vector3 (750, -4, 1357);
				GameObject.FindWithTag ("SpecialPosP1").transform.localPosition = new Vector3 (-6.76f, 3.49f, 0);
				GameObject.FindWithTag ("SpecialPosP2").transform.localPosition = new Vector3 (5.99f, -3.23f, 0);
			}
		}
		// This object's own controller starts with focus. Every close path that calls
		// ChangeTVControl(this.gameObject) gives focus back to it.
		controlTV = GetComponent<ControlUITV> ();
		ResetPhoneControlUI (GameManager.showFightTouchButtons);
		// Undoes the activation made earlier in Start, so AI fights do not show the P1/P2 sprite.
		if (GameManager.gamemode == GameMode.AIFLGHT) {
			showP1P2Sprite.SetActive (false);
		}
		// While the intro runs, the tutorial check is deferred; BeginUpdateMonster runs it later
		// through waittoDo.
		if (isCanNormalModeUpdate)
			CheckLeadFoolish ();
	}

	void Update ()
	{
		// Play is frozen during a relive offer, so the countdown uses real time: it is recomputed
		// as 5 minus the real seconds since relivePauseTime. For example, with relivePauseTime 100
		// and a current time of 101.5 it is 3.5. The panel's controller is therefore enabled after
		// 2 real seconds, and the offer is declined after 5. The countdown holds while the relive
		// pay panel is open, and in touch mode this whole branch is skipped so the panel waits for
		// a button.
		if (reliveTimeCounting > 0 && !GameManager.showFightTouchButtons) {
			

			if (!enterRelivePanel.activeSelf) {
				reliveTimeCounting = 5 - (Time.realtimeSinceStartup - relivePauseTime);
				if (reliveslider)
					reliveslider.value = (reliveTimeCounting) / 3f;
			}
			if (!reliveControlUITV.enabled && reliveTimeCounting <= 3 && !buyJewel.activeSelf) {
				reliveControlUITV.enabled = true;
			}

		} else {
			// Once the countdown has run out, a frozen game declines the relive. At other frozen
			// times, such as the pause menu, No does nothing, because it acts only while a relive
			// panel is open and the jewel shop is closed.
			if (Time.timeScale == 0 && !GameManager.showFightTouchButtons) {
				No ();
			}
		}
		
		// Escape or joystick buttons 3 or 10 open the pause panel for the current mode. This works
		// only while this object's own controller has focus, outside level 0, with no relive panel
		// open and the intro character not active.
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.JoystickButton3) || Input.GetKeyDown (KeyCode.JoystickButton10)) {
		
			if (controlTV.tag == "UIControl") {
				//新手界面去除暂停
				if (GameManager.currentLevel == 0)
					return;

				if (!singlerelivePanel.activeSelf && !doublerelivePanel.activeSelf) {
					//萌小弟进场动画去除暂停
					if (sosPigBrother != null) {
						if (sosPigBrother.activeSelf) {
				
							return;
						}
					}
					if (GameManager.gamemode == GameMode.TRY) {
						PauseinTry ();
					} else if (GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT) {
						PausePVPNet ();
					} else
						Pause ();
				}
			
			
			}
		}
		// Local two-player modes drain the phone messages and fire for player two while button 1,
		// the phone's ok, or Space is held. When Global.platformStr matches the checked value,
		// button 0 also counts, and FixedUpdate then leaves that button out of player-one
		// shooting.
		if (GameManager.gamemode == GameMode.INFINITE2P || GameManager.gamemode == GameMode.LOCALFLGHT) {
			updatePhoneControl ();
			bool isCyber = false;
			if (Global.platformStr == "Cyber") {
				if (Input.GetKey (KeyCode.JoystickButton0))
					isCyber = true;
			}
			if (Input.GetKey (KeyCode.JoystickButton1) || GameManager.ok || isCyber || Input.GetKey(KeyCode.Space)) {

				Shoot2p ();
			} else {	
				ReleaseShoot2p ();
			}

		}

		// In AI fights only GameManager.ok fires. Shoot2p clears it, so each time ok is set gives
		// one ShootTest followed by a release on the next frame.
		if (GameManager.gamemode == GameMode.AIFLGHT) {
			if (GameManager.ok) {		
				Shoot2p ();
			} else {
				ReleaseShoot2p ();
			}
		}

		if (GameManager.showFightTouchButtons) {
			TouchChangeRole ();
		}
		// 数字滚动
		if (GameManager.gamemode == GameMode.LOCALFLGHT || GameManager.gamemode == GameMode.AIFLGHT) {
			if (nowPointP1 < targetPointP1) {
				nowPointP1 += (Time.deltaTime * 21220);           
			} else {
				nowPointP1 = targetPointP1;        
			}
			if (totalPointLabelP1)
				totalPointLabelP1.text = Mathf.RoundToInt (nowPointP1) + string.Empty;       
			
			if (nowPointP2 < targetPointP2) {
				nowPointP2 += (Time.deltaTime * 21220);           
			} else {
				nowPointP2 = targetPointP2;        
			}
			if (totalPointLabelP2)
				totalPointLabelP2.text = Mathf.RoundToInt (nowPointP2) + string.Empty;
			//时间

			if (showTime)
				showTime.text = Mathf.RoundToInt (countTime) + string.Empty;
			//两边大小对比
			int p1point = int.Parse (totalPointLabelP1.text);
			int p2point = int.Parse (totalPointLabelP2.text);
			if (p1point < p2point) {

				totalPointLabelP1.bitmapFont = fonts [1];
				totalPointLabelP1.fontSize = 34;
				totalPointLabelP1.spacingX = -3;
				totalPointLabelP1.spacingY = -11;

				totalPointLabelP2.bitmapFont = fonts [0];
				totalPointLabelP2.fontSize = 14;
				totalPointLabelP2.spacingX = 0;
				totalPointLabelP2.spacingY = 0;

			} else if (p1point > p2point) {

				totalPointLabelP1.bitmapFont = fonts [0];
				totalPointLabelP1.fontSize = 14;
				totalPointLabelP1.spacingX = 0;
				totalPointLabelP1.spacingY = 0;
			
				totalPointLabelP2.bitmapFont = fonts [1];
				totalPointLabelP2.fontSize = 34;
				totalPointLabelP2.spacingX = -3;
				totalPointLabelP2.spacingY = -11;
			
			} else if (p1point == p2point) {
			
				totalPointLabelP1.bitmapFont = fonts [0];
			
				totalPointLabelP2.bitmapFont = fonts [0];
				totalPointLabelP1.fontSize = 14;
		
				totalPointLabelP2.fontSize = 14;
				totalPointLabelP1.spacingX = 0;
				totalPointLabelP1.spacingY = 0;
				
				totalPointLabelP2.spacingX = 0;
				totalPointLabelP2.spacingY = 0;
			}

			
		} else {
			if (nowPoint < targetPoint) {
				nowPoint += (Time.deltaTime * 21220);    
				coinOver = false;
			} else {
				nowPoint = targetPoint;
				coinOver = true;
			}
			if (totalPointLabel)
				totalPointLabel.text = Mathf.RoundToInt (nowPoint) + string.Empty;       

		}

		// Tutorial overlays use different rules. Overlay 0 closes on any key down or up. Overlay 2
		// closes one real second after the first key press, and real time is used because play is
		// frozen. Overlay 1 closes on left or right, then switches the role to the right whichever
		// direction was pressed. For example, a press at 50.2 closes overlay 2 on the first frame
		// after 51.2.
		if (leadfoolish [0].activeSelf) {
			if (GameManager.isKeyDown () || GameManager.isKeyUp ())
				ContinueGame ();
		}

		if (leadfoolish [2].activeSelf) {
			if (closeTimeLength > 0) {
				if (Time.realtimeSinceStartup > closeTimeLength) {
					ContinueGame ();
				}
			} else {
				if (GameManager.isKeyDown ()) {
					closeTimeLength = Time.realtimeSinceStartup + 1;
				}
			}
		}
		if (leadfoolish [1].activeSelf) {	
			if (GameManager.isKeyRight () || GameManager.isKeyLeft ()) {
				ContinueGame ();
				ChooserightRole ();
			}
		}
		//强吃道具出现技能按钮
		if (GameManager.showFightTouchButtons) {	
			// In touch mode, while an energy feeder clone exists, the eat button is moved to its
			// screen position every frame.
			if (GameObject.Find ("EnergyFeeder(Clone)")) {				
				EatBtnFollowFeeder ();
			}
		}


	}

	void FixedUpdate ()
	{
		// Player-one shooting is polled every physics step outside touch mode. Because && binds
		// tighter than ||, the condition is true for DPAD_CENTER, for button 0 unless the platform
		// string matches, or for button 1 only outside two-player mode, where Update uses that
		// button for player two.
		if (!GameManager.showFightTouchButtons) {
			if (Input.GetKey (GameManager.DPAD_CENTER) || (Global.platformStr != "Cyber" && Input.GetKey (KeyCode.JoystickButton0) || Input.GetKey (KeyCode.JoystickButton1) && !GameManager.is2pMode())) {

				Shoot1p ();
			} else {	
			
				ReleaseShoot1p ();
			}
		}
	}
	/// <summary>
	/// Empties the whole message queue each frame and skips null entries. Press and release
	/// messages set and clear the GameManager direction and ok flags. Left and right releases leave
	/// their flags set, and refreshPhoneControl is what clears both. Bare up, down and ok messages
	/// are ignored.
	/// </summary>
	private void updatePhoneControl ()
	{
		while (StartServer.tcpHelper.msgPool.Count > 0) {
			SocketMessage message = StartServer.tcpHelper.msgPool.Dequeue ();
			if (message != null) {
				switch (message.Message) {
				case "up":

					break;
				case "upPressed":
					GameManager.up = true;
					break;
				case "upReleased":
					GameManager.up = false;
					break;
				case "down":

					break;
				case "downPressed":
					GameManager.down = true;
					break;
				case "downReleased":
					GameManager.down = false;
					break;
				case "leftPressed":
					GameManager.left = true;
					break;
				case "leftReleased":

					break;
				case "rightPressed":
					GameManager.right = true;
					break;
				case "rightReleased":					

					break;
				case "ok":
					break;
				case "okPressed":
					GameManager.ok = true;
					break;
				case "okReleased":
					GameManager.ok = false;
					break;						
				
				}
			}
		}
	}
	private void refreshPhoneControl ()
	{
		GameManager.left = GameManager.right = false;
	}
	#region TV控制器切换
	/// <summary>
	/// Moves input focus. With null, the current controller is disabled and lastcontrolTV is
	/// restored and enabled, so lastcontrolTV must already be set. With an object that has a
	/// ControlUITV, the current controller becomes lastcontrolTV and is disabled, and the new one
	/// is enabled. With any other object, the current controller is disabled and nothing keeps
	/// focus. Calling it twice with the same panel leaves lastcontrolTV pointing at that panel.
	/// </summary>
	public void ChangeTVControl (GameObject next)
	{
		if (next == null) {
			controlTV.enabled = false;

			controlTV = lastcontrolTV;
			controlTV.enabled = true;
		} else if (next.GetComponent<ControlUITV> ()) {
			if (controlTV) {
				lastcontrolTV = controlTV;
				controlTV.enabled = false;}
		
			controlTV = next.GetComponent<ControlUITV> ();
			controlTV.enabled = true;
		
		} else {
			controlTV.enabled = false;
		
			controlTV = null;
		}
	}

	/// <summary>
	/// Same focus rules as the overload above, but the new controller is enabled only after timer
	/// seconds through WaitControlTV. WaitForSeconds counts scaled time, so the delay does not pass
	/// while timeScale is 0; No restores timeScale before using this overload.
	/// </summary>
	public void ChangeTVControl (GameObject next, float timer)
	{
		if (next == null) {
			controlTV.enabled = false;

			controlTV = lastcontrolTV;

			StartCoroutine (WaitControlTV (controlTV, timer));
		} else if (next.GetComponent<ControlUITV> ()) {
			if (controlTV) {
				lastcontrolTV = controlTV;
				controlTV.enabled = false;}
		
			controlTV = next.GetComponent<ControlUITV> ();
		
			StartCoroutine (WaitControlTV (controlTV, timer));
		
		} else {
			controlTV.enabled = false;
		
			controlTV = null;
		}
	}
	#endregion
	#region 总积分 玩家积分
	public void SetTimeLabel (string t)
	{
		timeLable.text = t;
	}

	/// <summary>
	/// In the infinite modes a loss shows no lose label.
	/// </summary>
	public void openWinlabelorLose (bool b)
	{
		if (b) {
			winLabel.SetActive (true);
		} else {
			if (GameManager.gamemode != GameMode.INFINITE && GameManager.gamemode != GameMode.INFINITE2P)
				loseLabel.SetActive (true);
		}
	}
	#endregion
	#region 成就更新UI
	/// <summary>
	/// Fills both mission rows from the same set of arguments. A row that is done gets a completed
	/// marker appended to its note and is switched to its complete state; otherwise it is marked
	/// incomplete.
	/// </summary>
	public void updateMission (string note2, bool ok2, string progress2, float fillper2, string iconname2, string note3, bool ok3, string progress3, float fillper3, string iconname3)
	{
			
		missionUI2.setNote (note2);
		missionUI2.setProgress (progress2, fillper2);
		missionUI2.setIcon (iconname2);
		if (ok2) {
			missionUI2.setNote (note2 + "(已完成)");
			missionUI2.complete ();
		} else
			missionUI2.Incomplete ();
		missionUI3.setNote (note3);
		missionUI3.setProgress (progress3, fillper3);
		missionUI3.setIcon (iconname3);
		if (ok3) {
			missionUI3.setNote (note3 + "(已完成)");
			missionUI3.complete ();		
		} else
			missionUI3.Incomplete ();
	}
	#endregion
	#region 警示框

	/// <summary>
	/// Toggles the warning only when initCount differs from the last one applied, so repeated calls
	/// for the same count are ignored, except in INFINITE mode where every call applies. For
	/// example, (true, 4) followed by (false, 4) leaves the warning showing outside INFINITE.
	/// </summary>
	public void showWarning (bool show, int initCount)
	{
		if (warning.lastInitCount != initCount || GameManager.gamemode == GameMode.INFINITE) {
			warning.gameObject.SetActive (show);
			warning.lastInitCount = initCount;
		}

		
	}
	#endregion
	#region 领导武器
	/// <summary>
	/// Freezes play and records the real time for the 1.5 s click guard in ClickTryHeroBtn, then
	/// opens and focuses the weapon panel.
	/// </summary>
	public void InitLeadWeapon (int id)
	{
		leadWeaponPanel.gameObject.SetActive (true);
		Time.timeScale = 0;
		leadweaponPauseTime = Time.realtimeSinceStartup;
		OpenLeadWeaponPanel ();
	}	
	#endregion
	#region 随机武器
	/// <summary>
	/// Spawns the weapon prop under this object, at the local origin but with the prefab's world z
	/// as its local z, and gives it a back-reference to this controller.
	/// </summary>
	public void InitPropWeapon (int id)
	{
		GameObject g = Instantiate (propWeaponObj) as GameObject;
		PropWeapon p = g.GetComponent<PropWeapon> ();
		p.SetWeapon (id);
		p.uicontrol = this;
		g.transform.parent = this.transform;
		g.transform.localPosition = new Vector3 (0, 0, propWeaponObj.transform.position.z);
		g.transform.localScale = Vector3.one;
	}
	#endregion
	#region 生成怪物血条
	/// <summary>
	/// Each health bar is parented under this object, keeps the prefab's scale and gets the
	/// target's transform in Cube. The caller keeps the returned MonsterHp.
	/// </summary>
	public MonsterHp InitMonsterHp (GameObject monster)
	{
		GameObject g = Instantiate (MonsterHpPrefab) as GameObject;
		g.transform.parent = this.transform;
		g.transform.localScale = MonsterHpPrefab.transform.localScale;
		MonsterHp m = g.GetComponent<MonsterHp> ();
		m.Cube = monster.transform;
		return m;
	}
	public MonsterHp InitBalloonHp (GameObject balloon)
	{
		GameObject g = Instantiate (BalloonHpPrefab) as GameObject;
		g.transform.parent = this.transform;
		g.transform.localScale = BalloonHpPrefab.transform.localScale;
		MonsterHp m = g.GetComponent<MonsterHp> ();
		m.Cube = balloon.transform;
		return m;
	}

	/// <summary>
	/// Uses the same prefab as a monster bar but forces the scale to (4, 4, 0).
	/// </summary>
	public MonsterHp InitBossHp (GameObject monster)
	{
		GameObject g = Instantiate (MonsterHpPrefab) as GameObject;
		g.transform.parent = this.transform;
		g.transform.localScale = new Vector3 (4, 4);
		MonsterHp m = g.GetComponent<MonsterHp> ();
		m.Cube = monster.transform;
		return m;
	}
	#endregion
	#region 生成得分,COMBO
	/// <summary>
	/// In PVP modes points are parented under P1's total label, and otherwise under
	/// PointLabelsTrans. The world position is set after parenting, and the prefab must have a
	/// child named "label" in lower case.
	/// </summary>
	public void InitPoint (Vector2 initPos, Color fontColor, string fontText)
	{
		GameObject g = Instantiate (pointLabelObj) as GameObject;
		if (GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT) {
			g.transform.parent = totalPointLabelP1.gameObject.transform;
		} else {
			g.transform.parent = PointLabelsTrans;
		}
		g.transform.position = initPos;
		g.transform.localScale = pointLabelObj.transform.localScale;
		UILabel label = g.transform.FindChild ("label").GetComponent<UILabel> ();
		label.color = fontColor;
		label.text = fontText;
	}
	/// <summary>
	/// Normally P1's combo appears at comboPos and any other player's appears 2 units to its left.
	/// In an AI fight with pvpChangeStance the roles flip, so P2 is at comboPos. For example,
	/// comboPos (3, 1) gives (1, 1) for the offset side, with z set to 0. This prefab's child is
	/// "Label" with a capital L.
	/// </summary>
	public void InitCombo (Vector2 initPos, string fontText,JoyControl control)
	{
		//destroy old combo
		if (combo != null) {
			GameObject.Destroy (combo);
		}
		GameObject g = Instantiate (comboLabelObj) as GameObject;
		g.transform.parent = PointLabelsTrans;
		if (GameManager.gamemode == GameMode.AIFLGHT && GameManager.pvpChangeStance) {		
			if (control == JoyControl.P2) {
				g.transform.position = comboPos.position;
			} else {
				g.transform.position = new Vector3 (comboPos.position.x - 2, comboPos.position.y);
			}
		} else {
			if (control == JoyControl.P1) {
				g.transform.position = comboPos.position;
			} else {
				g.transform.position = new Vector3 (comboPos.position.x - 2,comboPos.position.y);
			}
		}

		g.transform.localScale = pointLabelObj.transform.localScale;
		UILabel label = g.transform.FindChild ("Label").GetComponent<UILabel> ();
		label.text = fontText;
		this.combo = g;
	}

	#endregion
	#region 战斗提示
	public void Notice (string n)
	{
		GameObject g = Instantiate (noticeObj) as GameObject;
		g.transform.parent = this.transform;
		Notice note = g.GetComponent<Notice> ();
		note.setNote (n);
	}

	/// <summary>
	/// These setters only move the targets; Update animates the shown numbers toward them.
	/// </summary>
	public void UpdateTotalPoint (int total)
	{
		targetPoint = total;
	}

	public void UpdateP1TotalPoint (int total)
	{
		targetPointP1 = total;
	}

	public void UpdateP2TotalPoint (int total)
	{
		targetPointP2 = total;

	}

	public void UpdateToalTime (float time)
	{
		countTime = time;


	}

	/// <summary>
	/// Any colour other than Color.red, Color.blue or Color.yellow leaves all three bars unchanged.
	/// </summary>
	public void UpdateSliderValue (float value, Color bColor)
	{          
		if (bColor == Color.red) {
			redSlider.fillAmount = value;
		} else if (bColor == Color.blue) {
			blueSlider.fillAmount = value; 
		} else if (bColor == Color.yellow) {
			yellowSlider.fillAmount = value;			
		}
	}

	/// <summary>
	/// Energy types other than RED, BLUE and YELLOW are ignored.
	/// </summary>
	public void UpdateSliderValue (float value, EnergyBallType energy)
	{
		switch (energy) {
		case EnergyBallType.RED:
			redSlider.fillAmount = value;
			break;
		case EnergyBallType.BLUE:
			blueSlider.fillAmount = value;
			break;
		case EnergyBallType.YELLOW:
			yellowSlider.fillAmount = value;
			break;		
		}
	}

	public void UpdateComboLastValue (float value, Color bColor)
	{
		if (bColor == Color.red) {
			redLastSLider.value = value;
		} else if (bColor == Color.blue) {
			blueLastSlider.value = value; 
		} else if (bColor == Color.yellow) {
			yellowLastSlider.value = value; 
		}

	}

	public void UpdateLevelProgress (float value)
	{
		levelProgress.setValue (value);
	}

	public void SetLevelProgressBigPos (levelInfo info)
	{
		levelProgress.SetBigPos (info);
	}

	/// <summary>
	/// Starts the skill icon's scale tween and shows the matching full-power marker. Any other
	/// colour does nothing.
	/// </summary>
	public void ShowSkill (Color bColor)
	{
		if (bColor == Color.red) {
			redSkill.GetComponent<TweenScale> ().enabled = true;
			fullpowerRed.SetActive (true);
		} else if (bColor == Color.blue) {
			blueSkill.GetComponent<TweenScale> ().enabled = true;
			fullpowerBlue.SetActive (true);
		} else if (bColor == Color.yellow) {
			yellowSkill.GetComponent<TweenScale> ().enabled = true;
			fullpowerYellow.SetActive (true);
		}
	}

	/// <summary>
	/// Skill buttons work only while the game is in the GAMING state.
	/// </summary>
	public void RedSkillClick ()
	{
		if (GameManager.gameproduce == GameProduce.GAMING)
			gamecontrol.useRedSkill ();
	}

	public void BlueSkillClick ()
	{
		if (GameManager.gameproduce == GameProduce.GAMING)
			gamecontrol.useBlueSKill ();
	}

	public void YellowSkillClick ()
	{
		if (GameManager.gameproduce == GameProduce.GAMING)
			gamecontrol.useYellowSkill ();
	}

	/// <summary>
	/// The bubble is created at the UI point converted from the player's "talk" child, then
	/// parented here at unit scale.
	/// </summary>
	public void InitPlayerTalk (string text, bool startGame)
	{
		Vector2 initpos = GameManager.WorldToUI (GameManager.playerObj.transform.FindChild ("talk").position);

		GameObject talkpao = Instantiate (talkpaopaoObj, initpos, new Quaternion ()) as GameObject;
		talkpao.transform.parent = this.transform;
	

		talkpao.transform.localScale = Vector3.one;
		talkpaopao talk = talkpao.GetComponent<talkpaopao> ();
		talk.setText (text, startGame);
	}
	#endregion
	#region 手动换将
	/// <summary>
	/// The move buttons shrink their first child to 0.8 while pressed and restore it to 1 on
	/// release, as visual feedback. MoveUp and MoveDown also clear canChangeRole.
	/// </summary>
	public void MoveUp ()
	{
		
		canChangeRole = false;
		eventrecieve1p.MoveUp ();
		upBtn.gameObject.transform.GetChild (0).localScale = new Vector2 (0.8f, 0.8f);

	}

	public void ReleaseUp ()
	{
		eventrecieve1p.ReleaseUp ();
		upBtn.gameObject.transform.GetChild (0).localScale = new Vector2 (1f, 1f);

	}

	public void MoveDown ()
	{
		canChangeRole = false;
		eventrecieve1p.MoveDown ();
		downBtn.gameObject.transform.GetChild (0).localScale = new Vector2 (0.8f, 0.8f);
	}

	public void ReleaseDown ()
	{
		eventrecieve1p.ReleaseDown ();
		downBtn.gameObject.transform.GetChild (0).localScale = new Vector2 (1f, 1f);
	}

	public void Shoot1p ()
	{			
		canChangeRole = false;
		shoot1p.ShootTest ();
	}

	/// <summary>
	/// Ignored in TRY mode. If tutorial overlay 1 is still open it is closed first; when Update's
	/// overlay-1 path calls this, ContinueGame has already closed it.
	/// </summary>
	public void ChooserightRole ()
	{
		if (GameManager.gamemode != GameMode.TRY) {
			if (leadfoolish [1].activeSelf)
				ContinueGame ();
			eventrecieve1p.ChooserightRole ();
		}
	}

	public void ChooseLeftRole ()
	{
		if (GameManager.gamemode != GameMode.TRY) {
			if (leadfoolish [1].activeSelf)
				ContinueGame ();			
			eventrecieve1p.ChooseLeftRole ();
		}
	}

	public void ReleaseShoot1p ()
	{
		shoot1p.ReleaseShoot ();
	}

	public void HideBtnEffect ()
	{
		if (buttonEffect)
			buttonEffect.SetActive (false);
	
	}
	#endregion

	/// <summary>
	/// In AI fights this consumes the ok flag, so each request to fire gives a single shot.
	/// </summary>
	public void Shoot2p ()
	{
		
		if (GameManager.gamemode == GameMode.AIFLGHT) {
			GameManager.ok = false;
		}
		shoot2p.ShootTest ();
	}

	public void shoot2pFlyweapon ()
	{
		
		shoot2p.Shootflyweapon ();
	}

	public void ReleaseShoot2p ()
	{
		shoot2p.ReleaseShoot ();
	}

	public void DangerMonstersCount (int count)
	{
		
		DangerMonsterCountLabel.text = count + string.Empty;

	}
	#region 复活
	/// <summary>
	/// Offers a relive once: nothing happens while the matching panel is already open. Play is
	/// frozen and relivePauseTime is recorded, the countdown is armed, and the panel's controller,
	/// which ChangeTVControl has just enabled, is switched back off so input waits for Update's
	/// countdown check. In touch mode the slider and TV buttons are hidden and the phone buttons
	/// are shown.
	/// </summary>
	public void ShowRelive ()
	{
		if (GameManager.gamemode == GameMode.INFINITE2P) {
			if (!doublerelivePanel.activeSelf) {
				if (!singleReliveHaveItemPanel.activeSelf) {
					relivePauseTime = Time.realtimeSinceStartup;
					Time.timeScale = 0;
					timerLastSlider.value = 0;

					if (GameManager.gamemode == GameMode.NORMAL && GameManager.maptype == MapType.DOWN) {
						isSuperRelive = true;
						this.ChangeTVControl (singleReliveHaveItemPanel);
						singleReliveHaveItemPanel.SetActive (true);
						reliveTimeCounting = 3;
						reliveslider = singleReliveHaveItemPanel.GetComponentInChildren<UISlider> ();
					
						reliveControlUITV = singleReliveHaveItemPanel.GetComponent<ControlUITV> ();
						reliveControlUITV.enabled = false;
					} else {
						isSuperRelive = false;
						this.ChangeTVControl (doublerelivePanel);
						doublerelivePanel.SetActive (true);
						reliveTimeCounting = 3;
						reliveslider = doublerelivePanel.GetComponentInChildren<UISlider> ();
					
						reliveControlUITV = doublerelivePanel.GetComponent<ControlUITV> ();
						reliveControlUITV.enabled = false;
					}

					if (GameManager.showFightTouchButtons) {
						reliveslider.gameObject.SetActive (false);
						if (doublerelivePanel.transform.FindChild ("PhoneBtns"))
							doublerelivePanel.transform.FindChild ("PhoneBtns").gameObject.SetActive (true);
						if (doublerelivePanel.transform.FindChild ("TVBtns"))
							doublerelivePanel.transform.FindChild ("TVBtns").gameObject.SetActive (false);
						if (doublerelivePanel.transform.FindChild ("timerSlider"))
							doublerelivePanel.transform.FindChild ("timerSlider").gameObject.SetActive (false);
					}
				}
			}
		} else {
			if (!singlerelivePanel.activeSelf) {
				if (!singleReliveHaveItemPanel.activeSelf) {
					relivePauseTime = Time.realtimeSinceStartup;
					Time.timeScale = 0;
					timerLastSlider.value = 0;

					if (GameManager.gamemode == GameMode.NORMAL && GameManager.maptype == MapType.DOWN) {
						isSuperRelive = true;
						this.ChangeTVControl (singleReliveHaveItemPanel);
						this.ChangeTVControl (singleReliveHaveItemPanel);
						singleReliveHaveItemPanel.SetActive (true);
						reliveTimeCounting = 3;
						
						reliveslider = singleReliveHaveItemPanel.GetComponentInChildren<UISlider> ();
						reliveControlUITV = singleReliveHaveItemPanel.GetComponent<ControlUITV> ();
						reliveControlUITV.enabled = false;
					} else {
						isSuperRelive = false;
						this.ChangeTVControl (singlerelivePanel);
						singlerelivePanel.SetActive (true);
						reliveTimeCounting = 3;
						
						reliveslider = singlerelivePanel.GetComponentInChildren<UISlider> ();
						reliveControlUITV = singlerelivePanel.GetComponent<ControlUITV> ();
						reliveControlUITV.enabled = false;
					}

					if (GameManager.showFightTouchButtons) {
						reliveslider.gameObject.SetActive (false);
						if (singlerelivePanel.transform.FindChild ("PhoneBtns"))
							singlerelivePanel.transform.FindChild ("PhoneBtns").gameObject.SetActive (true);
						if (singlerelivePanel.transform.FindChild ("TVBtns"))
							singlerelivePanel.transform.FindChild ("TVBtns").gameObject.SetActive (false);
						if (singlerelivePanel.transform.FindChild ("timerSlider"))
							singlerelivePanel.transform.FindChild ("timerSlider").gameObject.SetActive (false);
					}
				}
			}
		}

		
	
		
	}

	/// <summary>
	/// Looks for the first unowned role from index 2, stopping at 5; a saved role with id 0 is
	/// unowned. For example, with 2 and 3 owned and 4 unowned, index 4 is chosen. If index 5 is
	/// owned too, nothing happens. A purchase with enough account.rmb plays the success effect and
	/// reloads the scene.
	/// </summary>
	public void BuyRole ()
	{
		currentRoleIndex = 2;
		while (Global.savedata.getRole (currentRoleIndex).id != 0 && currentRoleIndex < 5) {
			currentRoleIndex++;
		}

		if (Global.savedata.getRole (currentRoleIndex).id == 0) {
			currentRole = Global.foodielocation.getRoleInfo (currentRoleIndex);

			if (Global.savedata.account.rmb >= currentRole.rPrice) {
				Global.savedata.updateMoney (0, -currentRole.rPrice);
				Global.savedata.buyRole (currentRoleIndex);
				GameObject tmp = Instantiate (Resources.Load ("Prefabs/UI/buySuccess")) as GameObject;
				tmp.transform.SetParent (this.gameObject.transform);

				tmp.transform.localPosition = Vector3.zero;
				tmp.transform.localScale = Vector3.one;
				tmp.SetActive (true);
				AudioSource.PlayClipAtPoint (SoundsManager.getByName (SoundsEnum.propblood), transform.position);
				reload ();
			} else if (GameManager.showDailyLogin) {
				Notice ("钻石不足！");
			} else {
				if (reliveControlUITV)
					reliveControlUITV.enabled = false;
				OpenSelectRechargePanel (currentRole.rPrice, () => {
					currentRole = Global.foodielocation.getRoleInfo (currentRoleIndex);
					if (Global.savedata.account.rmb >= currentRole.rPrice) {
						Global.savedata.updateMoney (0, -currentRole.rPrice);
						Global.savedata.buyRole (currentRoleIndex);
				
						GameObject tmp = Instantiate (Resources.Load ("Prefabs/UI/buySuccess")) as GameObject;										
						tmp.transform.SetParent (this.gameObject.transform);
						tmp.transform.localPosition = Vector3.zero;
						tmp.transform.localScale = Vector3.one;
						tmp.SetActive (true);
						AudioSource.PlayClipAtPoint (SoundsManager.getByName (SoundsEnum.propblood), transform.position);

						CloseSelectRechargePanel ();
						reload ();
					}
				});
			}
		}
	}

	/// <summary>
	/// Always buys role index 2. Setting isBuymonkey stops BacktomainFirstGame from resetting
	/// player one's role to 1.
	/// </summary>
	public void BuyMonkey ()
	{
		currentRoleIndex = 2;

        	
		if (Global.savedata.getRole (currentRoleIndex).id == 0) {
			currentRole = Global.foodielocation.getRoleInfo (currentRoleIndex);
			if (Global.savedata.account.rmb >= currentRole.rPrice) {
				Global.savedata.updateMoney (0, -currentRole.rPrice);
				Global.savedata.buyRole (currentRoleIndex);
				GameObject tmp = Instantiate (Resources.Load ("Prefabs/UI/buySuccess")) as GameObject;
				tmp.transform.SetParent (this.gameObject.transform);

				tmp.transform.localPosition = Vector3.zero;
				tmp.transform.localScale = Vector3.one;
				tmp.SetActive (true);
				AudioSource.PlayClipAtPoint (SoundsManager.getByName (SoundsEnum.propblood), transform.position);
				isBuymonkey = true;
				BacktomainFirstGame ();
			} else if (GameManager.showDailyLogin) {
				Notice ("钻石不足！");
			} else {
				OpenSelectRechargePanel (currentRole.rPrice, () => {
					currentRole = Global.foodielocation.getRoleInfo (currentRoleIndex);
					if (Global.savedata.account.rmb >= currentRole.rPrice) {
						Global.savedata.updateMoney (0, -currentRole.rPrice);
						Global.savedata.buyRole (currentRoleIndex);
						GameObject tmp = Instantiate (Resources.Load ("Prefabs/UI/buySuccess")) as GameObject;										
						tmp.transform.SetParent (this.gameObject.transform);
						tmp.transform.localPosition = Vector3.zero;
						tmp.transform.localScale = Vector3.one;
						tmp.SetActive (true);
						AudioSource.PlayClipAtPoint (SoundsManager.getByName (SoundsEnum.propblood), transform.position);
						CloseSelectRechargePanel ();
						isBuymonkey = true;
						BacktomainFirstGame ();
					}
				});
			}
		}
	}

	/// <summary>
	/// Set by ShowRelive. It chooses the 40 or 20 diamond price in Yes, the pay item and price in
	/// onPayRelive, and the value 4 or 2 written to CyberChangeLabel.
	/// </summary>
	private bool isSuperRelive = false;
	/// <summary>
	/// With showDailyLogin off, the relive is paid through the platform, either with the pay panel
	/// or with onPayRelive. With it on, diamonds are spent if account.rmb covers relivemoneynumber,
	/// and otherwise a notice is shown.
	/// </summary>
	public void Yes ()
	{ 

		if (isSuperRelive) {
			relivemoneynumber = 40;
		} else {
			relivemoneynumber = 20;
		}

		if (!GameManager.showDailyLogin) {

			if (Global.platformStr == "Cyber") {
				//Cyber 平台手柄二维码支付
				ChangeTVControl (enterRelivePanel);
				if (isSuperRelive)
					enterRelivePanel.GetComponent<CyberChangeLabel> ().rmb = 4;
				else
					enterRelivePanel.GetComponent<CyberChangeLabel> ().rmb = 2;
				enterRelivePanel.SetActive (true);
			} else {
				onPayRelive ();
			}

		} else if (Global.savedata.account.rmb >= relivemoneynumber) {
			//单人复活	
			if (GameManager.playerObj) {	
				
				gamecontrol.useYellowSkill ();
				Global.savedata.updateMoney (0, -relivemoneynumber);				
				PlayerAttribute pa = GameManager.playerObj.GetComponent<PlayerAttribute> ();
				pa.Relive ();
				pa.relivecount++;
				Time.timeScale = 1;
				singlerelivePanel.SetActive (false);
				ChangeTVControl (this.gameObject);
				GameManager.deadeffectover = false;
			}
            	
			if (GameManager.playerObj2p) {					
				Global.savedata.updateMoney (0, -relivemoneynumber);				
				PlayerAttribute pa = GameManager.playerObj2p.GetComponent<PlayerAttribute> ();
				pa.Relive ();
				pa.relivecount++;
				Time.timeScale = 1;
				doublerelivePanel.SetActive (false);
				ChangeTVControl (this.gameObject);
				GameManager.deadeffectover2p = false;
			}
            
			//复活机会 地道关卡
			if (GameManager.gamemode == GameMode.NORMAL && GameManager.maptype == MapType.DOWN) {
				
                
				GameObject landmine = Resources.Load ("Prefabs/landmine") as GameObject;				
				Instantiate (landmine, new Vector3 (7.5f, -3.6f), new Quaternion ());
				gamecontrol.doorHp = 5;

				if (GameObject.Find ("door")) {
                    

					FrontDoor f = GameObject.Find ("door").GetComponent<FrontDoor> ();
					f.changeGoldendoor ();
					Global.savedata.RemoveItemInBag (3, 1);
				}

				GameManager.VortexBig (new Vector2 (5, 0), JoyControl.NONE);
			} else if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P) {
				//地表关卡
				if (GameManager.currentLevel % 5 != 0)
					GameManager.VortexBig (new Vector2 (5, 0), JoyControl.NONE);
			}
		} else if (GameManager.showDailyLogin) {
			Notice ("钻石不足！");
		} else {
			if (reliveControlUITV) {
				reliveControlUITV.enabled = false;
			}
			// The recharge callback repeats the diamond relive once the top-up is done, and also
			// closes the recharge panels.
			OpenSelectRechargePanel (40, () => {
				if (Global.savedata.account.rmb >= relivemoneynumber) {
					//单人复活	
					if (GameManager.playerObj) {	
					
						gamecontrol.useYellowSkill ();
						Global.savedata.updateMoney (0, -relivemoneynumber);						
						PlayerAttribute pa = GameManager.playerObj.GetComponent<PlayerAttribute> ();
						pa.Relive ();
						pa.relivecount++;
						Time.timeScale = 1;
						CloseSelectRechargePanel ();
						singlerelivePanel.SetActive (false);
						singleReliveHaveItemPanel.SetActive (false);
						enterRechargePanel.SetActive (false);
						ChangeTVControl (this.gameObject);
						GameManager.deadeffectover = false;
					}
				
					if (GameManager.playerObj2p) {						
						Global.savedata.updateMoney (0, -relivemoneynumber);						
						PlayerAttribute pa = GameManager.playerObj2p.GetComponent<PlayerAttribute> ();
						pa.Relive ();
						pa.relivecount++;
						Time.timeScale = 1;
						CloseSelectRechargePanel ();
						doublerelivePanel.SetActive (false);
						doublerelivePanel.SetActive (false);
						enterRechargePanel.SetActive (false);
						ChangeTVControl (this.gameObject);
						GameManager.deadeffectover2p = false;
					}
				
					//复活机会 地道关卡
					if (GameManager.gamemode == GameMode.NORMAL && GameManager.maptype == MapType.DOWN) {
						
					
						GameObject landmine = Resources.Load ("Prefabs/landmine") as GameObject;						
						Instantiate (landmine, new Vector3 (7.5f, -3.6f), new Quaternion ());
						gamecontrol.doorHp = 5;
						
						if (GameObject.Find ("door")) {
					        
							FrontDoor f = GameObject.Find ("door").GetComponent<FrontDoor> ();
							f.changeGoldendoor ();
							Global.savedata.RemoveItemInBag (3, 1);
						}
						
						GameManager.VortexBig (new Vector2 (5, 0), JoyControl.NONE);
					} else if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P) {
						//地表关卡
						if (GameManager.currentLevel % 5 != 0)
							GameManager.VortexBig (new Vector2 (5, 0), JoyControl.NONE);
					}
				}
			});


		}
	}

	/// <summary>
	/// Builds the pay request; the super relive replaces the item id, the price 200 with 400, and
	/// the texts. cancontrol is cleared for the duration of the call, so No cannot end the offer
	/// while the pay dialog is up.
	/// </summary>
	public void onPayRelive ()
	{
		
        
		GSDKUnityLib.Pay.PayInfo info = new GSDKUnityLib.Pay.PayInfo ();
		info.PropID = "0008";
		info.PriceInCurrency = 200;
		info.PropName = "满血满状态复活（赠送一次全屏技能）";


		info.UserID = ServerUrl.accountID;
		info.ServerID = "1";
		info.UserAccount = ServerUrl.accountID;
		
		info.PropDesc = "满血满状态复活（赠送一次全屏技能）";
        
        
		if (isSuperRelive) {
			info.PropID = "0010";
			info.PriceInCurrency = 400;
			info.PropName = "复活赠送三种道具：清屏、地雷、奶瓶";
			info.PropDesc = "复活赠送三种道具：清屏、地雷、奶瓶";
		}
        
		cancontrol = false;
        
		// The callback first hides the pause panels without unfreezing, since the relive code sets
		// timeScale itself. On success it closes the pay panel and runs the same relive steps as
		// Yes, including the diamond charge.
		GSDKUnityLib.GSDK.Instance.StartPayAsync (info, payResult => {
			ContinueNoTimeScale ();
			cancontrol = true;
			if (payResult.Status == GSDKUnityLib.Pay.EPayResultStatus.Success) {
				if (enterRelivePanel.activeSelf) {
					enterRelivePanel.SetActive (false);
				}

				AudioSource.PlayClipAtPoint (SoundsManager.getByName (SoundsEnum.propblood), transform.position);
			
				if (GameManager.playerObj) {	
				
					gamecontrol.useYellowSkill ();
					Global.savedata.updateMoney (0, -relivemoneynumber);				
					PlayerAttribute pa = GameManager.playerObj.GetComponent<PlayerAttribute> ();
					pa.Relive ();
					pa.relivecount++;
					Time.timeScale = 1;
					singlerelivePanel.SetActive (false);
					singleReliveHaveItemPanel.SetActive (false);
					enterRechargePanel.SetActive (false);
					ChangeTVControl (this.gameObject);
					GameManager.deadeffectover = false;
				}
				
				if (GameManager.playerObj2p) {					
					Global.savedata.updateMoney (0, -relivemoneynumber);					
					PlayerAttribute pa = GameManager.playerObj2p.GetComponent<PlayerAttribute> ();
					pa.Relive ();
					pa.relivecount++;
					Time.timeScale = 1;
					doublerelivePanel.SetActive (false);
					singleReliveHaveItemPanel.SetActive (false);
					enterRechargePanel.SetActive (false);
					ChangeTVControl (this.gameObject);
					GameManager.deadeffectover2p = false;
				}
				//复活机会 地道关卡
				if (GameManager.gamemode == GameMode.NORMAL && GameManager.maptype == MapType.DOWN) {
					GameManager.VortexBig (new Vector2 (5, 0), JoyControl.NONE);
					GameObject landmine = Resources.Load ("Prefabs/landmine") as GameObject;					
					Instantiate (landmine, new Vector3 (7.5f, -3.6f), new Quaternion ());
					gamecontrol.doorHp = 5;
					
					if (GameObject.Find ("door")) {
                        
						FrontDoor f = GameObject.Find ("door").GetComponent<FrontDoor> ();
						f.changeGoldendoor ();
						Global.savedata.RemoveItemInBag (3, 1);
					}
					
				} else if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P) {
					//地表关卡
					if (GameManager.currentLevel % 5 != 0)
						GameManager.VortexBig (new Vector2 (5, 0), JoyControl.NONE);
				}

			} else if (payResult.Status == GSDKUnityLib.Pay.EPayResultStatus.Cancel) {
				Notice ("支付取消！");
				if (buyJewel.activeSelf) {
					ChangeTVControl (buyJewel);
				} else if (singlerelivePanel.activeSelf) {
					ChangeTVControl (singlerelivePanel);
					relivePauseTime = Time.realtimeSinceStartup;
					reliveTimeCounting = 3;
				} else if (doublerelivePanel.activeSelf) {
					ChangeTVControl (doublerelivePanel);
					relivePauseTime = Time.realtimeSinceStartup;
					reliveTimeCounting = 3;
				}
				No ();
			} else {

				No ();
				if (buyJewel.activeSelf) {
					ChangeTVControl (buyJewel);
				} else if (singlerelivePanel.activeSelf) {
					ChangeTVControl (singlerelivePanel);
					relivePauseTime = Time.realtimeSinceStartup;
					reliveTimeCounting = 3;
				} else if (doublerelivePanel.activeSelf) {
					ChangeTVControl (doublerelivePanel);
					relivePauseTime = Time.realtimeSinceStartup;
					reliveTimeCounting = 3;
				}
				Notice ("支付失败");
				Debug.Log (string.Format ("支付失败 {0} {1} {2}", payResult.Status, payResult.InfoStr, payResult.InternalErrorStr));
	
			}

		});
        
        
        


	}

	/// <summary>
	/// With showDailyLogin on, the jewel shop is not opened and a notice is shown instead.
	/// </summary>
	public void OpenRecharge ()
	{
		if (!GameManager.showDailyLogin) {
			buyJewel.SetActive (true);
			ChangeTVControl (buyJewel);
		} else {
			Notice ("钻石不足！");
		}
	}

	/// <summary>
	/// Hands focus to the first panel that is still open, in this order: single relive, double
	/// relive, trial role, heart shop, power shop, pause. Returning to a relive panel restarts its
	/// countdown, which by Update's formula runs 5 real seconds again.
	/// </summary>
	public void CloseRecharge ()
	{
		
		buyJewel.SetActive (false);
		if (singlerelivePanel.activeSelf) {
			ChangeTVControl (singlerelivePanel);
			relivePauseTime = Time.realtimeSinceStartup;
			reliveTimeCounting = 3;
		} else if (doublerelivePanel.activeSelf) {
			ChangeTVControl (doublerelivePanel);
			relivePauseTime = Time.realtimeSinceStartup;
			reliveTimeCounting = 3;
		} else if (tryrolePanel.activeSelf) {
			ChangeTVControl (tryrolePanel);			
		} else if (buyHeart.activeSelf) {
			ChangeTVControl (buyHeart);			
		} else if (buyPowerPanel.activeSelf) {
			ChangeTVControl (buyPowerPanel);			
		} else if (pauseMenu.activeSelf) {
			ChangeTVControl (pauseMenu);			
		} else {
			ChangeTVControl (this.gameObject);
		}
	}

	/// <summary>
	/// Declines the relive when allowed. It unfreezes play, hides all relive panels, gives focus to
	/// the lose panel after 3 s, increments relivecount just as an accepted relive does, and sets
	/// deadeffectover. It needs GameManager.playerObj to exist.
	/// </summary>
	public void No ()
	{
	
		if (cancontrol) {
			if (doublerelivePanel.activeSelf || singlerelivePanel.activeSelf || singleReliveHaveItemPanel.activeSelf) {
				if (!buyJewel.activeSelf) {
					//单人复活
					if (enterRelivePanel.activeSelf)
						enterRelivePanel.SetActive (false);
			
					Time.timeScale = 1;
			
					ChangeTVControl (loseGamePanel, 3);
				
					singlerelivePanel.SetActive (false);
					doublerelivePanel.SetActive (false);
					singleReliveHaveItemPanel.SetActive (false);
					enterRechargePanel.SetActive (false);
					PlayerAttribute pa = GameManager.playerObj.GetComponent<PlayerAttribute> ();
					pa.relivecount++;
					GameManager.deadeffectover = true;
				}
			}
		}
	}
	#endregion
	#region 载入动画
	public void LoadingEffect ()
	{
		loading.ResetToBeginning ();
		loading.PlayForward ();
	}
	#endregion
	#region 暂停
	/// <summary>
	/// Acts only while the game is in GAMING. Normal mode shows the pause mission list and puts the
	/// buttons at y 0. The infinite modes hide the list and put the buttons at y 76. Other modes
	/// leave both as they were.
	/// </summary>
	public void Pause ()
	{
		if (GameManager.gameproduce == GameProduce.GAMING) {
			accountUI.gameObject.SetActive (true);
			pauseMenu.SetActive (true);
			Time.timeScale = 0;
			Music.Pause ();
			ChangeTVControl (pauseMenu);
			if (GameManager.gamemode == GameMode.NORMAL) {
				pauseMission.SetActive (true);
				pauseBtns.transform.localPosition = new Vector3 (pauseBtns.transform.localPosition.x, 0, pauseBtns.transform.localPosition.z);
			} else if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P) {
				pauseMission.SetActive (false);
				pauseBtns.transform.localPosition = new Vector3 (pauseBtns.transform.localPosition.x, 76, pauseBtns.transform.localPosition.z);
			}

		}
	}

	/// <summary>
	/// Only local fights freeze time; in AI fights play continues behind the panel.
	/// </summary>
	public void PausePVPNet ()
	{
	
		if (GameManager.gameproduce == GameProduce.GAMING) {
			pausePVPNetPanel.SetActive (true);
			

			ChangeTVControl (pausePVPNetPanel);
			if (GameManager.gamemode == GameMode.LOCALFLGHT)
				Time.timeScale = 0;
			Music.Pause ();


		}
	}
	public void PauseinTry ()
	{
		
		if (GameManager.gameproduce == GameProduce.GAMING) {

			pauseinTry.SetActive (true);
			Time.timeScale = 0;
			Music.Pause ();

			ChangeTVControl (pauseinTry);
		}					
	}

	/// <summary>
	/// Chooses the pause panel for the mode the same way Escape does in Update, but without
	/// Update's focus, level and relive-panel checks.
	/// </summary>
	public void PauseBtnForPhone ()
	{
	
		if (GameManager.gameproduce == GameProduce.GAMING) {
			if (GameManager.gamemode == GameMode.TRY) {
				PauseinTry ();
			} else if (GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT) {
				PausePVPNet ();
			} else							
				Pause ();	

		}

	}
	public void Continue ()
	{
		accountUI.gameObject.SetActive (false);
		pauseMenu.SetActive (false);
		pauseinTry.SetActive (false);
		pausePVPNetPanel.SetActive (false);
		Time.timeScale = 1;
		Music.Continue ();
		ChangeTVControl (this.gameObject);
	}

	/// <summary>
	/// Unlike Continue, this leaves timeScale as it is. onPayRelive calls it before its relive code
	/// decides whether to unfreeze.
	/// </summary>
	public void ContinueNoTimeScale ()
	{
		accountUI.gameObject.SetActive (false);
		pauseMenu.SetActive (false);
		pauseinTry.SetActive (false);
		pausePVPNetPanel.SetActive (false);
		Music.Continue ();
		ChangeTVControl (this.gameObject);
	}

	/// <summary>
	/// Each exit unfreezes play before starting waitLoading, because WaitForSeconds counts scaled
	/// time and would never finish while frozen. The target name goes into Global.LoadName, tween02
	/// starts, and the Loading scene loads 0.4 s later.
	/// </summary>
	public void Backtomain ()
	{
		
		GameManager.backtochoooseLevel = true;
		Time.timeScale = 1;
		Global.LoadName = "MainMenu";
		tween02.enabled = true;
		StartCoroutine (waitLoading ());
	}
	/// <summary>
	/// Resets player one's role to 1 unless BuyMonkey has just bought role 2.
	/// </summary>
	public void BacktomainFirstGame ()
	{
		Time.timeScale = 1;
		Global.LoadName = "MainMenu";
		if (!isBuymonkey) {
			GameManager.nowRoleIDP1 = 1;
		}
		tween02.enabled = true;
		StartCoroutine (waitLoading ());
	}
	public void BacktoShop ()
	{
		GameManager.backtoshop = true;
		Time.timeScale = 1;
		Global.LoadName = "MainMenu";
		tween02.enabled = true;
		StartCoroutine (waitLoading ());
	}

	public void BacktoShopNottoChooseLevel ()
	{
		GameManager.backtochoooseLevel = false;
		GameManager.backtoshop = true;
		Time.timeScale = 1;
		Global.LoadName = "MainMenu";
		tween02.enabled = true;
		StartCoroutine (waitLoading ());
	}

	/// <summary>
	/// Leaving a normal level costs a heart, and leaving a PVP match sets the total game time back
	/// to 90.
	/// </summary>
	public void BacktomainIngame ()
	{
		if (GameManager.gamemode == GameMode.NORMAL) {
			Global.savedata.UseHeart ();
			accountUI.PlayLoseHeartAnimation ();
		}
		if (GameManager.gamemode == GameMode.LOCALFLGHT || GameManager.gamemode == GameMode.AIFLGHT) {
			GameManager.totalGameTime = 90;
		}
		GameManager.backtochoooseLevel = true;
		Time.timeScale = 1;
		Global.LoadName = "MainMenu";
		tween02.enabled = true;
		StartCoroutine (waitLoading ());
	}

	private IEnumerator waitLoading ()
	{
		yield return new WaitForSeconds (0.4f);
		Application.LoadLevel ("Loading");
	}

	/// <summary>
	/// currentLevel is raised only below maxLevel, so it stays at maxLevel once there. The change
	/// is made before the 0.4 s delay ends, so the new value is in place when loading starts.
	/// </summary>
	public void gonextLevel ()
	{
		
		GameManager.backtobattleprepare = GameManager.backtochoooseLevel = true;
		Time.timeScale = 1;
		Global.LoadName = "MainMenu";
		tween02.enabled = true;
		StartCoroutine (waitLoading ());
		//select specific level
		if (GameManager.currentLevel < GameManager.maxLevel) {
			GameManager.currentLevel++;
		}
	}

	/// <summary>
	/// Reloads the current scene after 0.4 s. gamecontrol is disabled so the game logic stops
	/// during that delay.
	/// </summary>
	public void reload ()
	{
		Time.timeScale = 1;
		Global.LoadName = Application.loadedLevelName;
		StartCoroutine (waitReload ());
		tween02.enabled = true;
		gamecontrol.enabled = false;
		GameManager.Reload ();
		Music.StopMusic ();
	}

	/// <summary>
	/// The infinite modes use their daily play count instead. Other modes spend one heart, or, with
	/// none left, show a notice and the heart shop without reloading.
	/// </summary>
	public void reloadingame ()
	{	
		if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P) {
			reloadInfiniteMode ();
			return;
		} else {
			if (Global.savedata.account.heart > 0) {				
				
				Global.savedata.UseHeart ();
				accountUI.PlayLoseHeartAnimation ();
			} else {
				Notice ("体力不足！");
				OpenBuyHeart ();
				return;
			}
		}
		
		Time.timeScale = 1;
		Global.LoadName = Application.loadedLevelName;
		StartCoroutine (waitReload ());
		tween02.enabled = true;
		gamecontrol.enabled = false;
		GameManager.Reload ();
		Music.StopMusic ();
		
	}
	/// <summary>
	/// Reads the remaining daily plays for the mode. INFINITE and INFINITE2P spend one and reload
	/// the scene. An AI fight spends nothing here; it sets isPvpNetBack and leaves through
	/// BacktomainIngame. A count of 0 opens the purchase panel instead.
	/// </summary>
	public void reloadInfiniteMode ()
	{
		int count = 0;
		switch (GameManager.gamemode) {
		case GameMode.INFINITE:
			count = Global.savedata.account.infinitecount;
			break;
		case GameMode.INFINITE2P:
			count = Global.savedata.account.infinitecount2p;
			break;
		case GameMode.AIFLGHT:
			count = Global.savedata.account.pvpnetcount;
			break;
			
		}
		
		if (count > 0) {
			switch (GameManager.gamemode) {
			case GameMode.INFINITE:
				Global.savedata.updateChallengeCount (-1, 0, 0);
				break;
			case GameMode.INFINITE2P:
				Global.savedata.updateChallengeCount (0, -1, 0);
				break;
				
			}
			if (GameManager.gamemode != GameMode.AIFLGHT) {
				GameManager.Sceneindex = 1;
				Time.timeScale = 1;
				Global.LoadName = Application.loadedLevelName;
				StartCoroutine (waitReload ());
				tween02.enabled = true;
				gamecontrol.enabled = false;
				GameManager.Reload ();
				Music.StopMusic ();
			} else {
				GameManager.isPvpNetBack = true;
				BacktomainIngame ();
			}

		} else {
			OpenBuyInfinite ();
		}
	}

	public void reloadPvpFlghtMode ()
	{
		
		if (GameManager.gamemode == GameMode.LOCALFLGHT) {
			GameManager.Sceneindex = 1;
			Time.timeScale = 1;
			Global.LoadName = Application.loadedLevelName;
			StartCoroutine (waitReload ());
			tween02.enabled = true;
			gamecontrol.enabled = false;
			GameManager.Reload ();
			Music.StopMusic ();
		} else
			reloadInfiniteMode ();
	}

	/// <summary>
	/// Reads the scene name when the wait ends, so the scene that is already loaded loads again.
	/// </summary>
	private IEnumerator waitReload ()
	{
		yield return new WaitForSeconds (0.4f);
		Application.LoadLevel (Application.loadedLevelName);
	}
	#endregion

	#region 胜利 失败
	/// <summary>
	/// Level 0 writes the per-uuid first-fight flag that CheckPlayFirstEnterFightAnimation reads,
	/// then offers the role purchase instead of showing results. Other levels show the win panel
	/// once, with focus after 3 s, and record achievements. For combos, only the amount above the
	/// stored daily progress is added: an old value of 12 and maxCombo 20 add 8, while maxCombo 10
	/// adds nothing.
	/// </summary>
	public void WinGame (int point, string note2, bool ok2, string progress2, float fillper2, string iconname2, string note3, bool ok3, string progress3, float fillper3, string iconname3, int coin, int maxCombo)
	{
		if (GameManager.currentLevel == 0) {
			PlayerPrefs.SetInt (GameManager.uuid + "FirstEnterFight", 1);
			OpenBuyMonkeyPanel ();
		} else {
			if (!winGame.gameObject.activeSelf) {
				ChangeTVControl (winGame.gameObject, 3);
				winGame.gameObject.SetActive (true);
				winGame.setValue (point, note2, ok2, progress2, fillper2, iconname2, note3, ok3, progress3, fillper3, iconname3, coin);
				gamecontrol.PropWeapon ();
				Global.savedata.InputCoinAchieve (coin);
				Global.savedata.InputClearstageAchieve (1);
				int old = Global.savedata.getDailyProgress ("COMBO", "1");
				if (maxCombo > old) {
					Global.savedata.InputComboAchieve (maxCombo - old);
				}
				accountUI.gameObject.SetActive (true);
			}
		}		
	}
	#endregion
	#region 试玩角色
	public void tryrole ()
	{
		if (!tryrolePanel.activeSelf) {
			tryrolePanel.SetActive (true);
			ChangeTVControl (tryrolePanel);
		}
	}

	/// <summary>
	/// Builds the trial scene name from tryroleid, so tryroleid 3 gives "tryrole02". The Loading
	/// scene loads at once, without the 0.4 s delay.
	/// </summary>
	public void GotoTryRole ()
	{
		
		GameManager.backtochoooseLevel = true;
		GameManager.gamemode = GameMode.TRY;
		Global.LoadName = "tryrole0" + (GameManager.tryroleid - 1);
		Application.LoadLevel ("Loading");
	}

	/// <summary>
	/// After the trial offer is declined, this shows the result for the mode. In an AI fight, a P1
	/// win increases the streak and scores 3 from two wins in a row and 2 otherwise; a loss resets
	/// the streak and scores -1; a draw resets it and scores 0. The saved total is the score plus
	/// aiPlayerIntegral, and the running value is floored at 0 afterwards. For example, streak 1,
	/// total 10 and a win give streak 2 and 13.
	/// </summary>
	public void dontgototryrole ()
	{
		if (GameManager.gamemode == GameMode.NORMAL) {
			
			ChangeTVControl (loseGamePanel);
			tryrolePanel.SetActive (false);
			loseGamePanel.SetActive (true);
		} else if (GameManager.gamemode == GameMode.AIFLGHT) {
			int thisIntegral = 0;
			tryrolePanel.SetActive (false);
			if (!pveNetGamePanel.gameObject.activeSelf) {
				pveNetGamePanel.gameObject.SetActive (true);
				ChangeTVControl (pveNetGamePanel.gameObject);
				
				if (GameManager.flghtGameResult == FlghtGameResult.P1WIN) {
					GameManager.pvpNetWinNumber++;
					if (GameManager.pvpNetWinNumber >= 2) {
						thisIntegral = 3;
					} else {
						thisIntegral = 2;
					}
				}
				if (GameManager.flghtGameResult == FlghtGameResult.P2WIN) {
					GameManager.pvpNetWinNumber = 0;
					thisIntegral = -1;
				}
				if (GameManager.flghtGameResult == FlghtGameResult.DRAW) {
					GameManager.pvpNetWinNumber = 0;
					thisIntegral = 0;
				}
				
				bool newIntegral = Global.savedata.InputInfiniteScore (GameManager.currentLevel, thisIntegral + GameManager.aiPlayerIntegral);
				pveNetGamePanel.SetValue (thisIntegral, GameManager.pvpNetRank, newIntegral);
				GameManager.aiPlayerIntegral = thisIntegral + GameManager.aiPlayerIntegral;
				if (GameManager.aiPlayerIntegral < 0)
					GameManager.aiPlayerIntegral = 0;
			}

		}
		else if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P) {
			StartCoroutine (infiniteGameOver ());
		} else {
			ChangeTVControl (loseGamePanel);
			tryrolePanel.SetActive (false);
			loseGamePanel.SetActive (true);
		}
	}
	#endregion
	#region 无限次数购买
	/// <summary>
	/// Sets the offer text for the mode, at 2, 2 or 3 extra plays, then opens and focuses the
	/// panel.
	/// </summary>
	private void OpenBuyInfinite ()
	{
		switch (GameManager.gamemode) {
		case GameMode.INFINITE:
			buyPowerText.text = "本日单人挑战次数已用尽，" + "您是否购买[0000FF]2次游戏[FFFFFF]次数";
			break;
		case GameMode.INFINITE2P:
			buyPowerText.text = "本日双人挑战次数已用完，" + "您是否购买[0000FF]2次游戏[FFFFFF]次数";
			break;
		case GameMode.AIFLGHT:
			buyPowerText.text = "本日匹配对战次数已用完，" + "您是否购买[0000FF]3次游戏[FFFFFF]次数";
			break;
		}
		buyPowerPanel.SetActive (true);
		ChangeTVControl (buyPowerPanel);
	}

	/// <summary>
	/// Costs 20 diamonds for 2 solo, 2 duo or 3 AI-fight plays; the arguments of
	/// updateChallengeCount are in the order solo, duo, AI. When short of diamonds with
	/// showDailyLogin off, the same purchase runs from the recharge callback.
	/// </summary>
	public void BuyInfinite ()
	{
		if (Global.savedata.account.rmb >= 20) {     
			switch (GameManager.gamemode) {
			case GameMode.INFINITE:
				Global.savedata.updateChallengeCount (2, 0, 0);
				break;
			case GameMode.INFINITE2P:
				Global.savedata.updateChallengeCount (0, 2, 0);
				break;
			case GameMode.AIFLGHT:
				Global.savedata.updateChallengeCount (0, 0, 3);
				break;
			}
			
			Global.savedata.updateMoney (0, -20);		
			GameObject tmp = Instantiate (Resources.Load ("Prefabs/UI/buySuccess")) as GameObject;								
			tmp.transform.SetParent (this.gameObject.transform);
			tmp.transform.localPosition = Vector3.zero;
			tmp.SetActive (true);
			CloseBuyInfinite ();
		} else if (GameManager.showDailyLogin) {
			Notice ("钻石不足！");			
		} else {
			OpenSelectRechargePanel (20, () => {
				if (Global.savedata.account.rmb >= 20) {     
					switch (GameManager.gamemode) {
					case GameMode.INFINITE:
						Global.savedata.updateChallengeCount (2, 0, 0);
						break;
					case GameMode.INFINITE2P:
						Global.savedata.updateChallengeCount (0, 2, 0);
						break;
					case GameMode.AIFLGHT:
						Global.savedata.updateChallengeCount (0, 0, 3);
						break;
					}
					
					Global.savedata.updateMoney (0, -20);					
					GameObject tmp = Instantiate (Resources.Load ("Prefabs/UI/buySuccess")) as GameObject;										
					tmp.transform.SetParent (this.gameObject.transform);
					tmp.transform.localPosition = Vector3.zero;
					tmp.SetActive (true);
					CloseSelectRechargePanel ();
					CloseBuyInfinite ();
				}
			});
		}
	}

	/// <summary>
	/// Gives focus to the first open panel in the order infinite results, pause, AI results, and
	/// otherwise to this object.
	/// </summary>
	public void CloseBuyInfinite ()
	{
		buyPowerPanel.SetActive (false);
		if (infiniteGamePanel.gameObject.activeSelf) {
			
			ChangeTVControl (infiniteGamePanel.gameObject);
		} else if (pauseMenu.activeSelf) {
			
			ChangeTVControl (pauseMenu);
		} else if (pveNetGamePanel.gameObject.activeSelf) {
			
			ChangeTVControl (pveNetGamePanel.gameObject);
		} else {
			
			ChangeTVControl (this.gameObject);
		}
	}
	#endregion
	#region 购买钻石界面

	public void OpenEnterRechargePanel ()
	{
		enterRechargePanel.SetActive (true);
		ChangeTVControl (enterRechargePanel);
	}

	public void CloseEnterRechargePanel ()
	{
		enterRechargePanel.SetActive (false);
		ChangeTVControl (buyJewel);
	}

	public void OpenBuyMonkeyPanel ()
	{
		BuyMonkeyRolePanel.SetActive (true);
		ChangeTVControl (BuyMonkeyRolePanel);
	}

	public void CloseBuyMonkeyPanel ()
	{
		BuyMonkeyRolePanel.SetActive (false);
		ChangeTVControl (this.gameObject);
	}

	/// <summary>
	/// Stores the price and follow-up action on the panel's RechargeUI before showing it.
	/// ChangeTVControl makes the previous focus lastcontrolTV, which CloseSelectRechargePanel
	/// returns to.
	/// </summary>
	public void OpenSelectRechargePanel (int price, Action ac)
	{
		RechargeUI SelectRecharge = SelectRechargePanel.GetComponent<RechargeUI> ();
		SelectRecharge.payPrice = price;
		SelectRecharge.customBuy = ac;
		SelectRechargePanel.SetActive (true);
		ChangeTVControl (SelectRechargePanel);
	}

	public void CloseSelectRechargePanel ()
	{
		if (canCloseSelectRechargePanel) {
			SelectRechargePanel.SetActive (false);
			ChangeTVControl (lastcontrolTV.gameObject);
		}
	}

	public void OpenLeadWeaponPanel ()
	{
		leadWeaponPanel.gameObject.SetActive (true);
		ChangeTVControl (leadWeaponPanel.gameObject);
	}

	public void CloseLeadWeaponPanel ()
	{
		leadWeaponPanel.gameObject.SetActive (false);		
		ChangeTVControl (this.gameObject);
	}

	/// <summary>
	/// Hides the single-player score and fills the names and avatars of the account and the AI
	/// opponent.
	/// </summary>
	void SetPVPPanelValue ()
	{
		totalPointLabel.transform.parent.gameObject.SetActive (false);

		if (accountNickNameLabel)
			accountNickNameLabel.text = Global.savedata.account.nickname;
		if (robotNickNameLabel)
			robotNickNameLabel.text = GameManager.pvpAINickName;
		if (accountSpriteName)
			accountSpriteName.spriteName = Global.savedata.account.spriteName;
		if (robotSpriteName)
			robotSpriteName.spriteName = GameManager.pvpAIspriteName;

	}
	#endregion
	#region 引导暂停
	/// <summary>
	/// Unfreezes play and hides every open overlay; overlays 0 and 1 also start the player's
	/// animation.
	/// </summary>
	public void ContinueGame ()
	{

		Time.timeScale = 1;
		for (int i = 0; i < leadfoolish.Length; i++) {
			if (leadfoolish [i].activeSelf) {
				leadfoolish [i].SetActive (false);
				if (i == 0 || i == 1) {
					if (GameManager.playerObj)
						GameManager.playerObj.GetComponent<PlayerAnimation> ().startgame ();
				}
			}
		}
		ChangeTVControl (this.gameObject);
	}

	/// <summary>
	/// num is 1-based, so LeadFoolish(1) shows leadfoolish[0]. In touch mode overlays 2 and 3
	/// switch from the TV layout to the phone layout.
	/// </summary>
	public void LeadFoolish (int num)
	{
		Time.timeScale = 0;
		leadfoolish [num - 1].SetActive (true);
	
		//control phone ui
		if (GameManager.showFightTouchButtons && num == 2) {
			if (leadfoolish [num - 1].transform.FindChild ("TVUI"))
				leadfoolish [num - 1].transform.FindChild ("TVUI").gameObject.SetActive (false);
			if (leadfoolish [num - 1].transform.FindChild ("PHONEUI"))
				leadfoolish [num - 1].transform.FindChild ("PHONEUI").gameObject.SetActive (true);
		} else if (GameManager.showFightTouchButtons && num == 3) {
			if (leadfoolish [num - 1].transform.FindChild ("TVUI"))
				leadfoolish [num - 1].transform.FindChild ("TVUI").gameObject.SetActive (false);
			if (leadfoolish [num - 1].transform.FindChild ("PHONEUI"))
				leadfoolish [num - 1].transform.FindChild ("PHONEUI").gameObject.SetActive (true);
		}
		ChangeTVControl (leadfoolish [num - 1]);
	}
	/// <summary>
	/// Shows at most one tutorial per level, and only on UP and DOWN maps. Lead1 comes first and
	/// Lead2 later, once more than one role is owned. In touch mode the Lead1 check fails, so Lead2
	/// is tried instead and Lead1 stays unmarked.
	/// </summary>
	private void CheckLeadFoolish ()
	{
		
		if (GameManager.maptype != MapType.BOSS) {
			switch (GameManager.maptype) {
			case MapType.UP:
			case MapType.DOWN:
				if (PlayerPrefs.GetInt ("Lead1", 0) == 0 && !GameManager.showFightTouchButtons) {
					if (!GameManager.showFightTouchButtons) {
						LeadFoolish (1);
					}
					PlayerPrefs.SetInt ("Lead1", 1);
				} else if (PlayerPrefs.GetInt ("Lead2", 0) == 0 && Global.savedata.roles.Count > 1) {
					LeadFoolish (2);
					PlayerPrefs.SetInt ("Lead2", 1);
				}
				break;

			}
		}

	}
	#endregion
	#region 游戏结算
	/// <summary>
	/// Sets OVER first so Pause and the skill buttons, which need GAMING, stop working. After a 1 s
	/// scaled wait it moves tryroleid past owned roles up to 5; for example 2, with 2 and 3 owned,
	/// becomes 4. If that role is unowned the trial is offered instead of the lose panel. A heart
	/// is spent in either case.
	/// </summary>
	public IEnumerator LoseGame (int point, string note2, bool ok2, string note3, bool ok3)
	{
		GameManager.gameproduce = GameProduce.OVER;
		yield return new WaitForSeconds (1f);
		while (GameManager.tryroleid < 5 && Global.savedata.getRole (GameManager.tryroleid).id != 0) {
			GameManager.tryroleid++;
		}
		if (Global.savedata.getRole (GameManager.tryroleid).id == 0) {
			tryrole ();
		
		} else if (!loseGamePanel.activeSelf) {
			
			loseGamePanel.SetActive (true);	
			
			ChangeTVControl (loseGamePanel);
		}
		
		gamecontrol.PropWeapon ();
		AudioSource.PlayClipAtPoint (SoundsManager.getByName (SoundsEnum.lose), transform.position);
		openWinlabelorLose (false);
		loseGame.SetLoseGameValue (point, note2, ok2, note3, ok3);
		Global.savedata.InputMonsterAhieve (gamecontrol.killNumsID);
		Global.savedata.InputAllMonsterAchieve (gamecontrol.killNumsID);
		Global.savedata.InputBalloonAhieve (gamecontrol.balloonNumsID);
		Global.savedata.UseHeart ();
		accountUI.PlayLoseHeartAnimation ();
	}
	/// <summary>
	/// Coins are totalPoint / 10 in integer division, scaled by the role's addcoin percentage and
	/// passed to GameManager.Round. For example, 12345 points give 1234, and addcoin 20 makes 1234
	/// × 120 / 100 = 1480.8 before rounding. The combo achievement uses the blue combo count
	/// against the daily progress.
	/// </summary>
	public IEnumerator infiniteGameOver ()
	{
		openWinlabelorLose (false);
		tryrolePanel.SetActive (false);

		yield return new WaitForSeconds (3f);			

		if (!infiniteGamePanel.gameObject.activeSelf) {
			ChangeTVControl (infiniteGamePanel.gameObject, 2);
			infiniteGamePanel.gameObject.SetActive (true);
			int coin = gamecontrol.totalPoint / 10;
			RoleUpdate roleupdate = Global.foodielocation.getRoleUpdateInfo (Global.savedata.account.role, Global.savedata.getRole (Global.savedata.account.role).level);
			float newcoin = coin * (roleupdate.addcoin + 100) / 100f;
			coin = GameManager.Round (newcoin);
			Global.savedata.InputCoinAchieve (coin);
			int old = Global.savedata.getDailyProgress ("COMBO", "1");
			if (gamecontrol.combo.blueComboCount > old) {
				Global.savedata.InputComboAchieve (gamecontrol.combo.blueComboCount - old);
			}
			bool newscore = Global.savedata.InputInfiniteScore (GameManager.currentLevel, gamecontrol.totalPoint);				
			Global.savedata.InputMonsterAhieve (gamecontrol.killNumsID);
			Global.savedata.InputAllMonsterAchieve (gamecontrol.killNumsID);
			Global.savedata.InputBalloonAhieve (gamecontrol.balloonNumsID);



			Global.savedata.updateMoney (coin, 0);
			infiniteGamePanel.SetValue (gamecontrol.totalPoint, coin, roleupdate.addcoin, gamecontrol.getmonsterkills (), newscore);
				
			
		}
		
		
	}
	/// <summary>
	/// After 3 s, a local fight shows both totals. In an AI fight a loss only offers the trial when
	/// some role is unowned and shows no result panel; otherwise the scoring follows the same
	/// streak rules as dontgototryrole.
	/// </summary>
	public IEnumerator FlghtGameOver ()
	
	{
		
		yield return new WaitForSeconds (3f);
		if (timeEndLabel)
			timeEndLabel.SetActive (false);
		
		if (GameManager.gamemode == GameMode.LOCALFLGHT) {
			if (!pvpGamePanel.gameObject.activeSelf) {
				pvpGamePanel.gameObject.SetActive (true);
				pvpGamePanel.SetValue (gamecontrol.p1ToalPoint, gamecontrol.p2ToalPoint);
				ChangeTVControl (pvpGamePanel.gameObject);
			}
		} else if (GameManager.gamemode == GameMode.AIFLGHT) {
			
			
			int thisIntegral = 0;
			if (GameManager.flghtGameResult == FlghtGameResult.P2WIN) {
				if (isNeedShowTryRole ())
					tryrole ();
			} else {
				pveNetGamePanel.gameObject.SetActive (true);
				ChangeTVControl (pveNetGamePanel.gameObject);
				if (GameManager.flghtGameResult == FlghtGameResult.P1WIN) {
					GameManager.pvpNetWinNumber++;
					if (GameManager.pvpNetWinNumber >= 2) {
						thisIntegral = 3;
					} else {
						thisIntegral = 2;
					}
				}
				if (GameManager.flghtGameResult == FlghtGameResult.P2WIN) {
					GameManager.pvpNetWinNumber = 0;
					thisIntegral = -1;
					if (isNeedShowTryRole ())
						tryrole ();
				}
				if (GameManager.flghtGameResult == FlghtGameResult.DRAW) {
					GameManager.pvpNetWinNumber = 0;
					thisIntegral = 0;
				}
			
				bool newIntegral = Global.savedata.InputInfiniteScore (GameManager.currentLevel, thisIntegral + GameManager.aiPlayerIntegral);
				pveNetGamePanel.SetValue (thisIntegral, GameManager.pvpNetRank, newIntegral);
				GameManager.aiPlayerIntegral = thisIntegral + GameManager.aiPlayerIntegral;
				if (GameManager.aiPlayerIntegral < 0)
					GameManager.aiPlayerIntegral = 0;
			}
		}
	}
	#region 玩家直接谁试玩英雄退出无限模式
	/// <summary>
	/// If the trial role is now owned the player goes to the shop; otherwise the trial-over panel
	/// is shown once.
	/// </summary>
	public IEnumerator tryroleover ()
	{
		yield return new WaitForSeconds (1.0f);
		if (Global.savedata.getRole (GameManager.tryroleid).id != 0) {
			BacktoShop ();
		} else if (!tryRoleOverPanel.activeSelf) {
			ChangeTVControl (tryRoleOverPanel);
			tryRoleOverPanel.SetActive (true);
		}

	}	
	#endregion
	#endregion
	#region SendMessage
	public void OpenBuyHeart ()
	{
		buyHeart.SetActive (true);
		ChangeTVControl (buyHeart);
	}

	public void CloseBuyHeart ()
	{
		buyHeart.SetActive (false);
		if (loseGame.gameObject.activeSelf) {
			ChangeTVControl (loseGame.gameObject);
		} else if (pauseMenu.activeSelf) {
			ChangeTVControl (pauseMenu);
		} else {
			ChangeTVControl (this.gameObject);
		}
	}

	/// <summary>
	/// Any control other than P1 writes to the player-two label.
	/// </summary>
	public void setBulletCount (string t, JoyControl control)
	{
		if (control == JoyControl.P1) {
			bulletcountLabel1p.text = t;
		} else
			bulletcountLabel2p.text = t;
	}
	/// <summary>
	/// Ignores clicks within 1.5 real seconds of InitLeadWeapon. With the panel opened at 40.0, a
	/// click at 41.0 is dropped and one at 41.6 unfreezes play and switches to role 2.
	/// </summary>
	public void ClickTryHeroBtn(){
		if (Time.realtimeSinceStartup - leadweaponPauseTime > 1.5f) {
			Time.timeScale = 1;
			GameManager.playerObj.GetComponent<PlayerAnimation> ().changeRole (2);		
			leadWeaponPanel.gameObject.SetActive (false);
			ChangeTVControl (this.gameObject);

		
		}
	}
	#endregion
	#region 等控制TV

	/// <summary>
	/// 捎带解决复活的冲突问题
	/// </summary>
	/// <returns>The control TV.</returns>
	/// <param name="timer">Timer.</param>
	IEnumerator WaitControlTV (ControlUITV contro, float timer)
	{
		// The controller is disabled at once and enabled after the scaled wait.
		contro.enabled = false;
		yield return new WaitForSeconds (timer);
		contro.enabled = true;
	}
	#endregion
	#region 控制手机显示和隐藏两个摇杆或者人物
	/// <summary>
	/// In touch mode the phone buttons are shown and the mission list is shrunk to zero scale.
	/// While the intro runs the buttons stay hidden until waittoDo shows them.
	/// </summary>
	private void ResetPhoneControlUI (bool show)
	{
		if (phoneButtons != null) {
			if (show) {
				phoneButtons.SetActive (true);
				missionUI2.transform.parent.transform.localScale = Vector3.zero;
				if (!isCanNormalModeUpdate) {
					phoneButtons.SetActive (false);
				}
		
			} else {
				phoneButtons.SetActive (false);
			}
		}
	}
	#endregion
	/// <summary>
	/// True when any role from 1 to 5 is unowned.
	/// </summary>
	public bool isNeedShowTryRole ()
	{
		bool result = false;
		for (int i = 1; i <= 5; i++) {
			if (Global.savedata.getRole (i).id == 0) {
				result = true;
			}
		}
		return result;
	}
	#region 试玩强吃道具给绿色道具技能
	/// <summary>
	/// Makes the player eat the feeder by calling its trigger handler with the player's collider,
	/// after marking it as a special weapon; tutorial overlay 3 is closed first.
	/// </summary>
	public void TryUseEnergyFeeder ()
	{		
		if (GameObject.Find ("EnergyFeeder(Clone)")) {
			if (leadfoolish [2].activeSelf) {
				ContinueGame ();
			}
			Energy energy = GameObject.Find ("EnergyFeeder(Clone)").GetComponent <Energy> ();
			energy.specialweapon = true;
			energy.OnTriggerEnter2D (GameObject.FindGameObjectWithTag ("Player").GetComponent<Collider2D> ());
			buttonEffect.SetActive (true);
		}
	}

	private void EatBtnFollowFeeder ()
	{

		eatFeederBtn.transform.position = GameManager.WorldToUI (GameObject.Find ("EnergyFeeder(Clone)").transform.position);
	}
	#endregion
	#region 触屏换将
	/// <summary>
	/// Reads only the first touch. A swipe counts only when it starts and ends within the middle
	/// 60% of the screen width and moves more than 200 pixels sideways. On a 1920-wide screen that
	/// zone is 384 to 1536, so 500 to 900 picks the right role, 1000 to 700 picks the left, and a
	/// swipe starting at 300 is ignored.
	/// </summary>
	private void TouchChangeRole ()
	{
		if (Input.touchCount > 0) {
			
			canChangeRole = true;
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				startFingerPos = Input.GetTouch (0).position;
			}
			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				endTouch = true;
			}
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				canChangeRole = false;
			}
			endFingerPos = Input.GetTouch (0).position;
		}	
		
		if (endTouch) {
			if (startFingerPos.x > Screen.width * 0.2f && startFingerPos.x < Screen.width * 0.8f) {
				if (endFingerPos.x > Screen.width * 0.2f && endFingerPos.x < Screen.width * 0.8f) {
					canChangeRole = true;
				} else {
					canChangeRole = false;
				}
			} else {
				canChangeRole = false;
			}
			endTouch = false;
			float distanceX = Mathf.Abs (endFingerPos.x - startFingerPos.x);
			if (distanceX > 200 && canChangeRole) {
				if (endFingerPos.x - startFingerPos.x > 200) {		
					ChooserightRole ();
				} else {
					ChooseLeftRole ();
				}
			}
		}
	}

	#endregion
	#region 萌小弟
	/// <summary>
	/// Needs an object named MainGame. On level 0 in normal mode, a first visit hides the HUD and
	/// player for the intro and blocks normal updates, while later visits hide the intro character
	/// and start GAMING. On other levels the intro character is hidden.
	/// </summary>
	private void CheckPlayFirstEnterFightAnimation ()
	{
		if (GameManager.currentLevel == 0 && GameManager.gamemode == GameMode.NORMAL) {
			if (GameObject.Find ("MainGame").transform.FindChild ("sosPigBrother")) {			
				sosPigBrother = GameObject.Find ("MainGame").transform.FindChild ("sosPigBrother").gameObject;
				if (PlayerPrefs.GetInt (GameManager.uuid + "FirstEnterFight", 0) == 0) {					
					ShowOrHideGameObject (false);
					isCanNormalModeUpdate = false;	
				} else {
					sosPigBrother.SetActive (false);
					GameManager.gameproduce = GameProduce.GAMING;
					isCanNormalModeUpdate = true;
				}		
			}
		} else {
			if (GameObject.Find ("MainGame").transform.FindChild ("sosPigBrother")) {			
				sosPigBrother = GameObject.Find ("MainGame").transform.FindChild ("sosPigBrother").gameObject;
				sosPigBrother.SetActive (false);
			}
		}
	}

	public void OpentobeContinuePanel ()
	{
		tobeContinue.SetActive (true);
		ShowOrHideGameObject (true);
		ChangeTVControl (tobeContinue);	
		GameManager.gameproduce = GameProduce.GAMING;
	}

	/// <summary>
	/// Starts the game right away, but waits 3 scaled seconds before showing the HUD again,
	/// allowing normal updates and running the tutorial check.
	/// </summary>
	public void BeginUpdateMonster ()
	{
		GameManager.gameproduce = GameProduce.GAMING;
		tween03.SetActive (true);	
		ChangeTVControl (this.gameObject);
		Music.Play ();
		StartCoroutine (waittoDo (() => {
			CheckLeadFoolish ();
		}));
	}
	public void startgame ()
	{
		GameObject goplay = Instantiate (Resources.Load ("Prefabs/UI/readygo") as GameObject) as GameObject;
		goplay.transform.parent = this.transform;
		goplay.transform.localScale = Vector3.one;
		goplay.transform.localPosition = Vector3.zero;
		
	}
	private IEnumerator waittoDo (Action action)
	{		
		yield return new WaitForSeconds (3.0f);
		ShowOrHideGameObject (true);
		isCanNormalModeUpdate = true;
		if (GameManager.showFightTouchButtons) {
			phoneButtons.SetActive (true);
		}
		action ();
	}

	/// <summary>
	/// On level 0 the level label is hidden but never shown again. Player, bro and rope are found
	/// once; the player's scale is saved on that first call, before it can be set to zero, so later
	/// calls can restore it. Progress, rope and player are hidden by zero scale, while bro is
	/// deactivated.
	/// </summary>
	private void ShowOrHideGameObject (bool show)
	{	
		if (GameManager.currentLevel != 0 || (GameManager.currentLevel == 0 && show == false))
			currentLevel.SetActive (show);
		Missions.SetActive (show);
		DangerMonsterCountLabel.transform.parent.gameObject.SetActive (show);
		totalPointLabel.transform.parent.gameObject.SetActive (show);
			
		if (playerObj == null) {
			playerObj = GameObject.FindGameObjectWithTag ("Player");
			playerLocalScale = playerObj.transform.localScale;
		}
		if (bro == null) {
			bro = GameObject.Find ("bro").gameObject;
		}
		if (rope == null) {
			rope = GameObject.Find ("rope").gameObject;
		}
		bro.SetActive (show);
		Transform ropeTrans = this.rope.transform;
		Vector3 ls = show ? Vector3.one : Vector3.zero;
		levelProgress.transform.localScale = ls;
		ropeTrans.localScale = ls;
		if (show) {
			playerObj.transform.localScale = playerLocalScale;


		} else {
			playerObj.transform.localScale = Vector3.zero;
		}
	}
	#endregion
	#region 无限模式手机端技能按钮
	/// <summary>
	/// These wrappers pass the phone skill button presses and releases straight to GameControl.
	/// </summary>
	public void GetEnergy ()
	{
		gamecontrol.GetEnergy ();
	}

	public void SetDownRedSkill ()
	{
		gamecontrol.SetDownRedSkill ();
	}

	public void SetUpRedSkill ()
	{
		gamecontrol.SetUpRedSkill ();
	}

	public void SetDownBlueSkill ()
	{
		gamecontrol.SetDownBlueSkill ();
	}

	public void SetUpBlueSkill ()
	{
		gamecontrol.SetUpBlueSkill ();
	}

	public void SetDownYellowSkill ()
	{
		gamecontrol.SetDownYellowSkill ();
	}

	public void SetUpYellowSkill ()
	{
		gamecontrol.SetUpYellowSkill ();
	}
	#endregion
	public void GotoNextScene ()
	{
		gamecontrol.GotoNextScene ();
	}

	/// <summary>
	/// Opens the pause panel for the mode each time this focus message arrives; every pause variant
	/// does nothing unless the game is in GAMING.
	/// </summary>
	void OnApplicationFocus ()
	{		
		if (GameManager.gamemode == GameMode.TRY) {
			PauseinTry ();
		} else if (GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT) {
			PausePVPNet ();
		} else							
			Pause ();	
		
	}
}
