/*
 * After time seconds from Start, asks the WeaponInit on the same object, if any, to destroy
 * itself.
 */
using UnityEngine;
using System.Collections;

public class destroyWeaponByTime : MonoBehaviour {
    WeaponInit weapon;
    public float time=1f;
	// Use this for initialization
	void Start () {
        weapon = GetComponent<WeaponInit>();
        StartCoroutine(destroyself());
	}
    IEnumerator destroyself() {
        yield return new WaitForSeconds(time);
        if (weapon)
        {
            weapon.destroySelf();
        }
    }
}
