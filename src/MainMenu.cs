/*
 * Drives the main menu scene. Awake and Start rebuild the shop, achievement and daily-mission
 * lists from Global.foodielocation and Global.savedata, choose the first panel from GameManager's
 * return flags, and request leaderboard data. Every panel opens and closes through paired
 * Open/Close methods that call ChangeTVControl. ChangeTVControl hands remote or keyboard focus
 * from one ControlUITV to the next and remembers only the previous one in lastcontrolTV. Role,
 * play-count and gift purchases spend Global.savedata.account.rmb; when the balance is short, the
 * purchase is handed as a callback to the recharge chooser. Entering a game stores a scene name in
 * Global.LoadName and switches to the Loading scene after a short delay, while account binding,
 * gift codes and rankings use signed HTTP requests whose callbacks update this component.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;
using ZXing;
using LitJson;
using System.Security.Cryptography;
using GSDKUnityLib;
using GSDKUnityLib.Account.Login;
/// <summary>
/// Scene controller component. The public panel, label and prefab fields are set from the
/// Inspector, and UI callbacks call the public Open, Close and Buy methods directly.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public ShopManager shopmanager;
    public AudioClip music;
    public levelButton[] levelBtns;
    public ChallengeBtn[] challengeBtns;
    public GameObject RoleShop;
    public GameObject WeaponShop;
    public GameObject BattleItemShop;
    public GameObject AchieveObj;
    public GameObject MissionObj;
    public Transform RoleList;
    public Transform WeaponList;
    public Transform battleitemList;
    public Transform AchieveList;
    public Transform MissionList;
    public GameObject ChooselevelPanel;
    public GameObject ChallengePanel;
    public GameObject buyHeartPanel;
    public GameObject buyPropPanel;
    public GameObject Shop;
    public UIPanel shopDrag;
    public UIPanel achieveDrag;
    /// <summary>
    /// Set by InitAchieveList or InitDailyMissionList when any achievement or mission has reached
    /// its target but is not yet marked complete, and turned into the prompt sprite's visibility by
    /// InitDailyMissionList. Nothing here sets it back to false.
    /// </summary>
    private bool showred;
    public GameObject musicObj;
    public UILabel levelLabel;
    public UILabel mission2note;
    public UILabel mission3note;
    public UISprite mission2icon;
    public UISprite mission3icon;
    public UISprite roleNameIcon;
    public UILabel infiniteCount;
    public UILabel infiniteCount2p;
    public UILabel pvpnetCount;
    public UILabel infinite1pSort;
    public UILabel infinite2pSort;
    public UISprite upOrDown1p;
    public UISprite upOrDown2p;
    public UISprite prompt;
    /// <summary>
    /// Highest unlocked level from Global.savedata.getLevellimit, filled by lockBtns in Awake.
    /// Level buttons above it are locked, and FirstLogin treats the value 1 as the case that shows
    /// the first-login chooser.
    /// </summary>
    public int limit;
    /// <summary>
    /// Filled from savedata in lockBtns; this class only stores it.
    /// </summary>
    public int challengelimit;
    private GameObject noticeObj;
    private GameObject noticeitemObj;
    public TweenScale tween03;
    public TweenScale tween02;
    /// <summary>
    /// Controller that currently holds focus; lastcontrolTV is the one it replaced. Both start at
    /// this GameObject's own controller in Awake.
    /// </summary>
    public ControlUITV controlTV;
    public ControlUITV lastcontrolTV;
    public BarcodeCam barcodecam;
    public UISprite[] levelstars;
    /// <summary>
    /// True while focus belongs to this GameObject's own controller. ChangeTVControl maintains it,
    /// and Update opens the quit dialog only while it is true.
    /// </summary>
    private bool atMainPanel;
    List<WeaponShop> weaponsInit = new List<WeaponShop>();
    List<RoleShop> rolesInit = new List<RoleShop>();
    /// <summary>
    /// Achievement rows in display order. orderLocalAchieve reorders this list,
    /// achieControl.buttons and the rows' positions together, so index i here and button slot i
    /// describe the same row.
    /// </summary>
    List<AchievementUI> achievements = new List<AchievementUI>();
    private List<MissionUI> missions = new List<MissionUI>();
    /// <summary>
    /// Tweens of notices still on screen. Notice and NoticeItem push each one upward and drop
    /// entries whose GameObject has been destroyed.
    /// </summary>
    private List<TweenPosition> initnotice = new List<TweenPosition>();
    /// <summary>
    /// Bounds of the activity window checked in Awake for the 'le' platform. Both are converted
    /// with ServerUrl.ConvertDateTimeInt and compared with ServerUrl.serverTime.
    /// </summary>
    DateTime startTime = new DateTime(2016, 4, 14);
    DateTime endTime = new DateTime(2016, 4, 17);
    /// <summary>
    /// Leaderboards keyed by position 0..Count-1 in arrival order. InitPlayersSort,
    /// UpdatePlayerSort and OpenChallenge treat the last entry as the player's own row.
    /// </summary>
    public Dictionary<int, RankSortGrid> pvpRank = new Dictionary<int, RankSortGrid>();
    public Dictionary<int, RankSortGrid> singleRank = new Dictionary<int, RankSortGrid>();
    public Dictionary<int, RankSortGrid> doubleRank = new Dictionary<int, RankSortGrid>();
    /// <summary>
    /// Gate read by CloseSelectRechargePanel. While it is false, the recharge chooser stays open
    /// and focus does not move.
    /// </summary>
    public bool canCloseSelectRechargePanel = true;
    /// <summary>
    /// Amount of account.rmb that BuyAllRole charges for roles 2 to 5 together.
    /// </summary>
    private int buyAllRolePrice = 200;


    /// <summary>
    /// Restores the menu's state before Start runs. Save data must be loaded and the lists built
    /// before any panel opens, because every Open method goes through ChangeTVControl, and
    /// ChangeTVControl needs controlTV, which is assigned only after the lists.
    /// </summary>
    void Awake()
    {
        // GameManager.isFirst is static and survives scene loads, so the 'loaded' statistics
        // request goes out once per run, not on every return to the menu.
        if (!GameManager.isFirst)
        {
            if (!GameManager.IsInternalNetworkPlatform)
                StartCoroutine(MainSubmitUserInfo("loaded",Global.platformID,GameManager.userIDLocal, GameManager.uuid));
            GameManager.isFirst = true;
        }
        // On the internal-network platform, rankings are simulated from PlayerPrefs instead of
        // being fetched from the server.
        if (GameManager.IsInternalNetworkPlatform)
        {
            SetValueForIsInternalNetworkPlatform();
        }
        // Save data is checked before lockBtns reads the level limit from it.
        Global.CheckInfo(); 
        lockBtns();
        Global.savedata.InputWeaponRole();
        long nonce = ServerUrl.ConvertDateTimeInt(System.DateTime.Now) + ServerUrl.delideltaTime;
        string key = ServerUrl.key;
        // The achievement list is built before OrderAchieveAndMission runs and the mission list
        // after it. InitAchieveList also sets up achieControl, which orderLocalAchieve uses.
        InitAchieveList();
        Global.foodielocation.OrderAchieveAndMission();
        InitDailyMissionList();
        InitWeaponList();
        InitRoleList();
        // Focus starts on this GameObject's own controller. ChangeTVControl dereferences
        // controlTV, so no panel may be opened before this assignment.
        lastcontrolTV = controlTV = this.GetComponent<ControlUITV>();
        // The activity panel applies only on the 'le' platform, and only while the server time
        // lies in the startTime..endTime window, inclusive at both ends.
        if (Global.platformStr == "le" && ServerUrl.serverTime >= ServerUrl.ConvertDateTimeInt(startTime) && ServerUrl.serverTime <= ServerUrl.ConvertDateTimeInt(endTime))
        {
            GameManager.isActiveTime = true;
        }
        // Only a fresh entry into the menu, with none of the return flags set, shows the activity
        // or nickname prompts. Returning from a level, the shop, a PVP match or the battle
        // preparation skips them.
        if (GameManager.backtochoooseLevel == false && GameManager.backtoshop == false && GameManager.isPvpNetBack == false&&GameManager.backtobattleprepare==false)
        {
            // No stored nickname for this uuid means the player has not named themselves yet. The
            // activity panel takes precedence, and CloseActivePanel then opens the naming panel.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString(GameManager.uuid + "nickname")))
            {

                if (GameManager.isActiveTime)
                {
                    OpenActivePanel();
                }
                else
                {
                    OpenCreatNamePanel();
                }
            }
            else
            {
                Global.savedata.account.nickname = PlayerPrefs.GetString(GameManager.uuid + "nickname");
                if (GameManager.isActiveTime)
                {
                    OpenActivePanel();
                }
            }
        }
        // Reopens level selection after a level. In NORMAL mode, backtobattleprepare also reopens
        // the ready panel for GameManager.currentLevel and is cleared so that it fires only once.
        if (GameManager.backtochoooseLevel == true)
        {
            if (GameManager.gamemode == GameMode.TRY)//判断是否是在体验模式下
            {
                GameManager.gamemode = GameMode.NORMAL; //将体验模式转为普通模式
                ChooselevelPanel.SetActive(true);
                ChangeTVControl(ChooselevelPanel);
                GameManager.backtoshop = false;
            }
            else if (GameManager.gamemode == GameMode.NORMAL)
            {
                ChooselevelPanel.SetActive(true);
                ChangeTVControl(ChooselevelPanel);
                GameManager.backtoshop = false;
                if (GameManager.backtobattleprepare)
                {
                    OpenReadyPanel(GameManager.currentLevel);
                    GameManager.backtobattleprepare = false;
                }
                else
                {
                    atMainPanel = true;
                }

            }
            else
            {
                // For any other game mode the menu comes back to the main panel without opening
                // level selection.
                atMainPanel = true;
            }
        }
        else if (GameManager.backtoshop == true)
        {
            OpenShop();
        }else
        {
            atMainPanel = true;
        }
        // Copies the stored nickname into the account again on every path, whether or not one has
        // been created.
        Global.savedata.account.nickname = PlayerPrefs.GetString(GameManager.uuid + "nickname");
    }

    /// <summary>
    /// Unity creates the component itself; all setup is done in Awake and Start.
    /// </summary>
    public MainMenu()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after every Awake. The persistent music object is created only if no object
        // tagged Music survives from an earlier scene.
        if (GameObject.FindWithTag("Music") == null)
        {
            Instantiate(musicObj);
        }

        // Coming from StartMenu the current music is kept; otherwise this scene's clip is loaded.
        // Playback resumes in both cases.
        if (Global.lastLoadName != "StartMenu")
        {
            Music.LoadMusic(music);
        }
        Music.Continue();

        // maxLevel comes from the number of level buttons in the scene; 70 buttons make 70 the
        // last level.
        GameManager.maxLevel = levelBtns.Length;

        // The notice prefabs are loaded here, so Notice and NoticeItem work only after Start has
        // run.
        noticeObj = Resources.Load("Prefabs/UI/Note") as GameObject;
        noticeitemObj = Resources.Load("Prefabs/UI/ItemNote") as GameObject;

        // Recorded for the next scene, the same way the StartMenu check above reads it.
        Global.lastLoadName = "MainMenu";

        // With showDailyLogin, the main panel's buttons are compacted first. Then either the
        // naming panel or the daily-reward check follows, never both.
        if (GameManager.showDailyLogin)
        {
            ResetMainMenuPanelUI();
            if (string.IsNullOrEmpty(PlayerPrefs.GetString(GameManager.uuid + "nickname")))
            {
                OpenCreatNamePanel();
            }
            else
            {
                CheckDailyReward();
            }
        }
        // Both head icons show the picture of the PVP level that matches the current integral
        // score.
        pvpHeadIcon.spriteName = HeadIconMySelf.spriteName = Global.foodielocation.getPVPLevel(GameManager.aiPlayerIntegral).picture;

        // Returning from a network PVP match reopens the chooser and restarts matchmaking at once.
        // The flag is cleared first so this happens only once.
        if (GameManager.isPvpNetBack)
        {
            GameManager.isPvpNetBack = false;
            OpenPVPChoosePanel();
            OpenNetPVPReadyPanel();
        }
        pvpNetReadyOk = false;
        // Clears and refills the three leaderboards, either right away from the local table or
        // later through HTTP callbacks.
        GetRankInfo();

        // A nonzero isFirstLogin pref means the first-login chooser has already been handled, so
        // it is hidden if the scene left it active.
        if (PlayerPrefs.GetInt(GameManager.uuid + "isFirstLogin") != 0)
        {
            if (chooseFirstLoginPanel.activeSelf)
            {
                chooseFirstLoginPanel.SetActive(false);
            }
        }
        // The label's text is refreshed only when the label reference is assigned.
        if (opencloseMusic)
        {
            UpdateMusicBtnState();
        }
        // Players who logged in through the platform already have an account, so the bind button
        // is removed from the gift-code panel.
        if (StartMenu.loginType == StartMenu.LoginType.PLATFORM)
        {
            ResetCdkPanel();
        }
    }

    /// <summary>
    /// Opens the daily reward panel when the stored reward time cannot be parsed, which counts as
    /// never taken, or falls on an earlier calendar day.
    /// </summary>
    private void CheckDailyReward()
    {
        System.DateTime takerewardTime;
        // The stored time has '=' where a space belongs, so it is restored before parsing. Any
        // empty or unparsable value counts as never taken.
        bool neverTaken = !System.DateTime.TryParse(Global.savedata.account.takerewardtime.Replace('=', ' '), out takerewardTime);
        bool newDay = false;
        if (!neverTaken)
        {
            // Compares calendar days, not 24-hour spans. A stored day-of-year 100 against today's
            // 101 in the same year is a new day, and a later year is always new. A stored time on
            // a later day than now gives false, so no reward is offered.
            if ((System.DateTime.Now.Year > takerewardTime.Year) || (System.DateTime.Now.DayOfYear > takerewardTime.DayOfYear && System.DateTime.Now.Year == takerewardTime.Year))
            {
                newDay = true;
            }
        }
        if (neverTaken || newDay)
        {
            OpenDailyRewardPanel();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The challenge counters and the PVP rank label are rewritten every frame from save data,
        // not only when they change.
        infiniteCount.text = Global.savedata.account.infinitecount.ToString();
        infiniteCount2p.text = Global.savedata.account.infinitecount2p.ToString();
        pvpnetCount.text = Global.savedata.account.pvpnetcount.ToString();
        // The numeric PVP rank is shown only when change record 3 exists and a positive rank is
        // known; otherwise a not-ranked label is shown.
        if (Global.savedata.ExistChangeRecodByID(3) && GameManager.pvpNetRank > 0)
        {
            mySortLabel.text = GameManager.pvpNetRank.ToString();
        }
        else
        {
            mySortLabel.text = "未上榜";
        }
        // Back (joystick button 3 or Escape) opens the quit dialog only from the bare main panel:
        // no level selection, shop or activity panel open, and focus still on this object's own
        // controller.
        if ((Input.GetKeyDown(KeyCode.JoystickButton3) || Input.GetKeyDown(KeyCode.Escape)))
        {
            if (atMainPanel && !ChooselevelPanel.activeSelf&& !Shop.activeSelf&&!activePanel.activeSelf && controlTV == GetComponent<ControlUITV>())
                OpenQuitGamePanel();
        }
        // Up arrow clears the gift-code field and selects it for typing when it is not selected
        // yet; Left arrow does the same for the nickname field.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (CdkeyPanel.activeSelf && !cdkeyInput.isSelected)
            {
                cdkeyInput.value = null;
                cdkeyInput.isSelected = true;
            }
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (creatNamePanel.activeSelf && !userNameInput.isSelected)
            {
                userNameInput.value = null;
                userNameInput.isSelected = true;
            }
        }
        // While the leaderboard is open, the left and right keys slide between boards by playing
        // the tween forward or in reverse.
        if (atSortPanel && GameManager.isKeyRight())
        {
            SortPanelMoveToRight();
        }
        if (atSortPanel && GameManager.isKeyLeft())
        {
            SortPanelMoveToLeft();
        }

        // The bind callback only raises isUserIDNEW. The UID is written to PlayerPrefs here on a
        // later frame, and the flag is cleared so it is written once.
        if (isUserIDNEW)
        {
            PlayerPrefs.SetString("UserIDNEW", uidaccountName);
            isUserIDNEW = false;
        }
    }

    /// <summary>
    /// Shows a floating text notice. Every notice still on screen first gets a new TweenPosition
    /// that lifts it 100 units over 0.3 s, so a notice shown at y=0 sits at y=100 after one more
    /// notice and at y=200 after two.
    /// </summary>
    public void Notice(string n)
    {
        // Walks backwards so RemoveAt does not skip entries. Unity reports destroyed components as
        // null, which is how expired notices are removed.
        for (int i = initnotice.Count - 1; i >= 0; i--)
        {
            if (initnotice[i] == null)
                initnotice.RemoveAt(i);
            else
            {

                TweenPosition tweenPosition = initnotice[i].gameObject.AddComponent<TweenPosition>();
                // The tween starts from the notice's current height, so a notice still moving from
                // an earlier push is lifted from where it stands.
                tweenPosition.from = new Vector3(0, initnotice[i].transform.localPosition.y);
                tweenPosition.to = new Vector3(0, initnotice[i].transform.localPosition.y + 100);
                tweenPosition.duration = 0.3f;

            }


        }
        // The new notice is parented to this menu, and its own TweenPosition is recorded so later
        // notices can push it.
        GameObject obj = Instantiate(noticeObj) as GameObject;
        obj.transform.parent = this.transform;
        initnotice.Add(obj.GetComponent<TweenPosition>());
        Notice notice = obj.GetComponent<Notice>();
        notice.setNote(n);
    }

    /// <summary>
    /// Stacks like Notice, but builds an icon-and-count notice from noticeitemObj. Both methods
    /// share initnotice, so text and item notices push each other.
    /// </summary>
    public void NoticeItem(string iconname, string count)
    {
        for (int i = initnotice.Count - 1; i >= 0; i--)
        {
            if (initnotice[i] == null)
                initnotice.RemoveAt(i);
            else
            {

                TweenPosition tweenPosition = initnotice[i].gameObject.AddComponent<TweenPosition>();
                tweenPosition.from = new Vector3(0, initnotice[i].transform.localPosition.y);
                tweenPosition.to = new Vector3(0, initnotice[i].transform.localPosition.y + 100);
                tweenPosition.duration = 0.3f;

            }


        }
        GameObject obj = Instantiate(noticeitemObj) as GameObject;
        obj.transform.parent = this.transform;
        initnotice.Add(obj.GetComponent<TweenPosition>());
        NoticeItem notice = obj.GetComponent<NoticeItem>();
        notice.SetValue(iconname, count);
    }

    /// <summary>
    /// Starts the selected mode without checking hearts. It sets GameManager.Sceneindex and
    /// Global.LoadName for the mode and map type, and spends one play for the infinite and AI-fight
    /// modes. It then loads the Loading scene after 0.4 s while tween02 plays.
    /// </summary>
    public void EnterGameNoHeart()
    {
        switch (GameManager.gamemode)
        {
            case GameMode.NORMAL:
                // For normal levels the scene index comes from the level table. A level with scene
                // 3 loads 'normal03' on a DOWN map, and 'Boss03' on any map type other than UP or
                // DOWN.
                levelInfo level = Global.foodielocation.getlevelInfo(GameManager.currentLevel);
                GameManager.Sceneindex = level.scene;

                if (GameManager.maptype == MapType.UP)
                {
                    Global.LoadName = "testUp";
                }
                else if (GameManager.maptype == MapType.DOWN)
                {
                    Global.LoadName = "normal0" + level.scene;
                }

                else
                {
                    Global.LoadName = "Boss0" + level.scene;
                }
                // The scene switch waits 0.4 s in waitLoading, which is why tween02 can still be
                // started after the switch statement.
                StartCoroutine("waitLoading");
                break;
            case GameMode.INFINITE:
                GameManager.Sceneindex = 1;

                if (GameManager.maptype == MapType.UP)
                {
                    Global.LoadName = "testUp";
                }
                else if (GameManager.maptype == MapType.DOWN)
                {
                    Global.LoadName = "Infinite";
                }
                StartCoroutine("waitLoading");
                // Single-player infinite uses up one of account.infinitecount. The
                // updateChallengeCount arguments are single, double and PVP plays, as
                // BuyInfinite's calls show.
                Global.savedata.updateChallengeCount(-1, 0,0);
                break;
            case GameMode.INFINITE2P:
                GameManager.Sceneindex = 1;

                if (GameManager.maptype == MapType.UP)
                {
                    Global.LoadName = "2PInfinite";
                }
                else if (GameManager.maptype == MapType.DOWN)
                {
                    Global.LoadName = "2PInfinite";
                }
                StartCoroutine("waitLoading");
                Global.savedata.updateChallengeCount(0, -1,0);
                break;
            // Local fights load their scene without spending any play count.
            case GameMode.LOCALFLGHT:
                GameManager.Sceneindex = 1;

                if (GameManager.maptype == MapType.UP)
                {
                    Global.LoadName = "LoaclFight";
                }
                else if (GameManager.maptype == MapType.DOWN)
                {
                    Global.LoadName = "LoaclFight";
                }
                StartCoroutine("waitLoading");
                break;
            // AI fights are entered from LookingForRobotPlayer and spend one PVP play here;
            // EnterGame has no branch for this mode.
            case GameMode.AIFLGHT:
                GameManager.Sceneindex = 1;

                if (GameManager.maptype == MapType.UP)
                {
                    Global.LoadName = "AiFlght";
                }
                else if (GameManager.maptype == MapType.DOWN)
                {
                    Global.LoadName = "AiFlght";
                }
                StartCoroutine("waitLoading");
                Global.savedata.updateChallengeCount(0, 0, -1);
                break;
            // Any other mode sets no scene but still plays tween02.
            default:
                break;

        }
        tween02.enabled = true;
    }

    /// <summary>
    /// Heart-gated entry. With at least one heart it acts like EnterGameNoHeart for NORMAL,
    /// INFINITE and INFINITE2P; with none it shows a notice and opens the heart purchase panel. No
    /// heart is deducted here.
    /// </summary>
    public void EnterGame()
    {

        if (Global.savedata.account.heart > 0)
        {
            switch (GameManager.gamemode)
            {
                case GameMode.NORMAL:
                    levelInfo level = Global.foodielocation.getlevelInfo(GameManager.currentLevel);
                    GameManager.Sceneindex = level.scene;

                    if (GameManager.maptype == MapType.UP)
                    {
                        Global.LoadName = "testUp";
                    }
                    else if (GameManager.maptype == MapType.DOWN)
                    {
                        Global.LoadName = "normal0" + level.scene;
                    }

                    else
                    {
                        Global.LoadName = "Boss0" + level.scene;
                    }
                    StartCoroutine("waitLoading");
                    break;
                case GameMode.INFINITE:
                    GameManager.Sceneindex = 1;

                    if (GameManager.maptype == MapType.UP)
                    {
                        Global.LoadName = "testUp";
                    }
                    else if (GameManager.maptype == MapType.DOWN)
                    {
                        Global.LoadName = "Infinite";
                    }
                    StartCoroutine("waitLoading");
                    Global.savedata.updateChallengeCount(-1, 0,0);
                    break;
                case GameMode.INFINITE2P:
                    GameManager.Sceneindex = 1;

                    if (GameManager.maptype == MapType.UP)
                    {
                        Global.LoadName = "2PInfinite";
                    }
                    else if (GameManager.maptype == MapType.DOWN)
                    {
                        Global.LoadName = "2PInfinite";
                    }
                    StartCoroutine("waitLoading");
                    Global.savedata.updateChallengeCount(0, -1,0);
                    break;
                default:
                    break;

            }
            tween02.enabled = true;
        }
        else
        {
            Notice("爱心不足！");
            OpenBuyHeart();
        }
    }



    /// <summary>
    /// Waits 0.4 s so the transition tweens can play, then loads the Loading scene in place of this
    /// menu.
    /// </summary>
    IEnumerator waitLoading()
    {

        yield return new WaitForSeconds(0.4f);
        Application.LoadLevel("Loading");



    }


    /// <summary>
    /// Same 0.4 s delay as waitLoading, then loads StartMenu. backtoStart starts it.
    /// </summary>
    IEnumerator waitStartmenu()
    {

        yield return new WaitForSeconds(0.4f);

        Application.LoadLevel("StartMenu");


    }


    /// <summary>
    /// Switches to normal mode, plays the tween03 transition and opens level selection through
    /// waitChooseLevel. It also hides the guide arrow that FirstLogin shows.
    /// </summary>
    public void OpenChooseLevel()
    {
        GameManager.gamemode = GameMode.NORMAL;
        tween03.ResetToBeginning();
        tween03.enabled = true;
        StartCoroutine(waitChooseLevel(true));

        if (jiantouSprite.activeSelf)
        {
            jiantouSprite.SetActive(false);
        }

    }

    public void OpenEnterRechargePanel()
    {
        enterRechargePanel.SetActive(true);
        ChangeTVControl(enterRechargePanel);
    }

    /// <summary>
    /// Focus returns to reCharge's controller, the panel this confirmation sits on.
    /// </summary>
    public void CloseEnterRechargePanel()
    {
        enterRechargePanel.SetActive(false);
        ChangeTVControl(reCharge);
    }

    /// <summary>
    /// Opens the gift-code panel with its input already selected for typing.
    /// </summary>
    public void OpenCdkeyPanel()
    {
        CdkeyPanel.SetActive(true);
        cdkeyInput.isSelected = true;
        ChangeTVControl(CdkeyPanel);
    }

    public void CloseCdkeyPanel()
    {
        // The input is cleared and deselected before the panel hides, so the next opening starts
        // empty.
        cdkeyInput.value = null;
        cdkeyInput.isSelected = false;
        CdkeyPanel.SetActive(false);
        ChangeTVControl(this.gameObject);
    }

    /// <summary>
    /// Shown after a gift code is accepted; SubmitcdKey fills giftJewelNumber after opening it.
    /// </summary>
    public void OpenGetCdkeyGiftPanel()
    {
        getCdkeyGiftPanel.SetActive(true);
        ChangeTVControl(getCdkeyGiftPanel);
    }

    public void CloseGetCdkeyGiftPanel()
    {
        getCdkeyGiftPanel.SetActive(false);
        ChangeTVControl(this.gameObject);
    }

    public GameObject CdkeyPanel;
    public GameObject getCdkeyGiftPanel;
    public UIInput cdkeyInput;
    public UILabel giftJewelNumber;
    public GameObject bindBtn;
    public GameObject enterCdkeydBtn;


    public GameObject playersSortPanel;
    public GameObject BtnGoBack;
    public Transform singleSortGrid;
    public Transform doubleSortGrid;
    public Transform tianTiSortGrid;
    public GameObject playerSortPrefab;
    public TweenPosition sortPanelTweenPosition;
    /// <summary>
    /// True only between OpenPlayersSortPanel and ClosePlayersSortPanel. It gates the left and
    /// right board sliding in Update.
    /// </summary>
    private bool atSortPanel = false;

    public GameObject pvpChoosePanel;
    public GameObject pvpReadyPanel;

    public GameObject creatNamePanel;



    public GameObject p1Sprite;
    public GameObject p2Sprtie;
    public UILabel pvpScoreLabel;
    public UILabel pvpSortLabel;
    public UILabel nickNameLabel;
    public UILabel robotNameLabel;
    public UISprite pvpHeadIcon;
    public UISprite HeadIconMySelf;
    public UISprite HeadIconRobot;
    public UIInput userNameInput;
    public UILabel limitMessageLabel;
    public GameObject enterRechargePanel;
    public UILabel mySortLabel;
    public UILabel achievementFinishLabel;
    public UISprite pvpMateState;
    public GameObject jiantouSprite;
    public GameObject SelectRechargePanel;
    public GameObject activePanel;

    /// <summary>
    /// Set true by LookingForRobotPlayer once an opponent is shown. From then on ClosePVPReadyPanel
    /// does nothing, and the match starts 1.5 s later. Start resets it to false.
    /// </summary>
    private bool pvpNetReadyOk;
    public GameObject firstLoginControlPanel;
    public GameObject chooseFirstLoginPanel;



    public GameObject tvObj;
    public GameObject phoneObj;


    public UILabel opencloseMusic;

    /// <summary>
    /// Raised by the bind callback and consumed by Update, which then stores uidaccountName under
    /// the UserIDNEW key.
    /// </summary>
    bool isUserIDNEW;
    string uidaccountName;
    public GameObject othersBts;
    public GameObject bindingaccountBtn;
    /// <summary>
    /// Simulates matchmaking against an AI. It shows a searching state and waits 2 to 3 s, then
    /// picks an opponent icon from PVP levels within 10 places of the player's own. After 4 to 8
    /// more seconds it shows a random name and a score within 20 of the player's, then enters the
    /// AI fight after 1.5 s. The icon and name are stored on GameManager.
    /// </summary>
    IEnumerator LookingForRobotPlayer()
    {
        HeadIconRobot.spriteName = null;
        robotNameLabel.text = null;
        pvpMateState.spriteName = "dz_zi10";
        // Random.Range with int arguments excludes the upper bound, so this waits 2 or 3 seconds
        // and the later wait lasts 4 to 8 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 4));
        int index = 0;
        int randomStart = 0;
        int randomEnd = 0;
        int limit = 10;
        PVPLevel myselfpvp = Global.foodielocation.getPVPLevel(GameManager.aiPlayerIntegral);
        // Finds the player's level by name. If several levels share the name the last index wins;
        // if none matches, index stays 0.
        for (int i = 0; i < Global.foodielocation.pvpLevels.Count; i++)
        {
            if (Global.foodielocation.pvpLevels[i].name == myselfpvp.name)
            {
                index = i;
            }
        }
        // Clamps the icon window to the table. With index 3 and limit 10 the window is 0..13, cut
        // to Count if the table is shorter; Random.Range's exclusive upper bound never returns
        // Count itself.
        randomStart = index - limit; if (randomStart < 0) randomStart = 0;
        randomEnd = index + limit; if (randomEnd > Global.foodielocation.pvpLevels.Count) randomEnd = Global.foodielocation.pvpLevels.Count;
        yield return new WaitForSeconds(UnityEngine.Random.Range(4, 9));
        HeadIconRobot.gameObject.SetActive(true);
        // From here the match counts as found, and ClosePVPReadyPanel no longer closes the panel.
        pvpNetReadyOk = true;
        pvpMateState.spriteName = "dz_zi11";
        // The robot score is drawn from [integral-20, integral+20), with the lower end floored at
        // 0. An integral of 15 gives a score from 0 to 34.
        int limitStart = GameManager.aiPlayerIntegral - 20;
        int limitEnd = GameManager.aiPlayerIntegral + 20;
        if (limitStart < 0)
        {
            limitStart = 0;
        }
        pvpRobotScoreLabel.gameObject.SetActive(true);
        pvpRobotScoreLabel.text = UnityEngine.Random.Range(limitStart, limitEnd).ToString();
        HeadIconRobot.spriteName = Global.foodielocation.pvpLevels[UnityEngine.Random.Range(randomStart, randomEnd)].picture;
        robotNameLabel.text = GetRandomName();
        GameManager.pvpAIspriteName = HeadIconRobot.spriteName;
        GameManager.pvpAINickName = robotNameLabel.text;
        yield return new WaitForSeconds(1.5f);
        // If the player backs out earlier, ClosePVPReadyPanel stops all coroutines before this
        // point, so only an uninterrupted search enters the game.
        if (pvpNetReadyOk)
        {
            EnterGameNoHeart();
        }
    }

    /// <summary>
    /// Does nothing on the internal-network platform. Otherwise an empty code shows a notice, and
    /// any other code is sent by SubmitcdKey.
    /// </summary>
    public void TryCdkey()
    {
        if (GameManager.IsInternalNetworkPlatform)
            return;
        string text = cdkeyInput.value;
        Debug.Log(text);
        if (string.IsNullOrEmpty(text))
        {
            Notice("！激活码不能为空");
        }
        else
        {
            StartCoroutine(SubmitcdKey(text));
        }
    }

    /// <summary>
    /// Starts a GSDK login. On success the UID is kept in uidaccountName and checked against
    /// existing accounts before binding; any other status only shows a login-failed notice.
    /// </summary>
    public void BindingAccount()
    {
        if (GameManager.IsInternalNetworkPlatform)
            return;
        GSDK.Instance.StartLoginAsnyc((LoginResultInfo s) =>
        {
            switch (s.Status)
            {
                case GSDKUnityLib.Account.Login.ELoginResultStatus.Succeed:
                    uidaccountName = s.AccountInfo.UID;
                    CheckUserByAccountName(s.AccountInfo.UID);
                    break;
                case GSDKUnityLib.Account.Login.ELoginResultStatus.Cancel:
                case GSDKUnityLib.Account.Login.ELoginResultStatus.UnKnow:
                    Notice("登录失败");
                    break;
                default:
                    Notice("登录失败");
                    break;
            }
        });
    }

    public GameObject quitGamePanel;

    /// <summary>
    /// In test mode, opening the quit dialog also sets GameManager.unlocklevel and calls
    /// updateMoney(0, -1000).
    /// </summary>
    public void OpenQuitGamePanel()
    {
        if (GameManager.testMode == true)
        {
            GameManager.unlocklevel = true;
            Global.savedata.updateMoney(0, -1000);
        }

        // An open gift-code panel is closed first, which gives focus to the main panel, so the
        // quit dialog's lastcontrolTV is the main controller.
        if (CdkeyPanel.activeSelf)
        {
            CloseCdkeyPanel();
        }
        quitGamePanel.SetActive(true);
        ChangeTVControl(quitGamePanel);
    }

    public void CloseQuitGamePanel()
    {
        quitGamePanel.SetActive(false);
        ChangeTVControl(this.gameObject);
    }

    /// <summary>
    /// Outside the internal platform, GSDK is told the app is exiting, and a logout record with the
    /// online time since GameManager.startTime is requested. Application.Quit is called right
    /// after, without waiting for that request.
    /// </summary>
    public void QuitGame()
    {
        if (!GameManager.IsInternalNetworkPlatform)
        {
            GSDK.Instance.OnAppExiting();
            int onlineTime =  ServerUrl.GetOnlineTime(GameManager.startTime);
            StartCoroutine(MainSubmitUserExitInfo("logout", onlineTime.ToString(),Global.platformID, GameManager.userIDLocal, GameManager.uuid));
        }

        Application.Quit();
    }

    /// <summary>
    /// Opens the challenge panel in single-player infinite mode and refreshes the single and double
    /// rank labels from the last, own, entries of singleRank and doubleRank. Both boards may still
    /// be empty if the ranking requests have not returned yet.
    /// </summary>
    public void OpenChallenge()
    {
        GameManager.gamemode = GameMode.INFINITE;
        StartCoroutine(waitChallenge(true));

        // The ranks shown last time are kept in PlayerPrefs so that an up or down marker can be
        // drawn.
        int singlelastrank = PlayerPrefs.GetInt("singleLastRankNum");
        int doublelastrank = PlayerPrefs.GetInt("doubleLastRankNum");

        if (infinite1pSort != null && singleRank.Count > 0)
        {
            // Without change record 1, a rank of exactly 10 is shown as not ranked;
            // GetPlayersRankInfoFromDB writes 10 in that case. With the record, the number is
            // always shown.
            if (!Global.savedata.ExistChangeRecodByID(1))
            {
                if (singleRank[singleRank.Count - 1].rank == 10)
                {
                    infinite1pSort.text = "未上榜";
                }
                else
                {
                    infinite1pSort.text = singleRank[singleRank.Count - 1].rank.ToString();
                }
            }
            else
            {
                infinite1pSort.text = singleRank[singleRank.Count - 1].rank.ToString();
            }
            UnityEngine.Debug.Log(singleRank[singleRank.Count - 1].nikName);
            // A larger number than last time shows upOrDown1p with its default sprite, but only
            // when the record exists. A smaller number switches it to the wxz_paimingx sprite; a
            // stored 8 and a new 5 take that branch. Equal ranks leave the marker as it is.
            if (singlelastrank < singleRank[singleRank.Count - 1].rank)
            {
                if (Global.savedata.ExistChangeRecodByID(1))
                {
                    upOrDown1p.gameObject.SetActive(true);
                }
            }
            else if (singlelastrank > singleRank[singleRank.Count - 1].rank)
            {
                upOrDown1p.spriteName = "wxz_paimingx";
                upOrDown1p.gameObject.SetActive(true);
            }

            // The current rank replaces the stored one, so the marker always compares against the
            // previous visit.
            PlayerPrefs.SetInt("singleLastRankNum", singleRank[singleRank.Count - 1].rank);
        }

        // Same logic for the two-player board, with change record 2 and the doubleLastRankNum key.
        if (infinite2pSort != null && doubleRank.Count > 0)
        {
            if (!Global.savedata.ExistChangeRecodByID(2))
            {
                if (doubleRank[doubleRank.Count - 1].rank == 10)
                {
                    infinite2pSort.text = "未上榜";
                }
                else
                {
                    infinite2pSort.text = doubleRank[doubleRank.Count - 1].rank.ToString();
                }
            }
            else
            {
                infinite2pSort.text = doubleRank[doubleRank.Count - 1].rank.ToString();
            }
            if (doublelastrank < doubleRank[doubleRank.Count - 1].rank)
            {
                if (Global.savedata.ExistChangeRecodByID(2))
                {
                    upOrDown2p.gameObject.SetActive(true);
                }
            }
            else if (doublelastrank > doubleRank[doubleRank.Count - 1].rank)
            {
                upOrDown2p.spriteName = "wxz_paimingx";
                upOrDown2p.gameObject.SetActive(true);
            }
            PlayerPrefs.SetInt("doubleLastRankNum", doubleRank[doubleRank.Count - 1].rank);
        }
    }
    public void backtoStart()
    {
        tween02.enabled = true;

        StartCoroutine("waitStartmenu");

    }

    /// <summary>
    /// Focus moves at once, but the panel's active state changes 0.4 s later while tween03 plays.
    /// With b false, focus returns to the main panel.
    /// </summary>
    IEnumerator waitChooseLevel(bool b)
    {

        if (b)
        {
            ChangeTVControl(ChooselevelPanel);
        }
        else
        {
            ChangeTVControl(this.gameObject);
        }
        yield return new WaitForSeconds(0.4f);
        ChooselevelPanel.SetActive(b);
    }


    /// <summary>
    /// Same as waitChooseLevel but with a zero delay, so the panel toggles when the coroutine next
    /// resumes.
    /// </summary>
    IEnumerator waitChallenge(bool b)
    {

        if (b)
        {
            ChangeTVControl(ChallengePanel);
        }
        else
        {
            ChangeTVControl(this.gameObject);
        }
        yield return new WaitForSeconds(0);
        ChallengePanel.SetActive(b);
    }

    /// <summary>
    /// Moves focus. The current ControlUITV is disabled and its button unhighlighted; the target's
    /// controller is enabled and its current button highlighted; the old controller is kept in
    /// lastcontrolTV. Only one step of history exists: after opening A then B, lastcontrolTV is A,
    /// so closing B by passing lastcontrolTV.gameObject returns to A.
    /// </summary>
    public void ChangeTVControl(GameObject next)
    {
        // atMainPanel follows the target and is true only when focus returns to this GameObject.
        if (next != null)
        {
            if (next == this.gameObject)
            {
                atMainPanel = true;
            }
            else
            {
                atMainPanel = false;
            }
        }
        #region 旧方法
        // A null target restores the remembered controller and sets atMainPanel false, whichever
        // controller that is.
        if (next == null)
        {
            controlTV.enabled = false;
            controlTV = lastcontrolTV;
            controlTV.enabled = true;
            if (controlTV.nowBtn != null)
            {
                controlTV.nowBtn.Choose(true);
            }
            atMainPanel = false;
        }
        else
        {
            // A target without a ControlUITV changes only atMainPanel; focus and lastcontrolTV
            // stay as they were.
            if (next.GetComponent<ControlUITV>())
            {
                lastcontrolTV = controlTV;
                if (lastcontrolTV.nowBtn != null)
                {
                    lastcontrolTV.nowBtn.Choose(false);
                }

                controlTV.enabled = false;


                controlTV = next.GetComponent<ControlUITV>();
                controlTV.enabled = true;
                if (controlTV.nowBtn != null)
                {
                    controlTV.nowBtn.Choose(true);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Same switch as the one-argument overload, but the new controller stays disabled for
    /// timeLength seconds through WaitControlTV.
    /// </summary>
    public void ChangeTVControl(GameObject next, float timeLength)
    {
        if (next != null)
        {
            if (next == this.gameObject)
            {
                atMainPanel = true;
            }
            else
            {
                atMainPanel = false;
            }
        }
        #region 旧方法
        if (next == null)
        {
            controlTV.enabled = false;
            controlTV = lastcontrolTV;
            {
                controlTV.enabled = true;
                if (controlTV.nowBtn != null)
                {
                    controlTV.nowBtn.Choose(true);
                }
            }
            atMainPanel = false;
        }
        else
        {
            if (next.GetComponent<ControlUITV>())
            {
                lastcontrolTV = controlTV;
                if (lastcontrolTV.nowBtn != null)
                {
                    lastcontrolTV.nowBtn.Choose(false);
                }

                controlTV.enabled = false;
                controlTV = next.GetComponent<ControlUITV>();
                StartCoroutine(WaitControlTV(controlTV, timeLength));

            }
        }
        #endregion
    }

    /// <summary>
    /// Re-enables the given controller after timer seconds. The highlight goes to the nowBtn of
    /// controlTV as it stands when the wait ends.
    /// </summary>
    private IEnumerator WaitControlTV(ControlUITV contro, float timer)
    {
        contro.enabled = false;
        yield return new WaitForSeconds(timer);
        contro.enabled = true;
        if (controlTV.nowBtn != null)
        {
            controlTV.nowBtn.Choose(true);
        }
    }

    /// <summary>
    /// Removes the bind button from the gift-code panel for platform logins. Slot 0 of that panel's
    /// controller is cleared, the controller refreshes, and the remaining buttons move to x = -112.
    /// </summary>
    private void ResetCdkPanel()
    {
        ControlUITV controlTV = CdkeyPanel.GetComponent<ControlUITV>();
        controlTV.buttons[0] = null;
        controlTV.refresh();
        bindingaccountBtn.SetActive(false);
        othersBts.transform.localPosition = new Vector3(-112, 0, 0);
    }

    /// <summary>
    /// Level selection cannot be closed while the first-login chooser is showing. Otherwise the
    /// first-login panel is closed before the tween and the delayed hide.
    /// </summary>
    public void CloseChooseLevel()
    {
        if (chooseFirstLoginPanel.activeSelf)
        {
            return;
        }
        CloseFirstLoginPanel();
        tween03.ResetToBeginning();
        tween03.enabled = true;
        StartCoroutine(waitChooseLevel(false));

    }

    public void CloseChallenge()
    {
        StartCoroutine(waitChallenge(false));

    }

    public GameObject readyPanel;
    public GameObject infinitereadyPanel;
    public GameObject infinitereadyPanel2p;
    public UILabel pvpMyScoreLabel;
    public UILabel pvpRobotScoreLabel;
    public GameObject[] readyPanelHeros;
    public GameObject buyRoleBtnInReadyPanel;
    public ControlUITV controlTVInReadyPanel;
    public UISprite talkRoleSprite;
    public UILabel talkLabel;

    int currentRoleIndex = 0;//0是不要买的，0、1必须默认有，且不能买也不能卖的
    /// <summary>
    /// Fills the pre-battle panel for level id: title, the two mission notes and icons, map type,
    /// earned stars, the next role for sale, and the intro dialog with its animated character. It
    /// also sets GameManager.currentLevel, which EnterGame reads.
    /// </summary>
    public void OpenReadyPanel(int id)
    {
        currentRoleIndex = 2;
        ChangeTVControl(readyPanel);
        levelLabel.text = "第" + id + "关";


        readyPanel.SetActive(true);
        levelInfo li = Global.foodielocation.getlevelInfo(id);
        gameMission mission2 = Global.foodielocation.getGamemission(li.mission2);
        int maxvalue2 = li.target2;
        gameMission mission3 = Global.foodielocation.getGamemission(li.mission3);
        int maxvalue3 = li.target3;

        // A note is note1, then the target only when showtarget is set, then note2. With target 30
        // it reads note1 + '30' + note2.
        string note2 = mission2.note1 + (mission2.showtarget ? maxvalue2.ToString() : "") + mission2.note2;
        string note3 = mission3.note1 + (mission3.showtarget ? maxvalue3.ToString() : "") + mission3.note2;

        mission2note.text = note2;
        mission3note.text = note3;
        mission2icon.spriteName = mission2.image;
        mission3icon.spriteName = mission3.image;

        // An unknown type string leaves GameManager.maptype as the previous level set it.
        switch (li.type)
        {
            case "Up":
                GameManager.maptype = MapType.UP;
                break;
            case "Down":
                GameManager.maptype = MapType.DOWN;
                break;
            case "Boss":
                GameManager.maptype = MapType.BOSS;
                break;
            default:
                break;
        }
        leveldata data = Global.savedata.getLevel(id);
        // Star i is lit when i <= stars - 1. With 2 stars, indexes 0 and 1 are lit and the rest
        // hidden; with 0 stars none are lit.
        for (int i = 0; i < levelstars.Length; i++)
        {
            if (i <= data.stars - 1)
            {
                levelstars[i].enabled = true;
            }
            else
            {
                levelstars[i].enabled = false;
            }
        }

        GameManager.currentLevel = id;


        // Stops at the first unowned role between 2 and 5; owning 2 and 3 leaves index 4.
        // Ownership is tested before the bound, but the bound still stops the loop at 5.
        while (Global.savedata.getRole(currentRoleIndex).id != 0 && currentRoleIndex < 5)
        {
            currentRoleIndex++;
        }
        // If the role at the stopping index is also owned, every role is owned: the buy button is
        // hidden and removed from navigation slot 0. Disabling and re-enabling the controller
        // makes Unity run ControlUITV.OnEnable again.
        if (Global.savedata.getRole(currentRoleIndex).id != 0)
        {
            buyRoleBtnInReadyPanel.SetActive(false);
            controlTVInReadyPanel.enabled = false;
            controlTVInReadyPanel.buttons[0] = null;
            controlTVInReadyPanel.enabled = true;
        }
        else
        {
            if (!buyRoleBtnInReadyPanel.activeSelf)
            {
                buyRoleBtnInReadyPanel.SetActive(true);
            }
            // Otherwise the buy button goes back into slot 0 only if an earlier call removed it,
            // and the controller is re-enabled with OnEnable run again.
            if (controlTVInReadyPanel.buttons[0] == null)
            {
                controlTVInReadyPanel.enabled = false;
                controlTVInReadyPanel.buttons[0] = buyRoleBtnInReadyPanel.GetComponentInChildren<TVBtn>();
                controlTVInReadyPanel.enabled = true;
                controlTVInReadyPanel.OnEnable();
            }

        }


        Talk talkInfo = Global.foodielocation.getTalkInfo(id);
        talkRoleSprite.spriteName = null;
        talkLabel.text = talkInfo.dialog;

        foreach (GameObject s in readyPanelHeros)
        {
            if (s.activeSelf)
            {
                s.SetActive(false);
            }
        }
        // talkInfo.monsterID indexes readyPanelHeros. All heroes are hidden first so only this one
        // shows, and Reset restarts its skeleton before the looping dialog animation is set.
        SkeletonAnimation heroanim = readyPanelHeros[talkInfo.monsterID].GetComponent<SkeletonAnimation>();

        readyPanelHeros[talkInfo.monsterID].SetActive(true);
        heroanim.Reset();


        // Level 69 shows the character without setting the dialog animation.
        if (id != 69)
        {
            heroanim.state.AddAnimation(0, talkInfo.action, true, 0);
            heroanim.state.SetAnimation(0, talkInfo.action, true);
        }
    }

    /// <summary>
    /// Buys the role that OpenReadyPanel left in currentRoleIndex, paying its rPrice from
    /// account.rmb. It then hides the buy button and moves focus to button slot 6 of the ready
    /// panel. Indexes below 2 and roles already owned are ignored.
    /// </summary>
    public void BuyRole()
    {
        Role currentRole;

        if (currentRoleIndex >= 2)
        {
            if (Global.savedata.getRole(currentRoleIndex).id == 0)
            {
                currentRole = Global.foodielocation.getRoleInfo(currentRoleIndex);
                if (Global.savedata.account.rmb >= currentRole.rPrice)
                {
                    Global.savedata.updateMoney(0, -currentRole.rPrice);
                    Global.savedata.buyRole(currentRoleIndex);
                    GameObject obj = Instantiate(Resources.Load("Prefabs/UI/buySuccess")) as GameObject;
                    obj.transform.SetParent(this.transform);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.SetActive(true);
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
                    buyRoleBtnInReadyPanel.GetComponentInChildren<TVBtn>().Choose(false);
                    buyRoleBtnInReadyPanel.SetActive(false);

                    controlTVInReadyPanel.enabled = false;
                    controlTVInReadyPanel.buttons[0] = null;
                    controlTVInReadyPanel.nowBtn = controlTVInReadyPanel.buttons[6];
                    controlTVInReadyPanel.enabled = true;
                    controlTVInReadyPanel.OnEnable();
                    controlTVInReadyPanel.nowBtn.Choose(true);
                }
                else
                {
                    // With showDailyLogin set, only a notice appears. Otherwise the recharge
                    // chooser opens with a callback that repeats the purchase.
                    if (GameManager.showDailyLogin)
                    {
                        Notice("钻石不足！");
                    }
                    else
                    {

                        // The callback reads the currentRoleIndex field when it runs, not when it
                        // is created. It checks the balance again and buys nothing if the balance
                        // is still short.
                        OpenSelectRechargePanel(currentRole.rPrice, delegate ()
                        {
                            if (Global.savedata.account.rmb >= currentRole.rPrice)
                            {
                                Global.savedata.updateMoney(0, -currentRole.rPrice);
                                Global.savedata.buyRole(currentRoleIndex);
                                GameObject obj = Instantiate(Resources.Load("Prefabs/UI/buySuccess")) as GameObject;
                                obj.transform.SetParent(this.transform);
                                obj.transform.localPosition = Vector3.zero;
                                obj.transform.localScale = Vector3.one;
                                obj.SetActive(true);
                                AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
                                buyRoleBtnInReadyPanel.GetComponentInChildren<TVBtn>().Choose(false);
                                buyRoleBtnInReadyPanel.SetActive(false);

                                controlTVInReadyPanel.enabled = false;
                                controlTVInReadyPanel.buttons[0] = null;
                                // Closing the chooser returns focus to lastcontrolTV; the
                                // ChangeTVControl(readyPanel) call that follows makes the ready
                                // panel current.
                                CloseSelectRechargePanel();
                                ChangeTVControl(readyPanel);
                                controlTVInReadyPanel.nowBtn = controlTVInReadyPanel.buttons[6];
                                controlTVInReadyPanel.enabled = true;
                                controlTVInReadyPanel.OnEnable();
                                controlTVInReadyPanel.nowBtn.Choose(true);
                            }
                        }

                        );
                    }
                }

            }
        }
    }

    /// <summary>
    /// Sells roles 2 to 5 together for buyAllRolePrice, but only while at least one of them is
    /// unowned; buyRole is then called for all four indexes. On success the activity panel closes.
    /// </summary>
    public void BuyAllRole()
    {
        bool flag = true;
        for (int i = 2; i <= 5; i++)
        {
            if (Global.savedata.getRole(i).id == 0)
            {
                flag = false;
            }
        }
        if (flag)
        {
            Notice("您已经拥有所有英雄！");
        }
        else
        {
            // With rmb 250 and price 200, 200 is charged and 50 remains. With rmb 150 the recharge
            // flow starts instead, unless showDailyLogin is set.
            if (Global.savedata.account.rmb >= buyAllRolePrice)
            {
                Global.savedata.updateMoney(0, -buyAllRolePrice);
                for (int i = 2; i <= 5; i++)
                {
                    Global.savedata.buyRole(i);
                }
                Notice("您已获得所有英雄！");
                AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);

                CloseActivePanel();
            }
            else
            {
                if (GameManager.showDailyLogin)
                {
                    Notice("钻石不足！");
                }
                else
                {

                    OpenSelectRechargePanel(buyAllRolePrice, delegate ()
                    {
                        if (Global.savedata.account.rmb >= buyAllRolePrice)
                        {
                            Global.savedata.updateMoney(0, -buyAllRolePrice);
                            for (int i = 2; i <= 5; i++)
                            {
                                Global.savedata.buyRole(i);
                            }
                            Notice("您已获得所有英雄！");
                            AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
                            CloseSelectRechargePanel();
                            // On the callback path the activity panel stays open and focus returns
                            // to it.
                            ChangeTVControl(activePanel);
                        }
                    }
                        );
                }
            }
        }
    }

    private void OpenActivePanel()
    {
        activePanel.SetActive(true);
        ChangeTVControl(activePanel);
    }

    /// <summary>
    /// If no nickname is stored, the naming panel follows the activity panel; otherwise focus
    /// returns to the main panel.
    /// </summary>
    public void CloseActivePanel()
    {
        activePanel.SetActive(false);
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(GameManager.uuid + "nickname")))
        {
            OpenCreatNamePanel();
        }
        else
        {
            ChangeTVControl(this.gameObject);
        }
    }

    public void OpenBuyPropPanel()
    {
        buyPropPanel.SetActive(true);
        ChangeTVControl(buyPropPanel);
    }

    public void CloseBuyPropPanel()
    {
        buyPropPanel.SetActive(false);
        ChangeTVControl(readyPanel);
    }

    /// <summary>
    /// Only shows a notice; no item or balance changes here.
    /// </summary>
    public void BuySelectProp()
    {
        Notice("购买道具");

    }

    public GameObject enterBuyRolePanel;

    public void OpenEnterBuyRolePanel()
    {
        enterBuyRolePanel.SetActive(true);
        ChangeTVControl(enterBuyRolePanel);
    }

    public void CloseEnterBuyRolePanel()
    {
        enterBuyRolePanel.SetActive(false);
        // Focus returns to the shop, the panel this confirmation is opened over.
        ChangeTVControl(Shop);
    }
    //无尽模式使用
    public void OpenInfiniteReadyPanel(int id)
    {
        // Single-player infinite skips the ready panel. With a play left it sets the level and a
        // DOWN map and enters at once; with none it opens the purchase dialog. The mode is set
        // first so that OpenBuyInfinite shows the single-player text.
        GameManager.gamemode = GameMode.INFINITE;
        if (Global.savedata.account.infinitecount > 0)
        {
            GameManager.currentLevel = id;

            NewInfiniteLevel li = Global.foodielocation.getinfinitelevelInfo(id);

            GameManager.maptype = MapType.DOWN;

            EnterGameNoHeart();
        }
        else
        {
            OpenBuyInfinite();
        }

    }
    public void OpenInfinite2PReadyPanel(int id)
    {
        // Two-player infinite opens the barcode camera and gives it focus instead of entering
        // directly; the play is spent later in EnterGameNoHeart.
        GameManager.gamemode = GameMode.INFINITE2P;
        if (Global.savedata.account.infinitecount2p > 0)
        {
            GameManager.currentLevel = id;

            infinitereadyPanel2p.SetActive(true);


            NewInfiniteLevel li = Global.foodielocation.getinfinitelevelinfo2p(id);

            GameManager.maptype = MapType.DOWN;
            barcodecam.OpenClosePic(true);

            ChangeTVControl(barcodecam.gameObject);
        }
        else
        {
            OpenBuyInfinite();
        }

    }

    /// <summary>
    /// Returning from the ready panel gives focus back to level selection and restores the scroll
    /// position that LevelUpDown keeps.
    /// </summary>
    public void CloseReadyPanel()
    {
        readyPanel.SetActive(false);
        ChangeTVControl(ChooselevelPanel);
        ChooselevelPanel.GetComponent<LevelUpDown>().UselastPos();
    }

    /// <summary>
    /// Focus returns to the first parent panel still active: challenge, then the PVP chooser,
    /// otherwise the main panel.
    /// </summary>
    public void CloseInfiniteReadyPanel()
    {
        infinitereadyPanel.SetActive(false);
        infinitereadyPanel2p.SetActive(false);

        if (ChallengePanel.activeSelf)
        {

            ChangeTVControl(ChallengePanel);
        }
        else if (pvpChoosePanel.activeSelf)
        {

            ChangeTVControl(pvpChoosePanel);
        }
        else
        {
            ChangeTVControl(this.gameObject);
        }
    }

    /// <summary>
    /// Focus moves first; waitShop activates the Shop object 0.4 s later.
    /// </summary>
    public void OpenShop()
    {

        ChangeTVControl(Shop);
        tween03.ResetToBeginning();
        tween03.enabled = true;
        StartCoroutine(waitShop(true));

    }
    public RoleMoveUI rolemoveUI;

    /// <summary>
    /// The shop closes only when rolemoveUI.canMove allows it, but achievements are refreshed and
    /// reordered in either case.
    /// </summary>
    public void CloseShop()
    {
        if (rolemoveUI.canMove)
        {
            Shop.SetActive(false);
            tween03.ResetToBeginning();
            tween03.enabled = true;
            ChangeTVControl(this.gameObject);
        }
        UpdateAchievements();
        orderLocalAchieve();

    }

    public GameObject reCharge;

    /// <summary>
    /// Recharge is not available with showDailyLogin; a notice is shown instead.
    /// </summary>
    public void OpenRecharge()
    {
        if (!GameManager.showDailyLogin)
        {
            reCharge.SetActive(true);
            ChangeTVControl(reCharge);
        }
        else
        {
            Notice("钻石不足！");
        }
    }

    /// <summary>
    /// Chooses the panel to return to. If recharge was opened from the enter-recharge confirmation,
    /// that is the first active one of the PVP chooser, challenge, prop purchase and ready panel.
    /// Otherwise it is the role purchase confirmation, prop purchase or ready panel. The main panel
    /// is the fallback.
    /// </summary>
    public void CloseRecharge()
    {
        reCharge.SetActive(false);

        if (lastcontrolTV.gameObject == enterRechargePanel)
        {
            if (pvpChoosePanel.activeSelf)
            {
                ChangeTVControl(pvpChoosePanel);
            }
            else if (ChallengePanel.activeSelf)
            {
                ChangeTVControl(ChallengePanel);
            }
            else if (buyPropPanel.activeSelf)
            {
                ChangeTVControl(buyPropPanel);
            }
            else if (readyPanel.activeSelf)
            {
                ChangeTVControl(readyPanel);

            }
            else if (readyPanel.activeSelf)
            {
                ChangeTVControl(readyPanel);

            }
            else
            {
                ChangeTVControl((this.gameObject));
            }

        }
        else if (rolemoveUI.enterBuyRolePanel.activeSelf)
        {
            ChangeTVControl(enterBuyRolePanel);
        }
        else if (buyPropPanel.activeSelf)
        {
            ChangeTVControl(buyPropPanel);
        }
        else if (readyPanel.activeSelf)
        {
            ChangeTVControl(readyPanel);

        }
        else
        {
            ChangeTVControl((this.gameObject.gameObject));
        }

    }

    public GameObject dailyRewardPanel;

    public void OpenDailyRewardPanel()
    {
        dailyRewardPanel.SetActive(true);
        ChangeTVControl(dailyRewardPanel);
    }


    /// <summary>
    /// Focus returns to level selection if it is open, otherwise to the main panel.
    /// </summary>
    public void CloseDailyRewardPanel()
    {
        dailyRewardPanel.SetActive(false);
        if (ChooselevelPanel.activeSelf)
        {
            ChangeTVControl(ChooselevelPanel);
        }
        else
        {
            ChangeTVControl(this.gameObject);
        }
    }



    public void OpenBuyHeart()
    {
        buyHeartPanel.SetActive(true);
        ChangeTVControl(buyHeartPanel);
    }

    /// <summary>
    /// Returns to the ready panel if it is open, otherwise to the controller that was current
    /// before the heart panel.
    /// </summary>
    public void CloseBuyHeart()
    {
        buyHeartPanel.SetActive(false);
        if (readyPanel.activeSelf)
        {
            ChangeTVControl(readyPanel.gameObject);
        }
        else
        {
            ChangeTVControl(lastcontrolTV.gameObject);
        }
    }

    public GameObject AchievementPanel;
    public GameObject AchievementPanelScrollBar;
    public GameObject showTVControlPanel_achieve;
    /// <summary>
    /// Controller of the achievement panel. InitAchieveList creates its 21 button slots, and
    /// orderLocalAchieve keeps them in the same order as achievements.
    /// </summary>
    private ControlUITV achieControl;

    /// <summary>
    /// Reorders achievement rows in three passes: rows with showRed move up, rows whose reward was
    /// taken move to the bottom, then sibling order and scroll values are rewritten. Mission rows
    /// get only the showRed pass. Each swap moves the list entry, navigation button and local
    /// position together, so screen order, list order and remote navigation stay matched.
    /// </summary>
    public void orderLocalAchieve()
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            for (int j = 0; j < achievements.Count - 1 - i; j++)
            {
                // Bubble sort is stable, so rows keep their relative order within each group. [A,
                // B(red), C(taken)] becomes [B, A, C] here and stays that way in the next pass.
                if (!achievements[j].showRed && achievements[j + 1].showRed)
                {
                    AchievementUI temp = achievements[j];
                    achievements[j] = achievements[j + 1];
                    achievements[j + 1] = temp;

                    // j+1 stays below achievements.Count, which InitAchieveList caps at the 21
                    // button slots.
                    TVBtn tempTvBtn = achieControl.buttons[j];
                    achieControl.buttons[j] = achieControl.buttons[j + 1];
                    achieControl.buttons[j + 1] = tempTvBtn;

                    Vector3 pos = achievements[j].transform.localPosition;
                    achievements[j].transform.localPosition = achievements[j + 1].transform.localPosition;
                    achievements[j + 1].transform.localPosition = pos;

                }
            }

        }


        // A second stable pass moves taken rows below untaken ones and keeps the red-first order
        // among the rest.
        for (int i = 0; i < achievements.Count; i++)
        {
            for (int j = 0; j < achievements.Count - 1 - i; j++)
            {
                if (achievements[j].haveTakeReward && !achievements[j + 1].haveTakeReward)
                {
                    AchievementUI temp = achievements[j];
                    achievements[j] = achievements[j + 1];
                    achievements[j + 1] = temp;
                    TVBtn tempTvBtn = achieControl.buttons[j];
                    achieControl.buttons[j] = achieControl.buttons[j + 1];
                    achieControl.buttons[j + 1] = tempTvBtn;
                    Vector3 pos = achievements[j].transform.localPosition;
                    achievements[j].transform.localPosition = achievements[j + 1].transform.localPosition;
                    achievements[j + 1].transform.localPosition = pos;
                }
            }
        }
        // Rows become siblings in list order and get currentValue = i * 130 / 2730. Row 3 gets
        // 390/2730 ≈ 0.143, and row 20 gets 2600/2730 ≈ 0.952.
        for (int i = 0; i < achievements.Count; i++)
        {
            achievements[i].transform.SetAsLastSibling();
            achievements[i].currentValue = (i * 130) / 2730.0f;
        }

        // Missions have no navigation buttons to keep in step, so only positions and list entries
        // are swapped.
        for (int i = 0; i < missions.Count; i++)
        {
            for (int j = 0; j < missions.Count - 1 - i; j++)
            {
                if (!missions[j].showRed && missions[j + 1].showRed)
                {
                    Vector3 pos = missions[j].transform.localPosition;
                    missions[j].transform.localPosition = missions[j + 1].transform.localPosition;
                    missions[j + 1].transform.localPosition = pos;

                    MissionUI temp = missions[j];
                    missions[j] = missions[j + 1];
                    missions[j + 1] = temp;
                }
            }
        }
        // The highlighted button is unchosen and nowBtn cleared before OnEnable runs again on the
        // reordered buttons.
        if (achieControl.nowBtn)
        {
            achieControl.nowBtn.Choose(false);
        }
        achieControl.nowBtn = null;
        achieControl.OnEnable();
    }

    IEnumerator waitShop(bool b)
    {

        yield return new WaitForSeconds(0.4f);
        Shop.SetActive(b);
    }

    public UIToggle achieveDefault;

    /// <summary>
    /// Raises the panel and its list above other panels (sorting orders 6 and 7), resets the
    /// default tab, slides the panel in and gives it focus. The remote-control hint appears only
    /// when touch buttons are off.
    /// </summary>
    public void OpenAchivement()
    {
        AchievementPanel.GetComponent<UIPanel>().sortingOrder = 6;
        AchieveList.GetComponent<UIPanel>().sortingOrder = 7;
        AchievementPanelScrollBar.SetActive(true);
        achieveDefault.Set(true);
        AchievementPanel.GetComponent<TweenPosition>().PlayForward();
        ChangeTVControl(AchievementPanel);
        if (showTVControlPanel_achieve && !GameManager.showFightTouchButtons)
        {
            showTVControlPanel_achieve.SetActive(true);
        }
        UpdateAchievements();
        orderLocalAchieve();
    }

    /// <summary>
    /// Lowers both panels to order -3, moves the panel back to y 520 when the coroutine next
    /// resumes, and returns focus to the main panel.
    /// </summary>
    public void CloseAchievement()
    {
        AchievementPanel.GetComponent<UIPanel>().sortingOrder = -3;
        AchieveList.GetComponent<UIPanel>().sortingOrder = -3;
        StartCoroutine(WaitRestAchiementPanelPosition(0, 520));
        AchievementPanel.GetComponent<TweenPosition>().ResetToBeginning();
        AchievementPanelScrollBar.SetActive(false);
        ChangeTVControl(this.gameObject);
        if (showTVControlPanel_achieve)
        {
            showTVControlPanel_achieve.SetActive(false);
        }
        UpdateAchievements();
        orderLocalAchieve();
    }

    /// <summary>
    /// Clears any earlier error and fills the field with a random name before showing the panel.
    /// </summary>
    public void OpenCreatNamePanel()
    {
        limitMessageLabel.text = null;
        TryRandomName();
        creatNamePanel.SetActive(true);
        ChangeTVControl(creatNamePanel);
    }
    /// <summary>
    /// After naming, showDailyLogin leads to the daily-reward check. Otherwise an isFirstLogin pref
    /// of 0 starts the first-login guide, and any other value closes it.
    /// </summary>
    public void CloseCreatNamePanel()
    {
        userNameInput.value = null;

        creatNamePanel.SetActive(false);
        ChangeTVControl(this.gameObject);
        if (GameManager.showDailyLogin)
        {
            CheckDailyReward();
        }
        else
        {
            if (PlayerPrefs.GetInt(GameManager.uuid + "isFirstLogin") == 0)
            {
                FirstLogin();

            }
            else
            {
                CloseFirstLogin();
            }
        }
    }

    public void NoteShowCreatName()
    {
        Notice("请先创建昵称！");
    }

    /// <summary>
    /// Scrolls the shop list back to its start: clip offset x -340, panel at the origin, and any
    /// SpringPanel retargeted to zero so it settles there too.
    /// </summary>
    public void ResetPanel()
    {
        shopDrag.clipOffset = new Vector2(-340, 0);
        shopDrag.transform.position = new Vector3(0, 0, shopDrag.transform.position.z); ;
        if (shopDrag.GetComponent<SpringPanel>())
        {
            SpringPanel panel = shopDrag.GetComponent<SpringPanel>();
            panel.target = Vector3.zero;
        }
    }

    /// <summary>
    /// Same reset for the achievement list, with a zero clip offset.
    /// </summary>
    public void ResetAchievePanel()
    {
        achieveDrag.clipOffset = new Vector2(0, 0);
        achieveDrag.transform.position = new Vector3(0, 0, achieveDrag.transform.position.z); ;
        if (achieveDrag.GetComponent<SpringPanel>())
        {
            SpringPanel panel = achieveDrag.GetComponent<SpringPanel>();
            panel.target = Vector3.zero;
        }
    }

    /// <summary>
    /// Creates one shop row per role in Global.foodielocation.roles under RoleList, links each row
    /// to this menu and to shopmanager, then gives the list to shopmanager. Without a RoleShop
    /// prefab nothing is built.
    /// </summary>
    void InitRoleList()
    {
        if (RoleShop)
        {
            rolesInit.Clear();
            foreach (Role r in Global.foodielocation.roles)
            {
                GameObject obj = Instantiate(RoleShop, this.transform.position, RoleShop.transform.rotation) as GameObject;
                obj.transform.parent = RoleList.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;

                RoleShop rs = obj.GetComponent<RoleShop>();

                rs.roleinfo = r;
                rs.mainmenu = this;
                rs.shopmanager = shopmanager;
                rolesInit.Add(rs);

            }
            shopmanager.rolesInit = rolesInit;
        }
    }
    /// <summary>
    /// Builds at most 21 achievement rows. Each row's take button fills the matching slot of
    /// achieControl, which is laid out as one column (XCount 1) of 21 rows. A row whose progress
    /// has reached its target but is not marked complete raises showred.
    /// </summary>
    void InitAchieveList()
    {
        achievements.Clear();
        int index = 0;

        achieControl = AchievementPanel.GetComponent<ControlUITV>();
        achieControl.buttons = new TVBtn[21];
        achieControl.XCount = 1;
        achieControl.YCount = achieControl.buttons.Length;
        int typeid = 0;
        if (AchieveObj)
        {
            foreach (Achievement achieve in Global.foodielocation.achievements)
            {
                typeid = achieve.typeid;
                GameObject obj = Instantiate(AchieveObj, this.transform.position, AchieveObj.transform.rotation) as GameObject;
                obj.transform.parent = AchieveList.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;

                AchievementUI ac = obj.GetComponent<AchievementUI>();
                ac.achieveInfo = achieve;
                ac.main = this;
                int progress = Global.savedata.getAchieveProgress(achieve.name, achieve.targetid);
                // The progress text reads progress/target, for example 7/10.
                string achiprogress = progress + "/" + achieve.targetcount;

                if (!Global.savedata.isCompleteAchieve(achieve.id) && progress >= achieve.targetcount)
                {
                    if (!showred)
                    {
                        showred = true;
                    }
                }

                ac.SetValue(achieve.title, achieve.note1, achiprogress, achieve.image, Global.foodielocation.getItemIcon(achieve.rewardid), achieve.rewardcount + "");
                // Initial scroll value, using the same formula as orderLocalAchieve; row 0 gets 0.
                ac.currentValue = (index * 130) / 2730.0f;
                achievements.Add(ac);
                if (index < achieControl.buttons.Length)
                {
                    achieControl.buttons[index] = ac.takeBtn;
                    index++;
                }
                // Stops after the 21st row so the list never holds more rows than there are button
                // slots.
                if (index >= 21)
                    break;
            }
        }
        // Runs before InitDailyMissionList, so the mission list is still empty here, and until
        // that method sets the prompt only achievements affect it.
        UpdateAchievements();
        orderLocalAchieve();

    }
    IEnumerator WaitRestAchiementPanelPosition(float timer, float posY)
    {
        yield return new WaitForSeconds(timer);
        AchievementPanel.transform.localPosition = new Vector3(AchievementPanel.transform.localPosition.x, posY, 117);
    }

    /// <summary>
    /// Creates one row per filtered daily mission, whose note reads note1, then the target, then
    /// note2. It then sets the prompt from showred, which also covers achievements found earlier by
    /// InitAchieveList.
    /// </summary>
    void InitDailyMissionList()
    {
        missions.Clear();
        if (MissionObj)
        {
            foreach (Achievement achieve in Global.foodielocation.dailymissionsfilter)
            {
                GameObject obj = Instantiate(MissionObj, this.transform.position, AchieveObj.transform.rotation) as GameObject;
                obj.transform.parent = MissionList.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;

                MissionUI ac = obj.GetComponent<MissionUI>();
                ac.achieveInfo = achieve;
                ac.main = this;
                int progress = Global.savedata.getDailyProgress(achieve.name, achieve.targetid);
                string achiprogress = progress + "/" + achieve.targetcount;
                if (!Global.savedata.isCompleteMission(achieve.id) && progress >= achieve.targetcount)
                {
                    if (!showred)
                    {
                        showred = true;
                    }
                }
                ac.SetValue(achieve.title, achieve.note1 + achieve.targetcount + achieve.note2, achiprogress, achieve.image, Global.foodielocation.getItemIcon(achieve.rewardid), achieve.rewardcount + "");
                missions.Add(ac);
            }
        }
        if (showred)
        {
            prompt.enabled = true;
        }
        else
        {
            prompt.enabled = false;
        }
    }

    /// <summary>
    /// Refreshes every achievement and mission row. It shows how many achievements have a reward
    /// that can be taken (hidden at 0) and lights the prompt if any row shows red.
    /// </summary>
    public void UpdateAchievements()
    {
        int finishnum = 0;
        bool showPrompt = false;
        foreach (AchievementUI a in achievements)
        {
            a.updateState();
            if (a.showRed == true)
            {
                showPrompt = true;
            }
            if (a.canTakeReward)
            {
                finishnum++;
            }
        }
        if (finishnum == 0)
        {
            achievementFinishLabel.gameObject.SetActive(false);
        }
        else
        {
            achievementFinishLabel.gameObject.SetActive(true);
            achievementFinishLabel.text = finishnum.ToString();
        }

        foreach (MissionUI m in missions)
        {
            m.updateState();
            if (m.showRed == true)
            {
                showPrompt = true;
            }
        }

        prompt.enabled = showPrompt;

    }

    /// <summary>
    /// Creates one shop row per weapon under WeaponList, links each row to this menu and to
    /// shopmanager, then gives the list to shopmanager.
    /// </summary>
    void InitWeaponList()
    {
        if (WeaponShop)
        {
            weaponsInit.Clear();
            foreach (weaponInfo w in Global.foodielocation.weapons)
            {
                GameObject obj = Instantiate(WeaponShop, this.transform.position, RoleShop.transform.rotation) as GameObject;
                obj.transform.parent = WeaponList.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;

                WeaponShop rs = obj.GetComponent<WeaponShop>();

                rs.weaponinfo = w;
                rs.mainmenu = this;
                rs.shopmanager = shopmanager;
                weaponsInit.Add(rs);

            }
            shopmanager.weaponsInit = weaponsInit;
        }
    }


    void InitBattleItemList()
    {
    }

    /// <summary>
    /// Locks every level button numbered above the save's level limit; with limit 5, buttons 6 and
    /// up are locked. Buttons at or below the limit are left as the scene set them.
    /// </summary>
    void lockBtns()
    {
        limit = Global.savedata.getLevellimit();
        challengelimit = Global.savedata.getChallengeLimit();
        foreach (levelButton lb in levelBtns)
        {
            if (lb.level > limit)
            {
                lb.lockBtn();
            }
        }
    }

    /// <summary>
    /// The offer text depends on the current game mode, so callers set GameManager.gamemode first.
    /// Other modes keep the previous text.
    /// </summary>
    void OpenBuyInfinite()
    {
        switch (GameManager.gamemode)
        {
            case GameMode.INFINITE:
                buyPowerText.text = "本日单人挑战次数已用尽，您是否购买[0000FF]2次游戏[FFFFFF]次数";
                break;
            case GameMode.INFINITE2P:
                buyPowerText.text = "本日双人挑战次数已用完，您是否购买[0000FF]2次游戏[FFFFFF]次数";
                break;
            case GameMode.AIFLGHT:
                buyPowerText.text = "本日匹配对战次数已用完，您是否购买[0000FF]3次游戏[FFFFFF]次数";
                break;
            default:
                break;
        }
        BuyPower.SetActive(true);
        ChangeTVControl(BuyPower);
    }

    public GameObject BuyPower;
    public UILabel buyPowerText;

    /// <summary>
    /// Costs 20 rmb for 2 single-player, 2 two-player or 3 PVP plays, matching the offer texts. Any
    /// other mode is still charged 20 without gaining plays.
    /// </summary>
    public void BuyInfinite()
    {
        if (Global.savedata.account.rmb >= 20)
        {
            switch (GameManager.gamemode)
            {
                case GameMode.INFINITE:
                    Global.savedata.updateChallengeCount(2, 0,0);
                    break;
                case GameMode.INFINITE2P:
                    Global.savedata.updateChallengeCount(0, 2,0);
                    break;
                case GameMode.AIFLGHT:
                    Global.savedata.updateChallengeCount(0, 0,3);
                    break;
                default:
                    break;
            }
            Global.savedata.updateMoney(0, -20);
            GameObject obj = Instantiate(Resources.Load("Prefabs/UI/buySuccess")) as GameObject;
            obj.transform.SetParent(this.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.SetActive(true);
            CloseBuyInfinite();
        }
        else
        {
            if (GameManager.showDailyLogin)
            {
                Notice("钻石不足！");
            }
            else
            {
                // The buy dialog is closed before the recharge chooser opens, so lastcontrolTV is
                // the panel that closing gave focus to.
                CloseBuyInfinite();
                OpenSelectRechargePanel(20, delegate ()
                {
                    if (Global.savedata.account.rmb >= 20)
                    {
                        switch (GameManager.gamemode)
                        {
                            case GameMode.INFINITE:
                                Global.savedata.updateChallengeCount(2, 0,0);
                                break;
                            case GameMode.INFINITE2P:
                                Global.savedata.updateChallengeCount(0, 2,0);
                                break;
                            case GameMode.AIFLGHT:
                                Global.savedata.updateChallengeCount(0, 0, 3);
                                break;
                            default:
                                break;
                        }

                        Global.savedata.updateMoney(0, -20);
                        GameObject obj = Instantiate(Resources.Load("Prefabs/UI/buySuccess")) as GameObject;
                        obj.transform.SetParent(this.transform);
                        obj.transform.localPosition = Vector3.zero;
                        obj.SetActive(true);
                        CloseSelectRechargePanel();
                        CloseBuyInfinite();
                    }
                });

            }
        }

    }

    public void CloseBuyInfinite()
    {
        BuyPower.SetActive(false);
        if (ChallengePanel.activeSelf)
        {
            ChangeTVControl(ChallengePanel);
        }
        else if (pvpChoosePanel.activeSelf)
        {
            ChangeTVControl(pvpChoosePanel);
        }
        else
        {
            ChangeTVControl(this.gameObject);
        }
    }

    /// <summary>
    /// Sends the logout statistics as a GET query with tag, online time from
    /// ServerUrl.GetOnlineTime, aid, uid and uuid. The reply is only parsed and logged.
    /// </summary>
    IEnumerator MainSubmitUserExitInfo(string tag, string online,string aid,string uid, string uuid)
    {
        if (!GameManager.IsInternalNetworkPlatform)
        {

            string url = ServerUrl.statistic_user_info + "tag=" + tag + "&online=" + online + "&aid=" + aid + "&uid=" + uid + "&uuid=" + uuid;
            WWW www = new WWW(url);

            yield return www;
            if (www.error != null)
            {
                Debug.Log("退出时提交失败");
                yield return -1;
            }
            else
            {
                JsonData json = JsonMapper.ToObject(www.text);
                if (json != null)
                {
                    Debug.Log("退出时提交成功");
                }
            }
        }

    }

    /// <summary>
    /// Sends the 'loaded' statistics as a GET query with tag, aid, uid and uuid; the outcome is
    /// only logged.
    /// </summary>
    IEnumerator MainSubmitUserInfo(string tag,string aid, string uid, string uuid)
    {
        if (!GameManager.IsInternalNetworkPlatform)
        {
            string url = ServerUrl.statistic_user_info + "tag=" + tag + "&aid=" +aid + "&uid=" + uid + "&uuid=" + uuid;
            Debug.Log(url);
            WWW www = new WWW(url);

            yield return www;
            if (www.error != null)
            {
                Debug.Log("提交失败");
                yield return -1;
            }
            else
            {
                JsonData json = JsonMapper.ToObject(www.text);
                if (json != null)
                {
                    Debug.Log("提交成功");
                }
            }
        }

    }

    /// <summary>
    /// Redeems a gift code for ServerUrl.accountID, with both values URL-escaped. A true status
    /// carries the jewel amount in data, which is shown and added through updateMoney; a false
    /// status shows an invalid-code notice. The input is cleared in both cases.
    /// </summary>
    IEnumerator SubmitcdKey(string cdkey)
    {
        if (!GameManager.IsInternalNetworkPlatform)
        {
            string url = ServerUrl.static_cd_key + "id=" + WWW.EscapeURL(ServerUrl.accountID) + "&code=" + WWW.EscapeURL(cdkey);
            WWW www = new WWW(url);
            Debug.Log(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("提交失败");
            }
            else
            {
                JsonData json = JsonMapper.ToObject(www.text);
                bool statu = (bool)json["status"];
                if (statu == true)
                {
                    string jewels = json["data"].ToString();
                    CloseCdkeyPanel();
                    OpenGetCdkeyGiftPanel();
                    giftJewelNumber.text = jewels.ToString();
                    // data must be an integer string; otherwise Convert.ToInt32 throws after the
                    // gift panel is already open.
                    Global.savedata.updateMoney(0, System.Convert.ToInt32(jewels));
                    cdkeyInput.value = null;
                }
                else
                {
                    Notice("激活码不正确！");
                    cdkeyInput.value = null;
                }
            }
        }
        else
        {
            Notice("网络错误！");
        }

    }
  
    /// <summary>
    /// Before binding, looks up the account table for a row whose AccountName equals the login UID.
    /// A match means the UID is already bound and binding stops; no match continues to
    /// SubmitVisitorChangePlatform.
    /// </summary>
    void CheckUserByAccountName(string accountName)
    {
        if (!GameManager.IsInternalNetworkPlatform)
        {
            try
            {
                // The request is signed: the token is the MD5 of 'account', the where JSON, the
                // nonce and ServerUrl.key, and the nonce is also sent as time. The nonce is the
                // local time converted by ServerUrl plus ServerUrl.delideltaTime.
                long nonce = ServerUrl.ConvertDateTimeInt(System.DateTime.Now) + ServerUrl.delideltaTime;
                string key = ServerUrl.key;
                Dictionary<string, string> where = new Dictionary<string, string>();
                where["AccountName"] = accountName;
                JsonData where_json = JsonMapper.ToJson(where);
                string encryption_token = "account" + where_json.ToString() + nonce + key;//加密字符串
                string token = ServerUrl.GetMD5Hash(encryption_token);
                string url = ServerUrl.base_url + ServerUrl.get_save_date + "TableName=account&Where=" + WWW.EscapeURL(where_json.ToString()) + "&time=" + nonce + "&token=" + token;
                Debug.Log("通过账户名 检查用户是否存在：" + url);
                testHttp.GetInstance().Get(url, (doc) =>
                {
                    JsonData json_data = JsonMapper.ToObject(doc);
                    int status = (int)json_data["status"];
                    if (status == 1)
                    {
                        if (json_data["data"].Count >0)
                        {
                            Notice("该账户已存在 绑定失败");
                        }
                        else
                        {
                            SubmitVisitorChangePlatform(accountName);

                        }
                    }
                    else
                    {
                        Notice("获取帐号失败");
                    }


                });
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
        else
        {
            Notice("网络错误！");
        }
    }

    /// <summary>
    /// Writes AccountName into the account row whose AccountID is ServerUrl.accountID. The token
    /// covers the table name, where JSON, data JSON, nonce and key in that order, so changing any
    /// of them changes the token.
    /// </summary>
    public void SubmitVisitorChangePlatform(string accountName)
    {
        if (!GameManager.IsInternalNetworkPlatform)
        {
            long nonce = ServerUrl.ConvertDateTimeInt(System.DateTime.Now) + ServerUrl.delideltaTime;
            Dictionary<string, string> where = new Dictionary<string, string>();
            where["AccountID"] = ServerUrl.accountID;
            JsonData where_json = JsonMapper.ToJson(where);
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["AccountName"] = accountName;
            JsonData data_json = JsonMapper.ToJson(data);
            string encryption_token = "account" + where_json.ToString() + data_json.ToString() + nonce + ServerUrl.key;//加密字符串
            string token = ServerUrl.GetMD5Hash(encryption_token);
            string url = ServerUrl.base_url + ServerUrl.set_save_date + "TableName=account&Where=" + WWW.EscapeURL(where_json.ToString()) + "&Data=" + WWW.EscapeURL(data_json.ToString()) + "&time=" + nonce + "&token=" + token;
            Debug.Log("绑定帐号" + url);
            testHttp.GetInstance().Get(url, (doc) =>
            {

                JsonData json_data = JsonMapper.ToObject(doc);
                int status = (int)json_data["status"];
                // On success Update later saves the UID through isUserIDNEW, and Global.isBiading
                // is set.
                if (status == 1)
                {
                    Notice("帐号绑定成功");
                    isUserIDNEW = true;
                    Global.isBiading = true;
                }
                else
                {
                    Notice("帐号绑定失败");
                }
            });
        }
    }

    /// <summary>
    /// Refreshes rows from the current leaderboards, then brings the panel forward (order 6, z
    /// -100) and enables the drag collider. ClosePlayersSortPanel undoes each step with order -3
    /// and z 100.
    /// </summary>
    public void OpenPlayersSortPanel()
    {
        playersSortPanel.SetActive(true);
        UpdatePlayerSort();
        playersSortPanel.GetComponent<UIPanel>().sortingOrder = 6;
        ChangeTVControl(playersSortPanel);
        playersSortPanel.transform.localPosition = new Vector3(playersSortPanel.transform.localPosition.x, playersSortPanel.transform.localPosition.y, -100);
        atSortPanel = true;
        BtnGoBack.SetActive(true);
        if (!GameManager.showFightTouchButtons)
        {
            // Without touch buttons, the back button's panel is lowered to order -3.
            BtnGoBack.GetComponent<UIPanel>().sortingOrder = -3;
        }
        if (playersSortPanel.transform.FindChild("SortGrids&DragScroll"))
        {
            playersSortPanel.transform.FindChild("SortGrids&DragScroll").GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void ClosePlayersSortPanel()
    {
        playersSortPanel.GetComponent<UIPanel>().sortingOrder = -3;
        playersSortPanel.transform.localPosition = new Vector3(playersSortPanel.transform.localPosition.x, playersSortPanel.transform.localPosition.y, 100);
        // Focus returns to the controller that was current before this panel.
        ChangeTVControl(lastcontrolTV.gameObject);
        atSortPanel = false;
        if (playersSortPanel.transform.FindChild("SortGrids&DragScroll").GetComponent<BoxCollider>())
        {
            playersSortPanel.transform.FindChild("SortGrids&DragScroll").GetComponent<BoxCollider>().enabled = false;
        }
        BtnGoBack.SetActive(false);
        playersSortPanel.SetActive(false);
    }


    public void OpenPVPChoosePanel()
    {
        ChangeTVControl(pvpChoosePanel);
        pvpChoosePanel.SetActive(true);
    }

    public void ClosePVPChoosePanel()
    {
        ChangeTVControl(gameObject);
        pvpChoosePanel.SetActive(false);
    }

    /// <summary>
    /// With PVP plays left, it prepares the AI opponent's rank, scene and side, shows the player's
    /// name and starts a new search. StopAllCoroutines first cancels any search still running,
    /// along with every other coroutine on this component. With no plays left, the purchase dialog
    /// opens in AI-fight mode.
    /// </summary>
    public void OpenNetPVPReadyPanel()
    {
        GameManager.gamemode = GameMode.AIFLGHT;
        pvpMyScoreLabel.text = GameManager.aiPlayerIntegral.ToString();
        pvpRobotScoreLabel.gameObject.SetActive(false);
        if (Global.savedata.account.pvpnetcount > 0)
        {
            HeadIconRobot.gameObject.SetActive(false);
            AIpvpReady();
            nickNameLabel.text = Global.savedata.account.nickname;
            StopAllCoroutines();
            StartCoroutine(LookingForRobotPlayer());
            if (p1Sprite.activeSelf)
            {
                p1Sprite.SetActive(false);
            }
            if (p2Sprtie.activeSelf)
            {
                p2Sprtie.SetActive(false);
            }
            if (!nickNameLabel.gameObject.activeSelf)
            {
                nickNameLabel.gameObject.SetActive(true);
            }
            if (!robotNameLabel.gameObject.activeSelf)
            {
                robotNameLabel.gameObject.SetActive(true);
            }

            ChangeTVControl(pvpReadyPanel);
            pvpReadyPanel.SetActive(true);
        }
        else
        {
            OpenBuyInfinite();
        }
    }

    public void OpenLocalPVPReadyPanel()
    {
        // Local two-player fight on a random scene from 1 to 4, since the upper bound 5 is
        // excluded. The barcode camera panel takes focus.
        GameManager.gamemode = GameMode.LOCALFLGHT;

        GameManager.pvpCurrentScene = UnityEngine.Random.Range(1, 5);


        NewInfiniteLevel li = Global.foodielocation.getinfinitelevelinfo2p(1);
        GameManager.maptype = MapType.DOWN;
        barcodecam.OpenClosePic(true);

        infinitereadyPanel2p.SetActive(true);
        ChangeTVControl(barcodecam.gameObject);
    }
    /// <summary>
    /// Maps the player's integral score to an odds-table id in bands of 30: up to 30 gives 1, 31–60
    /// gives 2, 61–90 gives 3, 91–120 gives 4, and anything higher gives 5. A score of 75 uses
    /// table 3.
    /// </summary>
    public void AIpvpReady()
    {
        //随机出等级
        if (GameManager.aiPlayerIntegral <= 30)
        {
            GetAIaddSceneByID(1);
        }
        else if (GameManager.aiPlayerIntegral > 30 && GameManager.aiPlayerIntegral <= 60)
        {
            GetAIaddSceneByID(2);
        }
        else if (GameManager.aiPlayerIntegral > 60 && GameManager.aiPlayerIntegral <= 90)
        {
            GetAIaddSceneByID(3);
        }
        else if (GameManager.aiPlayerIntegral > 90 && GameManager.aiPlayerIntegral <= 120)
        {
            GetAIaddSceneByID(4);
        }
        else
        {
            GetAIaddSceneByID(5);
        }
        // Range(0, 100) gives 0 to 99, so rolls from 51 to 99 (49 of 100) set pvpChangeStance.
        int odd = UnityEngine.Random.Range(0, 100);
        if (odd > 50)
        {
            GameManager.pvpChangeStance = true;
        }
        else
        {
            GameManager.pvpChangeStance = false;
        }
        GameManager.maptype = MapType.DOWN;
    }

    /// <summary>
    /// Draws the AI rank, scene and role with one roll each from 0 to 99 against cumulative
    /// thresholds. With oneOdd 20 and twoOdd 50, rolls of 20 and 35 both give rank 2, because each
    /// lower bound is inclusive. A roll at or above the last threshold gives the highest value:
    /// rank 5, scene 4 or role 5.
    /// </summary>
    public void GetAIaddSceneByID(int id)
    {
        AIRankOdds airankodds = Global.foodielocation.getAIRankOddsinfo(id);
        AISceneOdd aiscen = Global.foodielocation.getAISceneOddsinfo(id);
        int aiRank = UnityEngine.Random.Range(0, 100);

        //随机出等级
        if (aiRank < airankodds.oneOdd)
        {
            GameManager.pvpCurrentAIRank = 1;
        }
        else if (aiRank >= airankodds.oneOdd && aiRank < airankodds.twoOdd)
        {
            GameManager.pvpCurrentAIRank = 2;
        }
        else if (aiRank >= airankodds.twoOdd && aiRank < airankodds.threeOdd)
        {
            GameManager.pvpCurrentAIRank = 3;
        }
        else if (aiRank >= airankodds.threeOdd && aiRank < airankodds.fourOdd)
        {
            GameManager.pvpCurrentAIRank = 4;
        }
        else
        {
            GameManager.pvpCurrentAIRank = 5;
        }

        int aiScene = UnityEngine.Random.Range(0, 100);
        //随机出场景
        if (aiScene < aiscen.oneScene)
        {
            GameManager.pvpCurrentScene = 1;
        }
        else if (aiScene >= aiscen.oneScene && aiScene < aiscen.twoScene)
        {
            GameManager.pvpCurrentScene = 2;
        }
        else if (aiScene >= aiscen.twoScene && aiScene < aiscen.threeScene)
        {
            GameManager.pvpCurrentScene = 3;
        }
        else
        {
            GameManager.pvpCurrentScene = 4;
        }

        //随机出角色
        AIRoleChange airolecha = Global.foodielocation.getAIRoleChangeinfo(GameManager.pvpCurrentScene, GameManager.pvpCurrentAIRank);
        // The role table is chosen by the scene and rank just drawn, so this step must come after
        // both.
        int aiRoleOdd = UnityEngine.Random.Range(0, 100);
        if (aiRoleOdd < airolecha.roleOneOdd)
        {
            GameManager.pvpCurrentRoleID = 1;
        }
        else if (aiRoleOdd >= airolecha.roleOneOdd && aiRoleOdd < airolecha.roleTwoOdd)
        {
            GameManager.pvpCurrentRoleID = 2;
        }
        else if (aiRoleOdd >= airolecha.roleTwoOdd && aiRoleOdd < airolecha.roleThreeOdd)
        {
            GameManager.pvpCurrentRoleID = 3;
        }
        else if (aiRoleOdd >= airolecha.roleThreeOdd && aiRoleOdd < airolecha.roleFourOdd)
        {
            GameManager.pvpCurrentRoleID = 4;
        }
        else
        {
            GameManager.pvpCurrentRoleID = 5;
        }

    }

    /// <summary>
    /// Backing out works only before an opponent is found. It stops the search coroutine, along
    /// with every other coroutine on this component, and returns focus.
    /// </summary>
    public void ClosePVPReadyPanel()
    {
        if (!pvpNetReadyOk)
        {
            pvpNetReadyOk = false;
            StopAllCoroutines();
            ChangeTVControl(lastcontrolTV.gameObject);
            pvpReadyPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Empties the three boards, then refills them. On the internal platform this happens at once
    /// from the local table; otherwise three signed requests (game ids 3, 1 and 2) have callbacks
    /// that fill pvpRank, singleRank and doubleRank and build the matching grid.
    /// </summary>
    private void GetRankInfo()
    {
        if (pvpRank.Count > 0)
        {
            pvpRank.Clear();
        }
        if (singleRank.Count > 0)
        {
            singleRank.Clear();
        }
        if (doubleRank.Count > 0)
        {
            doubleRank.Clear();
        }
        if (GameManager.IsInternalNetworkPlatform)
        {
            GetPlayersRankInfoFromDB();
        }else
        {
            string aid = ServerUrl.accountID;
            long nonce = ServerUrl.ConvertDateTimeInt(System.DateTime.Now) + ServerUrl.delideltaTime;
            string key = ServerUrl.key;
            GetRankByIDInfo(aid, 3, nonce.ToString(), key, pvpRank, 0);
            GetRankByIDInfo(aid, 1, nonce.ToString(), key, singleRank, 1);
            GetRankByIDInfo(aid, 2, nonce.ToString(), key, doubleRank, 2);
        }


    }

    /// <summary>
    /// Creates one row per entry of the board chosen by indexNum (0 PVP, 1 single, 2 double) under
    /// that board's grid; the last entry is the player's own. Rows are added to whatever the grid
    /// already holds, and all three grids are re-enabled to lay out.
    /// </summary>
    void InitPlayersSort(int indexNum)
    {
        if (playerSortPrefab != null)
        {
            switch (indexNum)
            {
                case 0:
                    {
                        for (int i = 0; i < pvpRank.Count; i++)
                        {
                            GameObject srotObj = Instantiate(playerSortPrefab) as GameObject;
                            srotObj.transform.parent = tianTiSortGrid;
                            srotObj.transform.localScale = Vector3.one;
                            srotObj.transform.localPosition = Vector3.zero;
                            playerSortUI playerUI = srotObj.GetComponent<playerSortUI>();
                            RankSortGrid rankinfo = pvpRank[i];
                            // For PVP, an own rank of 10 without change record 3 shows not ranked,
                            // and a rank of 10 with the record sets pvpNetRank. Any other rank
                            // also copies the score into aiPlayerIntegral and the PVP labels, so
                            // the server's score replaces the local integral.
                            if (i == pvpRank.Count - 1)
                            {
                                if (rankinfo.rank == 10)
                                {
                                    if (!Global.savedata.ExistChangeRecodByID(3))
                                    {
                                        UnityEngine.Debug.Log("rank--10");
                                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, true, false);
                                        pvpSortLabel.text = "未上榜";
                                    }
                                    else
                                    {
                                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, true, true);
                                        GameManager.pvpNetRank = rankinfo.rank;
                                    }
                                }
                                else
                                {
                                    playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, true, true);
                                    pvpScoreLabel.text = rankinfo.score.ToString();
                                    GameManager.aiPlayerIntegral = rankinfo.score;
                                    GameManager.pvpNetRank = rankinfo.rank;
                                    pvpSortLabel.text = GameManager.pvpNetRank.ToString();
                                }

                            }
                            else
                            {
                                playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, false, true, true);
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        for (int i = 0; i < singleRank.Count; i++)
                        {
                            GameObject srotObj = Instantiate(playerSortPrefab) as GameObject;
                            srotObj.transform.parent = singleSortGrid;
                            srotObj.transform.localScale = Vector3.one;
                            srotObj.transform.localPosition = Vector3.zero;
                            playerSortUI playerUI = srotObj.GetComponent<playerSortUI>();
                            RankSortGrid rankinfo = singleRank[i];
                            if (i == singleRank.Count - 1)
                            {
                                // On the single board, a rank of 10 with change record 1 makes no
                                // SetValue call, so that row keeps the prefab's values; the double
                                // board behaves the same with record 2.
                                if (rankinfo.rank == 10)
                                {
                                    if (!Global.savedata.ExistChangeRecodByID(1))
                                    {
                                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, true, false);
                                    }

                                }
                                else
                                {
                                    playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, false, true);
                                }

                            }
                            else
                            {
                                playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, false, false, true);
                            }
                        }

                    }
                    break;
                case 2:
                    {
                        for (int i = 0; i < doubleRank.Count; i++)
                        {
                            GameObject srotObj = Instantiate(playerSortPrefab) as GameObject;
                            srotObj.transform.parent = doubleSortGrid;
                            srotObj.transform.localScale = Vector3.one;
                            srotObj.transform.localPosition = Vector3.zero;
                            playerSortUI playerUI = srotObj.GetComponent<playerSortUI>();
                            RankSortGrid rankinfo = doubleRank[i];
                            if (i == doubleRank.Count - 1)
                            {
                                if (rankinfo.rank == 10)
                                {
                                    if (!Global.savedata.ExistChangeRecodByID(2))
                                    {
                                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, true, false);
                                    }

                                }
                                else
                                {
                                    playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, false, true);
                                    UnityEngine.Debug.Log("doubleRank我排名：" + rankinfo.rank);

                                }

                            }
                            else
                            {
                                playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, false, false, true);
                            }
                        }
                    }
                    break;
            }

        }
        tianTiSortGrid.GetComponent<UIGrid>().enabled = true;
        singleSortGrid.GetComponent<UIGrid>().enabled = true;
        doubleSortGrid.GetComponent<UIGrid>().enabled = true;
    }
    /// <summary>
    /// Refreshes existing rows in place, but only for a board whose entry count equals its grid's
    /// child count. The PVP own row also takes the nickname stored for this uuid.
    /// </summary>
    void UpdatePlayerSort()
    {
        if (pvpRank.Count == tianTiSortGrid.childCount)
        {
            for (int i = 0; i < pvpRank.Count; i++)
            {
                playerSortUI playerUI = tianTiSortGrid.GetChild(i).GetComponent<playerSortUI>();
                RankSortGrid rankinfo = pvpRank[i];
                if (i == pvpRank.Count - 1)
                {
                    rankinfo.nikName = PlayerPrefs.GetString(GameManager.uuid + "nickname");
                    if (rankinfo.rank != 10)
                    {
                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, true, true);
                    }
                    else
                    {
                        if (!Global.savedata.ExistChangeRecodByID(3))
                        {
                            playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, true, false);
                        }
                        else
                        {
                            playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, true, true);
                        }
                    }
                }
                else
                {
                    playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, false, true, true);
                }
            }

        }
        if (singleRank.Count == singleSortGrid.childCount)
        {
            for (int i = 0; i < singleRank.Count; i++)
            {
                playerSortUI playerUI = singleSortGrid.GetChild(i).GetComponent<playerSortUI>();
                RankSortGrid rankinfo = singleRank[i];
                if (i == singleRank.Count - 1)
                {
                    if (rankinfo.rank != 10)
                    {
                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, false, true);
                    }
                    else
                    {
                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, false, false);
                    }
                }
                else
                {
                    playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, false, false, true);
                }
            }
        }
        if (doubleRank.Count == doubleSortGrid.childCount)
        {
            for (int i = 0; i < doubleRank.Count; i++)
            {
                playerSortUI playerUI = doubleSortGrid.GetChild(i).GetComponent<playerSortUI>();
                RankSortGrid rankinfo = doubleRank[i];
                if (i == doubleRank.Count - 1)
                {
                    if (rankinfo.rank != 10)
                    {
                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, false, true);
                    }
                    else
                    {
                        playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, true, false, false);
                    }


                }
                else
                {
                    playerUI.SetValue(rankinfo.accountID, rankinfo.rank, rankinfo.nikName, rankinfo.score, false, false, true);
                }
            }
        }
    }
    /// <summary>
    /// Requests one board, signed with MD5(accountID + gameID + time + key). Each entry is stored
    /// under its position, and an empty NickName becomes 'UserID-' plus the account id.
    /// InitPlayersSort runs even when status is false and then builds nothing from the empty board.
    /// </summary>
    private void GetRankByIDInfo(string accountID, int gameID, string time, string key, Dictionary<int, RankSortGrid> sankSortGrids, int index)
    {
        string encryption_token = accountID + gameID.ToString() + time + key;//加密字符串
        string token = ServerUrl.GetMD5Hash(encryption_token);

        string url = ServerUrl.get_rank + "AccountID=" + accountID + "&GameID=" + gameID.ToString() + "&time=" + time + "&token=" + token;
        testHttp.GetInstance().Get(url, (doc) =>
        {

            JsonData json_data = JsonMapper.ToObject(doc);
            bool statu = (bool)json_data["status"];
            if (statu == true)
            {
                //=========获取排序信息
                if (json_data["data"].Count > 0)
                {
                    for (int i = 0; i < json_data["data"].Count; i++)
                    {
                        RankSortGrid rankinfo = new RankSortGrid();
                        // Rank and Score go through Convert.ToInt32 from their string form, so a
                        // non-numeric value throws inside the callback.
                        rankinfo.rank = System.Convert.ToInt32(json_data["data"][i]["Rank"].ToString());
                        rankinfo.accountID = json_data["data"][i]["AccountID"].ToString();
                        if (string.IsNullOrEmpty(json_data["data"][i]["NickName"].ToString()))
                        {
                            rankinfo.nikName = "UserID-" + json_data["data"][i]["AccountID"].ToString();
                        }
                        else
                        {
                            rankinfo.nikName = json_data["data"][i]["NickName"].ToString();
                        }
                        rankinfo.score = System.Convert.ToInt32(json_data["data"][i]["Score"].ToString());
                        sankSortGrids.Add(i, rankinfo);
                    }
                }


            }
            else
            {
                Debug.Log("获取关卡表失败");
            }
            InitPlayersSort(index);
        });
    }

    public void SortPanelMoveToRight()
    {
        if (atSortPanel && sortPanelTweenPosition)
        {
            sortPanelTweenPosition.PlayForward();
        }
    }

    public void SortPanelMoveToLeft()
    {
        if (atSortPanel && sortPanelTweenPosition)
        {
            sortPanelTweenPosition.PlayReverse();
        }
    }

    /// <summary>
    /// Checks a nickname. Characters count as digits (Char.IsNumber), ideographs in U+4E00..U+9FFF,
    /// or other; at most 10 in total and at most 6 ideographs are allowed. 'abc12' counts 2 + 3 = 5
    /// and passes, 7 ideographs fail the second rule, and 11 letters fail the first. A failure
    /// clears the field and shows the reason.
    /// </summary>
    public void TryCreatName()
    {
        int numberNum = 0;
        int zimuNum = 0;
        int hanziNum = 0;
        if (string.IsNullOrEmpty(userNameInput.value))
        {
            limitMessageLabel.text = "昵称不能为空！";
        }
        else
        {
            string currentName = userNameInput.value;
            char[] chars = currentName.ToCharArray();
            int start = System.Convert.ToInt32("4e00", 16);
            int end = System.Convert.ToInt32("9fff", 16);
            foreach (char t in chars)
            {
                if (Char.IsNumber(t))
                {
                    numberNum++;
                    continue;
                }
                int code = t;
                if (code >= start && code <= end)
                {
                    hanziNum++;
                    continue;
                }
                zimuNum++;
            }
            if (numberNum + zimuNum + hanziNum > 10)
            {
                limitMessageLabel.text = "昵称超出限制长度！";
                userNameInput.value = null;
            }
            else if (hanziNum > 6)
            {
                limitMessageLabel.text = "汉字必须在6个字符内！";
                userNameInput.value = null;
            }
            else
            {
                // On success the panel closes first. The name is then saved to the account and to
                // PlayerPrefs under uuid + nickname, and off the internal platform it is submitted
                // with a new nonce.
                CloseCreatNamePanel();
                Global.savedata.account.nickname = currentName;
                PlayerPrefs.SetString(GameManager.uuid + "nickname", currentName);

                long nonce = ServerUrl.ConvertDateTimeInt(System.DateTime.Now) + ServerUrl.delideltaTime;
                if (!GameManager.IsInternalNetworkPlatform)
                {
                    Global.netsavedate.SubmitRandomName(nonce.ToString(), currentName);
                }
                Notice("昵称创建成功");
            }
        }
    }

    /// <summary>
    /// Joins a random first part and a separately drawn last part from the name table. An empty
    /// table makes Random.Range return 0 and the lookup at index 0 throw.
    /// </summary>
    public void TryRandomName()
    {
        userNameInput.value = null;
        List<RandomName> names = Global.foodielocation.randomNamesList;
        string first = names[UnityEngine.Random.Range(0, names.Count)].first;
        string last = names[UnityEngine.Random.Range(0, names.Count)].last;
        userNameInput.value = first + last;
    }

    /// <summary>
    /// Builds a random name the same way as TryRandomName, for the AI opponent's label.
    /// </summary>
    public string GetRandomName()
    {
        List<RandomName> names = Global.foodielocation.randomNamesList;
        string first = names[UnityEngine.Random.Range(0, names.Count)].first;
        string last = names[UnityEngine.Random.Range(0, names.Count)].last;
        return first + last;
    }

    /// <summary>
    /// Shows the guide arrow and the first-login control hints. The mode chooser appears only when
    /// the level limit is 1, with phone art instead of TV art when touch buttons are on.
    /// </summary>
    private void FirstLogin()
    {
        jiantouSprite.SetActive(true);
        OpenFirstLoginPanel();
        if (limit == 1)
        {
            chooseFirstLoginPanel.SetActive(true);
            if (GameManager.showFightTouchButtons)
            {
                phoneObj.SetActive(true);
                tvObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the arrow, the hint panel and the chooser, and returns focus to the main panel.
    /// </summary>
    private void CloseFirstLogin()
    {
        jiantouSprite.SetActive(false);
        CloseFirstLoginPanel();
        chooseFirstLoginPanel.SetActive(false);
    }

    /// <summary>
    /// Compacts the main panel's navigation for showDailyLogin. Slot 5's button is hidden and
    /// replaced by slot 6's button, which moves to (-137, -72). Slot 6 takes slot 7's button, moved
    /// to (-340, 313), and loses it again on the internal platform. Slot 7 is emptied, and OnEnable
    /// runs on the new layout.
    /// </summary>
    private void ResetMainMenuPanelUI()
    {
        ControlUITV mainPanelControlTv = gameObject.GetComponent<ControlUITV>();
        mainPanelControlTv.buttons[5].gameObject.SetActive(false);
        mainPanelControlTv.buttons[5] = mainPanelControlTv.buttons[6];
        mainPanelControlTv.buttons[6].gameObject.transform.localPosition = new Vector3(-137, -72, 0);
        mainPanelControlTv.buttons[6] = mainPanelControlTv.buttons[7];
        mainPanelControlTv.buttons[6].gameObject.transform.localPosition = new Vector3(-340, 313, 0);
        if (GameManager.IsInternalNetworkPlatform)
        {
            mainPanelControlTv.buttons[6].gameObject.SetActive(false);
            mainPanelControlTv.buttons[6] = null;
        }
        mainPanelControlTv.buttons[7] = null;
        mainPanelControlTv.OnEnable();
    }

    /// <summary>
    /// Builds all three boards from the local playersrank table. The rows are sorted by id in
    /// place, so the shared list stays sorted, and each row adds one entry to every board. The
    /// player's own entry is appended last: rank 10 when the board has no change record, otherwise
    /// the simulated rank.
    /// </summary>
    private void GetPlayersRankInfoFromDB()
    {
        List<PlayersRank> sqlDb = Global.foodielocation.playersrank;
        for (int i = 0; i < sqlDb.Count; i++)
        {
            // Bubble sort by ascending id; ids 3, 1, 2 become 1, 2, 3.
            for (int j = 0; j < sqlDb.Count - 1 - i; j++)
            {
                if (sqlDb[j].id > sqlDb[j + 1].id)
                {
                    PlayersRank temp = sqlDb[j];
                    sqlDb[j] = sqlDb[j + 1];
                    sqlDb[j + 1] = temp;
                }
            }
        }
        for (int i = 0; i < sqlDb.Count; i++)
        {
            RankSortGrid rankinfo = new RankSortGrid();
            RankSortGrid rankinfo1 = new RankSortGrid();
            RankSortGrid rankinfo2 = new RankSortGrid();
            rankinfo.rank = sqlDb[i].pvprank;
            rankinfo.nikName = sqlDb[i].pvpnickname;
            rankinfo.score = sqlDb[i].pvpscore;
            pvpRank.Add(i, rankinfo);
            rankinfo1.rank = sqlDb[i].singlerank;
            rankinfo1.nikName = sqlDb[i].singlenickname;
            rankinfo1.score = sqlDb[i].singlescore;
            singleRank.Add(i, rankinfo1);
            rankinfo2.rank = sqlDb[i].doublerank;
            rankinfo2.nikName = sqlDb[i].doublenickname;
            rankinfo2.score = sqlDb[i].doublescore;
            doubleRank.Add(i, rankinfo2);
        }
        RankSortGrid rankinfor = new RankSortGrid();
        rankinfor.nikName = Global.savedata.account.nickname;
        rankinfor.score = GameManager.aiPlayerIntegral;
        if (!Global.savedata.ExistChangeRecodByID(3))
        {
            rankinfor.rank = 10;
        }
        else
        {
            rankinfor.rank = GameManager.pvpNetRank;
        }
        pvpRank.Add(pvpRank.Count, rankinfor);
        RankSortGrid singlerankinfor = new RankSortGrid();
        singlerankinfor.nikName = Global.savedata.account.nickname;
        singlerankinfor.score = Global.savedata.getchallengedata(1).score;
        if (!Global.savedata.ExistChangeRecodByID(1))
        {
            singlerankinfor.rank = 10;
        }
        else
        {
            singlerankinfor.rank = GameManager.singleRank;
        }
        singleRank.Add(singleRank.Count, singlerankinfor);
        RankSortGrid doublerankinfor = new RankSortGrid();
        doublerankinfor.nikName = Global.savedata.account.nickname;
        doublerankinfor.score = Global.savedata.getchallengedata(2).score;
        if (!Global.savedata.ExistChangeRecodByID(2))
        {
            doublerankinfor.rank = 10;
        }
        else
        {
            doublerankinfor.rank = GameManager.doubleRank;
        }
        doubleRank.Add(doubleRank.Count, doublerankinfor);

        // The grids are built directly here because no callbacks are involved.
        InitPlayersSort(0);
        InitPlayersSort(1);
        InitPlayersSort(2);

    }

    /// <summary>
    /// Simulates ranks offline. On first login each board gets a random rank from 5000 to 9999 and
    /// the current scores are stored. After that, a higher score than the stored one lowers the
    /// stored rank by 1 to 9, and for PVP only a lower score raises it by 1 to 9.
    /// </summary>
    private void SetValueForIsInternalNetworkPlatform()
    {
        if (PlayerPrefs.GetInt(GameManager.uuid + "isFirstLogin") == 0)
        {
            GameManager.pvpNetRank = UnityEngine.Random.Range(5000, 10000);
            GameManager.singleRank = UnityEngine.Random.Range(5000, 10000);
            GameManager.doubleRank = UnityEngine.Random.Range(5000, 10000);
            PlayerPrefs.SetInt(GameManager.uuid + "pvpRank", GameManager.pvpNetRank);
            PlayerPrefs.SetInt(GameManager.uuid + "singleRank", GameManager.singleRank);
            PlayerPrefs.SetInt(GameManager.uuid + "doubleRank", GameManager.doubleRank);
            PlayerPrefs.SetInt(GameManager.uuid + "singleScore", Global.savedata.getchallengedata(1).score);
            PlayerPrefs.SetInt(GameManager.uuid + "doubleScore", Global.savedata.getchallengedata(2).score);
        }
        if (PlayerPrefs.GetInt(GameManager.uuid + "pvpScore") < GameManager.aiPlayerIntegral)
        {
            // A stored PVP rank of 7000 with a better integral gives 6991 to 6999, which is
            // written back.
            GameManager.pvpNetRank = PlayerPrefs.GetInt(GameManager.uuid + "pvpRank") - UnityEngine.Random.Range(1, 10);
            PlayerPrefs.SetInt(GameManager.uuid + "pvpRank", GameManager.pvpNetRank);
        }
        else if (PlayerPrefs.GetInt(GameManager.uuid + "pvpScore") > GameManager.aiPlayerIntegral)
        {
            GameManager.pvpNetRank = PlayerPrefs.GetInt(GameManager.uuid + "pvpRank") + UnityEngine.Random.Range(1, 10);
            PlayerPrefs.SetInt(GameManager.uuid + "pvpRank", GameManager.pvpNetRank);
        }
        if (PlayerPrefs.GetInt(GameManager.uuid + "singleScore") < Global.savedata.getchallengedata(1).score)
        {
            GameManager.singleRank = PlayerPrefs.GetInt(GameManager.uuid + "singleRank") - UnityEngine.Random.Range(1, 10);
            PlayerPrefs.SetInt(GameManager.uuid + "singleRank", GameManager.singleRank);
        }
        if (PlayerPrefs.GetInt(GameManager.uuid + "doubleScore") < Global.savedata.getchallengedata(2).score)
        {
            GameManager.doubleRank = PlayerPrefs.GetInt(GameManager.uuid + "doubleRank") - UnityEngine.Random.Range(1, 10);
            PlayerPrefs.SetInt(GameManager.uuid + "doubleRank", GameManager.doubleRank);
        }
    }

    /// <summary>
    /// Hides the main panel's last button and removes it from navigation.
    /// </summary>
    private void ResetUIForIsInternalNetworkPlatform()
    {
        ControlUITV mainPanelControlTv = gameObject.GetComponent<ControlUITV>();
        mainPanelControlTv.buttons[mainPanelControlTv.buttons.Length - 1].gameObject.SetActive(false);
        mainPanelControlTv.buttons[mainPanelControlTv.buttons.Length - 1] = null;
        mainPanelControlTv.OnEnable();
    }

    /// <summary>
    /// Gives RechargeUI the price and the purchase to repeat, as payPrice and customBuy, then gives
    /// the chooser focus. The buy callbacks close the chooser themselves.
    /// </summary>
    public void OpenSelectRechargePanel(int price, System.Action ac)
    {
        RechargeUI panel = SelectRechargePanel.GetComponent<RechargeUI>();
        panel.payPrice = price;
        panel.customBuy = ac;
        SelectRechargePanel.SetActive(true);
        ChangeTVControl(SelectRechargePanel);
    }

    public void CloseSelectRechargePanel()
    {
        // Does nothing while canCloseSelectRechargePanel is false; otherwise focus returns to
        // lastcontrolTV.
        if (canCloseSelectRechargePanel)
        {
            SelectRechargePanel.SetActive(false);
            ChangeTVControl(lastcontrolTV.gameObject);
        }
    }

    private void OpenFirstLoginPanel()
    {
        firstLoginControlPanel.SetActive(true);
        // On touch devices the TV hint label inside the panel is hidden.
        if (GameManager.showFightTouchButtons)
        {
            firstLoginControlPanel.transform.FindChild("TVLabel").gameObject.SetActive(false);
        }
        ChangeTVControl(firstLoginControlPanel);
    }

    private void CloseFirstLoginPanel()
    {
        firstLoginControlPanel.SetActive(false);
        ChangeTVControl(this.gameObject);
    }

    /// <summary>
    /// Toggles playback, then updates the label, which offers the opposite of the current state.
    /// </summary>
    public void MusicPlayOrStopBtn()
    {
        Music.MusicPlayOrStop();
        UpdateMusicBtnState();
    }

    private void UpdateMusicBtnState()
    {
        if (Music.isMaudioStateActive())
        {
            opencloseMusic.text = "关闭音乐";
        }
        else
        {
            opencloseMusic.text = "开启音乐";
        }
    }
}
