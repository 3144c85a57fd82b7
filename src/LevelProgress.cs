/*
 * Drives a level progress slider and places bigCounts markers along it at the monster counts
 * listed in the level's warning string.
 */
using UnityEngine;

public class LevelProgress : MonoBehaviour
{
    public UISprite[] bigCounts;
    UISlider slider;
    UISprite self;

    // Use this for initialization
    void Start()
    {
        slider = GetComponent<UISlider>();
        self = GetComponent<UISprite>();
    }

    public void setValue(float value)
    {
        slider.value = value;
    }

    public void SetBigPos(levelInfo info)
    {
        int j = 0;
        // warning holds monster counts separated by '@'; each must parse as an integer, and
        // bigCounts needs an entry for each.
        string[] s = info.warning.Split('@');
        for (int i = 0; i < s.Length; i++)
        {
            // "10@30" with monstertotal 40 gives 0.25 and 0.75.
            float perpos = (int.Parse(s[i])) / (float)info.monstertotal;
            bigCounts[j].enabled = true;
            bigCounts[j].transform.localPosition = new Vector3(getPosX(perpos)
                                                               , bigCounts[j].transform.localPosition.y);
            j++;
        }
    }

    float getPosX(float value)
    {
        // Maps 0..1 onto the sprite width less 10, centred on 0: with width 210, 0.25 gives -50
        // and 0.75 gives 50.
        return (value - 0.5f) * (self.localSize.x - 10);
    }
}
