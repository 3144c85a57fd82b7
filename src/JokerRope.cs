using UnityEngine;
using Spine;

public class JokerRope : MonoBehaviour {
    public SkeletonAnimation[] wolfbrothers;
    public BossJoker boss;
    public SkeletonAnimation rope;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Returns true once within 0.1 of targetPos; each call steps 3 units/s and switches every wolf
    /// to run or idle to match (a wolf already in that animation keeps playing it).
    /// </summary>
    public bool movetoTarget(Vector2 targetPos) {
        Vector2 dir = (targetPos - (Vector2)transform.position).normalized;
        if (Vector2.Distance(transform.position, targetPos) >= 0.1f) {
            transform.position += (Vector3) dir * 3f * Time.deltaTime;
            for (int i = 0; i < wolfbrothers.Length; i++)
                if (wolfbrothers[i].state.GetCurrent(0) == null || wolfbrothers[i].state.GetCurrent(0).animation.name != "run_03")
                    wolfbrothers[i].state.SetAnimation(0, "run_03", true);
            return false;
        } else {
            for (int i = 0; i < wolfbrothers.Length; i++)
                if (wolfbrothers[i].state.GetCurrent(0) == null || wolfbrothers[i].state.GetCurrent(0).animation.name != "idle")
                    wolfbrothers[i].state.SetAnimation(0, "idle", true);
            return true;
        }
    }

    void OnTriggerEnter2D(Collider2D c) {
        // Matches by clone name, so only instances of a prefab named "Rock" bounce the boss and
        // play the rope's stretch.
        if (c.name == "Rock(Clone)") {
            boss.JumpHigh();
            rope.state.SetAnimation(0, "elastic", false);
            rope.state.AddAnimation(0, "idle", true, 0f);
        }
    }
}
