/*
 * Fills a reward notice with an item sprite name and a count string.
 */
using UnityEngine;

public class NoticeItem : MonoBehaviour {
    public UILabel countLabel;
    public UISprite icon;
    private void Start () {
	
    }

    public void SetValue(string iconname, string count)
    {
        icon.spriteName = iconname;
        countLabel.text = count;
    }
	
}
