using UnityEngine;

/// <summary>
/// Stretches the rope vertically with the player's distance below it while the game runs and the
/// player lives.
/// </summary>
public class StrecthRope : MonoBehaviour {

	public Transform playerTrans;
	private PlayerAttribute playeratt;
	// Use this for initialization
	void Start () {

		if (playerTrans == null){
			playerTrans = GameObject.FindWithTag ("Player").transform;
		}
		playeratt = playerTrans.GetComponent<PlayerAttribute>();
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.gameproduce!=GameProduce.OVER && playeratt.hp > 0){
			// A gap of 5 units gives scale 5 times 0.2 minus 0.14, which is 0.86.
			transform.localScale = new Vector3(transform.localScale.x,(transform.position.y-playerTrans.position.y)*0.2f-0.14f,1);
		}

	}
}
