/*
 * Moves the object around a closed loop of waypoint transforms at a constant speed. It mirrors the
 * object horizontally to face its travel direction, and when it has a child named "t" it also
 * turns it by the angle between that direction and the child.
 */
using UnityEngine;

public class MonsterPathMove : MonoBehaviour
{
    public Transform[] paths;

    public float speed;

    private float angel;
    private float targetRotZ;
    private Vector3 dir;
    private int pathidx = 0;

    void Start()
    {
        if(paths.Length > 0)
        {
            // Detaches the first waypoint's parent from its own parent, so the waypoints keep
            // their world positions whatever that hierarchy does.
            paths[0].parent.parent = null;
        }
    }
	
	void Update ()
    {
        if(paths.Length == 0)
        {
            return;
        }
        if(targetRotZ != 0)
        {
            // The turn uses the angle computed on the previous frame, scaled by 3 per second.
            transform.Rotate(0, 0, targetRotZ * Time.deltaTime * 3);
        }

        dir = (paths[pathidx].position - transform.position).normalized;

        // A negative x scale faces right; a positive one faces left.
        if(dir.x >= 0)
		{
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
		}
        else
		{
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
		}

        transform.position += dir * Time.deltaTime * speed;

		// The distance check ignores z. After the last waypoint the index wraps, so with three
		// waypoints the order is 0, 1, 2, 0.
		if( Vector2.Distance(transform.position, paths[pathidx].position) < 0.1f )
		{
            pathidx++;

            if(pathidx >= paths.Length)
            {
                pathidx = 0;
            }
		}

        if(transform.FindChild("t") != null)
		{
            // The result of GameManager.Angle is multiplied by 180/π to give degrees, then negated
            // as the turn target.
            angel = GameManager.Angle(dir, (transform.FindChild("t").position - transform.position).normalized) * 180 / Mathf.PI;
            targetRotZ = -angel;
		}

    }

    void OnDrawGizmos()
    {
        if (paths.Length > 0)
        {
            iTween.DrawLine(paths, Color.yellow);
            iTween.DrawPath(paths, Color.red);
        }
    }
}
