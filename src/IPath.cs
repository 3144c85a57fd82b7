/*
 * Moves this object along the waypoints in paths with a looping, linear iTween path at speed 8,
 * and draws that path in the editor as gizmos.
 */
using UnityEngine;
using System.Collections;

public class IPath : MonoBehaviour
{
	public Transform[] paths;
	void Start()
	{
		Hashtable hash = new Hashtable();
		hash.Add ("path",paths);
		hash.Add ("easeType", iTween.EaseType.linear);
		hash.Add ("loopType","loop");
		hash.Add ("speed", 8f);
		hash.Add ("movetopath", false);
		hash.Add ("orienttopath", false);
		iTween.MoveTo (gameObject, hash);
	}
	void OnDrawGizmos(){
		iTween.DrawLine(paths,Color.yellow);		
		iTween.DrawPath(paths,Color.red);
	}
}
