/*
 * Subscribes an empty handler to the Spine event stream of the SkeletonAnimation on this
 * GameObject, replacing any inspector-assigned skeleton.
 */
using UnityEngine;
using Spine;

public class animationEvent : MonoBehaviour
{
    //addEvent	

    public SkeletonAnimation skeleton ;
    // Use this for initialization
    void Start()
    {
        skeleton = GetComponent<SkeletonAnimation>();

        skeleton.state.Event += HandleEvent;
    }

    void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
    }
}
