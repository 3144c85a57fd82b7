/*
 * Arms itself two seconds after Start through a coroutine. Once armed, a Monster-tagged collider
 * entering the trigger gets landKill and the mine destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Landmine : MonoBehaviour {
	GameControl gamecontrol;
	/// <summary>
	/// Stays false for the first two seconds, so monsters crossing the mine then pass unharmed.
	/// </summary>
	bool canBoom = false;
	// Use this for initialization
	void Start () {
		gamecontrol = GameObject.FindWithTag("GameControl").GetComponent<GameControl>(); 
		StartCoroutine (waitStart ());
	}

	void OnTriggerEnter2D (Collider2D c){
		if (c.tag == "Monster") {
			if (canBoom) {
				MonsterFather monster = c.GetComponent<MonsterFather> ();
				monster.landKill ();
				Destroy (gameObject);
			}

		}
	}

	IEnumerator waitStart(){
		yield return new WaitForSeconds (2f);
		canBoom = true;
	}
}
