/*
 * Pages the level-select screen between sections of 20 levels and drives the ControlUITV on the
 * same object. levelindex picks the section. It is set from the saved unlock limit, or from the
 * level just left, on enable, and moved by up/down keys, axes or vertical swipes. The updateInfo
 * coroutine applies it by placing the scrollLevel tween, loading that section's buttons into
 * controlTv and refreshing it. Update acts only while MainMenu.controlTV is that ControlUITV and
 * tween03 is not playing; a section change restarts tween03 and applies the section after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LevelUpDown : MonoBehaviour
{
    public MainMenu main;
    /// <summary>
    /// Each is turned off and on again after a section update.
    /// </summary>
    public GameObject[] biglevels;
    /// <summary>
    /// One parent per section, indexed by levelindex, which updateInfo caps at 3, so four entries
    /// are needed.
    /// </summary>
    public Transform[] buttonsFather;
    /// <summary>
    /// Zero-based section; level n sits in section (n-1)/20 at column (n-1)%20, so level 45 is
    /// section 2, column 4.
    /// </summary>
    private int levelindex = 0;
    private ControlUITV controlTv;
    public TweenPosition scrollLevel;
    private int limit;
    private bool isAniamtion = false;


    public GameObject upTipObj;
    public GameObject downTipObj;
    public UISprite sectionNameSprite;

    private void Awake()
    {
        // Needs a ControlUITV on the same GameObject.
        controlTv = GetComponent<ControlUITV>();
    }

    /// <summary>
    /// Jumps straight to the section holding the unlock limit, or the level just played when
    /// returning from a fight, and clears that return flag.
    /// </summary>
    private void OnEnable()
    {
        limit = Global.savedata.getLevellimit();
        if (GameManager.backtochoooseLevel)
        {
            limit = GameManager.currentLevel;
            GameManager.backtochoooseLevel = false;
        }
        // Not capped here; a limit of 81 gives section 4 until updateInfo caps it at 3.
        levelindex = (limit - 1) / 20;
        // Setting from, to and localPosition to one value places the scroll instantly; section 2
        // sits at y = 2 × 641 = 1282.
        scrollLevel.from = new Vector3(0, levelindex * tweenPosY, 546);
        scrollLevel.to = new Vector3(0, levelindex * tweenPosY, 546);
        scrollLevel.transform.localPosition = new Vector3(0, levelindex * tweenPosY, 546);
        // Focuses row 0 at the level's column; updateInfo(0) then loads this section's buttons and
        // keeps that column.
        controlTv.setPos(0, (limit - 1) % 20);
        StartCoroutine(updateInfo(0));
    }

    void Start()
    {
        upTipObj.SetActive(false);
        downTipObj.SetActive(false);
        UpdateSectionMessage();
    }

    /// <summary>
    /// Shows the swipe tips in touch mode only; outside it the tips keep whatever state Start left.
    /// </summary>
    private void UpdateSectionMessage()
    {
        if (GameManager.showFightTouchButtons)
        {
            switch (levelindex)
            {
                case 0:
                        // The down tip appears when the next section's first level is unlocked:
                        // 21, 41 and 61 for sections 0, 1 and 2.
                        if (Global.savedata.getLevellimit() >= 21)
                        {
                            
                            if (downTipObj.activeSelf == false)
                            {
                                downTipObj.SetActive(true);
                            }
                            if (upTipObj.activeSelf == true)
                            {
                                upTipObj.SetActive(false);
                            }
                            
                        }
                        else
                        {
                            if (upTipObj.activeSelf == true)
                            {
                                upTipObj.SetActive(false);
                            }
                            if (downTipObj.activeSelf == true)
                            {
                                downTipObj.SetActive(false);
                            }
                        }
                        break;
                case 1:
                    if (upTipObj.activeSelf == false)
                    {
                        upTipObj.SetActive(true);
                    }
                    if (Global.savedata.getLevellimit() >= 41)
                    {
                        if (downTipObj.activeSelf == false)
                        {
                            downTipObj.SetActive(true);
                        }
                    }
                    else
                    {
                        if (downTipObj.activeSelf == true)
                        {
                            downTipObj.SetActive(false);
                        }
                    }
                    break;

                case 2:
                    if (upTipObj.activeSelf == false)
                    {
                        upTipObj.SetActive(true);
                    }
                    if (Global.savedata.getLevellimit() >= 61)
                    {
                        if (downTipObj.activeSelf == false)
                        {
                            downTipObj.SetActive(true);
                        }
                    }
                    else
                    {
                        if (downTipObj.activeSelf == true)
                        {
                            downTipObj.SetActive(false);
                        }
                    }
                    break;

                // The last section shows the up tip only.
                case 3:
                    if (upTipObj.activeSelf == false)
                    {
                        upTipObj.SetActive(true);
                    }
                    if (downTipObj.activeSelf == true)
                    {
                        downTipObj.SetActive(false);
                    }
                    break;
                // Any other section hides both tips.
                default:
                    upTipObj.SetActive(false);
                    downTipObj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Same placement as OnEnable, but always taken from GameManager.currentLevel; the local limit
    /// leaves the field unchanged.
    /// </summary>
    public void UselastPos()
    {
        int limit = GameManager.currentLevel;
        GameManager.backtochoooseLevel = false;
        levelindex = (limit - 1) / 20;
        scrollLevel.from = new Vector3(0, levelindex * tweenPosY, 546);
        scrollLevel.to = new Vector3(0, levelindex * tweenPosY, 546);
        scrollLevel.transform.localPosition = new Vector3(0, levelindex * tweenPosY, 546);
        controlTv.setPos(0, (limit - 1) % 20);
        StartCoroutine(updateInfo(0));

    }

    void Update()
    {
        // Once a change starts tween03, Update returns until tween03 is disabled again, which
        // limits held axis input to one section change per tween.
        if (main.controlTV != controlTv || main.tween03.enabled == true)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxisRaw("Axis 2") > 0.1 || Input.GetAxis("Axis 6") < -0.2f)
        {
            PressUp();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetAxisRaw("Axis 2") < -0.1 || Input.GetAxis("Axis 6") > 0.2f)
        {
            PressDown();
        }

        // Consumes a change flagged by PressUp or PressDown, plays tween03 and loads the new
        // section 0.5 s later.
        if (change)
        {
            change = false;
            main.tween03.ResetToBeginning();
            main.tween03.enabled = true;
            StartCoroutine(updateInfo(0.5f));
        }

        if (GameManager.showFightTouchButtons)
        {
            TouchChangelevelindex();
        }
    }

    /// <summary>
    /// Set by PressUp or PressDown and cleared by the next Update.
    /// </summary>
    bool change = false;

    /// <summary>
    /// Vertical offset of one section in scrollLevel's local space.
    /// </summary>
    private float tweenPosY = 641f;
    /// <summary>
    /// After t seconds, places the scroll and loads levelindex's buttons into controlTv.
    /// </summary>
    private IEnumerator updateInfo(float t)
    {

        yield return new WaitForSeconds(t);

        int limit = Global.savedata.getLevellimit();
        // Ahead of the unlocked section, focus goes to the first button; after a section change (t
        // above 0) into the unlocked section, to the furthest unlocked level. The zero-delay calls
        // keep the level their caller focused.
        if (levelindex > (limit - 1) / 20)
        {
            controlTv.setPos(0, 0);
        }
        else if (levelindex == (limit - 1) / 20 && t > 0)
        {
            levelindex = (limit - 1) / 20;
            controlTv.setPos(0, (limit - 1) % 20);
        }
        // Caps the section so it stays within buttonsFather's four entries.
        if (levelindex > 2)
        {
            levelindex = 3;
        }
        scrollLevel.from = new Vector3(0, levelindex * tweenPosY, 546);
        scrollLevel.to = new Vector3(0, levelindex * tweenPosY, 546);
        scrollLevel.transform.localPosition = new Vector3(0, levelindex * tweenPosY, 546);
        // Children are read in hierarchy order; a child without a TVBtn leaves a null gap in the
        // grid.
        TVBtn[] buttons = new TVBtn[buttonsFather[levelindex].childCount];
        int i = 0;
        foreach (Transform item in buttonsFather[levelindex].transform)
        {
            buttons[i] = item.GetComponent<TVBtn>();
            i++;
        }
        // Replaces the grid's source; refresh rebuilds it and restores the highlight.
        controlTv.buttons = buttons;
        controlTv.refresh();

        for (int v = 0; v < biglevels.Length; v++ )
        {
            // Turning each object off and on reruns its OnDisable and OnEnable.
            biglevels[v].SetActive(false);
            biglevels[v].SetActive(true);
        }
    }

    /// <summary>
    /// Advances a section only when the next one's first level is unlocked or
    /// GameManager.unlocklevel is set; at section 3 it does nothing.
    /// </summary>
    public void PressDown()
    {
        if (levelindex == 0)
        {
            if (Global.savedata.getLevellimit() >= 21 || GameManager.unlocklevel)
            {
                levelindex++;
                change = true;
            }
        }
        else if (levelindex == 1)
        {
            if (Global.savedata.getLevellimit() >= 41 || GameManager.unlocklevel)
            {
                levelindex++;
                change = true;
            }
        }
        else if (levelindex == 2)
        {
            if (Global.savedata.getLevellimit() >= 61 || GameManager.unlocklevel)
            {
                levelindex = 3;
                change = true;
            }
        }
        UpdateSectionMessage();
    }

    /// <summary>
    /// Goes back one section unless already at section 0.
    /// </summary>
    public void PressUp()
    {
        if (levelindex > 0)
        {
            levelindex--;
            change = true;
        }
        UpdateSectionMessage();
    }
    private Vector3 startFingerPos;
    private Vector3 endFingerPos;
    private bool endTouch;

    /// <summary>
    /// Compares touch 0's start and end positions; a vertical move over 80 pixels pages the
    /// sections.
    /// </summary>
    private void TouchChangelevelindex()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                startFingerPos = Input.GetTouch(0).position;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // The end flag is raised and consumed in the same frame, after endFingerPos takes
                // the final position.
                endTouch = true;
            }
            endFingerPos = Input.GetTouch(0).position;
            if (endTouch)
            {
                endTouch = false;
                float distanceY = Mathf.Abs(endFingerPos.y - startFingerPos.y);
                if (distanceY > 80)
                {
                    // Screen y grows upward, so an upward swipe calls PressDown and a downward one
                    // calls PressUp; a move of exactly 80 is ignored.
                    if (endFingerPos.y - startFingerPos.y > 80)
                    {
                        PressDown();
                    }
                    else
                    {
                        PressUp();
                    }
                }
            }
        }
    }
}
