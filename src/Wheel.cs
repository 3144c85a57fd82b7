/*
 * Spins its transform about the z axis at speed degrees per second, positive for LEFT, negative
 * for RIGHT, and not at all for NONE, with the direction set by SetDir.
 */
using UnityEngine;

public class Wheel : MonoBehaviour {
    Dir dir;
	public float speed=100f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        switch (dir)
        {
            case Dir.LEFT:
                transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * speed);
                break;
            case Dir.RIGHT:
                transform.Rotate(new Vector3(0, 0, -1) * Time.deltaTime * speed);
                break;
            case Dir.NONE:
                break;
        }
	}

    public void SetDir(Dir d)
    {
        dir = d;
    }
}
