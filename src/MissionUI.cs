/*
 * Shows one mission row and keeps it in step with the save data. updateState picks one of three
 * looks: a finished mission shows the finish mark, an unmet daily target shows the progress text,
 * and a met but unclaimed target shows the take-reward button and sets showRed. SetValue only
 * fills the texts and sprites. takeReward pays out, records the mission as finished, and notifies
 * the main menu.
 */
using UnityEngine;

public class MissionUI : MonoBehaviour
{
    public MainMenu main;
    public Achievement achieveInfo;
    public UILabel titleLabel;
    public UILabel noteLabel;
    public UILabel progressLabel;
    public UISprite iconSprite;
    public UISprite rewardiconSprite;
    public UILabel rewardCount;

    public GameObject takeRewadBtn;
    public GameObject finish;
    public bool showRed;
    private void Start ()
    {
        updateState();
    }
	public void updateState(){
		//判断是否完成了
		if(Global.savedata.isCompleteMission(achieveInfo.id)){
			finish.SetActive(true);
			progressLabel.enabled=false;
			takeRewadBtn.SetActive(false);
		}
		else{
			finish.SetActive(false);
			int count=Global.savedata.getDailyProgress(achieveInfo.name,achieveInfo.targetid);
			// For example, with targetcount 5, a count of 4 keeps the progress text, while 5 or
			// more shows the claim button.
			if(count<achieveInfo.targetcount)
			{
				//显示任务进度
				progressLabel.enabled=true;
				takeRewadBtn.SetActive(false);
				showRed=false;
			}
			else
			{
				// 完成了但是还没有点击领取奖励
				progressLabel.enabled=false;
				takeRewadBtn.SetActive(true);
				showRed=true;//是否显示红点
			}
		}
	}
    public void SetValue(string tile, string note, string progress, string icon,string rewardicon,string rewardcount)
    {
        titleLabel.text = tile;
        noteLabel.text = note;
        progressLabel.text = progress;
        iconSprite.spriteName = icon;
        rewardiconSprite.spriteName = rewardicon;
        rewardCount.text = rewardcount;
    }
    /// <summary>
    /// 领取奖励 更新界面显示
    /// </summary>
    public void takeReward()
    {
        showRed=false;
        main.UpdateAchievements();
		Global.savedata.TakeReward(achieveInfo.rewardid,achieveInfo.rewardcount);
		// Recording the finish after paying makes later updateState calls take the finished
		// branch.
		Global.savedata.FinishMission(achieveInfo.id);
	    finish.SetActive(true);
		takeRewadBtn.SetActive(false); 

		//显示收到的道具图片和数量
		main.NoticeItem(Global.foodielocation.getItemIcon(achieveInfo.rewardid),achieveInfo.rewardcount+string.Empty);

		//声音
		AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood),transform.position);
    }
}
