/*
 * While this object is enabled the listed objects are hidden; on disable the Spine animation is
 * reset, if one is assigned, and the listed objects are shown again.
 */
using UnityEngine;

public class SpineAnimationControlUI : MonoBehaviour {
    public GameObject[] objs;
    public SkeletonAnimation spineAnimation;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
        if (objs != null)
            foreach (GameObject obj in objs)
                obj.SetActive(false);
    }

    void OnDisable()
    {
        if (spineAnimation != null)
            spineAnimation.Reset();
        if (objs != null)
            foreach (GameObject obj in objs)
                obj.SetActive(true);
    }
}
