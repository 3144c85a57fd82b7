using UnityEngine;
using System.Collections;

/// <summary>
/// Drags this object vertically with the mouse or a touch, keeping x fixed at its starting value
/// and y between limitYUp and limitYDown.
/// </summary>
public class DragPlayer : MonoBehaviour {	
	public Transform limitYUp;
	public Transform limitYDown;
	
	private Vector3 _vec3TargetScreenSpace;			//Target's screen space position	
	private Vector3 _vec3TargetWorldSpace;			//The World Space position of target	
	private Transform _trans;						//The transform component of this gameobject, which has this script attached	
	private Vector3 _vec3MouseScreenSpace;			//The mouse;s Screem Space postion				
	private Vector3 _lastvec3MouseScreenSapace;		//Last frame's position of mouse in Screen space
	private float lockedX;
	public TouchType touchtype=TouchType.DRAG;
	private MoveDirection dir=MoveDirection.NULL;
	void Awake(){
		_trans=this.transform;
		// The x position is captured once here, so moving the object horizontally after Awake has
		// no effect on dragging.
		lockedX=_trans.position.x;
	}
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Unity runs OnMouseDown as a coroutine when it returns IEnumerator, so this loop lasts as
	/// long as button 0 is held and advances once per fixed step.
	/// </summary>
	IEnumerator OnMouseDown(){
		if(touchtype==TouchType.DRAG){
			_vec3MouseScreenSpace=new Vector3(Input.mousePosition.x,Input.mousePosition.y);
			while(Input.GetMouseButton(0)){
				//keep track of the mouse position
				_vec3MouseScreenSpace=new Vector3(Input.mousePosition.x,Input.mousePosition.y);				
				//convert the mouse position to world space
				_vec3TargetWorldSpace=Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);
				// Past either limit the object is pinned to that limit's y instead of following
				// the pointer, so it never leaves the band.
				if(_vec3TargetWorldSpace.y>limitYUp.position.y){
					// z is always forced to 2 while dragging, whatever z the object started with.
					_trans.position=new Vector3(lockedX,limitYUp.position.y,2);
					yield return new WaitForFixedUpdate();
				}else if(_vec3TargetWorldSpace.y<limitYDown.position.y){
					_trans.position=new Vector3(lockedX,limitYDown.position.y,2);
					yield return new WaitForFixedUpdate();
				}else{
					_vec3TargetWorldSpace=new Vector3(lockedX,_vec3TargetWorldSpace.y,2);
					_trans.position=_vec3TargetWorldSpace;
					yield return new WaitForFixedUpdate();
				}
				
			}
		}else if(touchtype==TouchType.ROCKER){
			// In ROCKER mode only the pointer position is recorded and the object is never moved
			// here.
			while(Input.GetMouseButton(0)){
				_vec3MouseScreenSpace=new Vector3(Input.mousePosition.x,Input.mousePosition.y);
				yield return new WaitForFixedUpdate();
			}
		}
	}
}
