/*
 * Restarts the rotation tween once each time choose becomes active. The refresh flag stops it
 * replaying every frame, and the tween is disabled when choose hides.
 */
using UnityEngine;

public class PointTweenUI : MonoBehaviour {
    public GameObject choose;
    private TweenRotation tr;
    private bool refresh=false;

	void Start () {
        tr = GetComponent<TweenRotation>();
	}
	
	void Update ()
    {
        if (!refresh && choose.activeSelf)
        {
            tr.ResetToBeginning();
            tr.PlayForward();
            refresh = true;
        }
        if (refresh&&!choose.activeSelf)
        {
			refresh=false;
            tr.enabled = false;
        }
	}
}
