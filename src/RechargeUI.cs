/*
 * Runs the recharge panel: it shows diamond pack prices, starts purchases through the GSDK payment
 * SDK and credits diamonds when a payment succeeds. Each BuyNRMB method fills the shared payinfo
 * and jewelPay, then calls onPay, which either starts the payment at once or, on some platforms,
 * shows a confirmation panel whose payment goes through OnPayShiBoYun. The cancontrol flags block
 * a second payment until the SDK callback returns. With autoSelectRecharge set, the panel picks
 * the smallest pack that covers payPrice and runs customBuy after a successful payment. Without
 * it, the panel refreshes the diamond balance every frame and watches typed keys for a fixed arrow
 * sequence that starts the 1-yuan purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using GSDKUnityLib.Pay;

//充值面板的脚本
public class RechargeUI: MonoBehaviour {

	/// <summary>
	/// Note prefab loaded in Awake; Notice creates a copy of it, and OnDisable destroys one of
	/// those copies.
	/// </summary>
	private GameObject noticeObj;
	public UILabel myJewelNumber;//现在有宝石数量
	public UILabel timeLabel;
	public GameObject timeDiscountSprite;//时间限制打折道具
	public GameObject privilegeSprite;//终身会员的打折提示

	public UILabel rmb4Jewel;
	public UILabel rmb12Jewel;
	public UILabel rmb20Jewel;
	public UILabel rmb30Jewel;
	public UILabel rmb48Jewel;
	public UILabel rmb98Jewel;
	/// <summary>
	/// Filled by index from rmbArr in SetPriceValue, so it may hold at most six labels.
	/// </summary>
	public UILabel[] priceLabels;

	/// <summary>
	/// Pack prices in fen, in the same order as priceLabels; for example 400 is shown as ￥4.
	/// </summary>
	private float[] rmbArr;
	/// <summary>
	/// Diamond count of the pack being bought; the payment callbacks read it when they run, not
	/// when the payment starts.
	/// </summary>
	private int jewelPay;

	public UILabel showBuyMessageLabel;

	private MainMenu mainmenu;
	private UIControl uicontrol;

	/// <summary>
	/// A single order object that every BuyNRMB method overwrites before it calls onPay.
	/// </summary>
	private PayInfo payinfo = new PayInfo();

	public TweenPosition tweenposition;

	/// <summary>
	/// Key sequence that triggers Buy1RMB. Awake fills it as Up, Up, Down, Down, Right, Right,
	/// Left, Left.
	/// </summary>
	public List<string> secrets = new List<string>();
	/// <summary>
	/// KeyCode names that OnGUI appends on each KeyDown and compareinput checks against secrets.
	/// </summary>
	public List<string> inputlog = new List<string>(); 
	private string log=string.Empty;

	/// <summary>
	/// Cleared when a payment starts and set again only in the SDK callback, so onPay and
	/// OnPayShiBoYun do nothing while a payment is open.
	/// </summary>
	private bool cancontrol=true;
	private bool cancontrolAgain = true; //策划要求调用支付视频会紧张，每次调用支付视频就锁定

	public UIButton buyBtn;//自动充值的按钮
	/// <summary>
	/// Extra action run once after a successful auto-select payment, then cleared.
	/// </summary>
	public System.Action customBuy;
	/// <summary>
	/// Diamond price of the item the player is trying to buy; SelectRecharge subtracts the current
	/// balance from it.
	/// </summary>
	public int payPrice;
	public bool autoSelectRecharge;

	void Awake()
	{
		// Index order here must match priceLabels.
		rmbArr = new float[6]{400f,1000f,1800f,3000f,3500f,6800f};
		noticeObj = Resources.Load("Prefabs/UI/Note") as GameObject;
		if(rmb4Jewel) {
			rmb4Jewel.text = "40";
		}
		if(rmb12Jewel) {
			rmb12Jewel.text = "100";
		}
		if(rmb20Jewel) {
			rmb20Jewel.text = "200";
		}
		if(rmb30Jewel) {
			rmb30Jewel.text = "300";
		}
		if(rmb48Jewel) {
			rmb48Jewel.text = "400";
		}
		if(rmb98Jewel) {
			rmb98Jewel.text = "800";
		}
		// In auto-select mode the message label and the button are set by SelectRecharge instead.
		if(!autoSelectRecharge) {
			SetPriceValue();
		}
		// The order of these four loops sets the order of the sequence.
		for(int i=0; i<2; i++) {
			secrets.Add(KeyCode.UpArrow+string.Empty);
		}
		for(int i=0; i<2; i++) {
			secrets.Add(KeyCode.DownArrow+string.Empty);
		}
		for(int i=0; i<2; i++) {
			secrets.Add(KeyCode.RightArrow+string.Empty);
		}
		for(int i=0; i<2; i++) {
			secrets.Add(KeyCode.LeftArrow+string.Empty);
		}
	}

	// Use this for initialization
	void Start () {

		if(GameObject.Find("MainMenu") != null)
		{
			mainmenu=GameObject.Find("MainMenu").GetComponent<MainMenu>();
		}

		if(GameObject.FindGameObjectWithTag("UIControl") != null)
		{
			uicontrol=GameObject.FindGameObjectWithTag("UIControl").GetComponent<UIControl>();
		}
	}

	void OnGUI() {
		 Event e = Event.current;
		
		 if (e.type == EventType.KeyDown) {
			// KeyCode plus an empty string gives the enum name, for example "UpArrow", the same
			// form stored in secrets.
			if (e.isKey) { inputlog.Add(e.keyCode+string.Empty); }
		 }
 	}

//	有的机器支付方式不同，充值的价格要显示不同的货币，需要获取价格的货币类型
	void SetPriceValue(){
		// When the SDK reports "Currency", prices are shown as yuan with a ￥ sign and fen divided
		// by 100 (1800 gives ￥18); otherwise the SDK converts each fen price and its exchange name
		// is placed on a second line.
		if(GSDKUnityLib.GSDK.Instance.GetExchangeName() == "Currency"){
			for(int i = 0;i < priceLabels.Length;i ++){
				priceLabels[i].text = "￥" + rmbArr[i]/100;
			}
		}else{
			for(int i = 0;i < priceLabels.Length;i ++){
				priceLabels[i].text = GSDKUnityLib.GSDK.Instance.GetExchangePrice(rmbArr[i]) + "\n"+GSDKUnityLib.GSDK.Instance.GetExchangeName();
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if(!autoSelectRecharge) {
			myJewelNumber.text = Global.savedata.account.rmb+string.Empty;

			// Checked every frame, so a sequence that matches fires on the next Update.
			compareinput();
		}
	}

	/// <summary>
	/// Compares inputlog with secrets position by position. A log shorter than the sequence, with a
	/// correct start so far, is kept so more keys can arrive; any wrong key clears the whole log.
	/// For example, Up, Up, Down keeps waiting, while Up, Left clears the log. A full match clears
	/// the log and starts Buy1RMB.
	/// </summary>
	void compareinput(){
		bool ok = true;

		for(int i=0; i<secrets.Count; i++) {
			if (i > inputlog.Count-1) {
				ok = false;
				break;
			}
			if (inputlog[i] != secrets[i]) {
				inputlog.Clear();
				ok = false;
				break;
			}
		}

		if (ok) {
			inputlog.Clear();
			Buy1RMB();
		}
	}

	/// <summary>
	/// Converts a pack's diamond count to its price in fen, using the same amounts the BuyNRMB
	/// methods send; for example 200 diamonds gives 1800. Any other count returns 0.
	/// </summary>
	float getRmbByJewel(int count){
		switch(count){
		case 10:
			return 100;
		case 40:
			return 400;
		case 100:
			return 1000;
		case 200:
			return 1800;
		case 300:
			return 3000;
		case 400:
			return 3500;
		case 800:
			return 6800;
		}
		return 0;
	}

	/// <summary>
	/// Does nothing while cancontrol is false. On the three listed platforms, the auto-select panel
	/// pays at once and stops the selection panel from closing until the callback, and the normal
	/// panel only fills the confirmation text and opens the confirm panel. All other platforms
	/// start the payment directly.
	/// </summary>
	public void onPay()
	{
		if(cancontrol){
			//在中文城，不出现支付界面，只出现确认提示框
			if(Global.platformStr == "Cyber" || Global.platformStr == "tjlttv" || Global.platformStr == "aiqiyiTV"){
				if(autoSelectRecharge) {

					#region 未锁定的情况
					//                调用支付视频的时候，不能关闭选择充值界面，同理 ，选择充值打开的时候不能关掉充值界面
					if (mainmenu != null) {
						// Only one of the two menu owners found in Start is told; mainmenu takes
						// priority.
						mainmenu.canCloseSelectRechargePanel = false;
					} else if (uicontrol != null) {
						uicontrol.canCloseSelectRechargePanel = false;
					}

					// A second submit during an open payment shows a notice instead of starting
					// another order.
					if (cancontrolAgain) {//如果有锁的话就不调用支付视频
						cancontrol = false;
						cancontrolAgain = false;
						GSDKUnityLib.GSDK.Instance.StartPayAsync(
								payinfo,
								payResult =>
								{
									cancontrol = true;
									cancontrolAgain = true;
									if (mainmenu != null) {
										mainmenu.canCloseSelectRechargePanel = true;
									} else if (uicontrol != null) {
										uicontrol.canCloseSelectRechargePanel = true;
									}
									if (payResult.Status == EPayResultStatus.PAY_SUCCEED) {
										// Adds jewelPay to the balance; the first argument stays 0
										// on every call in this component.
										Global.savedata.updateMoney(0, jewelPay);
										Notice("充值成功！");
										AudioSource.PlayClipAtPoint(SoundsManager.getByName (SoundsEnum.propblood), transform.position);
										if (customBuy != null) {
											customBuy();
											customBuy = null;
										}
									} else if (payResult.Status == EPayResultStatus.PAY_CANCEL) {
										Notice("充值已取消！");
									} else {
										Notice("支付失败");
										Debug.Log(string.Format("支付失败 {0} {1} {2}",
												payResult.Status, payResult.InfoStr, payResult.InternalErrorStr));
									}
								});
					} else {
						Notice("不能连续重复提交订单");
					}

					#endregion

				}else{
					//国语版先显示界面，有确认提示框，提交支付订单。防止一次性支付失败，多充值的可能
					if(GSDKUnityLib.GSDK.Instance.GetExchangeName() == "Currency"){
						// Example: with jewelPay 100, getRmbByJewel returns 1000, so the text
						// shows ￥10.
						showBuyMessageLabel.text = "确认使用￥" + (getRmbByJewel(jewelPay)/100) + " 兑换" + jewelPay + "个钻石?";
					}else{
						showBuyMessageLabel.text = "确认使用" + GSDKUnityLib.GSDK.Instance.GetExchangePrice(getRmbByJewel(jewelPay)) + GSDKUnityLib.GSDK.Instance.GetExchangeName()+ "兑换" + jewelPay + "个钻石?";
					}

					if(mainmenu != null) {
						mainmenu.OpenEnterRechargePanel();
					} else if (uicontrol != null) {
						uicontrol.OpenEnterRechargePanel();
					}
				}


		//在中文城，机锋版，电信版可以调用支付视频
			}else{
				cancontrol = false;
				cancontrolAgain = false;
				GSDKUnityLib.GSDK.Instance.StartPayAsync(
						payinfo,
						payResult => {
							cancontrol = true;
							cancontrolAgain = true;
							if (payResult.Status == EPayResultStatus.PAY_SUCCEED) {
								Global.savedata.updateMoney(0,jewelPay);
								Notice("充值成功！");
								AudioSource.PlayClipAtPoint(SoundsManager.getByName (SoundsEnum.propblood), transform.position);
								// Outside the three platforms, customBuy runs only for the
								// auto-select panel.
								if(autoSelectRecharge) {
									if (customBuy != null) {
										customBuy();
										customBuy = null;
									}
								}
							} else if (payResult.Status == EPayResultStatus.PAY_CANCEL) {
								Notice("充值已取消！");
							} else {
								Notice("支付失败");
								Debug.Log(string.Format("支付失败 {0} {1} {2}",
										payResult.Status, payResult.InfoStr, payResult.InternalErrorStr));
							}
						});
			}
		}
	}
	
	/// <summary>
	/// All BuyNRMB methods follow the same pattern: write the order fields, set jewelPay, then call
	/// onPay, which reads both. PriceInCurrency is in fen, so 100 is 1 yuan for 10 diamonds.
	/// </summary>
	public void Buy1RMB()
	{
		payinfo.PropID = "0100";//随便传
		payinfo.PriceInCurrency = 100;//人民币：分为单位
		payinfo.PropName = "10个钻石(1元)";
		payinfo.UserID = ServerUrl.accountID;//sdk用来标记用户的
		payinfo.ServerID = "1";//随便传
		payinfo.UserAccount = ServerUrl.accountID;//随便传
		payinfo.PropDesc = "获得10个钻石";
		jewelPay = 10;
		onPay();
	}
	public void Buy4RMB()
	{
		payinfo.PropID = "0001";//随便传
		payinfo.PriceInCurrency = 400;//人民币：分为单位
		payinfo.PropName = "40个钻石(4元)";
		payinfo.UserID = ServerUrl.accountID;//sdk用来标记用户的
		payinfo.ServerID = "1";//随便传
		payinfo.UserAccount = ServerUrl.accountID;//随便传
		payinfo.PropDesc = "获得40个钻石";
		jewelPay = 40;
		onPay();
	}
	public void Buy12RMB()
	{
		// 1000 fen (10 yuan) for 100 diamonds.
		payinfo.PropID = "0002";
		payinfo.PriceInCurrency = 1000;
		payinfo.PropName = "100个钻石(10元)";
		payinfo.UserID = ServerUrl.accountID;
		payinfo.ServerID = "1";
		payinfo.UserAccount = ServerUrl.accountID;
		payinfo.PropDesc = "获得100个钻石";
		jewelPay = 100;
		onPay();
	}
	public void Buy20RMB() {
		payinfo.PropID = "0003";
		payinfo.PriceInCurrency = 1800;
		payinfo.PropName = "200个钻石(18元)";
		payinfo.UserID = ServerUrl.accountID;
		payinfo.ServerID = "1";
		payinfo.UserAccount = ServerUrl.accountID;
		payinfo.PropDesc = "获得200个钻石";
		jewelPay = 200;
		onPay();
	}
	public void Buy30RMB() {
		payinfo.PropID = "0004";
		payinfo.PriceInCurrency = 3000;
		payinfo.PropName = "300个钻石(30元)";
		payinfo.UserID = ServerUrl.accountID;
		payinfo.ServerID = "1";
		payinfo.UserAccount = ServerUrl.accountID;
		payinfo.PropDesc = "获得300个钻石";
		jewelPay = 300;
		onPay();
	}
	public void Buy48RMB(){
		payinfo.PropID = "0005";
		payinfo.PriceInCurrency = 3500;
		payinfo.PropName = "400个钻石(35元)";
		payinfo.UserID = ServerUrl.accountID;
		payinfo.ServerID = "1";
		payinfo.UserAccount = ServerUrl.accountID;
		payinfo.PropDesc = "获得400个钻石";
		jewelPay = 400;
		onPay();
	}
	public void Buy98RMB(){
		payinfo.PropID = "0006";
		payinfo.PriceInCurrency = 6800;
		payinfo.PropName = "800个钻石(68元)";
		payinfo.UserID = ServerUrl.accountID;
		payinfo.ServerID = "1";
		payinfo.UserAccount = ServerUrl.accountID;
		payinfo.PropDesc = "获得800个钻石";
		jewelPay = 800;
		onPay();
	}

	/// <summary>
	/// Creates a Note under this panel and passes it the message.
	/// </summary>
	public void Notice(string n)
	{
		GameObject obj = Instantiate(noticeObj) as GameObject;
		obj.transform.parent = transform;
		obj.GetComponent<Notice>().setNote(n);
	}

	public void CloseRechargePanel()
	{
		if(mainmenu != null) {
			mainmenu.CloseRecharge();
		} else if( uicontrol != null) {
			uicontrol.CloseRecharge();
		}
	}

	public void CloseEnterRechargePanel(){
		if(mainmenu != null) {
			mainmenu.CloseEnterRechargePanel();
		} else if( uicontrol != null) {
			uicontrol.CloseEnterRechargePanel();
		}
	}

	/// <summary>
	/// Starts the payment for the pack prepared before the confirm panel opened. When the callback
	/// runs, it closes that confirm panel whatever the result, and only a success adds diamonds. It
	/// never runs customBuy.
	/// </summary>
	public void OnPayShiBoYun()
	{
		if(cancontrol){
			cancontrol = false;
			GSDKUnityLib.GSDK.Instance.StartPayAsync (
					payinfo,
					payResult => {
						cancontrol = true;
						CloseEnterRechargePanel();
						if (payResult.Status == EPayResultStatus.PAY_SUCCEED) {
							Global.savedata.updateMoney(0,jewelPay);
							Notice("充值成功！");
							AudioSource.PlayClipAtPoint(SoundsManager.getByName (SoundsEnum.propblood), transform.position);
						} else if (payResult.Status == EPayResultStatus.PAY_CANCEL) {
							Notice("充值已取消！");
						} else {
							Notice("支付失败");
							Debug.Log(string.Format("支付失败 {0} {1} {2}",
									payResult.Status, payResult.InfoStr, payResult.InternalErrorStr));
						}
					});
		}
	}

//	打开购买角色组的
	public void SelectRecharge() {
		// Picks the smallest pack whose diamonds cover the shortfall, then points the button's
		// first click handler at that pack's Buy method. For example, payPrice 200 and balance 50
		// give a need of 150, which selects Buy20RMB, 200 diamonds for ￥18. A need above 800 falls
		// back to the 100-diamond pack. Without buyBtn, jewelPay keeps its earlier value.
		if(buyBtn) {
			int needrmb = payPrice - Global.savedata.account.rmb;
			if(needrmb <= 40) {
				buyBtn.onClick[0].methodName = "Buy4RMB";
				jewelPay = 40;
			} else if( needrmb>40 && needrmb <= 100) {
				buyBtn.onClick[0].methodName = "Buy12RMB";
				jewelPay = 100;
			} else if( needrmb>100 && needrmb <= 200) {
				buyBtn.onClick[0].methodName = "Buy20RMB";
				jewelPay = 200;
			} else if( needrmb>200 && needrmb <= 300) {
				buyBtn.onClick[0].methodName = "Buy30RMB";
				jewelPay = 300;
			} else if( needrmb>300 && needrmb <= 400) {
				buyBtn.onClick[0].methodName = "Buy48RMB";
				jewelPay = 400;
			} else if( needrmb>400 && needrmb <= 800) {
				buyBtn.onClick[0].methodName = "Buy98RMB";
				jewelPay = 800;
			} else {
				buyBtn.onClick[0].methodName = "Buy12RMB";
				jewelPay = 100;
			}
		}

		if(GSDKUnityLib.GSDK.Instance.GetExchangeName() == "Currency"){
			showBuyMessageLabel.text = "确认使用￥" + (getRmbByJewel(jewelPay)/100) + " 兑换" + jewelPay + "个钻石?" ;
			// A payPrice of exactly 200 replaces the diamond wording with the all-heroes message
			// but keeps the selected pack's price.
			if(payPrice == 200) {
				showBuyMessageLabel.text = "确认使用￥" + (getRmbByJewel(jewelPay)/100) + " 兑换所有4名英雄？" ;
			}
		}else{
			showBuyMessageLabel.text = "确认使用" + GSDKUnityLib.GSDK.Instance.GetExchangePrice(getRmbByJewel(jewelPay)) + GSDKUnityLib.GSDK.Instance.GetExchangeName()+ "兑换" + jewelPay + "个钻石?";
			if(payPrice == 200) {
				showBuyMessageLabel.text = "确认使用" + GSDKUnityLib.GSDK.Instance.GetExchangePrice(getRmbByJewel(jewelPay)) + GSDKUnityLib.GSDK.Instance.GetExchangeName()+ " 兑换所有4名英雄？";
			}
		}
	}

	/// <summary>
	/// Runs the pack selection again each time the panel is shown, because the balance and payPrice
	/// may have changed.
	/// </summary>
	void OnEnable(){
		if(autoSelectRecharge) {
			SelectRecharge();
		}
	}

	void OnDisable()
	{
		if(tweenposition!=null)
		{
			// Sends the panel back to the tween's starting position so the slide-in plays again
			// the next time the panel opens.
			tweenposition.enabled=true;
			tweenposition.ResetToBeginning();
			transform.position=tweenposition.from;
		}

		// Removes one notice still showing under the panel.
		if(transform.FindChild("Note(Clone)"))
		{
			Destroy(transform.FindChild("Note(Clone)").gameObject);
		}
	}
}
