/*
 * Spins the object about z at speed full turns per second.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour
{
		public float speed=1.0f;
		void Start(){
		
		}
		void Update(){
				transform.Rotate(new Vector3(0,0,360)*speed*Time.deltaTime);
		}
}
