/*
 * Shows one purchasable item, looked up by id in the item table, and handles buying it. setValue
 * fills the labels and greys the icon when the bag holds none of the item. Buy spends rmb when
 * rPrice is positive and coin otherwise, and puts one of the item into the bag. Clicking the item
 * refreshes the view and opens the buy panel when the bag is empty.
 */
using UnityEngine;

public class BattleItem : MonoBehaviour 
{
	public MainMenu mainmenu;

	public int id;

	private ItemInfo info;

	public UILabel nameLabel;
	public UILabel noteLabel;
	public UILabel buypriceLabel;
	public UILabel countLabel;
	public UISprite icon;
	public UISprite detailicon;
	public UISprite backSprite;
	public UIButton buyBtn;

	private itemBag ib = new itemBag();

	void Start () 
	{
		info=Global.foodielocation.getItemInfo(id);
		setValue();
	}
	/// <summary>
	/// 设置UI值
	/// </summary>
	public void setValue()
	{
		// Rebinds the button's first onClick target to this component each time the values are
		// set.
		buyBtn.onClick[0].target=this;
		icon.spriteName=detailicon.spriteName=info.image;
		nameLabel.text=info.name;
		noteLabel.text=info.note;
		buypriceLabel.text=info.rPrice+string.Empty;
		ib = Global.savedata.SearchIteminBag(info.id);
		if(ib.count>0)
		{
			icon.color=Color.white;
			backSprite.spriteName="kg_12";
		}
		else
		{
			icon.color=new Color(160/255f,160/255f,160/255f);
			backSprite.spriteName="kg_12_1";
		}
	}

	public void Buy()
	{
		if(info.rPrice>0)
		{			
			if(Global.savedata.account.rmb>=info.rPrice)
			{
				// The arguments are coin then rmb, so this deducts only rmb.
				Global.savedata.updateMoney(0,-info.rPrice);
				itemBag tempIB=Global.savedata.putItemIntoBag(info.id,1);
				icon.color=Color.white;
				mainmenu.Notice("购买成功！");
				mainmenu.ChangeTVControl(mainmenu.readyPanel);
				buyBtn.transform.parent.gameObject.SetActive(false);
				backSprite.spriteName="kg_12";
			}
			else if(GameManager.showDailyLogin)
			{
                mainmenu.Notice("钻石不足！");
			}
			else
			{
                mainmenu.Notice("钻石不足！");
                mainmenu.OpenSelectRechargePanel(info.rPrice, () =>
                {
                    if (Global.savedata.account.rmb >= info.rPrice)
                    {
                        Global.savedata.updateMoney(0, -info.rPrice);
                        itemBag tempIB = Global.savedata.putItemIntoBag(info.id, 1);
                        icon.color = Color.white;
                        mainmenu.CloseSelectRechargePanel();
                        mainmenu.ChangeTVControl(mainmenu.readyPanel);
                        buyBtn.transform.parent.gameObject.SetActive(false);
                        backSprite.spriteName = "kg_12";
                    }
                });
			}
		}
		else
		{
			// An rPrice of zero or less means a coin purchase; only this path updates countLabel
			// with the bag's new count.
			if(Global.savedata.account.coin>=info.cPrice)
			{
				Global.savedata.updateMoney(-info.cPrice,0);
				itemBag tempIB=Global.savedata.putItemIntoBag(info.id,1);
				countLabel.text=tempIB.count+string.Empty;
				mainmenu.Notice("购买成功！");
			}
			else
			{
				mainmenu.Notice("金币不足！");
			}
		}
	}

	void OnClick()
	{
		setValue();
		// ib was refreshed by setValue just above, so this check reflects the current bag.
		if(ib.count==0)
		{
			mainmenu.OpenBuyPropPanel();
		}
	}
}
