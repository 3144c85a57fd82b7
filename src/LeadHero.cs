/*
 * Shows the hero to try next. On each enable, currentID advances while the role with id currentID
 * + 1 has a non-zero id in the save data, stopping at 5. It then shows the matching hero, sets
 * GameManager.tryroleid and fills in the role's name. At 5 or above, a random hero is shown
 * instead.
 */
using UnityEngine;

public class LeadHero : MonoBehaviour
{
    public GameObject[] heros;
    /// <summary>
    /// Index into heros; the role id used elsewhere is currentID + 1.
    /// </summary>
    public int currentID = 1;
    int lastid;
    public UISprite roleNameSprite;
    public UILabel roleNameLabel;

    Role currentRole;

    void OnEnable()
    {
        while(currentID < 5 && Global.savedata.getRole(currentID + 1).id != 0) currentID++;
        // lastid is only updated in the else branch, so the random choice below is drawn again on
        // every enable.
        if (lastid != currentID)
        {
            if (currentID >= 5)//随机外观
            {
                for (int i = 0; i < heros.Length; i++)
                {
                    heros[i].SetActive(false);
                }
                heros[Random.Range(0, heros.Length)].SetActive(true);
            }
            else
            {
                for (int i = 0; i < heros.Length; i++)
                {
                    lastid = currentID;
                    if (i == currentID)
                    {
                        heros[i].SetActive(true);
                    }
                    else
                    {
                        heros[i].SetActive(false);
                    }
                    GameManager.tryroleid = currentID + 1;
                }
            }
        }
        ShowRoleMessage();
    }

    void ShowRoleMessage()
    {
        // Role info is looked up by currentID + 1, the same id given to tryroleid.
        currentRole = Global.foodielocation.getRoleInfo(currentID + 1);

        if(roleNameSprite != null)
        {
            roleNameSprite.spriteName = currentRole.name;
        }
        if (roleNameLabel != null)
        {
            // Only 1–4 have names; at 5 the label keeps its previous text.
            switch (currentID)
            {
                case 1:
                    roleNameLabel.text = "猴赛雷";
                    break;
                case 2:
                    roleNameLabel.text = "熊泰猫";
                    break;
                case 3:
                    roleNameLabel.text = "奥巴牛";
                    break;
                case 4:
                    roleNameLabel.text = "羊咩咩";
                    break;
                case 5:
                    break;
                default:
                    break;
            }
        }
    }
}
