/*
 * Gives a UI button its focus look: a "choose" child switched on and off, a scale pop, and for
 * most buttons a ring particle. Awake sets behaviour by tag: "levelButton" gets no particle and no
 * wrap-around in ControlUITV, and "staticButton" and "levelButton" get no scale pop. ControlUITV
 * drives the look through Choose. In touch mode Choose keeps "mainmenuButton" buttons highlighted
 * and hides the highlight on all others. OnClick briefly swaps the choose sprite.
 */
using UnityEngine;
using System.Collections;

public class TVBtn : MonoBehaviour
{
    private GameObject chooseEffect;
    private TweenScale tweenscale;
    private ParticleSystem particle;
    private UISprite chooseSprite;
    private bool showBtnEffect;
    public bool canEndToEnd = true;
    private UIRoot uiroot;
    void Awake()
    {
        // Unfocused buttons sit at 0.9 scale and focused ones at 1.
        transform.localScale = new Vector3(0.9f, 0.9f);
        uiroot = FindObjectOfType<UIRoot>();
        chooseEffect = transform.FindChild("choose").gameObject;
        chooseSprite = chooseEffect.GetComponent<UISprite>();
        if (tag != "levelButton")
        {
            // Buttons without the "levelButton" tag need a "choose/Cy_choose ring" child with a
            // ParticleSystem.
            particle = chooseEffect.transform.FindChild("Cy_choose ring").GetComponent<ParticleSystem>();
            showBtnEffect = true;
        }
        else
        {
            canEndToEnd = false;
        }
        chooseEffect.SetActive(false);
        if (tag != "staticButton" && tag != "levelButton")
        {
            // The pop copies its settings from the TweenScale on the "choose" child, when it has one.
            tweenscale = NGUITools.AddMissingComponent<TweenScale>(gameObject);
            // Stays off until Choose(true) restarts it.
            tweenscale.enabled = false;
            TweenScale chooseTween = chooseEffect.GetComponent<TweenScale>();
            if (chooseTween != null)
            {
                // Turns off the child's own tween, so only the copy on the button plays.
                chooseTween.enabled = false;
                tweenscale.from = chooseTween.from;
                tweenscale.to = chooseTween.to;
                tweenscale.style = chooseTween.style;
                tweenscale.duration = chooseTween.duration;
                tweenscale.animationCurve = chooseTween.animationCurve;
            }
        }
    }

    void Start()
    {
        // In touch mode, main menu buttons stay chosen from the start, with their inner
        // "chooseSprite" hidden.
        if (GameManager.showFightTouchButtons && tag.Equals("mainmenuButton"))
        {
            this.Choose(true);
            if (transform.FindChild("choose/chooseSprite"))
            {
                transform.FindChild("choose/chooseSprite").gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Stops the ring and flashes the sprite.
    /// </summary>
    void OnClick()
    {
        if (particle != null)
        {
            particle.Stop();
        }
        if (showBtnEffect && chooseSprite != null)
        {
            // Runs on the UIRoot, so the sprite restore still happens if the click deactivates
            // this button.
            uiroot.StartCoroutine(WaitChangePicture(0.2f));
        }
    }

    private IEnumerator WaitChangePicture(float timer)
    {
        chooseSprite.spriteName = "finger_02";
        yield return new WaitForSeconds(timer);
        chooseSprite.spriteName = "finger_01";
        yield break;
    }
    public void Choose(bool open)
    {
        if (chooseEffect)
        {
            chooseEffect.SetActive(open);
        }
        else
        {
            // Looks the "choose" child up again when no reference is cached.
            chooseEffect = transform.FindChild("choose").gameObject;
            chooseEffect.SetActive(open);
        }

        // Outside touch mode, focusing restarts the pop, plays the ring and sets full scale.
        if (open && !GameManager.showFightTouchButtons)
        {
            if (tweenscale != null)
            {
                tweenscale.enabled = false;
                tweenscale.ResetToBeginning();
                tweenscale.PlayForward();
            }
            if (showBtnEffect)
            {
                // showBtnEffect is set only where Awake found the particle.
                particle.Play();
            }
            transform.localScale = Vector3.one;
        }
        if (!open)
        {
            if (tweenscale != null)
            {
                tweenscale.enabled = false;
                tweenscale.ResetToBeginning();
                tweenscale.gameObject.transform.localScale = Vector3.one;
            }
            if (particle != null)
            {
                particle.Stop();
            }
            transform.localScale = new Vector3(0.9f, 0.9f);
        }
        // Runs last, so in touch mode the tag decides the highlight whatever open says.
        if (GameManager.showFightTouchButtons)
        {
            if (tag.Equals("mainmenuButton"))
            {
                if (chooseEffect)
                {
                    chooseEffect.SetActive(true);
                }
                if (tweenscale)
                {
                    tweenscale.enabled = true;
                }
            }
            else
            {
                chooseEffect.SetActive(false);
            }
        }
    }
}
