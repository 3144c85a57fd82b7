/*
 * On each enable, plays the position tween forward or in reverse per moveToRight, but only while
 * fight touch buttons are hidden.
 */
using UnityEngine;

public class OnablePlayTweenUI : MonoBehaviour {
 
	public bool moveToRight;

	public TweenPosition tweenpos;
	
	void OnEnable ()
	{
		if ( GameManager.showFightTouchButtons == false )
		{
			if (tweenpos != null)
			{
				if (moveToRight == true)
				{
					tweenpos.PlayForward();
				}
				else
				{
					tweenpos.PlayReverse();
				}
			}
		}
	}

	public void MoveToRight()
	{
		if (tweenpos != null)
		{
			// Unlike MoveToLeft, this does nothing unless moveToRight is set.
			if (moveToRight == true)
			tweenpos.PlayForward();
		}
	}

	public void MoveToLeft()
	{
		if (tweenpos != null)
		{
			tweenpos.PlayReverse();
		}
	}
}
