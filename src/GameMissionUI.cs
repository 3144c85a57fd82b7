/*
 * One row of the in-game mission list, with an icon, text, a progress label and an optional fill
 * bar, check mark and star. complete marks the row done once, and Incomplete resets it so it can
 * be completed again.
 */
using UnityEngine;

public class GameMissionUI : MonoBehaviour
{
    public UISprite icon;
    public UILabel note;
    public UILabel progress;
    public UISprite check;
    public UISprite fill;
    public GameObject star;
    public bool completemission = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setNote(string text)
    {
        note.text = text;
    }

    /// <summary>
    /// fillper goes straight to the sprite's fillAmount, so 0.5 shows the bar half full; rows
    /// without a fill sprite only update the text.
    /// </summary>
    public void setProgress(string text, float fillper)
    {
        progress.text = text;
        if (fill)
        {
            fill.fillAmount = fillper;
        }
    }

    /// <summary>
    /// Shows the count with an "X" prefix, so 5 becomes "X5".
    /// </summary>
    public void SetValue(int killNumber, string iconName)
    {
        progress.text = "X" + killNumber;
        icon.spriteName = iconName;
    }

    public void setIcon(string n)
    {
        icon.spriteName = n;
    }

    public void complete()
    {
        // The flag makes repeated calls do nothing, so the sound plays and the marks appear only
        // on the first call after a reset.
        if (completemission)//完成任务已经调用过了
        {
        }
        else
        {
            completemission = true;
            AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.combo1), transform.position);

            if (check != null)
            {
                check.enabled = true;
                // The check's object may be inactive, so both the sprite and its object are turned
                // on.
                if (!check.gameObject.activeSelf)
                {
                    check.gameObject.SetActive(true);
                }
            }
            if (star != null)
            {
                star.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clears the flag and hides the check sprite and the star; the check's object stays active,
    /// and complete handles either state.
    /// </summary>
    public void Incomplete()// recover
    {
        completemission = false;
        if (check)
        {
            check.enabled = false;
        }

        if (star)
        {
            star.SetActive(false);
        }
    }
}
