/*
 * SetWeapon stores the weapon id and shows the image named in that weapon's info on weaponSprite.
 */
using UnityEngine;

public class LeadWeapon : MonoBehaviour
{
    int weaponid;
    public UISprite weaponSprite;
    // Use this for initialization
    void Start()
    {

    }

    public void SetWeapon(int id)
    {
        weaponid = id;
        weaponSprite.spriteName = Global.foodielocation.getWeaponInfo(id).image;
    }
}
