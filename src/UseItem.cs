/*
 * Binds a fight-item button to bag entry id. It shows the item count, greys the icon at zero, and
 * on click uses the matching skill through GameControl, removing one item only when the skill
 * reports success.
 */
using UnityEngine;

public class UseItem : MonoBehaviour
{

    public string itemname;
    public int id;
    public UILabel countLabel;
    private GameControl gamecontrol;
    private itemBag ib;
    public UISprite itemIcon;
    // Use this for initialization
    void Start()
    {
        // A snapshot of the bag entry, fetched again after each use.
        ib = Global.savedata.SearchIteminBag(id);
        countLabel.text = ib.count + string.Empty;
        gamecontrol = GameObject.FindWithTag("GameControl").GetComponent<GameControl>();
        if (itemIcon == null)
        {
            // Falls back to a UISprite on this object when no icon is assigned.
            itemIcon = GetComponent<UISprite>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ib.count > 0)
        {
            itemIcon.color = new Color(1f, 1f, 1f);
        }
        else
        {
            // Grey at 0.318 per channel, that is 81 out of 255.
            itemIcon.color = new Color(0.31764706f, 0.31764706f, 0.31764706f);
        }
    }

    void OnClick()
    {
        if (ib.count > 0)
        {
            bool success = false;
            // IDs 1, 2 and 3 map to the red, blue and yellow skills; any other ID does nothing.
            switch (id)
            {
                case 1:
                    success = gamecontrol.useRedSkill();
                    break;
                case 2:
                    success = gamecontrol.useBlueSKill();
                    break;
                case 3:
                    success = gamecontrol.useYellowSkill();
                    break;
                default:
                    break;
            }
            if (success)
            {
                Global.savedata.RemoveItemInBag(id, 1);
                // Fetches the entry again so the label and the grey check in Update see the new
                // count.
                ib = Global.savedata.SearchIteminBag(id);
                countLabel.text = ib.count + string.Empty;
            }
        }
    }
}
