/*
 * Restarts this object's position tween from wherever the object now sits.
 */
using UnityEngine;

public class Roleitem : MonoBehaviour
{
    private TweenPosition tp;

    public void Finish()
    {
        TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();
        tp.from = this.gameObject.transform.localPosition;
        tp.ResetToBeginning();
        return;
    }
}
