/*
 * Holds a two-point LineRenderer; setPos sets its first and second points to the given ends.
 */
using UnityEngine;

public class ropeRoot : MonoBehaviour {
    public LineRenderer linerenderer;
	// Use this for initialization
	void Start () {
	}
    public void setPos(Vector3 start,Vector3 end) {
        linerenderer.SetPosition(0, start);
        linerenderer.SetPosition(1, end);
    }
}
