/*
 * Removes its GameObject either on demand through Destroy() or, when WaitDestroy is set, time
 * seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class DestroySelf : MonoBehaviour {

	public bool WaitDestroy;

	public float time = 3;

	void Start () {
		if(WaitDestroy)
		{
			StartCoroutine(destroyself());
		}
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

	IEnumerator destroyself()
	{
		yield return new WaitForSeconds(time);
		Destroy(gameObject);

	}
		

}
