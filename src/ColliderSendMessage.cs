/*
 * Forwards trigger hits from objects tagged Weapon to sendObj, calling its method named msg.
 */
using UnityEngine;

public class ColliderSendMessage : MonoBehaviour {
	public GameObject sendObj;
	public string msg = string.Empty;
	void Start () {
	
	}

	 void OnTriggerEnter2D (Collider2D c) {
		if(c.tag == "Weapon")
		{
			sendObj.SendMessage(msg,c);
		}
	}

}
