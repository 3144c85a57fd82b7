/*
 * Holds an inspector-set transform and skeleton animation reference; Start does nothing.
 */
using UnityEngine;

public class GetTransformNeed : MonoBehaviour
{
	public Transform transNeed;
	public SkeletonAnimation skeletonanimation ;
	void Start()
	{
		
	}
}
