using UnityEngine;
using System.Collections;

/// <summary>
/// Loops a staged fight: the attacking tiger plays attack01, 0.3 seconds later the other plays
/// hurt_front, both then queue idle, and after a one-second pause the turn may pass.
/// </summary>
public class TwoTigers : MonoBehaviour {

	public SkeletonAnimation tiger1 ;
	public SkeletonAnimation tiger2 ;

	private int attacktiger = 1;
	// Use this for initialization
	void Start () {
		StartCoroutine (logic ());
	}
	IEnumerator logic(){
		while(true){
			if(attacktiger == 1){
			tiger1.state.SetAnimation (0,"attack01",false);
			tiger1.state.AddAnimation (0,"idle",true,0);	
			yield return new WaitForSeconds (0.3f);
			tiger2.state.SetAnimation (0,"hurt_front",false);
			tiger2.state.AddAnimation (0,"idle",true,0);
			// Range over 0 to 99 makes this true for 50 of 100 values, so the attacker switches
			// about half the time.
			if(Random.Range(0,100)<50)
				attacktiger = 2;

		}else{
			tiger2.state.SetAnimation (0,"attack01",false);
			tiger2.state.AddAnimation (0,"idle",true,0);	
			yield return new WaitForSeconds (0.3f);
			tiger1.state.SetAnimation (0,"hurt_front",false);
			tiger1.state.AddAnimation (0,"idle",true,0);
			
			if(Random.Range(0,100)<50)
				attacktiger = 1;
		}		
			yield return new WaitForSeconds (1f);
		}

	}
}
