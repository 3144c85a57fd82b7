/*
 * At Start this panel is hidden when GameManager.showFightTouchButtons is true and shown
 * otherwise.
 */
using UnityEngine;

//根据电视控制开关，控制底部UI界面如UIButton和UIJoystick的显隐
public class ShowOrHideTVControlPanel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (GameManager.showFightTouchButtons)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }
}
