/*
 * Each frame, casts a line from the pig to groundcheck against the Ground layer; on ground the
 * body becomes kinematic and the looping victory animation plays.
 */
using UnityEngine;
using Spine;

public class LivePig : MonoBehaviour {

    bool grounded;
    public Transform groundcheck;
    SkeletonAnimation skeleton;
    string currentAnim = string.Empty;
	// Use this for initialization
	void Start () {
        skeleton = GetComponent<SkeletonAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
        RaycastHit2D hit = Physics2D.Linecast(transform.position, groundcheck.position, 1 << LayerMask.NameToLayer("Ground"));
        grounded = (hit) ? true : false;
        if (grounded){
            rigidbody2D.isKinematic = true;
            SetAnim("victory",true);
        }
	}
    /// <summary>
    /// Restarts the animation only when the name differs, so calling this every frame leaves the
    /// loop running.
    /// </summary>
    void SetAnim(string a, bool loop) {
        if (currentAnim != a) {
            skeleton.state.SetAnimation(0, a, loop);
            currentAnim = a;
        }
    }
}
