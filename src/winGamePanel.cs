/*
 * Fills the end-of-level panel. Start writes mission 0's goal from the map type in default mode.
 * setValue shows points and coins, sets up missions 1 and 2, and starts missionLogic, which marks
 * completed missions and reveals stars. SetLoseGameValue fills the same missions after a loss.
 */
using UnityEngine;
using System.Collections;

public class winGamePanel : MonoBehaviour {
    public UILabel pointLabel;
    public UILabel coinLabel;
    public GameObject[] stars;
    public GameMissionUI[] missions;

    /// <summary>
    /// Starts at 1 because mission 0 always counts. Each of ok2 and ok3 adds one, so both passing
    /// gives 3 stars, which needs at least three entries in stars.
    /// </summary>
    private int starCount = 1;

	// Use this for initialization
	void Start () {
	if(GameManager.gamemode==GameMode.DEFAULT){
	    switch (GameManager.maptype)
	    {
	        case MapType.UP:
	            missions[0].setNote("阻止敌人运走宝藏");
	        break;
	        case MapType.DOWN:
	            missions[0].setNote("抵御敌人的进攻");
	        break;
	        case MapType.BOSS:
	            missions[0].setNote("战胜敌人");
	        break;
	    }
	}
	}

    public void setValue(int point, string note2, bool ok2, string progress2, float fillper2, string iconname2,
                         string note3, bool ok3, string progress3, float fillper3, string iconname3,int coin)
    {
        coinLabel.text = coin.ToString();
        pointLabel.text = point + string.Empty;
        if (ok2) 
        {
            starCount ++;
        }
        if (ok3)
        {
            starCount ++;
        }
        missions[1].setNote(note2);
        missions[2].setNote(note3);
        missions[1].setProgress(progress2, fillper2);
        missions[2].setProgress(progress3, fillper3);
        missions[1].setIcon(iconname2);
        missions[2].setIcon(iconname3);
        StartCoroutine(missionLogic(ok2, ok3));  
    }
    public void SetLoseGameValue(int point, string note2, bool ok2, string note3, bool ok3){
        pointLabel.text = point + string.Empty;
        missions[1].setNote(note2);
        missions[2].setNote(note3);
        if (ok2)
        {
            // After a loss, a mission whose note contains "过关" (clear the level) is shown as
            // incomplete even when its flag is true. Other missions are marked done.
            if (missions[1].note.text.Contains("过关"))
            {
                missions[1].Incomplete();
            }
            else
            {
                missions[1].complete();
                missions[1].note.text += "(已完成)";
            }
         
        }
            if (ok3)
            {
                if (missions[2].note.text.Contains("过关"))
                {
                    missions[2].Incomplete();
                }
                else
                {
                    missions[2].complete();
                    missions[2].note.text += "(已完成)";
                }
            }
        
    }

    IEnumerator missionLogic(bool ok2, bool ok3)
    {
        
        missions[0].complete();
        if (ok2)
        {
            missions[1].complete();
            missions[1].note.text += "(已完成)";
        }

        if (ok3)
        {
            missions[2].complete();
            missions[2].note.text += "(已完成)";
        }
        // Stars appear half a second apart. With starCount 2, stars 0 and 1 show over about one
        // second.
        for (int i = 0;i < starCount; i++)
        {
            stars[i].SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
        // Mission 0's completion text is added only after every star has been revealed.
        missions[0].note.text += " (已完成)";
    }

    public void playStarSound()
    {
        // Plays the combo1 clip once at the panel's position.
        AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.combo1),transform.position);
    }
}
