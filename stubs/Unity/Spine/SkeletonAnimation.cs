// Stand-in for the Spine 2.x Unity components (SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation;
// global namespace as in that runtime): no mesh is built; SkeletonAnimation advances its
// AnimationState each frame with Time.deltaTime.
// Every SkeletonAnimation here stands for one set up in a scene or prefab, whose inspector names
// the animation it starts with. That data is absent, so it starts with "idle", looping (the rest
// animation the scripts queue everywhere): the monsters' and bosses' Update read
// state.GetCurrent(0).animation.name from the first frame on, before they set any animation.
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject { }

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;

	// Rebuilds the skeleton from skeletonDataAsset and initialSkinName (nothing to build here).
	public virtual void Reset() { }
}

public class SkeletonAnimation : SkeletonRenderer
{
	public bool loop = true;
	public float timeScale = 1f;

	Spine.AnimationState mState;
	string mAnimationName = "idle";

	// Made at Awake, or on first use for a component whose Awake has not run yet (inactive object).
	public Spine.AnimationState state
	{
		get
		{
			if (mState == null) Reset();
			return mState;
		}
	}

	// Plays the named animation on track 0 (loop field); empty clears the track.
	public string AnimationName
	{
		get { return mAnimationName; }
		set
		{
			if (value == mAnimationName) return;
			mAnimationName = value;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	public void Awake()
	{
		if (mState == null) Reset();
	}

	// A new skeleton gets a new AnimationState (handlers added to the old one are dropped), which
	// starts AnimationName again if one is set.
	public override void Reset()
	{
		base.Reset();
		mState = new Spine.AnimationState();
		if (!string.IsNullOrEmpty(mAnimationName)) mState.SetAnimation(0, mAnimationName, loop);
	}

	public void Update()
	{
		state.Update(Time.deltaTime * timeScale);
	}
}
