using UnityEngine;

/// <summary>
/// Sets the world rotation every frame, so parent rotation never shows on this object.
/// </summary>
public class dontRotate : MonoBehaviour {
    public Vector3 eular;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.rotation = Quaternion.Euler(eular);
	}
}
