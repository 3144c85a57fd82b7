/*
 * Sells heart refills in two packs, a small one (heartNumber1or2) and a large one
 * (heartNumber5or10). Buy1Heart and Buy5Heart each do one of two things. Normally they open
 * secondBuyPanel with a price label, remember the pack in recoverheartcount and give TV control to
 * the panel. While GameManager.showDailyLogin is set, they charge the in-game rmb balance at once
 * instead. The panel's confirm calls Buy, which starts a GSDK payment for the remembered pack; its
 * callback grants hearts, refreshes the tagged Account UI, shows a notice and calls Close. Start
 * may double both pack sizes before any label or payment reads them.
 */
using UnityEngine;
using GSDKUnityLib;

public class BuyHeartUI : MonoBehaviour
{
    /// <summary>
    /// Optional scene controllers found in Awake; either may be null, so every use is null-checked
    /// and both get the same TV-control calls.
    /// </summary>
    MainMenu mainmenu;
    UIControl uicontrol;
    /// <summary>
    /// The note prefab is loaded once in Awake, and Notice creates a copy of it for each message.
    /// </summary>
    GameObject noticeObj;
    public GameObject secondBuyPanel;
    public GameObject x10obj;
    public GameObject x2obj;
    public GameObject x5obj;
    public GameObject x1obj;
    public UILabel secondBuyLabel;
    /// <summary>
    /// Pack chosen by the last Buy1Heart or Buy5Heart call; Buy only acts on 1 or 5, so any other
    /// value makes it do nothing.
    /// </summary>
    private int recoverheartcount = 1;


    /// <summary>
    /// Hearts granted by each pack; InitActivetyValue raises them from 5 and 1 to 10 and 2, and the
    /// labels, PropName, PropDesc and RecoverHeart all read these fields, so they stay in step.
    /// </summary>
    int heartNumber5or10 = 5;
    int heartNumber1or2 = 1;

    private void Awake()
    {
        noticeObj = Resources.Load("Prefabs/UI/Note") as GameObject;

        // Each lookup runs Find twice; a missing object leaves the field null rather than failing.
        if (GameObject.Find("MainMenu"))
        {
            mainmenu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        }

        if (GameObject.FindGameObjectWithTag("UIControl"))
        {
            uicontrol = GameObject.FindGameObjectWithTag("UIControl").GetComponent<UIControl>();
        }
    }

    /// <summary>
    /// Start runs after Awake and before any click, so the doubled amounts are in place before
    /// Buy1Heart or Buy5Heart builds a label.
    /// </summary>
    private void Start()
    {
        if (Global.platformStr == "le" && GameManager.isActiveTime)
            InitActivetyValue();
    }

    /// <summary>
    /// Dispatches on the pack stored when the panel opened, so the payment matches what the label
    /// showed.
    /// </summary>
    public void Buy()
    {
        if (recoverheartcount == 1)
        {
            onPay1Heart();
        }
        else if (recoverheartcount == 5)
        {
            onPay5Heart();
        }
    }

    /// <summary>
    /// Hides the confirm panel and moves TV control from the panel back to this object, the reverse
    /// of what Buy1Heart and Buy5Heart do.
    /// </summary>
    public void Close()
    {
        secondBuyPanel.SetActive(false);

        if (mainmenu)
        {
            mainmenu.ChangeTVControl(this.gameObject);
        }

        if (uicontrol)
        {
            uicontrol.ChangeTVControl(this.gameObject);
        }
    }

    void onPay1Heart()
    {
        Pay.PayInfo payInfoTemp = new Pay.PayInfo();
        payInfoTemp.PropID = "0009";
        // This is the same 100 that Buy1Heart passes to GetExchangePrice, so the label's price and
        // the charge agree; the large pack uses 300 in both places.
        payInfoTemp.PriceInCurrency = 100L;
        payInfoTemp.PropName = "购买体力"+ heartNumber1or2 +"点";
        payInfoTemp.UserID = ServerUrl.accountID;
        payInfoTemp.ServerID = "1";
        payInfoTemp.UserAccount = ServerUrl.accountID;
        payInfoTemp.PropDesc = "购买体力"+ heartNumber1or2 +"点";

        // The callback runs when the SDK reports a result; success, cancel and any other status
        // each end with a notice, and the panel is closed in every case.
        GSDK.Instance.StartPayAsync(payInfoTemp, (payResult) =>
            {
                if (payResult.Status == Pay.EPayResultStatus.EPaySuccess)
                {
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
                    // Grants heartNumber1or2 hearts (2 during the active event) with an empty
                    // second argument.
                    Global.savedata.RecoverHeart(heartNumber1or2, string.Empty);
                    // The Account UI is present only in some scenes, so its heart display is
                    // refreshed only when the tag is found.
                    if(GameObject.FindWithTag("Account")){
                        GameObject.FindWithTag("Account").GetComponent<AccountUI>().updateHeart();
                    }

                    Notice("购买成功");
                }
                else if(payResult.Status == Pay.EPayResultStatus.EPayCancel){
                    Notice("支付取消！");
                }
                else
                {
                    Notice("支付失败");
                    // Logs the status and both error strings, which the player never sees behind
                    // the short notice.
                    Debug.Log(string.Format("支付失败 {0} {1} {2}", payResult.Status, payResult.InfoStr, payResult.InternalErrorStr));
                }

                Close();                        //支付完成关闭面板
            }
        );
    }

    void onPay5Heart()
    {
        Pay.PayInfo payInfoTemp = new Pay.PayInfo();
        payInfoTemp.PropID = "0007";
        payInfoTemp.PriceInCurrency = 300L;
        payInfoTemp.PropName = "购买体力"+ heartNumber5or10 +"点";
        payInfoTemp.UserID = ServerUrl.accountID;
        payInfoTemp.ServerID = "1";
        payInfoTemp.UserAccount = ServerUrl.accountID;
        payInfoTemp.PropDesc = "购买体力"+ heartNumber5or10 +"点";

        GSDK.Instance.StartPayAsync(payInfoTemp, (payResult) =>
            {
                // Here the panel is closed before the result is handled, the opposite order from
                // onPay1Heart; the notice still follows.
                Close();;                        //支付完成关闭面板
                if (payResult.Status == Pay.EPayResultStatus.EPaySuccess)
                {
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
                    Global.savedata.RecoverHeart(heartNumber5or10, string.Empty);
                    
                    if (GameObject.FindWithTag("Account")){
                        GameObject.FindWithTag("Account").GetComponent<AccountUI>().updateHeart();
                    }
                    Notice("购买成功");
                }
                else if(payResult.Status == Pay.EPayResultStatus.EPayCancel){
                    Notice("支付取消！");
                }
                else
                {
                    Notice("支付失败");
                    Debug.Log(string.Format("支付失败 {0} {1} {2}", payResult.Status, payResult.InfoStr, payResult.InternalErrorStr));
                }
				
            }
        );
    }

    /// <summary>
    /// Outside the daily-login flow this only opens the confirm panel; the payment itself waits for
    /// Buy.
    /// </summary>
    public void Buy1Heart()
    {
        if(!GameManager.showDailyLogin){
            recoverheartcount = 1;
            // Focus moves to the panel before it is shown, and Close moves it back.
            if (mainmenu)
            {
                mainmenu.ChangeTVControl(secondBuyPanel);
            }
            if (uicontrol)
            {
                uicontrol.ChangeTVControl(secondBuyPanel);
            }
            secondBuyPanel.SetActive(true);
            // When the exchange is named "Currency", a fixed price text is shown; otherwise
            // GetExchangePrice converts the same 100 and the exchange name is appended.
            if (GSDK.Instance.GetExchangeName() == "Currency")
            {
                secondBuyLabel.text = "你将花费1元购买" + heartNumber1or2 + "点体力";    
            }
            else
            {
                secondBuyLabel.text = "你将花费" + GSDK.Instance.GetExchangePrice(100) + GSDK.Instance.GetExchangeName() + "购买" + heartNumber1or2 + "点体力";    
            }
            
        }
        else{
            // In the daily-login flow the small pack costs 10 from account.rmb, taken through
            // updateMoney's second argument before the hearts are granted.
            if(Global.savedata.account.rmb >= 10){
                Global.savedata.updateMoney(0,-10);
                Global.savedata.RecoverHeart(heartNumber1or2, string.Empty);
                
                if(GameObject.FindWithTag("Account")){
                    GameObject.FindWithTag("Account").GetComponent<AccountUI>().updateHeart();
                }

                Notice("购买成功");
            }
            else if(GameManager.showDailyLogin){
                Notice("钻石不足！");
            }
            else{
                if(mainmenu){
                    mainmenu.OpenSelectRechargePanel(10,()=>{
                            if(Global.savedata.account.rmb >= 10){
                                Global.savedata.updateMoney(0,-10);
                                Global.savedata.RecoverHeart(heartNumber1or2, string.Empty);
                                
                                if(GameObject.FindWithTag("Account")){
                                    GameObject.FindWithTag("Account").GetComponent<AccountUI>().updateHeart();
                                }

                                mainmenu.CloseSelectRechargePanel();
                            }
                        });
                }
                else if(uicontrol){
                    uicontrol.OpenSelectRechargePanel(10,()=>{
                            if(Global.savedata.account.rmb >= 10){
                                Global.savedata.updateMoney(0,-10);
                                Global.savedata.RecoverHeart(heartNumber1or2, string.Empty);
                                
                                if(GameObject.FindWithTag("Account")){
                                    GameObject.FindWithTag("Account").GetComponent<AccountUI>().updateHeart();
                                }

                                uicontrol.CloseSelectRechargePanel();
                            }
                        });
                }
                
            }
        }
    }

    public void Buy5Heart()
    {
        if(!GameManager.showDailyLogin){
            // Stored so the later Buy call goes to onPay5Heart.
            recoverheartcount = 5;
            if (mainmenu)
            {
                mainmenu.ChangeTVControl(secondBuyPanel);
            }
            if (uicontrol)
            {
                uicontrol.ChangeTVControl(secondBuyPanel);
            }
            secondBuyPanel.SetActive(true);
            if (GSDK.Instance.GetExchangeName() == "Currency")
            {
                secondBuyLabel.text = "你将花费3元购买" + heartNumber5or10 + "点体力";
            }
            else
            {
                secondBuyLabel.text = "你将花费" + GSDK.Instance.GetExchangePrice(300) + GSDK.Instance.GetExchangeName() + "购买" + heartNumber5or10 + "点体力";
            }
        }
        else{
            // Here the large pack costs 28 from account.rmb.
            if(Global.savedata.account.rmb >= 28){
                Global.savedata.updateMoney(0,-28);
                // Unlike the small pack, this passes the current local time as RecoverHeart's
                // second argument.
                Global.savedata.RecoverHeart(heartNumber5or10, System.DateTime.Now.ToString());
                
                if(GameObject.FindWithTag("Account")){
                    GameObject.FindWithTag("Account").GetComponent<AccountUI>().updateHeart();
                }

                Notice("购买成功");
            }
            else if(GameManager.showDailyLogin){
                Notice("钻石不足！");
            }
            else{
                if(mainmenu){
                    mainmenu.OpenSelectRechargePanel(28,()=>{
                            if(Global.savedata.account.rmb >= 28){
                                Global.savedata.updateMoney(0,-28);
                                Global.savedata.RecoverHeart(heartNumber5or10, System.DateTime.Now.ToString());
                                
                                if(GameObject.FindWithTag("Account")){
                                    GameObject.FindWithTag("Account").GetComponent<AccountUI>().updateHeart();
                                }

                                mainmenu.CloseSelectRechargePanel();
                            }
                        });
                }
                else if(uicontrol){
                    uicontrol.OpenSelectRechargePanel(28,()=>{
                            if(Global.savedata.account.rmb >= 28){
                                Global.savedata.updateMoney(0,-28);
                                Global.savedata.RecoverHeart(heartNumber5or10, System.DateTime.Now.ToString());
                                
                                if(GameObject.FindWithTag("Account")){
                                    GameObject.FindWithTag("Account").GetComponent<AccountUI>().updateHeart();
                                }

                                uicontrol.CloseSelectRechargePanel();
                            }
                        });
                }
                
            }
        }
    }

    /// <summary>
    /// Each call makes a new Note under this object, so several notices can exist at once.
    /// </summary>
    public void Notice(string n)
    {
        GameObject note = Instantiate(noticeObj) as GameObject;
        note.transform.parent = transform;
        note.GetComponent<Notice>().setNote(n);
    }

    /// <summary>
    /// Doubles both packs (1 to 2, 5 to 10), shows the x2 and x10 objects and moves the x1 and x5
    /// objects to fixed local positions.
    /// </summary>
    void InitActivetyValue()
    {
        heartNumber1or2 = 2;
        heartNumber5or10 = 10;
        x2obj.SetActive(true);
        x10obj.SetActive(true);
        x5obj.transform.localPosition = new Vector3(-47, 132, 0);
        x1obj.transform.localPosition = new Vector3(-52.7f, 133.1f, 0);
    }
}
