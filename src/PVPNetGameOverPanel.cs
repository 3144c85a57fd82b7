/*
 * Fills the online-match result panel, then adjusts the rank display once the server rank arrives.
 * SetValue writes the points text, rank and nickname, sets the win, lose or draw objects and the
 * Spine animation, and shows the streak count. It then asks GetPVPRank for a rank. The callback
 * runs later when the HTTP reply comes back, or at once on the internal platform.
 */
using UnityEngine;
using System;
using LitJson;
public class PVPNetGameOverPanel : MonoBehaviour {

	public UILabel integralLabel;
	public UILabel rankLabel;
	public UILabel accountNickNameLabel;
	
	public GameObject win;
	public GameObject lose;
	public GameObject draw;
	public GameObject upSprite;
	public UILabel lianShengLabel;

	public SkeletonAnimation mySkeletonAnimation;
				
	void Start ()
	{ 
	}
	void Update ()
	{

	}
	public void SetValue(int integral, int rank, bool isNewIntergral)
	{
		if (integral > 0)
		{
			// Example: aiPlayerIntegral 1200 and integral 15 give "1200+15"; integral -10 gives
			// "1200-10" because the minus sign comes from ToString. Zero shows only "0".
			integralLabel.text = GameManager.aiPlayerIntegral+"+"+ integral.ToString();
		}
		else if (integral < 0)
		{
			integralLabel.text = GameManager.aiPlayerIntegral+integral.ToString();
		}
		else
		{
			integralLabel.text = integral.ToString();
		}
		// The not-ranked text is shown when rank is 0 or when the save data has no change record
		// with id 3.
		if (rank==0||!Global.savedata.ExistChangeRecodByID(3))
		{
			rankLabel.text = "未上榜";
		}
		else
		{
			rankLabel.text = rank.ToString();
		}
		if (accountNickNameLabel)
		{
			accountNickNameLabel.text = Global.savedata.account.nickname;
		}
		switch (GameManager.flghtGameResult)
		{
		case FlghtGameResult.NONE:
			break;
		case FlghtGameResult.P1WIN:
			win.SetActive(true);
			lose.SetActive(false);
			mySkeletonAnimation.state.SetAnimation(0,"victory",true);
			if (draw.activeSelf)
				draw.SetActive(false);
			// The streak label only appears from two wins in a row upward.
			if (GameManager.pvpNetWinNumber>=2)
			{
				lianShengLabel.text = GameManager.pvpNetWinNumber.ToString();
				lianShengLabel.gameObject.SetActive(true);
			}
			break;
		case FlghtGameResult.P2WIN:
			win.SetActive(false);
			lose.SetActive(true);
			mySkeletonAnimation.state.SetAnimation(0,"fail",true);
			if (draw.activeSelf)
				draw.SetActive(false);
			break;
		case FlghtGameResult.DRAW:
			win.SetActive(false);
			lose.SetActive(false);
			mySkeletonAnimation.state.SetAnimation(0,"idle",true);
			if (!draw.activeSelf)
			{
				draw.SetActive(true);
			}
			break;
		default:
			break;
		}
		// The server's rank arrives asynchronously, so it is compared when GetPVPRank hands it over.
		GetPVPRank(delegate(int targetRank) {
		// Only a server rank of exactly 10 that is above pvpNetRank rewrites the label. Any rank
		// not above pvpNetRank hides upSprite.
		if (targetRank>GameManager.pvpNetRank)
		{
			if(targetRank==10)
			{
				if (Global.savedata.ExistChangeRecodByID(3))
				   {
					   rankLabel.text=targetRank.ToString();
				   }
				else
				{
					rankLabel.text="未上榜";
				}
				
		    }
		}
		else
		{
			upSprite.SetActive(false);
		}
		});

	}
	/// <summary>
	/// Hands a rank to onRank in every case. Off the internal platform it comes from the server
	/// reply. A false status or an empty data array gives 0.
	/// </summary>
	private void GetPVPRank(Action<int> onRank)
	{
		if (!GameManager.IsInternalNetworkPlatform)
		{
			int rankNum=0;
			//用token做验证
			string accountID=ServerUrl.accountID; 
			int time=ServerUrl.ConvertDateTimeInt(DateTime.Now)+ServerUrl.delideltaTime; 							
			string key=ServerUrl.key;
			// The token is the MD5 of account ID, the literal 3, the time and the key joined as
			// strings. The query repeats GameID=3 and the same time, so both must match.
			string myToken=accountID+3+time+key;
			string MD5DigString=ServerUrl.GetMD5Hash(myToken);
			string url=ServerUrl.get_rank+"AccountID="+accountID+"&GameID=3"+"&time="+time+"&token="+MD5DigString;
			testHttp.GetInstance().Get(url,delegate(string doc) {
			JsonData serverdata = JsonMapper.ToObject(doc);
			bool status = (bool)serverdata["status"];
				if (status)
				{
					                 
					if (serverdata["data"].Count>0)
					{
						// Takes the Rank of the last element in the data array.
						rankNum=Convert.ToInt32(serverdata["data"][serverdata["data"].Count-1]["Rank"].ToString());
					}
				}
				onRank(rankNum);
			});
		}
		else
		{
			onRank(GameManager.pvpNetRank);
		}
		 
	}
}
