/*
 * Passes each 2D trigger entry to the root of this object's hierarchy, which is found once in
 * Start.
 */
using UnityEngine;

public class ColliderSendMessage1 : MonoBehaviour {

	private GameObject Msgobj;

	void Start () {
		Transform p= transform;
		while(p.parent){
			p = p.parent;
		}
		Msgobj = p.gameObject;
	}
	
	 void OnTriggerEnter2D (Collider2D c) {
		if(Msgobj){
			Msgobj.SendMessage("OnTriggerEnter2D",c);
		}
	}
}
