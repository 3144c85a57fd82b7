/*
 * Orbits point clockwise at 90 degrees per second while spinning counterclockwise at 180.
 */
using UnityEngine;

public class RotateSelf2D : MonoBehaviour
{
		public Transform point;
		void Start(){
		
		}
		void Update(){
			transform.RotateAround(point.position, new Vector3(0.0f, 0.0f, 1.0f), -90*Time.deltaTime);
				transform.Rotate(new Vector3(0,0,180)*Time.deltaTime);
		}
}
