/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class Story : MonoBehaviour
{
		void Start(){

		}
		
		void Update(){
		
		}	
}
