/*
 * Shows one skill entry in the shop by setting its name label and icon sprite.
 */
using UnityEngine;

public class roleskillShop : MonoBehaviour {
    public UILabel skillname;
    public UISprite icon;
	// Use this for initialization
	void Start () {
	
	}
	
    public void setValue(string n,string image)
    {
        skillname.text = n;
        icon.spriteName = image;
    }
}
