/*
 * Shows the account's rmb value, heart count, nickname and head icon. While hearts are below 5,
 * each frame counts down 15 minutes from the stored lastheartusetime (offset by
 * ServerUrl.delideltaTime seconds), shows the time left as mm:ss, and grants one heart when it
 * runs out.
 */
using UnityEngine;
using System;

public class AccountUI : MonoBehaviour {
	//gold and rmb display
	public UILabel rLabel;
	//display heart
	public UISprite[] hearts;
	public UISprite[] darkhearts;
	//the recovered heart from gift code
	public UILabel heartaddition;
	//the count down for cold down
	public UILabel timecounting;

	public UILabel nickname;
	
	public UISprite headIcon;
	// Use this for initialization
	void Start () 
	{
		updateHeart();
		if(headIcon != null)
		{
			// The head icon comes from the PVP level for GameManager.aiPlayerIntegral and is
			// copied into the save so the account keeps the same sprite name.
			headIcon.spriteName = Global.foodielocation.getPVPLevel(GameManager.aiPlayerIntegral).picture;
			Global.savedata.account.spriteName = headIcon.spriteName;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		rLabel.text = Global.savedata.account.rmb+"";

		//heart recover
		if(Global.savedata.account.heart<5)
		{
			DateTime t;
			// A missing or unparseable timestamp is replaced with the offset current time, so the
			// countdown starts on the next frame rather than this one.
			bool parsed=DateTime.TryParse(Global.savedata.account.lastheartusetime,out t);
			if(!parsed)
			{
				Global.savedata.account.lastheartusetime=DateTime.Now.AddSeconds(ServerUrl.delideltaTime).ToString();
			}
			if(parsed)
			{
				TimeSpan ts = new TimeSpan(0, 15, 0);
				// Example: with 10 minutes elapsed, remaining is 5:00 and shows as 05:00; once 15
				// minutes have passed, remaining is zero or less and a heart is granted.
				var elapsed=DateTime.Now.AddSeconds(ServerUrl.delideltaTime)-t;
				var remaining=ts-elapsed;
				string sminute=String.Empty;
				string sseconds=String.Empty;

				sminute=remaining.Minutes<10?"0"+remaining.Minutes:remaining.Minutes+string.Empty;
				sseconds=remaining.Seconds<10?"0"+remaining.Seconds:remaining.Seconds+string.Empty;
				timecounting.text=sminute+":"+sseconds;
				if(remaining.TotalSeconds<=0)
				{
					// Passes t plus 15 minutes as the new time rather than the current time.
					Global.savedata.RecoverHeart(1,t.AddMinutes(15).ToString());
					updateHeart();
				}
			}
		}
		else
		{
			timecounting.text="已满";
		}

		if(nickname != null)
		{
			nickname.text = Global.savedata.account.nickname;
		}
	}

	public void updateHeart()
	{
		int heartCount=0;
		heartCount=Global.savedata.account.heart;
		heartaddition.text=heartCount+string.Empty;
	}


	public void PlayLoseHeartAnimation()
	{
		if(Global.savedata.account.heart<5)
		{
			hearts[Global.savedata.account.heart].enabled=true;
			hearts[Global.savedata.account.heart].GetComponent<TweenPosition>().enabled=true;
		}
		else
		{
			updateHeart();
		}
	}
}
