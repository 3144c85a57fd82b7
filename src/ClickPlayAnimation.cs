/*
 * On click, plays hitanim once on track 0 and queues idleanim to loop right after it with no
 * delay, so the skeleton falls back to idle.
 */
using UnityEngine;
using Spine;

public class ClickPlayAnimation : MonoBehaviour {
	public SkeletonAnimation skeletonAnimation;
	public string hitanim;
	public string idleanim;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnClick(){
		if(skeletonAnimation){
			skeletonAnimation.state.SetAnimation(0,hitanim,false);
			skeletonAnimation.state.AddAnimation(0,idleanim,true,0);
		}
	}
}
