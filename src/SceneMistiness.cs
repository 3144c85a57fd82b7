using UnityEngine;
using System.Collections;

public class SceneMistiness : MonoBehaviour {
		private Material mistMat;
	// Use this for initialization
	void Start () {
		mistMat = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void mistPic(){
		StartCoroutine (mist());
	}

	IEnumerator mist(){

		for(int i=0;i<10;i++){
			float value = mistMat.GetFloat("_Distance");
			// Toggles the distance ten times, 0.1 seconds apart, for a one second flicker,
			// returning to its starting value.
			mistMat.SetFloat("_Distance", value == 0 ? 0.005f : 0f);
			yield return new WaitForSeconds(0.1f);
		}

	}
}
