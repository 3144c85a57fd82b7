/*
 * Mirrors the level's missions onto the pause panel. missions[0] holds the main goal, and its text
 * depends on the map type in normal mode. Each enable copies the two secondary notes and their
 * complete state from missionsTemp into missions[1] and up.
 */
using UnityEngine;

public class PausePanelUI : MonoBehaviour {

    public GameMissionUI[] missions;
    public GameMissionUI[] missionsTemp;

    void Start ()
    {
		if (GameManager.gamemode==GameMode.NORMAL)
		{
				switch (GameManager.maptype)
				{
			case MapType.UP:
				missions[0].setNote("阻止敌人运走宝藏");
				break;
				case MapType.DOWN:
				missions[0].setNote("抵御敌人的进攻");
				break;
				case MapType.BOSS :
				missions[0].setNote("战胜敌人");
				break;
			}
		}
    }
    void Update ()
    {

    }
    void OnEnable()
    {
        setValue();
    }
    public void setValue()
    {
        // Needs at least two missionsTemp entries and one more missions entry than missionsTemp
        // has.
        missions[1].setNote(missionsTemp[0].note.text);
        missions[2].setNote(missionsTemp[1].note.text);

        for (int i = 0; i < missionsTemp.Length; i++)
        {
            if (missionsTemp[i].completemission)
            {
                missions[i + 1].complete();
            }
            else
            {
                missions[i + 1].Incomplete();
            }
        }

        // missions[0] is only ever marked complete here and is never reset to incomplete.
        if (GameManager.gameresult == GameResult.WIN)
        {
            missions[0].complete();
        }
    }
}
