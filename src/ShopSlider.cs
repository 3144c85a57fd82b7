/*
 * Draws one stat row: a label prefixed with "+" unless the text is empty, a big bar filled to the
 * current value and a small bar filled to the next-level value, each as a 0 to 1 fill amount.
 */
using UnityEngine;

public class ShopSlider : MonoBehaviour
{
    public UILabel attLabel;
    public UISprite smallSlider;
    public UISprite bigSlider;
    public UISprite maxSlider;

    public void SetValue(string att,float bigslidervalue, float smallslidervalue,float maxslidervalue)
    {
        if (att != string.Empty)
            attLabel.text = "+" + att;
        else
            attLabel.text = string.Empty;
        bigSlider.fillAmount = bigslidervalue;
        smallSlider.fillAmount = smallslidervalue;
        maxSlider.fillAmount = 0;
    }
}
