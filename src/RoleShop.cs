/*
 * One role cell in the shop list. Each time it starts or is re-enabled, it shows its lock icon
 * unless the saved role entry has a non-zero id. If this role is the one in use, it selects itself
 * through ShopManager.SetRole, so the detail panel opens on the equipped role.
 */
using UnityEngine;

public class RoleShop : MonoBehaviour {
    public Role roleinfo;
    public MainMenu mainmenu;
    public ShopManager shopmanager;
    public UISprite lockSprite;
    public UISprite icon;
    public UISprite choose;
	// Use this for initialization
	void Start () {
        icon.spriteName = roleinfo.image;
        if (Global.savedata.getRole(roleinfo.id).id != 0)
        {
            lockSprite.enabled = false;
        }
        else
        {
            lockSprite.enabled = true;
        }
        if (Global.savedata.ifUseRole(roleinfo.id))
        {
            OnClick();
        }
	}

    void OnEnable()
    {
        if (Global.savedata.getRole(roleinfo.id).id != 0)
        {
            lockSprite.enabled = false;
        }
        else
        {
            lockSprite.enabled = true;
        }
        if (Global.savedata.ifUseRole(roleinfo.id))
        {
            OnClick();
        }
    }
	
    private void OnClick()
    {
        if (shopmanager)
            shopmanager.SetRole(roleinfo);
	}
}
