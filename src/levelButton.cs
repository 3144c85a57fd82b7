/*
 * Shows one level-select button. The level number comes from the object's name, and the button is
 * locked when the level is beyond main.limit and the global unlock flag is off. Earned stars are
 * shown from saved level data, and clicks open the ready panel.
 */
using UnityEngine;
using GameDataEditor;

public class levelButton : MonoBehaviour {
    public MainMenu main;
    public UILabel label;
    public int level;

    private UIButton btn;
    public UISprite[] stars;
    private leveldata leveldata;
    private UISprite btnSprite;
    public float sliderv;

	// Use this for initialization
	void Awake () {
        btnSprite = GetComponent<UISprite>();
        btnSprite.spriteName = "xg_gkmin";

        label.alpha = 1;
        // The object's name must be an integer, because int.Parse throws otherwise.
        level = int.Parse(this.name);
        label.text = this.name;
        btn = GetComponent<UIButton>();

        leveldata = Global.savedata.getLevel(level);
        // This maps the button's x position to a value from 0 to 1. For example, x = 317 gives
        // (300 × 0.15) / 300 = 0.15, and anything left of x = 17 clamps to 0.
        sliderv = (transform.localPosition.x - 17f) * 0.15f / 300f;
        if (sliderv < 0)
        {
            sliderv = 0;
        }
        if (sliderv > 1)
        {
            sliderv = 1;
        }

    }

    void Start()
    {
        lockBtn();
    }
    void OnEnable()
    {
        lockBtn();
    }

    void OnClick()
    {
        //打开转场准备界面
        if (level > main.limit && !GameManager.unlocklevel)
        {
            return;
        }
        main.OpenReadyPanel(level);
    }

    public void lockBtn()
    {
        if (level > main.limit && !GameManager.unlocklevel)
        {
            btn.collider.enabled = false;
            // Levels 20, 40 and 60 use the larger locked sprite.
            if (level == 20 || level == 40 || level == 60)
            {
                btnSprite.spriteName = "xg_gkmax_1";
            }
            else
            {
                btnSprite.spriteName = "xg_gkmin_1";
            }
            label.color = new Color(1, 1, 1, 150f / 255);
        }

        // The first leveldata.stars sprites are shown, so a score of 2 lights stars 0 and 1 and
        // hides the rest.
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < leveldata.stars)
            {
                stars[i].enabled = true;
            }
            else
            {
                stars[i].enabled = false;
            }
        }
    }
}
