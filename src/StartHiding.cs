using UnityEngine;

/// <summary>
/// Hides itself at start; a Tween Position elsewhere reactivates it when play begins.
/// </summary>
public class StartHiding : MonoBehaviour {
		//游戏开始的时候关闭,配合Tween Position 组件开启游戏
		// Use this for initialization
		void Start () {
				gameObject.SetActive (false);
		}
}
