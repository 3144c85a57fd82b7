// Stand-in for iTween (only the members the scripts call). MoveTo moves the object's position in the
// frame loop, linearly along "path" (Transform[]) at "speed" units per second (or over "time"
// seconds); "loopType" "loop" jumps back to the first point and goes on, otherwise it stops at the
// last point. ShakePosition ends where it started, so it changes nothing; DrawLine/DrawPath are
// editor gizmos and draw nothing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	List<Vector3> points = new List<Vector3>();
	float speed;
	float time = 1f;
	bool loop;
	int segment;
	float along;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		// With "movetopath" (default true) the object first travels from where it is to the path.
		if (!(args["movetopath"] is bool) || (bool)args["movetopath"]) tween.points.Add(target.transform.position);
		Transform[] path = args["path"] as Transform[];
		if (path != null)
			foreach (Transform t in path) tween.points.Add(t.position);
		if (args["speed"] != null) tween.speed = System.Convert.ToSingle(args["speed"]);
		if (args["time"] != null) tween.time = System.Convert.ToSingle(args["time"]);
		tween.loop = "loop".Equals(args["loopType"]) || "loop".Equals(args["looptype"]);
		if (tween.points.Count > 0) target.transform.position = tween.points[0];
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time) { }

	public static void DrawLine(Transform[] line, Color color) { }

	public static void DrawPath(Transform[] path, Color color) { }

	void Update()
	{
		float total = 0f;
		for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
		if (total <= 0f) { Destroy(this); return; }
		float move = (speed > 0f ? speed : (time > 0f ? total / time : total)) * Time.deltaTime;
		while (move > 0f)
		{
			float length = Vector3.Distance(points[segment], points[segment + 1]);
			if (along + move < length)
			{
				along += move;
				transform.position = Vector3.Lerp(points[segment], points[segment + 1], along / length);
				return;
			}
			move -= length - along;
			along = 0f;
			segment++;
			transform.position = points[segment];
			if (segment < points.Count - 1) continue;
			if (!loop) { Destroy(this); return; }
			segment = 0;
			transform.position = points[0];
		}
	}
}
