/*
 * Shows one weapon entry in the shop, with its icon, its owned or equipped status and its price.
 * If the save data says the weapon is in use, Start and OnEnable select the entry by calling
 * OnClick, which passes weaponinfo to the shop manager.
 */
using UnityEngine;

public class WeaponShop : MonoBehaviour {
    public MainMenu mainmenu;
    public ShopManager shopmanager;
    public UISprite lockSprite;
    public weaponInfo weaponinfo;

    public UISprite icon;
    public UISprite choose;
    public UILabel haveLabel;
    public UISprite priceIcon;
    public UILabel priceLabel;

	// Use this for initialization
	void Start () {
        lockSprite.enabled = false;
        icon.spriteName = weaponinfo.image;
        UpdateInfo();

        if (Global.savedata.ifUseWeapon(weaponinfo.id))
        {
            OnClick();
        }
	}

    void OnEnable()
    {
        if (Global.savedata.ifUseWeapon(weaponinfo.id))
        {
            OnClick();
        }
    }

    public void UpdateInfo()
    {
        // A stored weapon with id 0 counts as not owned. Owned weapons show "已装备" (equipped) or
        // "已拥有" (owned), and the price widget is hidden through its parent.
        if (Global.savedata.getWeapon(weaponinfo.id).id != 0)
        {
            if (Global.savedata.ifUseWeapon(weaponinfo.id))
            {
                haveLabel.text = "已装备";
            }
            else
            {
                haveLabel.text = "已拥有";
            }
            priceIcon.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            haveLabel.text = string.Empty;
            // A positive diamond price (rPrice) takes precedence, and the gold price cPrice is
            // shown only otherwise.
            if (weaponinfo.rPrice > 0)
            {
                priceIcon.spriteName = "up_diamond";
                priceLabel.text = weaponinfo.rPrice + string.Empty;
            }
            else
            {
                priceIcon.spriteName = "up_gold";
                priceLabel.text = weaponinfo.cPrice+ string.Empty;
            }
        }
    }
    void OnClick()
    {
        if (shopmanager)
        {
            shopmanager.SetWeapon(weaponinfo);
        }
    }
}
