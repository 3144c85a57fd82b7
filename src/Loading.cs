/*
 * Drives the loading screen: Start resets the game state, picks one of five background pictures
 * and a random tip, then starts the LoadScene coroutine. LoadScene loads the target scene with
 * activation held back, waits for the intro tween to finish, fills the bar from the load progress,
 * then plays a sound and lets the scene switch in.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

/// <summary>
/// 游戏中的加载场景管理
/// </summary>
public class Loading : MonoBehaviour {

	private AsyncOperation Asyn;
	public UISlider  progressSlider;

	public UISprite fill;
	public UILabel  progressLabel;

	public UILabel  teachLabel;

	public TweenScale tween01;

	public UISprite pic;

	public UISprite fillSprite;
	public UISprite circleSprite;


	private string[] teachStr = new string[]{"小贴士：对战模式中可以和其他小伙伴进行多人游戏哦",
											"小贴士：生存模式中可以进行双人同屏游戏哦",
											"小贴士：购买的角色可以在游戏中按左右切换",
											"小贴士：闯关失败和中途退出时会扣除一点体力",
											"小贴士：善用关卡中的道具是获胜的关键"
											};


	// Use this for initialization
	void Start () {
		GameManager.Reload ();
		Resources.UnloadUnusedAssets();
		// Falls back to the start menu when no target scene was named or the screen has no slider.
		if(Global.LoadName == string.Empty||( progressSlider == null))
			Global.LoadName = "StartMenu";

		StartCoroutine (LoadScene());
		Music.StopMusic ();

		// Random.Range on integers excludes the upper bound, so this yields loading_01 through
		// loading_05.
		string picstr = "loading_0"+Random.Range (1,6);
		fillSprite.spriteName = picstr;
		circleSprite.spriteName = picstr;
		pic.spriteName = picstr;
		if (teachLabel) {
			teachLabel.text = teachStr[Random.Range (0,teachStr.Length)];
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator LoadScene(){
		yield return new WaitForEndOfFrame();
		Asyn  = Application.LoadLevelAsync (Global.LoadName);
		// With activation disallowed, Unity holds progress at about 0.9, so the loop below exits
		// there instead of waiting for 1.
		Asyn.allowSceneActivation = false;

		while(tween01.enabled){
			yield return null;
		}
		while (Asyn.progress<0.89) {
			fill.fillAmount = Asyn.progress;
			progressLabel.text = Mathf.RoundToInt (fill.fillAmount*100) + "%";
			yield return null;
		}
		fill.fillAmount = 1;
		progressLabel.text = Mathf.RoundToInt (fill.fillAmount*100) + "%";
		AudioSource.PlayClipAtPoint (SoundsManager.getByName("loading"), this.transform.position);
		pic.gameObject.SetActive (true);

		yield return new WaitForSeconds (0.3f);
		// Releases the switch only after the full bar, sound and picture have shown for 0.3
		// seconds.
		Asyn.allowSceneActivation = true;
	}
}
