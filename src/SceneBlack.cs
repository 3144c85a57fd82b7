using UnityEngine;
using System.Collections;

/// <summary>
/// Eases every child sprite colour toward a target colour each fixed step; setColor changes the
/// target and shows or hides hideObj.
/// </summary>
public class SceneBlack : MonoBehaviour {
	public SpriteRenderer[] renders;
	public GameObject hideObj;
	private Color color = Color.white;
	// Use this for initialization
	void Start () {
		// Replaces any inspector list with all sprite renderers found at Start.
		renders = GetComponentsInChildren<SpriteRenderer>();
		StartCoroutine (SetPicColor());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setColor(Color c, bool showHideObj)
	{
		color = c;
		
		if(hideObj){
			hideObj.SetActive(showHideObj);
		}
	}
	IEnumerator SetPicColor(){
		while(true){
			for(int i=0;i<renders.Length;i++){
				// The lerp factor of deltaTime times 10 closes most of the gap within a fraction
				// of a second.
				renders[i].color = Color.Lerp(renders[i].color,color,Time.deltaTime*10f);
			}
			yield return new WaitForFixedUpdate ();
		}
	}
}
