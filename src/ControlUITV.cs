/*
 * Moves a highlight across a grid of TVBtn buttons using arrow keys, joystick axes and joystick
 * buttons, and fires the focused button's OnClick on a confirm key. refresh lays the flat buttons
 * array out row by row into buttons2v, so it must run (through OnEnable or setPos) before Update
 * indexes the grid. Update acts only when no MainMenu is linked or MainMenu.controlTV is this
 * instance. The Judge methods move nowX/nowY and report whether they moved, and Update then moves
 * the Choose highlight to the new cell. It also eases two optional sliders toward values read from
 * the focused button or its parent AchievementUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class ControlUITV : MonoBehaviour
{
    public MainMenu main;
    public GameObject backBtn;
    /// <summary>
    /// Flat, row-major list of XCount*YCount cells; null entries are gaps that navigation skips.
    /// </summary>
    public TVBtn[] buttons;
    public int XCount;
    public int YCount;

    /// <summary>
    /// Indexed [row, column], that is [nowY, nowX].
    /// </summary>
    private TVBtn[,] buttons2v;
    private int nowX;
    private int nowY;
    /// <summary>
    /// Starting cell, used on enable when nothing has focus yet or when the back button had it.
    /// </summary>
    public int XInit;
    public int YInit;
    public TVBtn nowBtn;
    public UILabel label;
    public string log = string.Empty;
    /// <summary>
    /// realtimeSinceStartup of the last move; with TimeTrigger at 0.4, held input repeats at most
    /// every 0.4 s.
    /// </summary>
    private float timeCounting;
    private float TimeTrigger = 0.4f;

    /// <summary>
    /// Reset on each focus change to 1.5 times the bar's remaining distance, so the bar arrives in
    /// about 2/3 s; from 0.2 to 0.8 that is 0.9 per second, 0.6 / 0.9 ≈ 0.67 s.
    /// </summary>
    private float speedPerSec = 1.0f;
    public UISlider dragSlider;
    public UISlider barSlider;
    private float targetPos;
    public float targetPos2;
    /// <summary>
    /// DOWN is set when the bar must rise toward a larger targetPos2 and UP when it must fall;
    /// Update snaps the bar once it reaches or passes the target in that direction.
    /// </summary>
    private MoveDirection dragDir;

    /// <summary>
    /// When set, the up and down arrows also trigger left and right moves.
    /// </summary>
    public bool leftrightequalupdown;
    /// <summary>
    /// When set, JudgeLeft and JudgeDown jump to fixed cells instead of stepping through the grid.
    /// </summary>
    public bool iscanJudgeUp;
    public bool canHideCloseBtn;

    private void Awake()
    {
        
    }

    /// <summary>
    /// Hides the back button's visuals only when touch buttons are off and canHideCloseBtn is set.
    /// </summary>
    void Start()
    {
        if (!GameManager.showFightTouchButtons && canHideCloseBtn)
        {
            HideCloseBtn();
        }
    }
    /// <summary>
    /// Resets the bar, restores focus and redraws the highlight each time the panel opens.
    /// </summary>
    public void OnEnable()
    {
        if (barSlider)
        {
            barSlider.value = 0;
        }
        // A previous focus survives re-enabling unless it was the back button, which sends focus
        // back to XInit/YInit.
        if (nowBtn == null)
        {
            nowX = XInit;
            nowY = YInit;
        }
        else if (backBtn != null)
        {
            if (nowBtn == backBtn.GetComponent<TVBtn>())
            {
                nowX = XInit;
                nowY = YInit;
            }

        }
        refresh();
    }

    /// <summary>
    /// Rebuilds the grid from buttons and moves the highlight to (nowY, nowX); LevelUpDown calls it
    /// after swapping the array.
    /// </summary>
    public void refresh()
    {
        // Clears the old highlight first, because the rebuilt grid may hold a different object at
        // the same cell.
        if (nowBtn)
        {
            nowBtn.Choose(false);
        }
        buttons2v = new TVBtn[YCount, XCount];
        for (int i = 0; i < YCount; i++)
        {
            for (int j = 0; j < XCount; j++)
            {
                // Row-major mapping: with XCount 5, buttons[7] lands at row 1, column 2.
                buttons2v[i, j] = buttons[i * XCount + j];
            }
        }
        // nowY and nowX must lie inside the new grid, or this index throws.
        nowBtn = buttons2v[nowY, nowX];
        if (nowBtn)
        {
            nowBtn.Choose(true);
        }
        if (dragSlider)
        {
            // With a dragSlider set, the focused button is expected to carry a levelButton; the
            // slider restarts at 0 and Update eases it toward sliderv.
            targetPos = nowBtn.GetComponent<levelButton>().sliderv;
            dragSlider.value = 0;
        }
        if (barSlider)
        {
            // The bar target is read only when the button's parent has an AchievementUI.
            if (nowBtn.transform.parent.GetComponent<AchievementUI>())
             targetPos2 = nowBtn.transform.parent.GetComponent<AchievementUI>().currentValue;
        }
    }
    /// <summary>
    /// Takes the row first, then the column.
    /// </summary>
    public void setPos(int y, int x)
    {
        nowY = y;
        nowX = x;
        refresh();
    }
    void Update()
    {
        // With a MainMenu linked, only the instance it names as controlTV handles input.
        if (main)
        {
            if (main.controlTV != this)
            {
                return;
            }
        }
        if (dragSlider && !GameManager.showFightTouchButtons)
        { 
            // Compares in thousandths, so movement stops within 0.002 of the target; at 0.2 per
            // second, going from 0 to 0.5 takes 2.5 s.
            if (Mathf.Abs(targetPos * 1000 - dragSlider.value * 1000) > 2)
            {
                if (dragSlider.value > targetPos)
                {
                    dragSlider.value -= 0.2f*Time.deltaTime;
                }
                else
                {
                    dragSlider.value += 0.2f * Time.deltaTime;
                }
            }
        }

        if (barSlider &&! GameManager.showFightTouchButtons)
        {
            // The bar keeps moving while it is still short of targetPos2 in dragDir; otherwise it
            // snaps to the target, so any overshoot lasts one frame at most.
            if ((dragDir == MoveDirection.DOWN && barSlider.value < targetPos2) || (dragDir == MoveDirection.UP && barSlider.value > targetPos2))
            {
                if (barSlider.value > targetPos2)
                {
                    barSlider.value -= speedPerSec * Time.deltaTime;
                }
                else
                {
                    barSlider.value += speedPerSec * Time.deltaTime;
                }
            }
            else
            {
                barSlider.value = targetPos2;
            }
        }

        // Escape or joystick button 3 clicks the back button, but only while that button's object
        // is active.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton3))
        {
            if (backBtn != null)
            {
                if (backBtn.activeSelf)
                {
                    backBtn.SendMessage("OnClick");
                }
            }
        }
        
        bool isChange = false;

        // Held keys and axes repeat a move at most every TimeTrigger seconds; every matching
        // direction moves in turn, and any move counts as a change.
        if (Time.realtimeSinceStartup - timeCounting >= TimeTrigger)
        {
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxisRaw("Axis 2") > 0.1 || Input.GetAxis("Axis 6") < -0.2f )
            {
                isChange = JudgeUp();
            }
            if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxisRaw("Axis 2") < -0.1 || Input.GetAxis("Axis 6") > 0.2f)
            {
                isChange |= JudgeDown();
            }
            if (Input.GetKey(KeyCode.LeftArrow) || (leftrightequalupdown ? Input.GetKey(KeyCode.UpArrow) : false) || Input.GetAxis("Axis 5") < -0.2f || Input.GetAxisRaw("Axis 1") < -0.1)
            {
                isChange |= JudgeLeft();
            }
            if (Input.GetKey(KeyCode.RightArrow) || (leftrightequalupdown ? Input.GetKey(KeyCode.DownArrow) : false) || Input.GetAxis("Axis 5") > 0.2f || Input.GetAxisRaw("Axis 1") > 0.1)
            {
                isChange |= JudgeRight();
            }
        }
        // Fresh arrow presses move focus at once even inside the repeat window, so tapping is not
        // rate-limited; axes move only through the timed path.
        if (!isChange)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                isChange = JudgeUp();
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                isChange |= JudgeDown();
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow) || (leftrightequalupdown ? Input.GetKeyDown(KeyCode.UpArrow) : false))
            {
                isChange |= JudgeLeft();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow) || (leftrightequalupdown ? Input.GetKeyDown(KeyCode.DownArrow) : false))
            {
                isChange |= JudgeRight();
            }
        }
        // The highlight and the confirm keys act only when the current cell holds a button.
        if (buttons2v[nowY, nowX])
        {
            if (isChange)
            {
                nowBtn.Choose(false);
                nowBtn = buttons2v[nowY, nowX];
                nowBtn.Choose(true);
                // Only a real move restarts the repeat timer.
                timeCounting = Time.realtimeSinceStartup;

                if (dragSlider)
                {
                    if (nowBtn.GetComponent<levelButton>())
                    {
                        // The slider target changes only when the new button has a levelButton.
                        targetPos = nowBtn.GetComponent<levelButton>().sliderv;
                    }
                }

                if (barSlider)
                {
                   // Unlike refresh, this reads the parent's AchievementUI without a check, so
                   // every button needs one when barSlider is set.
                   targetPos2 = nowBtn.transform.parent.GetComponent<AchievementUI>().currentValue;
                   speedPerSec = Mathf.Abs(targetPos2 - barSlider.value) * 1.5f;
                   if (targetPos2 > barSlider.value)
                   {
                       dragDir = MoveDirection.DOWN;
                   }
                   else
                   {
                       dragDir = MoveDirection.UP;
                   }
                }
            }
            // DPAD_CENTER and joystick buttons 0 and 1 click the focused cell.
            if (Input.GetKeyDown(GameManager.DPAD_CENTER) || Input.GetKeyDown(KeyCode.JoystickButton0)
                || Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                buttons2v[nowY, nowX].SendMessage("OnClick");
            }
        }
    }
    void FixedUpdate()
    {

    }



    /// <summary>
    /// Steps one column left, only onto a button whose collider is enabled; unlike up and down, it
    /// does not search past gaps.
    /// </summary>
    private bool JudgeLeft()
    {
        bool isChange = false;
        int XDisTo = 1;
        if (nowX - XDisTo >= 0)
        {
            if (buttons2v[nowY, nowX - XDisTo] && buttons2v[nowY, nowX - XDisTo].collider.enabled)
            {
                isChange = true;
                nowX -= XDisTo;
            }
            else if (nowBtn && iscanJudgeUp && buttons2v[0,0] != null)
            {
                nowX = 0;
                nowY = 0;
                isChange = true;
            }
            XDisTo++;
        }
        else
        {
            // At column 0, iscanJudgeUp jumps to (0,0); otherwise a canEndToEnd button wraps to
            // the last column.
            if (nowBtn && iscanJudgeUp)
            {
                nowX = 0;
                nowY = 0;
                isChange = true;
            }
            else if (nowBtn && nowBtn.canEndToEnd)
            {
                // This holds whenever XCount is at least 1.
                if (buttons2v.GetLength(1) - 1 >= 0)
                {
                    nowX = buttons2v.GetLength(1) - 1;
                    isChange = true;
                }
            }
        }
        return isChange;
    }
    /// <summary>
    /// Steps one column right onto an enabled button; at the last column a canEndToEnd button wraps
    /// to column 0.
    /// </summary>
    private bool JudgeRight()
    {
        bool isChange = false;
        int XDisTo = 1;
        if (nowX + XDisTo < buttons2v.GetLength(1))
        {
            if (buttons2v[nowY, nowX + XDisTo] && buttons2v[nowY, nowX + XDisTo].collider.enabled)
            {
                isChange = true;
                nowX += XDisTo;
            }
            XDisTo++;
        }
        else
        {
            if (nowBtn && nowBtn.canEndToEnd)
            {
                isChange = true;
                nowX = 0;
            }
        }
        return isChange;
    }
    /// <summary>
    /// Scans upward in the same column, past null or collider-disabled cells, and stops at the
    /// first usable one; from row 3 with row 2 empty and row 1 usable, nowY becomes 1.
    /// </summary>
    private bool JudgeUp()
    {
        bool isChange = false;
        for (int YDisTo = 1; nowY - YDisTo >= 0; YDisTo++)
        {
            if (buttons2v[nowY - YDisTo, nowX] && buttons2v[nowY - YDisTo, nowX].collider.enabled)
            {
                isChange = true;
                nowY -= YDisTo;
                break;
            }
        }
        return isChange;
    }
    private bool JudgeDown()
    {
        bool isChange = false;
        // With iscanJudgeUp, Down always jumps to row 1, column 2, so the grid then needs at least
        // 2 rows and 3 columns.
        if (iscanJudgeUp)
        {
            nowX = 2;
            nowY = 1;
            isChange = true;
            return isChange;
        }
        // Scans downward the same way JudgeUp scans upward.
        for (int YDisTo = 1; nowY + YDisTo < buttons2v.GetLength(0); YDisTo++)
        {
            if (buttons2v[nowY + YDisTo, nowX] && buttons2v[nowY + YDisTo, nowX].collider.enabled)
            {
                isChange = true;
                nowY += YDisTo;
                break;
            }
        }

        return isChange;
    }

    /// <summary>
    /// Hides only the sprites and the "choose" child, so backBtn stays active and Escape can still
    /// click it.
    /// </summary>
    private void HideCloseBtn()
    {
        if (backBtn)
        {
            UISprite[] closebuttonsprite = backBtn.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in closebuttonsprite)
            {
                sprite.enabled = false;
            }
        }
        if (backBtn && backBtn.transform.FindChild("choose"))
        {
            backBtn.transform.FindChild("choose").gameObject.SetActive(false);
        }
    }
}
