/*
 * Drives the shop panel for two kinds of goods, roles and weapons, showing one item at a time.
 * Item cells call SetRole or SetWeapon, which store the selection, set nowtype and call
 * UpdateUiInfo. That method reads ownership and level from Global.savedata and stat rows from
 * Global.foodielocation, then fills labels, sliders, buttons and the Spine preview. Buy, Equip,
 * UpdateLevel and QuickUpdateLevel act on whichever item nowtype points to, change saved data and
 * refresh again. The upgrade handlers read costs from the roleupdate or weaponupdate row cached by
 * the last refresh, so a selection must come first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public EquipWindow equipwindow;
    //商品选择面板
    public UIScrollView scrollView;

    //--------主菜单面板-------//
    private MainMenu mainmenu;
    //--------角色含子弹商品面板---------//
    //角色UI信息
    private Role roleinfo;
    //商品角色,弹药类表
    private weaponInfo weaponinfo;
    //角色升级信息
    private RoleUpdate roleupdate;
    //弹药升级信息
    private weaponUpdate weaponupdate;
    /// <summary>
    /// Weapon cells in the list, scanned to move the selection highlight and clear lock icons, and
    /// each refreshed on every weapon view.
    /// </summary>
    public List<WeaponShop> weaponsInit = new List<WeaponShop>();
    /// <summary>
    /// Role cells in the list, scanned to move the selection highlight and to clear the lock icon
    /// after a purchase.
    /// </summary>
    public List<RoleShop> rolesInit = new List<RoleShop>();

    //购买条
    public UISprite buyspriteIcon;     //购买需要的图标
    public UILabel maxlevelLabel;
    public UILabel rolebuypriceLabel;
    public UILabel roleupgradepricelabel;//升级到下一级需要的金币数量
    public UILabel rolequickupgradepricelabel;
    //角色信息条
    public UILabel roleNameLabel;
    public UILabel roleNoteLabel;
    public UILabel roleequipstateLabel;
    public UILabel rolenowlevelLabel;
    //滑动条
    public ShopSlider[] rolesliders;
    //----按钮--------
    public GameObject rolebuyBtn;
    public GameObject roleEquipBtn;
    public GameObject roleUpdateBtn;
    public GameObject roleQuickUpdateBtn;

    public roleskillShop[] roleskills;
    public SkeletonAnimation[] roleSkeletons; //（spine游戏对象数组）
    //弹药购买条信息
    public UILabel buypriceLabel;       //购买花费
    public UILabel upgradepricelabel;   //升级花费
    public UILabel quickupgradepricelabel;  //快速升级花费
    //弹药信息条
    public UILabel weaponNameLabel;
    public UILabel weaponNoteLabel;
    public UILabel weaponequipstateLabel;
    public UILabel weaponnowlevelLabel;
    //滑动条
    public ShopSlider[] weaponsliders;
    //按钮
    public GameObject buyBtn;
    public GameObject EquipBtn;
    public GameObject UpdateBtn;
    public GameObject QuickUpdateBtn;

    //弹药spine的Prefabs
    public SkeletonDataAsset[] skeletondataAssets;
    //弹药spine
    public SkeletonAnimation weaponskeletonAnimation;

    /// <summary>
    /// Holds "role" or "weapon". Each method tests for one of the two words and sends every other
    /// value down the other branch. The starting value makes the list scroll vertically until a
    /// role is chosen.
    /// </summary>
    public string nowtype = "weapon";
    // Use this for initialization
    void Start()
    {
        // mainmenu is assigned only here, and Buy and the upgrade handlers call its Notice, so
        // they rely on Start having run.
        mainmenu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
    }

    
	void OnEnable () {
        
    }

    /// <summary>
    /// Shows only the role preview at index id − 1 and hides the rest, so role 3 turns on
    /// roleSkeletons[2]. An id outside 1 to the array length leaves every preview hidden.
    /// </summary>
    private void changeRoleAtlas()
    {
        for (int i = 0; i < roleSkeletons.Length; i++)
        {
            if (i == roleinfo.id - 1)
            {
                roleSkeletons[i].gameObject.SetActive(true);
                continue;
            }
            roleSkeletons[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches the weapon preview to the skeleton asset whose name equals weaponinfo.skeletondata,
    /// keeping the current asset when none matches. It then rebuilds the animation and loops the
    /// region + "_idle" clip on track 0.
    /// </summary>
    private void changeWeaponAtlas()
    {
        for (int i = 0; i < skeletondataAssets.Length; i++)
        {
            if (skeletondataAssets[i].name == weaponinfo.skeletondata)
            {
                weaponskeletonAnimation.skeletonDataAsset = skeletondataAssets[i];
                continue;
            }
        }
        weaponskeletonAnimation.AnimationName = string.Empty;
        weaponskeletonAnimation.Reset();
        weaponskeletonAnimation.state.SetAnimation(0, weaponinfo.region + "_idle", true);
    }

    //强制界面的移动方向
    void FixedUpdate()
    {
        // Weapon lists scroll vertically and role lists horizontally; the direction is reasserted
        // every physics step but written only when it differs.
        if (nowtype == "weapon")
        {
            if (scrollView.movement != UIScrollView.Movement.Vertical)
            {
                scrollView.movement = UIScrollView.Movement.Vertical;
            }
        }
        else
        {
            if (scrollView.movement != UIScrollView.Movement.Horizontal)
            {
                scrollView.movement = UIScrollView.Movement.Horizontal;
            }
        }
    }

    //设置角色类商店信息
    public void SetRole(Role ri)
    {
        roleinfo=ri;
        // nowtype must be set before UpdateUiInfo, which picks the role or weapon view from it;
        // afterwards only the cell with this role's id keeps its highlight.
        nowtype = "role";
        UpdateUiInfo();
        updateChooseRoleState();
    }
    //设置弹药商店信息
    public void SetWeapon(weaponInfo wi)
    {
        weaponinfo = wi;
        nowtype = "weapon";
        UpdateUiInfo();
        updateChooseWeaponState();
    }

    //根据选择信息刷新界面
    private void UpdateUiInfo()
    {
        // Cleared first because both views share this label; only an item at its maximum level
        // turns it back on.
        maxlevelLabel.enabled = false;
        if (nowtype == "role")
        {
            changeRoleAtlas();
            roleNameLabel.text = roleinfo.name;
            roleNoteLabel.text = roleinfo.note;
            // Skill widgets are filled in order from the role's skill list and unused widgets are
            // hidden, so 2 skills with 3 widgets hides roleskills[2]. Skills beyond the widget
            // count are not shown.
            RoleSkill[] roleskill=Global.foodielocation.getroleskill(roleinfo.skillid);
            //技能刷新
            for(int i=0;i<roleskills.Length;i++)
            {
                if (i < roleskill.Length)
                {
                    roleskills[i].gameObject.SetActive(true);
                    roleskills[i].setValue(roleskill[i].chinesename, roleskill[i].image);
                }
                else
                    roleskills[i].gameObject.SetActive(false);
            }
            //刷新
            if (Global.savedata.getRole(roleinfo.id).id != 0)
            {
                // Owned branch: a saved entry with a non-zero id means the role has been bought.
                rolenowlevelLabel.transform.parent.gameObject.SetActive(true);
                rolebuyBtn.SetActive(false);
                rolenowlevelLabel.text = Global.savedata.getRole(roleinfo.id).level + "";
                // Cached row for the current level; UpdateLevel and QuickUpdateLevel take their
                // gold and jewel costs from it.
                roleupdate = Global.foodielocation.getroleUpdate(roleinfo.id, Global.savedata.getRole(roleinfo.id).level);
                bool levelmax = false;
                // Below the maximum level the upgrade prices come from the current row. At the
                // maximum the upgrade buttons are hidden, and levelmax zeroes the next-level
                // preview, so no row above maxLevel is read.
                if (Global.savedata.getRole(roleinfo.id).level < roleinfo.maxLevel)
                {
                    roleupgradepricelabel.text = string.Empty + roleupdate.costgold;
                    rolequickupgradepricelabel.text = string.Empty + roleupdate.costjewel;
                    roleUpdateBtn.SetActive(true);
                    roleQuickUpdateBtn.SetActive(true);
                }
                else
                {
                    levelmax = true;
                    maxlevelLabel.enabled = true;
                    roleupgradepricelabel.text = string.Empty;
                    roleUpdateBtn.SetActive(false);
                    roleQuickUpdateBtn.SetActive(false);
                }
                RoleUpdate rolemaxupdateinfo = Global.foodielocation.getRoleUpdateInfo(roleinfo.id,roleinfo.maxLevel);
                // The big bar shows the current value and the small bar the next level's value,
                // both scaled against fixed ceilings: HP over 200, crit and coin bonus over 50.
                // For example, HP 120 fills 0.6 and a 10% crit fills 0.2.
                rolesliders[0].SetValue(roleupdate.hp + string.Empty,roleupdate.hp/200f,levelmax?0f : Global.foodielocation.getroleUpdate(roleinfo.id, Global.savedata.getRole(roleinfo.id).level + 1).hp / 200f,rolemaxupdateinfo.hp/200f);
                rolesliders[1].SetValue(roleupdate.crital + "%", roleupdate.crital/50f, levelmax ? 0f : Global.foodielocation.getroleUpdate(roleinfo.id, Global.savedata.getRole(roleinfo.id).level + 1).crital/50f, rolemaxupdateinfo.crital / 50f);
                rolesliders[2].SetValue(roleupdate.addcoin + "%", roleupdate.addcoin / 50f, levelmax ? 0f : Global.foodielocation.getroleUpdate(roleinfo.id, Global.savedata.getRole(roleinfo.id).level + 1).addcoin / 50f, rolemaxupdateinfo.addcoin / 50f);
                
                //抉择
                roleEquipBtn.SetActive(true);
                //物品是否装备
                if (Global.savedata.ifUseRole(roleinfo.id))
                {
                    roleequipstateLabel.text = "已装备";
                }
                else
                { 
                    roleequipstateLabel.text = "装备";
                }
            }
            else
            {
                // Not owned: the sliders show the level-1 row with no next-level bar, and this row
                // also becomes the cached roleupdate.
                roleupdate = Global.foodielocation.getroleUpdate(roleinfo.id, 1);
                rolesliders[0].SetValue(roleupdate.hp + string.Empty,roleupdate.hp/200f,0,0);
                rolesliders[1].SetValue(roleupdate.crital + "%", roleupdate.crital / 50f, 0, 0);
                rolesliders[2].SetValue(roleupdate.addcoin + "%", roleupdate.addcoin / 50f, 0, 0);
                // A positive jewel price (rPrice) takes precedence with the jewel icon; otherwise
                // cPrice is shown. buyspriteIcon is shared by the role and weapon views.
                if (roleinfo.rPrice > 0)
                {
                    buyspriteIcon.spriteName = "icon_jewel";
                    rolebuypriceLabel.text = roleinfo.rPrice + string.Empty;
                }
                else
                {
                    buyspriteIcon.spriteName = "b1";
                    rolebuypriceLabel.text = roleinfo.cPrice + string.Empty;
                }
                rolenowlevelLabel.transform.parent.gameObject.SetActive(false);
                roleUpdateBtn.SetActive(false);
                roleQuickUpdateBtn.SetActive(false);

                roleEquipBtn.SetActive(false);
                rolebuyBtn.SetActive(true);
                roleequipstateLabel.text = "未拥有";
            }
        }
        else
        {
            // Every weapon cell refreshes itself before the detail view is filled.
            updateshopWeapon();
            changeWeaponAtlas();
            weaponNameLabel.text = weaponinfo.name;
            weaponNoteLabel.text = weaponinfo.note;
            //刷新
            if (Global.savedata.getWeapon(weaponinfo.id).id != 0)
            {
                weaponnowlevelLabel.transform.parent.gameObject.SetActive(true);
                buyBtn.SetActive(false);
                weaponnowlevelLabel.text=Global.savedata.getWeapon(weaponinfo.id).level + "";
                bool levelmax = false;
                // Cached like roleupdate; the weapon upgrade handlers read its costgold and
                // costjewel.
                weaponupdate = Global.foodielocation.getWeaponupdateInfo(weaponinfo.id, Global.savedata.getWeapon(weaponinfo.id).level);
                if (Global.savedata.getWeapon(weaponinfo.id).level < weaponinfo.maxlevel)
                {
                    upgradepricelabel.text = string.Empty + weaponupdate.costgold;
                    quickupgradepricelabel.text = string.Empty + weaponupdate.costjewel;
                    UpdateBtn.SetActive(true);
                    QuickUpdateBtn.SetActive(true);
                }
                else
                {
                    levelmax=true;
                    maxlevelLabel.enabled = true;
                    upgradepricelabel.text = string.Empty;
                    UpdateBtn.SetActive(false);
                    QuickUpdateBtn.SetActive(false);
                }
                //调整滑条
                weaponUpdate weaponmaxupdateinfo=Global.foodielocation.getWeaponupdateInfo(weaponinfo.id,weaponinfo.maxlevel);
                // Attack is scaled over 100 and crit over 50. Fire rate uses 0.1 / interval, so a
                // shorter interval gives a longer bar: interval 0.2 fills 0.5 and interval 0.1
                // fills 1.
                weaponsliders[0].SetValue(string.Empty, weaponupdate.att / 100f, levelmax ? 0f : Global.foodielocation.getWeaponupdateInfo(weaponinfo.id, Global.savedata.getWeapon(weaponinfo.id).level + 1).att / 100f, weaponmaxupdateinfo.att / 100f);
                weaponsliders[1].SetValue(string.Empty, 0.1f / weaponupdate.interval, levelmax ? 0f : 0.1f / Global.foodielocation.getWeaponupdateInfo(weaponinfo.id, Global.savedata.getWeapon(weaponinfo.id).level + 1).interval, 0.1f / weaponmaxupdateinfo.interval);
                weaponsliders[2].SetValue(weaponupdate.crital + "%", weaponupdate.crital / 50f, levelmax ? 0f : Global.foodielocation.getWeaponupdateInfo(weaponinfo.id, Global.savedata.getWeapon(weaponinfo.id).level + 1).crital / 50f, weaponmaxupdateinfo.crital / 50f);
                
                //抉择
                EquipBtn.SetActive(true);
                //物品是否装备
                if (Global.savedata.ifUseWeapon(weaponinfo.id))
                {
                    // The equipped weapon's UIButton is disabled so the equip button cannot be
                    // pressed again.
                    weaponequipstateLabel.text = "已装备";
                    EquipBtn.GetComponent<UIButton>().enabled = false;
                }
                else
                {
                    weaponequipstateLabel.text = "装备";
                    EquipBtn.GetComponent<UIButton>().enabled = true;
                }
            }
            else
            {
                
                // Not owned: the level-1 row is shown with empty next-level bars and becomes the
                // cached weaponupdate.
                weaponupdate = Global.foodielocation.getWeaponupdateInfo(weaponinfo.id, 1);
                weaponsliders[0].SetValue(string.Empty ,weaponupdate.att / 100f,0,0);
                weaponsliders[1].SetValue(string.Empty, 0.1f / weaponupdate.interval, 0, 0);
                weaponsliders[2].SetValue(weaponupdate.crital + "%",weaponupdate.crital / 50f,0,0);
                if (weaponinfo.rPrice > 0)
                {
                    buyspriteIcon.spriteName = "icon_jewel";
                    buypriceLabel.text = weaponinfo.rPrice + string.Empty;
                }
                else
                {
                    buyspriteIcon.spriteName = "b1";
                    buypriceLabel.text = weaponinfo.cPrice + string.Empty;
                }
                weaponnowlevelLabel.transform.parent.gameObject.SetActive(false);
                UpdateBtn.SetActive(false);
                QuickUpdateBtn.SetActive(false);
                
                EquipBtn.SetActive(false);
                buyBtn.SetActive(true);
                weaponequipstateLabel.text = "未拥有";
            }
        }
    }
    //购买物品
    public void Buy()
    {
        // The price decides the currency: an rPrice above 0 is paid from account.rmb, otherwise
        // cPrice is paid from account.coin. updateMoney takes the coin change first and the jewel
        // change second. On success the order is pay, record ownership, refresh, then clear the
        // lock icon on the matching cell; on a shortfall only a notice appears.
        if (nowtype == "role")
        {
            if (roleinfo.rPrice > 0)
            {
                if (Global.savedata.account.rmb >= roleinfo.rPrice)
                {
                    Global.savedata.updateMoney(0, -roleinfo.rPrice);
                    Global.savedata.buyRole(roleinfo.id);
                    UpdateUiInfo();
                    mainmenu.Notice("购买成功！");
                    updateLockRole(roleinfo.id);
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), this.transform.position);
                }
                else
                    mainmenu.Notice("钻石不足！");
            }
            else
            {
                if (Global.savedata.account.coin >= roleinfo.cPrice)
                {
                    Global.savedata.updateMoney(-roleinfo.cPrice, 0);
                    Global.savedata.buyRole(roleinfo.id);
                    UpdateUiInfo();
                    mainmenu.Notice("购买成功！");
                    updateLockRole(roleinfo.id);
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName( SoundsEnum.propblood), this.transform.position);
                }
                else
                    mainmenu.Notice("金币不足！");
            }
        }
        else
        {
            if (weaponinfo.rPrice > 0)
            {
                if (Global.savedata.account.rmb >= weaponinfo.rPrice)
                {
                    Global.savedata.updateMoney(0, -weaponinfo.rPrice);
                    Global.savedata.buyWeapon(weaponinfo.id);
                    UpdateUiInfo();
                    mainmenu.Notice("购买成功！");
                    updateLockWeapon(weaponinfo.id);
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), this.transform.position);
                }
                else
                    mainmenu.Notice("钻石不足！");
            }
            else
            {
                if (Global.savedata.account.coin >= weaponinfo.cPrice)
                {
                    Global.savedata.updateMoney(-weaponinfo.cPrice, 0);
                    Global.savedata.buyWeapon(weaponinfo.id);
                    UpdateUiInfo();
                    mainmenu.Notice("购买成功！");
                    updateLockWeapon(weaponinfo.id);
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), this.transform.position);
                }
                else
                    mainmenu.Notice("金币不足！");
            }
        }
    }
    //装备物品
    public void Equip()
    {
        // Saved data is written and the view refreshed only when the selected item is not already
        // in use.
        if (nowtype == "weapon")
        {
            if (!Global.savedata.ifUseWeapon(weaponinfo.id))
            {
                Global.savedata.useWeapon(weaponinfo.id);
                UpdateUiInfo();
            }
        }
        else
        {
            if (!Global.savedata.ifUseRole(roleinfo.id))
            {
                Global.savedata.useRole(roleinfo.id);
                UpdateUiInfo();
            }
        }
        // The equip window refreshes after every call, even when nothing changed.
        equipwindow.updateEquip();
    }
    public void UpdateLevel()
    {
        // Adds one level for the gold cost in the cached current-level row. A role at level 3 pays
        // the level-3 costgold and becomes level 4, and the refresh then caches the level-4 row.
        // Nothing happens at maxLevel.
        if (nowtype == "role")
        {
            if (Global.savedata.getRole(roleinfo.id).level < roleinfo.maxLevel)
            {
                if (Global.savedata.account.coin >= roleupdate.costgold)
                {
                    Global.savedata.updateMoney(-roleupdate.costgold, 0);
                    Global.savedata.updateRole(roleinfo.id, Global.savedata.getRole(roleinfo.id).level + 1);
                    mainmenu.Notice("升级成功！");
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), this.transform.position);
                    UpdateUiInfo();
                }
                else
                    mainmenu.Notice("金币不足！");
            }
        }
        else
        {
            if (Global.savedata.getWeapon(weaponinfo.id).level < weaponinfo.maxlevel)
            {
                if (Global.savedata.account.coin >= weaponupdate.costgold)
                {
                    Global.savedata.updateMoney(-weaponupdate.costgold, 0);
                    Global.savedata.updateWeapon(weaponinfo.id, Global.savedata.getWeapon(weaponinfo.id).level + 1);
                    mainmenu.Notice("升级成功！");
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), this.transform.position);
                    UpdateUiInfo();
                }
                else
                    mainmenu.Notice("金币不足！");
            }
        }
    }
    public void QuickUpdateLevel()
    {
        // Pays the cached row's jewel cost once and jumps straight to the maximum level, so level
        // 2 of 10 goes to 10 for the level-2 costjewel.
        if (nowtype == "role")
        {
            if (Global.savedata.getRole(roleinfo.id).level < roleinfo.maxLevel)
            {
                if (Global.savedata.account.rmb >= roleupdate.costjewel)
                {
                    Global.savedata.updateMoney(0, -roleupdate.costjewel);
                    Global.savedata.updateRole(roleinfo.id, roleinfo.maxLevel);
                    mainmenu.Notice("升级成功！");
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), this.transform.position);
                    UpdateUiInfo();
                }
                else
                    mainmenu.Notice("钻石不足！");
            }
        }
        else
        {
            if (Global.savedata.getWeapon(weaponinfo.id).level < weaponinfo.maxlevel)
            {
                if (Global.savedata.account.rmb >= weaponupdate.costjewel)
                {
                    Global.savedata.updateMoney(0, -weaponupdate.costjewel);
                    Global.savedata.updateWeapon(weaponinfo.id, weaponinfo.maxlevel);
                    mainmenu.Notice("升级成功！");
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), this.transform.position);
                    UpdateUiInfo();
                }
                else
                    mainmenu.Notice("钻石不足！");
            }
        }
    }

    /// <summary>
    /// Turns on the choose sprite of every role cell whose id equals the selection and turns it off
    /// on all others.
    /// </summary>
    private void updateChooseRoleState()
    {
        foreach (RoleShop role in rolesInit)
        {
            if (role.roleinfo.id != roleinfo.id)
            {
                role.choose.enabled = false;
                continue;
            }
            role.choose.enabled = true;
        }
    }
    private void updateChooseWeaponState()
    {
        foreach (WeaponShop weapon in weaponsInit)
        {
            if (weapon.weaponinfo.id != weaponinfo.id)
            {
                weapon.choose.enabled = false;
                continue;
            }
            weapon.choose.enabled = true;
        }
    }
    /// <summary>
    /// Clears the lock icon on the first role cell with this id; later cells with the same id are
    /// left unchanged.
    /// </summary>
    private void updateLockRole(int id)
    {
        foreach (RoleShop role in rolesInit)
        {
            if (role.roleinfo.id == id)
            {
                role.lockSprite.enabled = false;
                break;
            }
        }
    }

    /// <summary>
    /// Clears the lock icon on the first weapon cell with this id and stops searching.
    /// </summary>
    private void updateLockWeapon(int id)
    {
        foreach (WeaponShop weapon in weaponsInit)
        {
            if (weapon.weaponinfo.id == id)
            {
                weapon.lockSprite.enabled = false;
                break;
            }
        }
    }

    /// <summary>
    /// Asks every weapon cell to refresh; called from the weapon branch of UpdateUiInfo.
    /// </summary>
    private void updateshopWeapon()
    {
        foreach (WeaponShop weapon in weaponsInit)
        {
            weapon.UpdateInfo();
        }
    }
}
