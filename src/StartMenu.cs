/*
 * Runs the start screen: it sets up local data and the platform SDK, decides whether the player
 * may act, and takes the player through visitor or platform login into the next scene. Account
 * lookups, renames and character creation run as HTTP requests whose callbacks write shared
 * statics such as ServerUrl.accountID and GameManager.userIDLocal. Each pending request adds its
 * name to startLoading. Update holds the move to the main scene until that list and the global
 * sync and upload counters are all empty. Internal-network platforms skip every server step and
 * log in locally.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using GSDKUnityLib.Account;
using GSDKUnityLib.Account.Login;
using GSDKUnityLib.Account.RestorePass;
using GSDKUnityLib.Account.Register;
using GSDKUnityLib.Account.Upgrade;
using GSDKUnityLib.MainUpgrade;
using GSDKUnityLib;
using GSDKUnityLib.SinglePay;
using GSDKUnityLib.Zxing.QRCode.Encoder;
using GSDKUnityLib.Zxing;
using UnityEngine.SocialPlatforms.Impl;

public class StartMenu : MonoBehaviour {


    /// <summary>
    /// These inspector switches are copied into GameManager statics in Awake. ShowPrepaidVersion
    /// also skips the Android storage lookup and all GSDK setup in Start, and it is what sets
    /// GameManager.showDailyLogin.
    /// </summary>
    public bool TESTMODE;
    public bool showFightTouchButtons;
    public bool ShowPrepaidVersion;
    /// <summary>
    /// Holds the last notice read by CheckNoticeInfo. Its title and content are replaced only when
    /// the server returns enough data.
    /// </summary>
    private NoticeInfo _noticeInfo = new NoticeInfo();
    //Note
    private GameObject noticeObj;

    /// <summary>
    /// Set by the two login buttons and read by StartLogin and SubmitCreateNewCharacter. The field
    /// of this type is static, so the last choice outlives a scene reload.
    /// </summary>
    public enum LoginType
    {
        VISITOR,
        PLATFORM,
    }
    public GameObject musicObj;
    public AudioClip startmenuClip;
    
    public TweenScale tween02;
    public UILabel errorQuit;
    public UILabel note;
    
    public GameObject Login1;
    public GameObject accountPanel;
    public GameObject TipShowPanel;
    private float scrollCD = 0;//滑动滑动条的间隔计时
    public GameObject RestorePass;
    public GameObject loadingPanel;
    public ControlUITV controlTV;
    public ControlUITV lastcontrolTV;
    /// <summary>
    /// Gates all menu input: the login buttons and Escape do nothing while this is false. Update
    /// turns it off while server data is pending, the upgrade callback turns it off when an update
    /// starts, and CloseTipPanel turns it back on.
    /// </summary>
    private bool canControl;
    private string UUID;
    public UILabel noteLabel;
    public UILabel titleLabel;
    public GameObject logo;
    public GameObject ankeySprite;
    public UISprite btnVisitorSprite;
    public UIButton enterKeyBtn;

    public UIScrollBar tipScrollBar;

    public string visitorAccount;   //游客账户名称

    public string log = "111111111111111";
    /// <summary>
    /// Acts as a pending-request tracker: each request adds its name and removes it in its
    /// callback. List.Remove drops one matching entry at a time, so the same name added twice needs
    /// two removals before the list empties.
    /// </summary>
    public List<string> startLoading = new List<string>();

    public static LoginType loginType;

    /// <summary>
    /// Recomputed every Update on non-internal platforms. It is true while any of the four pending
    /// counters or lists is non-empty.
    /// </summary>
    private bool isUpdateServerData;    //是否正在更新数据库内数据
    /// <summary>
    /// Set from the tomain argument inside the account-lookup callback. Update consumes it once all
    /// server work has finished.
    /// </summary>
    private bool gotomain;
    /// <summary>
    /// Only assigned in Start when ShowPrepaidVersion is off; otherwise it keeps its default of
    /// false.
    /// </summary>
    private bool supportplatformAccount;
    /// <summary>
    /// Maps the SDK's platform id string to the server-side Global.platformID and to the prefix
    /// string Global.platformStr. An id with no case leaves both globals as they were.
    /// </summary>
    private void getPlatformID()
    {
        switch (GSDK.Instance.GSDKPlatformIDStr)
        {
            case "1":
                Global.platformID = "96";
                Global.platformStr = "ali";
                break;
            case "2":
                Global.platformID = "97";
                Global.platformStr = "mi";
                break;
            case "3":
                Global.platformID = "98";
                Global.platformStr = "le";
                break;
            case "4":
                Global.platformID = "102";
                Global.platformStr = "domy";
                break;
            case "5":
                Global.platformID = "100";
                Global.platformStr = "atet";
                break;
            case "6":
                Global.platformID = "93";
                Global.platformStr = "egame";
                break;
            case "7":
                Global.platformID = "103";
                Global.platformStr = "hisense";
                break;
            case "8":
                Global.platformID = "101";
                Global.platformStr = "coocaa";
                break;
            case "9":
                // This case sets only the ID, so Global.platformStr keeps whatever value it
                // already held.
                Global.platformID = "99";
                break;
            case "10":
                Global.platformID = "105";
                Global.platformStr = "Cyber";
                // This platform also turns on the second-player joystick control, besides setting
                // its ids.
                GameManager.ShowJoystickP2Control = true;
                break;
            case "11":
                Global.platformID = "104";
                Global.platformStr = "tencent";
                break;
            case "12":
			    Global.platformID = "119";
			    Global.platformStr = "topwaytv";
			    break;
            case "13":
                Global.platformID = "107";
                Global.platformStr = "db";
                break;
            case "14":
                Global.platformID = "117";
                Global.platformStr = "the9";
                break;
            case "15":
                Global.platformID = "106";
                Global.platformStr = "sf";
                break;
            case "17":
                Global.platformID = "116";
                Global.platformStr = "liantongtv";
                break;
            case "18":
                Global.platformID = "113";
                Global.platformStr = "tjlttv";
                break;
            case "19":
                Global.platformID = "118";
                Global.platformStr = "andtv";
                break;
            case "21":
                Global.platformID = "109";
                Global.platformStr = "putao";
                break;
            case "22":
                Global.platformID = "108";
                Global.platformStr = "netctr";
                break;
            case "23":
                Global.platformID = "172";
                Global.platformStr = "aiqiyiTV";
                break;
			case "24":
                Global.platformID = "120";
                Global.platformStr = "konkatv";
                break;
			case "40":
                Global.platformID = "149";
                Global.platformStr = "tcltv";
                break;
			case "67":
				Global.platformID = "147";
				Global.platformStr = "dawantv";
				break;
			case "68":
				Global.platformID = "148";
				Global.platformStr = "hwtv";
				break;
        }
    }

    void Awake() {
        if (!ShowPrepaidVersion)
        {
            // Asks the Android Java side for an internal storage path through the current Unity
            // activity. That path replaces Global.persistendatapath before any local data is
            // loaded below.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaClass jc1 = new AndroidJavaClass("com.daldemex.pigBro.Storage"))
            {
                string storagePath = jc1.CallStatic<string>("GetInternalStoragePath", jo);
                Debug.Log(storagePath);
                Global.persistendatapath = storagePath;
            }
        }
        
        GameManager.testMode = TESTMODE;
        GameManager.showFightTouchButtons = showFightTouchButtons;
        GameManager.showDailyLogin = ShowPrepaidVersion;
        Global.netsavedate.startmenu = this;

        // Both fields start on this object's own ControlUITV, so ChangeTVControl(null) always has
        // a controller to return to.
        lastcontrolTV = controlTV = GetComponent<ControlUITV>();
        // CheckUID must run before GameManager.userIDLocal is read below and before Start's
        // account lookup, because it creates or loads that id.
        CheckUID();
        UUID = SystemInfo.deviceUniqueIdentifier;
        GameManager.uuid = UUID;
        GameManager.startTime = ServerUrl.ConvertDateTimeInt(System.DateTime.Now);

        noticeObj = Resources.Load("Prefabs/UI/Note") as GameObject;
        Global.lastLoadName = Application.loadedLevelName;

        // An empty weapons list serves as the "not yet loaded" marker. When the scene loads again,
        // the database, effects, sounds and music object are not loaded or created a second time.
        if (Global.foodielocation.weapons.Count == 0) {
            Global.InitLocalDB();

            Global.InitSaveData();
            
            EffectManager.LoadEffects();//加载特效
            SoundsManager.LoadSounds();//加载声音
            Instantiate(musicObj);
        }
        log = GameManager.userIDLocal;
    }
    // Use this for initialization
    void Start() {
        // GSDK must be initialized before the platform mapping and the two capability queries,
        // which all read from it.
        if (!ShowPrepaidVersion)
        {
            GSDK.Instance.Initialize(null);
            getPlatformID();
            GameManager.IsInternalNetworkPlatform = GSDK.Instance.IsInternalNetworkPlatform();
            supportplatformAccount = GSDK.Instance.SupportPlatformAccount();
        }
        // When the save has accountversion 0, the stored device account is looked up silently
        // (tomain false). The result either syncs data or creates a server character, but it never
        // leaves the scene.
        if (Global.savedata.account.accountversion == 0 && !GameManager.IsInternalNetworkPlatform)
        {
            CheckUserInfoByAccountName(GameManager.userIDLocal,false,false);
        }
        // Online platforms report a "show" statistic, fetch the notice, check for an upgrade and
        // may offer password restore. Internal-network platforms skip all of that and go straight
        // to a focused login prompt.
        if (!GameManager.IsInternalNetworkPlatform) {
            StartCoroutine(SubmitUserInfo("show", Global.platformID, GameManager.userIDLocal, UUID));
            StartCoroutine(CheckNoticeInfo());
            onMainUpgrade();
            if (GSDK.Instance.GuiAvailableRestorePass()) {
                RestorePass.SetActive(true);
            }
        } else {
            GameManager.ShowJoystickP2Control = true;
            canControl = true;
            TipShowPanel.SetActive(false);
            if (supportplatformAccount)
            {
                Login1.SetActive(true);
                ChangeTVControl(Login1);
            }
            else {
                logo.SetActive(true);
                ankeySprite.SetActive(true);
                ChangeTVControl(ankeySprite);
            }
        }
        // Runs on both paths, so focus always ends on the login or any-key control. When the
        // notice request fails, CloseTipPanel is also called from CheckNoticeInfo.
        CloseTipPanel();
        testHttp.GetInstance().Init();
    }
	// Update is called once per frame
	void Update() {
       
        if (!GameManager.IsInternalNetworkPlatform) {
            // Server work counts as finished only when no check or upload is in progress, no named
            // request is pending and no local-to-server sync is running.
            if (Global.checkNetDate.checkProgress.Count == 0 && Global.uploadData.checkUploadNum == 0 &&
                startLoading.Count == 0 && Global.syncLocalToServer.syncNum == 0)
            {
                isUpdateServerData = false;
            }
            else
            {
                isUpdateServerData = true;
            }

            // After a successful lookup, input stays locked until the pending work drains. Only
            // then does the local login and the scene change run, so no save data is switched in
            // mid-sync.
            if (gotomain)
            {
                canControl = false;
                if (!isUpdateServerData)
                {
                    gotomain = false;
                    Global.Login();
                    GotoMain();
                }
            }
            else
            {
                // Once GotoMain has chosen MainMenu, control is no longer restored here, which
                // stops input during the load.
                if (Global.LoadName != "MainMenu")
                {
                    canControl = !isUpdateServerData;
                }
                // The down arrow starts password restore only on the main screen, when the notice
                // panel is hidden and the restore option is shown.
                if (Input.GetKeyDown(KeyCode.DownArrow) && !TipShowPanel.activeSelf && RestorePass.activeSelf)
                {
                    RestorePassAsy();
                }
                // Escape backs out one layer at a time: first the notice panel, then the loading
                // panel, and only then does it send the logout statistic with the seconds online
                // and quit.
                if (GameManager.isKeyEscape() && canControl)
                {
                    if (TipShowPanel.activeSelf)
                    {
                        CloseTipPanel();
                    }
                    else if (loadingPanel.activeSelf)
                    {
                        loadingPanel.SetActive(false);
                    }
                    else
                    {
                        if (!GameManager.IsInternalNetworkPlatform)
                        {
                            int onlineTIme = ServerUrl.GetOnlineTime(GameManager.startTime);
                            StartCoroutine(SubmitUserExitInfo("logout", onlineTIme.ToString(), Global.platformID, GameManager.userIDLocal, UUID));
                        }
                        QuitGame();
                    }
                }

            }

            // Scrolling of the notice text is polled each frame only while its panel is visible.
            if (TipShowPanel.activeSelf)
            {
                TestScrollBarMove();
            }
		}else if (Input.GetKey(KeyCode.Escape))
        {
            // Internal-network platforms quit on a held Escape, without the panel checks or any
            // statistic.
            QuitGame();

        }
	}

    /// <summary>
    /// Hides the notice panel and turns off its controller, then gives focus to the
    /// platform-specific start control. It also unlocks input, whichever path the caller came from.
    /// </summary>
    public void CloseTipPanel() {
        if (TipShowPanel.activeSelf) {
            TipShowPanel.SetActive(false);
            controlTV.enabled = false;
        }
        canControl = true;
        logo.SetActive(true);
        if (Global.platformStr == "Cyber")
        {
            ankeySprite.SetActive(true);
            ChangeTVControl(ankeySprite);
            // On this platform the any-key button's first click handler is rewired to
            // PlatformLoginBtn, so the single prompt starts platform login instead of its
            // inspector-assigned action.
            enterKeyBtn.onClick[0].methodName = "PlatformLoginBtn";
        }
        else if (GameManager.IsInternalNetworkPlatform)
        {
            ankeySprite.SetActive(true);
            ChangeTVControl(ankeySprite);
        }
        else
        {
            Login1.SetActive(true);
            ChangeTVControl(Login1);
        }
    }


    //滑动滑动条每0.02s执行一次
    private void TestScrollBarMove()
    {
        // Each press moves the bar by 0.03 and starts a 0.02 s cooldown. At 60 fps (deltaTime ≈
        // 0.0167) the cooldown reaches 0.0033 after one frame and is clamped to 0 after the next,
        // so a held key moves the bar every second frame.
        if (Input.GetKey(KeyCode.DownArrow) && scrollCD == 0)
        {
            tipScrollBar.value += 0.03f;
            scrollCD = 0.02f;
        }
        if (Input.GetKey(KeyCode.UpArrow) && scrollCD == 0)
        {
            tipScrollBar.value -= 0.03f;
            scrollCD = 0.02f;
        }
        // The cooldown is clamped at zero because the == 0 checks above need an exact zero to fire
        // again.
        scrollCD -= Time.deltaTime;
        if (scrollCD < 0)
        {
            scrollCD = 0;
        }
    }
	
	/// <summary>
	/// On internal-network platforms a visitor logs in locally and enters at once; otherwise the
	/// server lookup path is taken.
	/// </summary>
	public void VisitorLoginBtn()
	{

        if (canControl)
        {
		    loginType = LoginType.VISITOR;
		    if (GameManager.IsInternalNetworkPlatform)
		    {
			    Global.Login();
			    GotoMain();
		    }
		    else
		    {
		        StartLogin();
		    }
        }
	}
	
	public void PlatformLoginBtn()
	{
        if (canControl)
        {
		    loginType = LoginType.PLATFORM;
		    StartLogin();
        }
	}

	
	/// <summary>
	/// Shows the loading panel before either async login starts. Failure callbacks hide it again.
	/// </summary>
	private void StartLogin() {
		loadingPanel.SetActive(true);
		
		switch (loginType) {
		    case LoginType.VISITOR:
			    VisitorLogin();
			break;
		    case LoginType.PLATFORM:
			    PlatformLogin();
			break;
		    default:
			break;
		}
	}

	
	/// <summary>
	/// CheckUID is run again so the visitor lookup always uses the id saved on this device, even
	/// after a platform attempt has overwritten GameManager.userIDLocal.
	/// </summary>
	private void VisitorLogin() {
        CheckUID();
		CheckUserInfoByAccountName(GameManager.userIDLocal, true,false);
	}
	
	private void PlatformLogin() {
		// The SDK calls back later with the result. Every non-success status unlocks input, hides
		// the loading panel and shows the same failure notice.
		GSDK.Instance.StartLoginAsnyc(delegate(LoginResultInfo s) {
			switch (s.Status) {
			case ELoginResultStatus.Success: {
                    // 登录成功了, 可根据 s.AccountInfo.UID , s.Token 请求你们自己的游戏服务器，并根据返回的信息初始化玩家账号
                    Global.isBiading = true;//已登录平台
				    if (GameManager.IsInternalNetworkPlatform) {
					    Global.Login();
					    GotoMain();
				    } else {
                        // addPlatform is true here, so the lookup first tries the raw platform
                        // UID. If that fails, it retries with the platform prefix added to the
                        // name.
                        CheckUserInfoByAccountName(s.AccountInfo.UID, true, true);  //区分平台账户和游客账户
				    }
			    }
			    break;
			case ELoginResultStatus.Failed:
			case ELoginResultStatus.Error:
			case ELoginResultStatus.Busy:
			case ELoginResultStatus.NotAvailable:
			case ELoginResultStatus.JsonError:
			case ELoginResultStatus.AccountDisabled:
			case ELoginResultStatus.Cancel:
			case ELoginResultStatus.ThirdParty:	{
                    // 登录失败了.
                    canControl = true;
                    loadingPanel.SetActive(false);
                    Notice("登录失败");
                }
				break;
			default: {
                    // 其他错误状态都是给开发者看的, 给玩家一个泛泛的错误提示即可.
                    canControl = true;
                    loadingPanel.SetActive(false);
                    Notice("登录失败");
                }
                break;
			}
		});
	}

    /// <summary>
    /// Looks up the account row by name on the server; the callback then decides whether to upload
    /// local data, download server data or create a new account. With addPlatform, a matching row
    /// is renamed to the prefixed form. With no match, the prefixed name is looked up again. tomain
    /// decides whether success leads to the main scene and whether a failure is shown to the
    /// player.
    /// </summary>
    public void CheckUserInfoByAccountName (string accountName ,bool tomain ,bool addPlatform) {
        GameManager.userIDLocal = accountName;
        //Server
        if (!GameManager.IsInternalNetworkPlatform) {
            try {
                startLoading.Add("CheckUserInfoByAccountName");
                // The request time is the local Unix time plus ServerUrl.delideltaTime. The same
                // value is signed into the token and sent as the time parameter.
                int timeInt = ServerUrl.ConvertDateTimeInt(System.DateTime.Now)+ServerUrl.delideltaTime;
                string keyID = ServerUrl.key;

                Dictionary<string, string> key_valid = new Dictionary<string, string>();
                key_valid.Add("AccountName", accountName);

                JsonData key_jdata = JsonMapper.ToJson(key_valid);
                // The signature covers the table name, the JSON filter, the time and
                // ServerUrl.key, in the same order that the query string sends the first three.
                string str = "account" + key_jdata.ToString() + timeInt + keyID;
                string token = ServerUrl.GetMD5Hash(str);
                string url = ServerUrl.base_url + ServerUrl.get_save_date + "TableName=account&Where=" + key_jdata.ToString() + "&time=" + timeInt + "&token=" + token;
                log = "CheckUserInfoByAccountName：" + url;
                Debug.Log("通过账户名 检查用户是否存在：" + url);

                testHttp.GetInstance().Get(url, (doc) => {
                    // The name is removed before any nested request is started. That way a
                    // recursive lookup can add its own entry again, and Update never sees a gap in
                    // pending work.
                    startLoading.Remove("CheckUserInfoByAccountName");
                    JsonData jsonObj  = JsonMapper.ToObject(doc);
                    int status = (int)jsonObj["status"];
                    if (status == 1) {
                        log = "获取帐号表成功";
                        if (jsonObj["data"].Count > 0) {
                            ServerUrl.accountID = jsonObj["data"][0]["AccountID"].ToString();
                            //最后提交时间,
                            int timeLast = int.MaxValue;
                            // When LastSubmitTime is absent, timeLast stays int.MaxValue, so the
                            // difference below is negative and the server copy is downloaded.
                            if (jsonObj["data"][0]["LastSubmitTime"] != null) {
                                timeLast = Convert.ToInt32(jsonObj["data"][0]["LastSubmitTime"].ToString());
                            }
                            //提取昵称信息
                            if (jsonObj["data"][0]["NickName"] != null) {
                                Global.savedata.account.nickname = jsonObj["data"][0]["NickName"].ToString();
                                PlayerPrefs.SetString(GameManager.uuid + "nickname", Global.savedata.account.nickname);
                            }
                            //游戏本地最后上传时间或上次下载时间
                            int timeMine = PlayerPrefs.GetInt("LastSaveTime" + ServerUrl.accountID);
                            PlayerPrefs.SetString("AccountID", ServerUrl.accountID);
                            //时间差大于100秒更新服务器
                            if (timeMine - timeLast > 100) {
                                log = "同步本地到服务器数据ID:" + ServerUrl.accountID;
                                Global.syncLocalToServer.SyncServerData();   //同步本地数据到服务器 
                            } else {
                                log = "获取服务器数据ID:" + ServerUrl.accountID;
                                Global.checkNetDate.GetAndLoadSveverSaveData();//获取服务器数据
                            }
                            // Renames the found row to platform prefix plus UID, so the next login
                            // under the prefixed name finds the same account.
                            if (addPlatform) {
                                ChangeExistAccountName(timeInt.ToString(), keyID, Global.platformStr + accountName);
                            }
                        } else {
                            if (addPlatform) {
                                // Retries once with the platform prefix and addPlatform false. If
                                // that lookup also finds nothing, a new character is created under
                                // the prefixed name.
                                CheckUserInfoByAccountName(Global.platformStr + GameManager.userIDLocal, true, false);
                            } else {
                                log = "该账户不存在" + accountName;
                                Debug.Log("该账户不存在"); 
                                CreateNewCharacter(accountName);
                            }
                        }
                        // Runs even when a nested sync, download or creation has just started.
                        // Update waits on their counters before it acts on gotomain.
                        gotomain = tomain;
                    } else {
                        Debug.Log("获取帐号表失败");
                        log = "获取帐号表失败";
                        // Silent lookups (tomain false) only log a failure. Login lookups also
                        // close the loading panel and tell the player.
                        if (tomain) {
                            loadingPanel.SetActive(false);
                            Notice("登录失败");
                        }
                    }
                });
            } catch (Exception e) {
                log = e.Message;
            }
        }
    }

    /// <summary>
    /// Sends an update of AccountName on the row keyed by the current ServerUrl.accountID. The
    /// caller must set that id first, as the lookup callback does.
    /// </summary>
    private void ChangeExistAccountName(string time, string key, string accountName) {
        startLoading.Add("ChangeExistAccountName");
        Dictionary<string, string> key_valid = new Dictionary<string, string>();
        Dictionary<string, string> update_valid = new Dictionary<string, string>();
        key_valid["AccountID"] = ServerUrl.accountID;
        update_valid["AccountName"] = accountName;
        JsonData key_jdata = JsonMapper.ToJson(key_valid);
        JsonData update_jdata = JsonMapper.ToJson(update_valid);
        // This signature adds the update JSON after the filter JSON, matching the Where-then-Data
        // order of the query string.
        string str = "account" + key_jdata.ToString() + update_jdata.ToString() + time + ServerUrl.key;
        string token = ServerUrl.GetMD5Hash(str);
        string www_url = ServerUrl.base_url + ServerUrl.set_save_date + "TableName=account&Where=" + key_jdata.ToString() + "&Data=" + update_jdata.ToString() + "&time=" + time + "&token=" + token;
        Debug.Log(www_url);
        testHttp.GetInstance().Get(www_url, (doc) => {
            startLoading.Remove("ChangeExistAccountName");
            JsonData jsonObj = JsonMapper.ToObject(doc);
            int status = (int)jsonObj["status"];
            if (status == 1) {
                Debug.Log("修改帐号名成功--ChangeExistAccountName");
            } else {
                Debug.Log(jsonObj.ToJson());
            }
        });
    }

    /// <summary>
    /// Signs and sends the create request as a coroutine. The name stays in startLoading until the
    /// response, whether it succeeds or fails.
    /// </summary>
    public void CreateNewCharacter (string accoutName) {
        int timeInt = ServerUrl.ConvertDateTimeInt(System.DateTime.Now)+ServerUrl.delideltaTime;
        StartCoroutine(SubmitCreateNewCharacter(timeInt.ToString(), accoutName));
    }
    IEnumerator SubmitCreateNewCharacter(string time, string accoutName) {
        startLoading.Add("SubmitCreateNewCharacter");
        // The create token hashes only the account name, the time and the key.
        string token = ServerUrl.GetMD5Hash(accoutName + time + ServerUrl.key);
        string url = ServerUrl.base_url + ServerUrl.createrole
            + "AccountName=" + accoutName + "&time=" + time + "&token=" + token;
        
        Debug.Log("提交创建新角色" + url);
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null) {
            Debug.LogError("SubmitCreateNewCharacter---is---error");
            startLoading.Remove("SubmitCreateNewCharacter");
            yield return - 1;
        } else {
            startLoading.Remove("SubmitCreateNewCharacter");
            JsonData json_result = JsonMapper.ToObject(www.text);
            int staut = (int)json_result["status"];
            Debug.Log(json_result.ToJson());
            if (staut == 1) {
                ServerUrl.accountID = json_result["data"]["accountID"].ToString();
                UnityEngine.PlayerPrefs.SetString("accountID", ServerUrl.accountID);
                UnityEngine.PlayerPrefs.SetString("PlatformUID", accoutName);
                // A local-only save (accountversion 0) made by a visitor has its local data
                // uploaded to the new account. Any other online login submits the default role
                // instead.
                if (Global.savedata.account.accountversion == 0 && loginType == LoginType.VISITOR) {
                    Debug.Log("上传单机数据");
                    log = "上传单机数据";
                    Global.uploadData.ReadAndUploadDate();
                } else if (!GameManager.IsInternalNetworkPlatform) {
                    Global.netsavedate.SubmitDefaultRoleID();
                }
            }else if (staut == -2){
                Debug.Log("账户已存在");
            }
        }
    }

    IEnumerator VisitorChangePlatform(string ID, string accountName, string time)
    {
        Dictionary<string, string> update_valid = new Dictionary<string, string>();
        update_valid["AccountName"] = accountName;
        JsonData update_jdata = JsonMapper.ToJson(update_valid);

        string md5Str = ServerUrl.accountID+"account" + ID +  update_jdata.ToString() + time + ServerUrl.key;
        string token = ServerUrl.GetMD5Hash(md5Str);
        string url = ServerUrl.base_url + ServerUrl.set_save_date;
        Debug.Log("游客转正式平台帐号"+url);
        WWWForm wwwfrom = new WWWForm();
        wwwfrom.AddField("AccountID", ServerUrl.accountID);
        wwwfrom.AddField("TableName", "account");
        wwwfrom.AddField("ID", ID);
        wwwfrom.AddField("Data", update_jdata.ToString());
        wwwfrom.AddField("time", time);
        wwwfrom.AddField("token", token);
        WWW www = new WWW(url, wwwfrom);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("is error");
            yield return -1;
        }
        else
        {
            JsonData json_result = JsonMapper.ToObject(www.text);
            int staut = (int)json_result["status"];
            if (staut == 1)
            {
                ServerUrl.accountID = json_result["data"][0]["AccountID"].ToString();
                Debug.Log("游客转平台成功");
            }
            else
            {
                Debug.Log("游客转平台失败");
            }
        }
    }


	/// <summary>
	/// A player who has never entered a fight and has fewer than two level records goes to the
	/// first level. Everyone else goes to the main menu. The choice is recorded in Global.LoadName,
	/// and then the Loading scene is opened.
	/// </summary>
	public void GotoMain() {
        if (PlayerPrefs.GetInt(GameManager.uuid + "FirstEnterFight",0) == 0&&Global.savedata.leveldata.Count<2)
        {
            Global.LoadName = "normal01";
            GameManager.currentLevel = 0;
        }
        else
        {
            Global.LoadName = "MainMenu";
        }
        // Clears the highlight on the focused button before the scene changes.
        controlTV.nowBtn.Choose(false);
		if (!GameManager.IsInternalNetworkPlatform) {
			StartCoroutine(SubmitUserInfo("login", Global.platformID, GameManager.userIDLocal, UUID));
		}
		Application.LoadLevel ("Loading");
	}

	public void RestorePassAsy() {
        GSDK.Instance.StartRestorePassAsync(delegate(RestorePassResultInfo s) {
        });
    }

	
   
	/// <summary>
	/// A null target returns focus to the controller that was active before the last switch. Only
	/// one step is remembered, so two null calls in a row keep the same controller. A target
	/// without a ControlUITV changes nothing.
	/// </summary>
	public void ChangeTVControl(GameObject next)
	{
		if(next == null)
		{
			controlTV.enabled = false;
			controlTV = lastcontrolTV;
			controlTV.enabled = true;
		}else
		{
			if(next.GetComponent<ControlUITV>())
			{
				lastcontrolTV = controlTV;
                if (controlTV)
                {
                    controlTV.enabled = false;
                }
				controlTV = next.GetComponent<ControlUITV>();
				controlTV.enabled = true;
			}
		}
	}

	//Note
	public void Notice(string n){
		// Needs noticeObj, which Awake loads from Resources. The instance is parented under this
		// menu so it shows on its UI.
		GameObject note = Instantiate (noticeObj) as GameObject;
		note.transform.parent = this.transform;
		note.GetComponent<Notice> ().setNote (n);	
	}
	
	IEnumerator waitMainMenu(){
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void onMainUpgrade() {
        
        // Called from Start on online platforms. An upgrade that has begun locks input; a failure
        // or an unknown status opens the quit panel with a message; a cached result leaves the
        // menu as it is.
        GSDK.Instance.StartMainUpgradeAsync(string.Empty, delegate(MainUpgradeResultInfo result) {
        switch (result.Status) {
        case EMainUpgradeResultStatus.Start: {
            // 更新已经开始了(apk下载中或跳转到了应用商店页面), 此时可禁止玩家输入
            Debug.Log("更新已经开始了(apk下载中或跳转到了应用商店页面)，此时可禁止玩家输入");
            canControl = false;
        }
        break;
        case EMainUpgradeResultStatus.Failed: {
            // 更新失败了, 可提示玩家自行下载. 如果此更新为强制更新, 可在提示后强行关闭游戏
            Debug.Log("更新失败了，可提示玩家自行下载。如果此更新为强制更新，可在提示后强行关闭游戏");
            OpenErrorQuit("更新失败。请去应用商店下载最新版本");
        }
        break;
        case EMainUpgradeResultStatus.UseCached:
            break;
        default: {
            Debug.Log("其他错误状态都是给开发者看的，给玩家一个泛泛的错误提示即可。");
            OpenErrorQuit("更新失败");
        }
        break;
        }
        });
    }
	
	/// <summary>
	/// 错误关闭游戏
	/// </summary>
	private void OpenErrorQuit(string t)
	{
		// Focus moves to the panel that holds the label before the panel is shown, so its buttons
		// answer at once.
		ChangeTVControl(errorQuit.transform.parent.gameObject);
		errorQuit.text = t;
		errorQuit.transform.parent.gameObject.SetActive(true);
	}
	
	public void QuitGame(){
        // The SDK is told the app is exiting before Unity quits.
        GSDK.Instance.OnAppExiting();
		Application.Quit ();
	}
	
	#region "服务器信息"
	
	/// <summary>
	/// Fetches the notice and tracks it in startLoading. A network error shows a notice and the
	/// quit panel, because the game needs a connection. A valid response fills the notice panel and
	/// reports a "ready" statistic.
	/// </summary>
	IEnumerator CheckNoticeInfo(){
		startLoading.Add("CheckNoticeInfo");
		WWW www = new WWW(ServerUrl.base_url + ServerUrl.get_notice_data);
		yield return www;
		if(www.error != null){
			CloseTipPanel () ;
			Notice("网络未连接");
			Debug.Log("网络未连接");
			startLoading.Remove("CheckNoticeInfo");
			OpenErrorQuit ("请在联网状态下进入游戏！");
			yield return -1;
		}else{
			JsonData json = JsonMapper.ToObject(www.text);
			// This endpoint's status is read as a boolean, unlike the integer status used by the
			// account endpoints.
			bool staut = (bool)json["status"];
			
			if(staut){
				// The title and content are replaced only when the serialized data is longer than
				// 10 characters. Otherwise the values already in _noticeInfo are shown.
				if(json["data"].ToJson().Length > 10){
					this._noticeInfo.title = (string)json["data"][0] ["title"];
					this._noticeInfo.content = (string)json["data"][0] ["content"];	
				}
				
				//通知修改显示到此处
				noteLabel.text = this._noticeInfo.content;
                titleLabel.text = this._noticeInfo.title;

				if(!GameManager.IsInternalNetworkPlatform) {
					StartCoroutine(SubmitUserInfo("ready", Global.platformID, GameManager.userIDLocal, UUID));
				}
                // Highlights the focused button so the notice panel can be operated at once.
                controlTV.nowBtn.Choose(true);
			}else {
                Debug.LogError("检查通过错误");
				CloseTipPanel () ;
			}
			startLoading.Remove("CheckNoticeInfo");
		}
	}

    /// <summary>
    /// Sends one statistics event (show, ready or login) as query parameters. The reply is only
    /// logged, and nothing in the menu depends on it.
    /// </summary>
    IEnumerator SubmitUserInfo(string tag, string aid, string uid, string uuid)
    {
        if (!GameManager.IsInternalNetworkPlatform) {
            string url = ServerUrl.statistic_user_info + "tag=" + tag + "&aid=" + aid + "&uid=" + uid + "&uuid=" + uuid;
            Debug.Log(url);
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("统计提交失败-" + tag);
                yield return -1;
            }
            else
            {
                JsonData json = JsonMapper.ToObject(www.text);
                if (json != null)
                {
                    Debug.Log("统计提交成功-" + tag);
                }
            }
        }
    }

    /// <summary>
    /// Same reporting as SubmitUserInfo, with the seconds online from GameManager.startTime added.
    /// </summary>
    IEnumerator SubmitUserExitInfo(string tag,string online,string aid, string uid, string uuid) {
        if (!GameManager.IsInternalNetworkPlatform) {
            string url = ServerUrl.statistic_user_info + "tag=" + tag + "&online=" + online + "&aid=" + aid + "&uid=" + uid + "&uuid=" + uuid;
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("统计提交失败-" + tag);
                yield return -1;
            }
            else
            {
                JsonData json = JsonMapper.ToObject(www.text);
                if (json != null)
                {
                    Debug.Log("统计提交成功-" + tag);
                }
            }
        }
    }

    /// <summary>
    /// Gives the device a persistent local account id, created once and reused on every later
    /// launch from PlayerPrefs.
    /// </summary>
    private void CheckUID() {
        if (PlayerPrefs.GetString("UserIDNEW", string.Empty) == string.Empty) {
            string account = System.Guid.NewGuid() + string.Empty;
            // Random.Range with int arguments excludes the upper bound, so one lowercase letter
            // from a to z is picked and put in place of every dash.
            account = account.Replace('-', (char)UnityEngine.Random.Range(97, 123));  //替换所有'-'字符
            // A GUID string has 36 characters and its first dash is at index 8. Keeping indexes
            // 0–15 gives a 16-character id in which that one dash has become the chosen letter.
            account = account.Remove(16);           //移除字符索引16及其后字符
            PlayerPrefs.SetString("UserIDNEW", account);
        }
        GameManager.userIDLocal = PlayerPrefs.GetString("UserIDNEW", string.Empty);
    }

    #endregion


    void OnGUI() {
    }
}
