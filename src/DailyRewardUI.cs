/*
 * One slot of a seven-day sign-in panel, numbered by the last character of its name. It compares
 * that number with account.dailyreward and the saved takerewardtime to decide whether it is
 * already taken, takeable today, or not reached yet. A takeable slot moves TV focus onto itself.
 * TakeReward grants the diamonds, records the claim through TakeDailyReward and closes the panel a
 * second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DailyRewardUI : MonoBehaviour
{
    MainMenu main;
    public GameObject haveTakeReward;
    public UILabel jewelNumberLabel;
    int dayid;
    dailyReward info;
    bool cantake;
    /// <summary>
    /// Set when no earlier claim time can be parsed.
    /// </summary>
    bool firstday;//第一次签到
    bool secondday;
    public GameObject tipSprite; 

    void Start()
    {
        tipSprite.SetActive(false);

        main = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        // Only the last character is read, so names must end in a single digit; "Day6" gives 6.
        dayid = int.Parse(name[name.Length-1]+"");
        info = Global.foodielocation.getDailyrewardInfo(dayid);
        jewelNumberLabel.text = info.rewarditem.ToString();

        System.DateTime lastTakeTime;

        // The saved time has '=' where a space belongs, so it is swapped back before parsing.
        if(!System.DateTime.TryParse(Global.savedata.account.takerewardtime.Replace('=',' '),out lastTakeTime))
        {
            firstday = true;
        }
        else
        {
            firstday = false;
        }
        secondday = false;
        if (!firstday)
        {
            // A later year, or a later day in the same year, counts as a new day: a last claim on
            // 31 Dec and a current date of 1 Jan gives a larger Year and sets secondday.
            if (System.DateTime.Now.Year > lastTakeTime.Year || (System.DateTime.Now.DayOfYear > lastTakeTime.DayOfYear && System.DateTime.Now.Year == lastTakeTime.Year))
            {
                secondday = true;
            }
            else if (lastTakeTime.DayOfYear == System.DateTime.Now.DayOfYear)
            {
                secondday = false;
                haveTakeReward.SetActive(true);
            }
        }

        // Only the slot whose number equals account.dailyreward can be the one to claim today.
        if (Global.savedata.account.dailyreward == dayid)
        {
            
            if (firstday || secondday)
            {
                cantake = true;
                haveTakeReward.SetActive(false);
            }
            else
            {
                haveTakeReward.SetActive(true);
            }
           
        }
        updateInfo();
    }

    /// <summary>
    /// Runs on each re-activation so the slot reflects claims made since; Start calls updateInfo
    /// again once dayid is known.
    /// </summary>
    void OnEnable()
    {
        updateInfo();
    }

    /// <summary>
    /// Earlier days show as taken, the current day is takeable unless it was claimed today, and
    /// later days are locked.
    /// </summary>
    void updateInfo()
    {
        if (dayid < Global.savedata.account.dailyreward)
        {
            haveTakeReward.SetActive(true);
            cantake = false;
        }
        else if (dayid == Global.savedata.account.dailyreward)
        {
            //今天已领取过的不能再领
            System.DateTime taketime;
            // Takeable when there is no parsable claim time or the last claim's date is before
            // today; a claim yesterday at 23:59 has an earlier Date, so it can be taken again.
            cantake = !System.DateTime.TryParse(Global.savedata.account.takerewardtime.Replace('=',' '), out taketime) || taketime.Date < System.DateTime.Now.Date;
            haveTakeReward.SetActive(!cantake);
        }
        else
        {
            haveTakeReward.SetActive(false);
            cantake = false;
        }

        if(cantake){
            SetChooseBtn();
        }
    }

    public void TakeReward()
    {
        if (cantake)
        {
            // Cleared first so a second click before the panel closes gets the refusal notice
            // instead of a second reward.
            cantake = false;
            haveTakeReward.SetActive(true);

            AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
            
            int rewardCount;
            // A non-numeric rewarditem skips the money but still records the claim.
            if (int.TryParse(info.rewarditem, out rewardCount))
            {
                Global.savedata.updateMoney(0, rewardCount);
            }
            
            Global.savedata.TakeDailyReward();

            StartCoroutine(WaitCloseDailyRewardPanel());
        }
        else
        {
            main.Notice("无法领取");
        }
    }

    /// <summary>
    /// Clears every button's highlight and points the TV grid at this slot. Days 1–4 are row 0,
    /// columns 0–3, and days 5–7 are row 1, columns 0–2, so day 6 gives XInit 1 and YInit 1.
    /// </summary>
    void SetChooseBtn()
    {
        // The slot must sit two levels below the object that holds ControlUITV.
        ControlUITV controluitv = transform.parent.parent.GetComponent<ControlUITV>();
        controluitv.nowBtn = null;
        
        foreach(TVBtn btn in controluitv.buttons){
            if(btn){
                btn.Choose(false);
            }
            
           switch(dayid){
                case 1:
					controluitv.XInit =0;
					controluitv.YInit =0;
                    break;
                case 2:
                     controluitv.XInit =1;
					 controluitv.YInit =0;
                    break;
                case 3:
                     controluitv.XInit =2;
					 controluitv.YInit =0;
                    break;
                case 4:
                     controluitv.XInit =3;
					 controluitv.YInit =0;
                    break;
                case 5:
                     controluitv.XInit =0;
					 controluitv.YInit =1;
                    break;
                case 6:
                     controluitv.XInit =1;
					 controluitv.YInit =1;
                    break;
                case 7:
                     controluitv.XInit =2;
					 controluitv.YInit =1;
                    break;

                default:
                    break;

            }
        }
        tipSprite.SetActive(true);
        
        // Called directly, after nowBtn is cleared and XInit/YInit are set.
        controluitv.OnEnable();
    }

    /// <summary>
    /// The one-second wait keeps the taken mark visible and lets the sound play before the panel
    /// closes.
    /// </summary>
    IEnumerator WaitCloseDailyRewardPanel(){
        yield return new WaitForSeconds(1);
        
        main.CloseDailyRewardPanel();
    }
}
