/*
 * A level button whose level comes from its object name. It shows the saved challenge score, opens
 * the infinite-mode ready panel on click, and can be clicked only while level is at most
 * main.challengelimit.
 */
using UnityEngine;

public class ChallengeBtn : MonoBehaviour
{
    public MainMenu main;
    public UILabel label;
    public int level;
    UIButton btn;
    public UILabel record;
    void Awake()
    {
        // The object's name must be an integer such as "3", or int.Parse throws.
        level = int.Parse(name);
        btn = GetComponent<UIButton>();
    }

    // Use this for initialization
    void Start()
    {
        record.text = Global.savedata.getchallengedata(level).score+"";
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Unity calls Awake before OnEnable, so btn is set before lockBtn reads it.
    /// </summary>
    void OnEnable()
    {
        lockBtn();
    }

    void OnClick()
    {
        main.OpenInfiniteReadyPanel(level);
    }

    public void lockBtn()
    {
        if (level > main.challengelimit)
        {
            btn.collider.enabled = false;
        }
        else
        {
            btn.collider.enabled = true;
        }
    }
}
