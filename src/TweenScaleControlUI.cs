/*
 * Records the object's starting scale and position in Awake. On disable it rewinds and re-enables
 * its tweens and restores those values, so the entrance animation replays on the next enable.
 */
using UnityEngine;

public class TweenScaleControlUI : MonoBehaviour
{
    private TweenScale tweenscale;
    private Vector3 scale;
    private Vector3 pos;
    public TweenPosition tweenpos;
    public TweenAlpha tweenalpha;
    public UISprite uisprite;

    void Awake()
    {
        tweenscale = GetComponent<TweenScale>();
        scale = transform.localScale;
        pos = transform.localPosition;
    }
    // Use this for initialization
    void Start()
    {

    }

    void OnDisable()
    {
        tweenscale.ResetToBeginning();
        transform.localScale = scale;
        // Enabled while the object is inactive, so the tween starts again once it is reactivated.
        tweenscale.enabled = true;
        if (tweenpos != null)
        {
            tweenpos.ResetToBeginning();
            tweenpos.enabled = true;
            transform.localPosition = pos;
        }
        // The alpha resets to 0 only when both tweenalpha and uisprite are assigned.
        if (tweenalpha != null && uisprite != null)
        {
            tweenalpha.ResetToBeginning();
            tweenalpha.enabled = true;
            uisprite.alpha = 0;
        }
    }
}
