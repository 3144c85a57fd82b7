/*
 * Fills one leaderboard row through SetValue, which sets the rank, name, score, background,
 * top-three cup and the highlight for the player's own row. For the player's own row it also
 * compares the rank with the one saved in PlayerPrefs last time, shows a rank-change sprite and
 * saves the new rank.
 */
using UnityEngine;

public class playerSortUI : MonoBehaviour {
    public UISprite background;
    public UISprite myBackground;
    public UISprite cup;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UILabel sortLabel;
    public GameObject upOrDown;

	// Use this for initialization
	void Start () {
        upOrDown.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetValue(string accountid,int sortNum, string _name, int _score, bool myself, bool isPVP, bool ranking)
    {
        // An unranked row shows "未上榜" (not ranked), a score of 0 and the local account's nickname
        // instead of the passed values.
        if (ranking)
        {
            sortLabel.text = sortNum.ToString();
            scoreLabel.text = _score.ToString();
            nameLabel.text = _name;
        }
        else
        {
            sortLabel.text = "未上榜";
            scoreLabel.text = "0";
            nameLabel.text = Global.savedata.account.nickname;
        }


         // Even rank numbers get the alternate background, with a different sprite in PVP.
         if (sortNum % 2 == 0)
        {
            
            if (isPVP)
            {
                background.spriteName = "tdz_di1";
            }
            else
            {

                background.spriteName = "scm_di1";
            }
        }

        // Only ranks 1, 2 and 3 show a cup, and each rank has its own sprite.
        switch (sortNum)
        {
            case 1:
                cup.spriteName = "scm_jin";
                cup.gameObject.SetActive(true);
                break;
            case 2:
                cup.spriteName = "scm_yin";
                cup.gameObject.SetActive(true);
                break;
            case 3:
                cup.spriteName = "scm_tong";
                cup.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        if (myself)
        {
            background.gameObject.SetActive(false);
            myBackground.gameObject.SetActive(true);
            scoreLabel.effectStyle = UILabel.Effect.Outline8;
            scoreLabel.effectColor = new Color(147f/255,80f/255,45f/255); 
            scoreLabel.color = new Color(1f, 249f / 255, 0f);
            nameLabel.color = new Color(1f, 249f / 255, 0f);
            nameLabel.effectStyle = UILabel.Effect.Outline8;
            nameLabel.effectColor = new Color(147f / 255, 80f / 255, 45f / 255); 
            if (!isPVP)
            {
                myBackground.spriteName = "scm_di02";
            }

            if (cup.gameObject.activeSelf)
            {
                cup.gameObject.SetActive(false);
            }

            // A missing key reads as 0 and shows no change. A smaller number is a better rank:
            // going from 8 to 5 shows "wxz_paimingx", and going from 5 to 8 shows "wxz_paimings".
            int lastRank = PlayerPrefs.GetInt(accountid+"pvp");
            if (lastRank == 0)
            {
                upOrDown.SetActive(false);
            }
            else if (lastRank == sortNum)
            {
                upOrDown.SetActive(false);
            }
            else if (lastRank > sortNum)
            {
                // A previous rank of exactly 10 shows no indicator when the rank improves.
                if (lastRank != 10)
                {
                    upOrDown.GetComponent<UISprite>().spriteName = "wxz_paimingx";
                    upOrDown.SetActive(true);
                }
            }
            else if (lastRank < sortNum)
            {
                upOrDown.GetComponent<UISprite>().spriteName = "wxz_paimings";
                upOrDown.SetActive(true);
            }
            // The current rank is saved under the account id plus "pvp" each time the player's own
            // row is filled.
            PlayerPrefs.SetInt(accountid+"pvp", sortNum);

        }
    }
}
