/*
 * Drives one achievement row. updateState reads completion, reward-taken status and progress from
 * Global.savedata, then sets the row's marks, colours, progress text and slider. takeReward grants
 * the reward once, records the achievement as finished and, half a second later, asks the MainMenu
 * to refresh and reorder the list. The finishAchieveInfo and haveTakeReward flags that updateState
 * sets decide what takeReward does, so updateState must run before a click is handled.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 用于操作每个成就item的得到的数据
/// </summary>
public class AchievementUI : MonoBehaviour {
	//显示成就的信息
	public MainMenu main;
	public Achievement achieveInfo;
	//shezhi成就的UI值
	public UILabel titleLabel;
	public UILabel noteLabel;
	public UILabel progressLabel;
	public UISprite iconSprite;
	public UISprite rewardiconSprite;
	public UISprite btnSprite;
	public UISprite backgroundSprite;
	
	public UILabel rewardCount;
	public GameObject finish;
	public GameObject takeRewardSprite;
	
	public UISlider progressSlider;
	
	public bool showRed;
	
	private bool finishAchieveInfo;
	
	public bool haveTakeReward;
	public bool canTakeReward;
	
	public float currentValue;
	public TVBtn takeBtn;
	
	// Use this for initialization
	void Start () 
	{
		// Clamps currentValue to 0..1 after the state is read; for example, -0.2 becomes 0 and 1.3
		// becomes 1.
		updateState();
		if(currentValue<0)
		{
			currentValue=0;
		}
		if(1<=currentValue)
		{
			currentValue=1;
		}
	}
	//更新成就当前的状态
	public void updateState()
	{
		// A completed achievement shows the finish mark while the reward is waiting and the taken
		// mark once it is taken; the slider is forced full and the progress reads target/target.
		if(Global.savedata.isCompleteAchieve(achieveInfo.id))
		{
			if(Global.savedata.HaveTakeAchievement(achieveInfo.id))
			{
				haveTakeReward=true;
			}
			else
			{
				haveTakeReward=false;
			}
			if(haveTakeReward)
			{
				finish.SetActive(false);
				
				takeRewardSprite.SetActive(true);
				canTakeReward=false;
			}
			else
			{
				finish.SetActive(true);
				takeRewardSprite.SetActive(false);
				canTakeReward=true;
			}
			progressSlider.value=1;
			backgroundSprite.spriteName="cj_01";
			finishAchieveInfo=true;
			noteLabel.color=new Color(0f/255f,149/255f,197/255f);
			progressLabel.text=achieveInfo.targetcount+"/"+achieveInfo.targetcount;
		}
		else
		{
			finish.SetActive(false);
			finishAchieveInfo=false;
			// Progress is looked up by name and target id; reaching the target here makes the
			// reward claimable even though the save does not yet mark the achievement complete.
			int achieveValue=Global.savedata.getAchieveProgress(achieveInfo.name,achieveInfo.targetid);
			if(achieveValue<achieveInfo.targetcount)
			{
				finishAchieveInfo=false;
				finish.SetActive(false);
				
				noteLabel.color=new Color(255/255f,99/255f,99/255f);
				progressLabel.text=achieveValue+"/"+achieveInfo.targetcount;
				
			}
			else
			{
				noteLabel.color=new Color(0f/255f,149/255f,197/255f);
				if(!haveTakeReward)
				{
					finish.SetActive(true);
				    canTakeReward=true;
				}
				else
				{
				   takeRewardSprite.SetActive(true);
				   finish.SetActive(false);
				}   
				showRed=true;
				backgroundSprite.spriteName="cj_01";
				finishAchieveInfo=true;
				progressLabel.text=achieveValue+"/"+achieveInfo.targetcount;
			}
			// Guards the division: 3 out of a target of 4 sets the slider to 0.75, while a zero
			// target leaves the slider unchanged.
			if(achieveInfo.targetcount!=0)
			{
				progressSlider.value=(float)achieveValue/achieveInfo.targetcount;
			}
		}
	}
	/// <summary>
	/// 给每个成就赋值
	/// </summary>
	/// <param name="tile">Tile.</param>
	/// <param name="note">Note.</param>
	/// <param name="progress">Progress.</param>
	/// <param name="icon">Icon.</param>
	/// <param name="rewardicon">Rewardicon.</param>
	/// <param name="rewardcount">Rewardcount.</param>
	public void SetValue(string tile,string note,string progress,string icon,string rewardicon,string rewardcount)
	{
		titleLabel.text=tile;
		noteLabel.text=note;
		progressLabel.text=progress;
		iconSprite.spriteName=icon;
		rewardiconSprite.spriteName=rewardicon;
		rewardCount.text=rewardcount;
	}
	/// <summary>
	/// 领取成就奖励
	/// </summary>
	public void takeReward()
	{
		if(finishAchieveInfo)
		{
			if(!haveTakeReward)
			{
				showRed=true;
				// The reward is granted before the achievement is marked finished, and the flags
				// change at once, so a second click reaches the already-taken notice instead.
				Global.savedata.TakeReward(achieveInfo.rewardid,achieveInfo.rewardcount);
				Global.savedata.FinishAchieve(achieveInfo.id);
				AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood),transform.position);
				haveTakeReward=true;
				finish.SetActive(false);
				takeRewardSprite.SetActive(true);
				canTakeReward=false;
				StartCoroutine(WaitUpdateAchievement());
			}
			else
			{
				main.Notice("您已经领取过奖励了！");
			}
		}
	}
	IEnumerator WaitUpdateAchievement()
	{
		// The list is rebuilt and reordered half a second after the claim rather than in the same
		// frame.
		yield return new WaitForSeconds(0.5f);
		main.UpdateAchievements();
		main.orderLocalAchieve();
	}
}
