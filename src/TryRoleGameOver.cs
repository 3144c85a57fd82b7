/*
 * Shows the price and note of player one's current role and lets the player buy it with the
 * account's rmb balance. OnEnable loads roleInfo, which Buy relies on. With enough balance, Buy
 * deducts the price, records the role, shows a buySuccess popup under uicontrol and returns to the
 * shop. Otherwise it opens a recharge panel whose callback repeats the purchase once the balance
 * suffices, or, when showDailyLogin is set, only shows a notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class TryRoleGameOver : MonoBehaviour {
    public UIControl uicontrol;
    public GameObject rechargeUI;
    public UILabel price;
    public UILabel note;
    private Role roleInfo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Fills roleInfo; Buy before the first enable would find it null.
        roleInfo = Global.foodielocation.getRoleInfo(GameManager.nowRoleIDP1);
        note.text = roleInfo.note;
        price.text = "X " + roleInfo.rPrice;
    }

    public void CloseRecharge()
    {
        rechargeUI.SetActive(false);
        // Hands controller focus back to this panel once the recharge UI closes.
        uicontrol.ChangeTVControl(this.gameObject);
    }

    public void Buy()
    {
        // A balance equal to the price is enough.
        if (Global.savedata.account.rmb >= roleInfo.rPrice)
        {
            // Passes the negated price as the second argument.
            Global.savedata.updateMoney(0, -roleInfo.rPrice);
            Global.savedata.buyRole(roleInfo.id);
            GameObject prefabs = Instantiate(Resources.Load("Prefabs/UI/buySuccess")) as GameObject;
            prefabs.transform.SetParent(uicontrol.transform);
            prefabs.transform.localPosition = Vector3.zero;
            prefabs.transform.localScale = Vector3.one;
            prefabs.SetActive(true);
            uicontrol.BacktoShop();
        }
        else
        {
            if (!GameManager.showDailyLogin)
            {
                // The callback checks the balance again, since the recharge may not cover the
                // price; if still short it does nothing and the panel stays open.
                uicontrol.OpenSelectRechargePanel(roleInfo.rPrice, delegate()
                {
                    if (Global.savedata.account.rmb >= roleInfo.rPrice)
                    {
                        Global.savedata.updateMoney(0, -roleInfo.rPrice);
                        Global.savedata.buyRole(roleInfo.id);
                        GameObject prefabs = Instantiate(Resources.Load("Prefabs/UI/buySuccess")) as GameObject;
                        prefabs.transform.SetParent(uicontrol.transform);
                        prefabs.transform.localPosition = Vector3.zero;
                        prefabs.transform.localScale = Vector3.one;
                        prefabs.SetActive(true);
                        // Closes the recharge panel before going back to the shop.
                        uicontrol.CloseSelectRechargePanel();
                        uicontrol.BacktoShop();
                    }
                });
            }
            else
            {
                uicontrol.Notice("钻石不足！");
            }
        }
    }
}
