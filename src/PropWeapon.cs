/*
 * Runs one weapon's shop entry. Start looks up its info by weaponID and removes the entry if the
 * weapon is already owned. Otherwise it shows a diamond price or, failing that, a coin price. Buy
 * charges the matching currency, then buys and equips the weapon.
 */
using UnityEngine;

/// <summary>
/// 管理道具界面中的单个武器
/// </summary>
public class PropWeapon : MonoBehaviour {

	public UIControl uicontrol;
	
    public int weaponID;
    private weaponInfo weaponinfo;
    public UISprite icon;
    public UILabel priceLabel;
    public GameObject have;
    public GameObject buy;

	void Start ()
    {
        // weaponID must be set by the inspector or SetWeapon before Start runs for the lookup to
        // use it.
        weaponinfo= Global.foodielocation.getWeaponInfo(weaponID);
      // An id other than 0 from getWeapon counts as owned. Destroy is deferred, so the rest of
      // Start still runs.
      if( Global.savedata.getWeapon(weaponID).id!=0)
        {
            Destroy(gameObject);
        }

        icon.spriteName = weaponinfo.image;
        // A positive rPrice takes precedence; otherwise cPrice is shown.
        if (weaponinfo.rPrice > 0)
        {
            priceLabel.text = weaponinfo.rPrice + string.Empty;
        }
        else
        {
            priceLabel.text = weaponinfo.cPrice + string.Empty;
        }

    }
	void Update () {
	
	}
    public void SetWeapon(int id)
    {
        weaponID = id;
    }

    public void Buy()
    {
        if (weaponinfo.rPrice>0)
        {
            if (Global.savedata.account.rmb >= weaponinfo.rPrice)
            {
                // updateMoney takes the coin change first and the diamond change second, so only
                // diamonds are charged here.
                Global.savedata.updateMoney(0,-weaponinfo.rPrice);
                Global.savedata.buyWeapon(weaponinfo.id);
                uicontrol.Notice("装备成功！");
                // The purchase equips the weapon at once and swaps the buy button for the owned
                // mark.
                Global.savedata.useWeapon(weaponinfo.id);
                buy.SetActive(false);
                have.SetActive(true);
				
				//音效
				AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood),transform.position);
            }
            else
            {
                uicontrol.Notice("钻石不足！");
            }
        }
        else
        {
            if (Global.savedata.account.coin >= weaponinfo.cPrice)
            {
                // Only coins are charged, via the first updateMoney argument.
                Global.savedata.updateMoney(-weaponinfo.cPrice, 0);
                Global.savedata.buyWeapon(weaponinfo.id);
                uicontrol.Notice("装备成功！");
                Global.savedata.useWeapon(weaponinfo.id);
                buy.SetActive(false);
                have.SetActive(true);

				//音效
				AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood),transform.position);
            }
            else
            {
                uicontrol.Notice("金币不足！");
            }
        }
    }
}
