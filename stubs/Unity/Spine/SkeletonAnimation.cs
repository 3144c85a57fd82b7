// Stand-in for the Spine 2.x Unity components (SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation;
// global namespace as in that runtime): no mesh is built; SkeletonAnimation advances its
// AnimationState each frame with Time.deltaTime.
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject { }

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;

	public void Awake()
	{
		Reset();
	}

	// Rebuilds the skeleton from skeletonDataAsset and initialSkinName (nothing to build here).
	public virtual void Reset() { }
}

public class SkeletonAnimation : SkeletonRenderer
{
	public bool loop;
	public float timeScale = 1f;

	Spine.AnimationState mState;
	string mAnimationName;

	// Made in Reset (at Awake); made on first use too, for a component whose Awake has not run.
	public Spine.AnimationState state
	{
		get
		{
			if (mState == null) mState = new Spine.AnimationState();
			return mState;
		}
	}

	// Plays the named animation on track 0 (loop field); empty clears the track.
	public string AnimationName
	{
		get
		{
			Spine.TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.animation.name;
		}
		set
		{
			if (value == mAnimationName) return;
			mAnimationName = value;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	// A new skeleton gets a new AnimationState (handlers added to the old one are dropped), which
	// starts AnimationName again if one is set.
	public override void Reset()
	{
		base.Reset();
		mState = new Spine.AnimationState();
		if (!string.IsNullOrEmpty(mAnimationName)) mState.SetAnimation(0, mAnimationName, loop);
	}

	public virtual void Update()
	{
		state.Update(Time.deltaTime * timeScale);
	}
}
