/*
 * Fills the infinite-mode result screen with score, coins, role bonus and the saved best score for
 * the current mode. It also fills up to killIcon.Length monster kill rows and shows the new-record
 * markers when asked.
 */
using UnityEngine;

using System.Collections.Generic;

public class InfiniteGameOverPanel : MonoBehaviour
{
    public UILabel pointLabel;
    public UILabel coinLabel;
    public UILabel roleAddLabel;
    public UILabel historyTotalPointLabel;
    public GameObject iconNew;
    public UISprite[] killIcon;
    public UILabel[] killCount;
    public GameObject SortUpTipPanel;
    public UISprite headIcon;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetValue(int point, int coin, int roleAdd, List<IconCount> monsterkills, bool newscore)
    {
        pointLabel.text = point + "";
        coinLabel.text = coin.ToString();
        roleAddLabel.text = roleAdd + "%";
        int historypoint = 0;
        // Single-player infinite reads challenge slot 1 and two-player reads slot 2; the fight
        // modes leave the history label untouched.
        switch (GameManager.gamemode)
        {
            case GameMode.INFINITE:
                historypoint = Global.savedata.getchallengedata(1).score;
                historyTotalPointLabel.text = historypoint + "";
                break;
            case GameMode.INFINITE2P:
                historypoint = Global.savedata.getchallengedata(2).score;
                historyTotalPointLabel.text = Global.savedata.getchallengedata(2).score + "";
                break;
            case GameMode.LOCALFLGHT:
            case GameMode.AIFLGHT:
            default:
                break;
        }

        // SortUpTipPanel is shown only when iconNew is assigned.
        if (iconNew != null && newscore)
        {
            iconNew.SetActive(true);
            SortUpTipPanel.SetActive(true);
        }


        // Rows beyond the kill list are hidden through their parent: with 5 icons and 3 kill
        // entries, rows 3 and 4 are hidden, and entries past the last icon are dropped. killCount
        // must be at least as long as killIcon.
        for (int i = 0; i < killIcon.Length; i++)
        {
            if (i < monsterkills.Count)
            {
                killIcon[i].spriteName = monsterkills[i].iconname;
                killCount[i].text = "X" + monsterkills[i].count;
            }
            else
            {
                killIcon[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    //加载完成后销毁提示
    public void DestroySortUpTipPanel()
    {
        // Removes the tip object itself rather than hiding it.
        Object.Destroy(SortUpTipPanel);
    }
}
