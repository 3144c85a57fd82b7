/*
 * Scrolls a cloud left at speed units per second and moves it back to startX once its local x
 * passes endX.
 */
using UnityEngine;

public class CloudScene : MonoBehaviour {

	public float startX;

	public float endX;

	public float speed = 1f;

	void Start () {
	
	}


	void Update () {
		this.transform.position += Vector3.left * speed * Time.deltaTime;

		if(this.transform.localPosition.x < endX)
		{
			this.transform.localPosition = new Vector3(startX,this.transform.localPosition.y);
		}
	}
}
