/*
 * Shows the saved role and weapon. It activates the one role skeleton matching account.role,
 * rebuilds the weapon skeleton from the asset whose name equals the weapon's skeletondata, then
 * loops its idle animation. updateEquip is public and can be called again after the equipment
 * changes.
 */
using UnityEngine;

public class EquipWindow : MonoBehaviour
{
    public SkeletonAnimation[] roleSkeletons;
    public SkeletonDataAsset[] skeletondataAssets;
    public SkeletonAnimation weaponskeletonAnimation;
    // Use this for initialization
    void Start()
    {
        updateEquip();
    }

    public void updateEquip()
    {
        for (int i = 0; i < roleSkeletons.Length; i++)
        {
            // account.role is 1-based, so role 1 shows roleSkeletons[0] and every other skeleton
            // is hidden.
            if (i == Global.savedata.account.role - 1)
            {
                roleSkeletons[i].gameObject.SetActive(true);
            }
            else
            {
                roleSkeletons[i].gameObject.SetActive(false);
            }
        }
        weaponInfo info = Global.foodielocation.getWeaponInfo(Global.savedata.account.weapon);
        for (int i = 0; i < skeletondataAssets.Length; i++)
        {
            // If no asset name matches, the previous skeletonDataAsset stays.
            if (skeletondataAssets[i].name == info.skeletondata)
            {
                weaponskeletonAnimation.skeletonDataAsset = skeletondataAssets[i];
            }
        }
        // The name is cleared and Reset called so the skeleton is rebuilt from the new data before
        // the idle animation, named region plus "_idle", is set on track 0.
        weaponskeletonAnimation.AnimationName = string.Empty;
        weaponskeletonAnimation.Reset();
        weaponskeletonAnimation.state.SetAnimation(0, info.region + "_idle", true);
    }
}
