/*
 * On start, either reveals a price display or posts a notice, depending on
 * GameManager.showDailyLogin. With the flag off, it swaps hiden for show and writes rmb as a
 * price, using GSDK's converted price and exchange name unless that name is "Currency". With the
 * flag on, it sends a not-enough-diamonds notice to the MainMenu if one is found, otherwise to the
 * tagged UIControl.
 */
using UnityEngine;

public class CyberChangeLabel : MonoBehaviour {
    public GameObject hiden;
    public GameObject show;
    public UILabel priceUnit;
    public int rmb;
    private MainMenu mainmenu;
    private UIControl uicontrol;
	// Use this for initialization
	void Start () {
        if (GameObject.Find("MainMenu"))
        {
            mainmenu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        }
        if (GameObject.FindGameObjectWithTag("UIControl"))
        {
            uicontrol = GameObject.FindGameObjectWithTag("UIControl").GetComponent<UIControl>();
        }
        if (!GameManager.showDailyLogin)
        {
            if (hiden)
            {
                hiden.SetActive(false);
            }
            if (show)
            {
                show.SetActive(true);
            }
            if (priceUnit)
            {
                if (GSDKUnityLib.GSDK.Instance.GetExchangeName() == "Currency")
                {
                    // In the "Currency" case the label is the yuan sign followed by the whole rmb
                    // amount.
                    priceUnit.text = "￥" + rmb;
                }
                else
                {
                    // The price goes to GSDK scaled by 100, so an rmb of 6 is passed as 600.
                    priceUnit.text = GSDKUnityLib.GSDK.Instance.GetExchangePrice(rmb * 100) + string.Empty + GSDKUnityLib.GSDK.Instance.GetExchangeName();
                }
            }
        }
        else
        {
            // MainMenu takes priority; UIControl is used only when no MainMenu was found.
            if (mainmenu)
            {
                mainmenu.Notice("钻石不足！");
            }
            else if (uicontrol)
            {
                uicontrol.Notice("钻石不足！");
            }
        }
	}
}
