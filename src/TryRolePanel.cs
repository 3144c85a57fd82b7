/*
 * On start, builds the recruit message by putting a role name, chosen from leadhero.currentID, in
 * front of talkStr.
 */
using UnityEngine;

public class TryRolePanel : MonoBehaviour
{
    public UILabel roleName;
    public UILabel roleHelpLabel;
    public LeadHero leadhero;

    private string talkStr = "想加入您的队伍。我一定会把对方打得落花流水！";
    private string rolename = string.Empty;

	// Use this for initialization
	void Start () {
        switch (leadhero.currentID)
        {
            case 1:
                rolename = "猴赛雷";
                break;
            case 2:
                rolename = "熊太猫";
                break;
            case 3:
                rolename = "奥巴牛";
                break;
            case 4:
                rolename = "羊咩咩";
                break;
            // IDs outside 1 to 4 leave the name empty, so the label shows talkStr alone.
            default:
                break;
        }

        roleHelpLabel.text = rolename + talkStr;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {

    }
}
