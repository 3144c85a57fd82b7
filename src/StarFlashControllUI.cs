/*
 * Runs the star and level-button scale tweens only while this object is enabled and stops them
 * when it is disabled. Each reference is null-checked, so either may be left unassigned.
 */
using UnityEngine;
//控制两颗星星闪烁的幅度
public class StarFlashControllUI : MonoBehaviour
{
    public TweenScale[] ts_stars;
    public TweenScale ts_levelButton;

    // Use this for initialization
    void Awake()
    {
    }
    void Start()
    { 
    }
    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        if (ts_stars != null)
        {
            foreach (TweenScale ts in ts_stars)
            {
                ts.enabled = true;
            }
        }
        if (ts_levelButton != null)
        {
            ts_levelButton.enabled = true;
        }
    }
    void OnDisable()
    {
        if (ts_stars != null)
        {
            foreach (TweenScale ts in ts_stars)
            {
                ts.enabled = false;
            }
        }
        if (ts_levelButton != null)
        {
            ts_levelButton.enabled = false;
            // After rewinding, the scale is also forced to one, so the button ends at normal size
            // wherever the tween stopped.
            ts_levelButton.ResetToBeginning();
            ts_levelButton.gameObject.transform.localScale = Vector3.one;
        }
    }
}
