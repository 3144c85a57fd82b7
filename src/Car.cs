/*
 * A car that leaves the scene. GoAway first triggers the end-of-game UI for the current mode, then
 * drives toward targetPos and destroys itself on arrival.
 */
using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour {
	private GameControl gamecontrol;
	private UIControl uicontrol; private Dir d = Dir.LEFT; public Transform targetPos;

	/// <summary>
	/// uicontrol is only found here, so GoAway depends on Start having run.
	/// </summary>
	void Start () {
		gamecontrol = GameObject.FindWithTag("GameControl").GetComponent<GameControl>();
		uicontrol = GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
	}

	void Update () { }
	

	IEnumerator shake() {
		yield return new WaitForSeconds(1);

		while(true) {
			if(d == Dir.LEFT) {
				this.transform.Translate(0,-0.05f,0);
				d = Dir.RIGHT;
			}else {
				this.transform.Translate(0,0.05f,0);
				d = Dir.LEFT;
			}

			yield return new WaitForSeconds(0.15f);
		}
	}

	public IEnumerator GoAway() {
		// INFINITE shows the loss screen with gc's score and mission results. Other modes offer a
		// role trial if the UI asks for one, and otherwise show the game-over screen.
		if(GameManager.gamemode == GameMode.INFINITE) {
			GameControl gc = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();

			if(gc != null) {
				uicontrol.StartCoroutine(uicontrol.LoseGame(gc.totalPoint,gc.mission2Name,gc.ok2,gc.mission3Name,gc.ok3));
			}
		}else {
			if(uicontrol.isNeedShowTryRole()) {
				uicontrol.tryrole();
			}else {
				uicontrol.StartCoroutine(uicontrol.infiniteGameOver());
			}
		}

		// The car moves about 3 units per second, one step after each physics update, until it is
		// within 0.2 units in x and y.
		while(Vector2.Distance(this.transform.position,targetPos.position) > 0.2f) {
			this.transform.position += (targetPos.position - this.transform.position).normalized * Time.deltaTime * 3f;

			yield return new WaitForFixedUpdate();
		}

		Destroy(this.gameObject);
	}
}
