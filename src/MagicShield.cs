using UnityEngine;
using System.Collections.Generic;

public class MagicShield : MonoBehaviour {

		/// <summary>
		/// 魔法盾的逻辑
		/// </summary>

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Either monster weapon tag costs the shield itself, so it blocks exactly one hit.
	/// </summary>
	void OnTriggerEnter2D(Collider2D c) {
		switch (c.tag) {
		case "MonsterWeapon":
		case "MonsterWeaponN":
			Destroy(c.gameObject);
			Destroy(this.gameObject);
			break;
		default:
			break;
		}
	}
}
