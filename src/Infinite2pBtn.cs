using UnityEngine;

public class Infinite2pBtn : MonoBehaviour
{
    public MainMenu main;
    public int level;
    public UILabel record;
    // Use this for initialization
    void Start()
    {
        level = int.Parse(name);

        record.text = Global.savedata.getchallengedata(level).score + "";
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
		main.OpenInfinite2PReadyPanel (level);
    }
}
