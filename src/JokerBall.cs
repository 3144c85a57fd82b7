using UnityEngine;

/// <summary>
/// Keeps its own y and copies only the anchor's x each frame.
/// </summary>
public class JokerBall : MonoBehaviour {
    public Transform transformFather;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (transformFather) {
            transform.position = new Vector3(transformFather.position.x, transform.position.y);
        }
	}
}
