/*
 * Keeps the player's save state (account, owned weapons and roles, item counts, level and
 * challenge records, achievement and daily-mission progress) in memory and mirrors each change
 * into the SQLite database at Global.saveData. Each mutating method follows the same path: it
 * updates the in-memory lists, opens Global.db, runs one statement, releases it and closes the
 * database, and then, unless GameManager.IsInternalNetworkPlatform is set, forwards the change to
 * Global.netsavedate. Gameplay events pass through the Input…Achieve helpers, which tally counts
 * per name and target ID into the achievement, daily-mission and in-memory progress stores. The
 * in-memory progress lists are what the database helpers read to choose between INSERT and UPDATE,
 * so those lists must be loaded before any progress is recorded.
 */
using UnityEngine;
using GSDK;
using System.Collections.Generic;
using System;
using System.Net;
using LitJson;

public class Savedata {
    /// <summary>
    /// Account values are written with UPDATE statements that have no WHERE clause, so every row of
    /// the Account table gets the same values.
    /// </summary>
    public Account account = default(Account);
    public SkillInfo skills = new SkillInfo ();
    /// <summary>
    /// Each owned weapon appears once, as an id and a level; buyWeapon adds level-1 entries and
    /// updateWeapon replaces an entry to change its level.
    /// </summary>
    public List<weaponBag> weapons = new List<weaponBag> ();
    public List<leveldata> leveldata = new List<leveldata> ();
    public List<challengedata> challenge = new List<challengedata> ();
    public List<itemBag> items = new List<itemBag> ();
    public List<roleBag> roles = new List<roleBag> ();
    /// <summary>
    /// Lifetime progress counters, keyed by the pair (name, targetID); getAchieveProgress returns
    /// the first match, or 0 when there is none.
    /// </summary>
    public List<Achieveprogress> achieveprogress = new List<Achieveprogress>();
    /// <summary>
    /// Daily-mission counters with the same (name, targetID) keying as achieveprogress, read
    /// through getDailyProgress.
    /// </summary>
    public List<Achieveprogress> dailyprogress = new List<Achieveprogress>();
    public List<AchieveBag> achieveBag = new List<AchieveBag>();
    public List<AchieveBag> dailyachieveBag = new List<AchieveBag>();

    /// <summary>
    /// Linear search by id; returns default(weaponBag) when nothing matches, so callers must handle
    /// that value.
    /// </summary>
    public weaponBag getWeapon(int id) {
        foreach (weaponBag e in this.weapons) {
            if (e.id == id)
                return e;
        }

        return default(weaponBag);
    }

    public roleBag getRole(int id) {
        foreach (roleBag e in this.roles) {
            if (e.id == id)
                return e;
        }

        return default(roleBag);
    }

    // 金錢變化
    public void updateMoney(int c , int r) {
        account.coin += c;
        account.rmb += r;

        if (account.coin < 0)
            account.coin = 0;

        if (account.rmb < 0)
            account.rmb = 0;

        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE Account SET Coin=(?),Rmb=(?)");
        q.Bind (account.coin);
        q.Bind (account.rmb);
        q.Step ();
        q.Release ();
        Global.db.Close ();

        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.UpdateNetMoneyData(account.coin,account.rmb);
    }
    
    // 無限挑戰次數變化
    public void updateChallengeCount(int p1, int p2 , int pvpnet) {
        account.infinitecount += p1;
        account.infinitecount2p += p2;
        account.pvpnetcount += pvpnet;

        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE Account SET InfiniteCount=(?),InfiniteCount2p=(?),VIP=(?)");
        q.Bind (account.infinitecount);
        q.Bind (account.infinitecount2p);
        q.Bind (account.pvpnetcount);
        q.Step ();
        q.Release ();
        Global.db.Close ();
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.UpdateNetChallengeCount(account.infinitecount,account.infinitecount2p,account.pvpnetcount);
    }

    // 武器背包
    public void buyWeapon(int id) {
        // The new weapon starts at level 1. It is added to the list before InputWeaponRole runs,
        // so the unlock count already includes it.
        weaponBag w = new weaponBag ();
        w.id = id;
        w.level = 1;
        this.weapons.Add (w);
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "INSERT INTO WeaponBag(ID,Level) VALUES(?,?)");
        q.Bind (w.id);
        q.Bind (w.level);
        q.Step ();
        q.Release ();
        Global.db.Close ();
        // Tops up UNLOCKWEAPON and UNLOCKROLE progress until it matches the number of owned items.
        InputWeaponRole ();
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.InsertBuyWeapon(id);
    }

    /// <summary>
    /// Mirrors buyWeapon for roles: it adds a level-1 entry, inserts it into RoleBag, syncs the
    /// unlock progress, then notifies the network copy.
    /// </summary>
    public void buyRole(int id) {
        roleBag r = new roleBag ();
        r.id = id;
        r.level = 1;
        this.roles.Add (r);
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "INSERT INTO RoleBag(ID,Level) VALUES(?,?)");
        q.Bind (r.id);
        q.Bind (r.level);
        q.Step ();
        q.Release ();
        Global.db.Close ();
        InputWeaponRole();
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.InsertBuyRole(id);
    }

    public void updateWeapon(int id, int to) {
        // The break right after Remove is required. Continuing a foreach over a list that has just
        // been modified would throw on the next step.
        foreach (weaponBag weapon in weapons) {
            if (weapon.id == id) {
                weaponBag w = new weaponBag ();
                w.id = id;
                w.level = to;
                weapons.Remove (weapon);
                weapons.Add (w);
                break;
            }
        }

        Global.db.Open (Global.saveData);
        // The statement runs even when no weapon with this id is in memory; in that case it simply
        // matches no row if the table has none either.
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE WeaponBag SET Level=" + to + " WHERE ID=" + id);
        q.Step ();
        q.Release ();
        Global.db.Close ();

        // Each call counts as one weapon upgrade for the daily mission and the local progress,
        // whatever the gap between the old and new levels.
        InputUpdateWeaponAchieve(1);
    }

    public void updateRole(int id, int to) {
        // Replaces the matching role with a new entry at level `to`. As in updateWeapon, the loop
        // breaks at once after modifying the list.
        foreach (roleBag role in roles) {
            if (role.id == id) {
                roleBag r = new roleBag ();
                r.id = id;
                r.level = to;
                roles.Remove (role);
                roles.Add (r);
                break;
            }
        }

        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE RoleBag SET Level=" + to + " WHERE ID=" + id);
        q.Step ();
        q.Release ();
        Global.db.Close ();

        InputUpdateRoleAchieve(1);
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.UpdateBuyRole(id, to);
    }

    /// <summary>
    /// Records the equipped weapon id on the account and in the database. Unlike useRole, this does
    /// not notify the network copy.
    /// </summary>
    public void useWeapon(int id) {
        account.weapon = id;
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE Account SET Weapon=" + id);
        q.Step ();
        q.Release ();
        Global.db.Close ();
    }

    public void useRole(int id) {
        account.role = id;
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE Account SET Role=" + id);
        q.Step ();
        q.Release ();
        Global.db.Close ();
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.UpdateUseRole(id);
    }

    /// <summary>
    /// True only when id equals the currently equipped weapon id.
    /// </summary>
    public bool ifUseWeapon(int id) {
        if (account.weapon == id)
            return true;

        return false;
    }

    public bool ifUseRole(int id) {
        if (account.role == id)
            return true;

        return false;
    }

    /// <summary>
    /// An achievement counts as complete once any AchieveBag entry has its id. FinishAchieve adds
    /// those entries.
    /// </summary>
    public bool isCompleteAchieve(int id) {
        foreach (AchieveBag achieveBag in achieveBag) {
            if (achieveBag.id == id)
                return true;
        }

        return false;
    }
    
    /// <summary>
    /// Same check as isCompleteAchieve, but against the daily mission entries that FinishMission
    /// adds.
    /// </summary>
    public bool isCompleteMission (int id)
    {
        foreach (AchieveBag achieveBag in dailyachieveBag) {
            if (achieveBag.id == id)
                return true;
        }
        
        return false;
    }

    // 解鎖關卡數
    public int getLevellimit() {
        int maxlevel = 1;
        foreach (leveldata l in leveldata) {
            if (l.id >= maxlevel)
                maxlevel = l.id + 1;
        }

        // This has a side effect: if CLEARSTAGE/"2" progress is behind the number of cleared
        // levels (maxlevel-1), the gap is added. With maxlevel 4 and progress 1, 2 is added and
        // progress becomes 3.
        int hasCount=getAchieveProgress("CLEARSTAGE","2");
        if(maxlevel-1-hasCount>0)
        {
            InputClearStageCount(maxlevel-1-hasCount);
        }
        return maxlevel;
    }

    /// <summary>
    /// Same calculation as getLevellimit but over challenge records, with no progress side effect:
    /// ids {1,3} give 4.
    /// </summary>
    public int getChallengeLimit() {
        int max = 1;
        foreach (challengedata c in challenge) {
            if (c.id >= max)
                max = c.id + 1;
        }

        return max;
    }

    public itemBag SearchIteminBag(int id) {
        foreach (itemBag item in items) {
            if (item.id == id)
                return item;
        }

        return default(itemBag);
    }

    /// <summary>
    /// Removes in-memory entries whose id matches, by index.
    /// </summary>
    private void RemoveBagItem(int id) {
        for(int k=0;k<items.Count;k++)
        {
            if (items[k].id == id)
                items.RemoveAt(k);
        }
    }

    /// <summary>
    /// Whether the item is new is decided by the database row, not the in-memory list. The SELECT
    /// is released before the UPDATE or INSERT is prepared on the same open connection.
    /// </summary>
    public itemBag putItemIntoBag (int id, int count)
    {
        bool IsFirstGet = false;
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "SELECT * FROM ItemBag WHERE Id=" + id);
        IsFirstGet = q.Step ();
        q.Release ();
        itemBag k;
        bool IsInsertnew = false;
        if (IsFirstGet) {
            // 背包已经存在这个物品了，将数量加到物品上
            q = new SQLiteQuery (Global.db, "UPDATE ItemBag SET Count=Count+" + count + " WHERE Id=" + id);
            // Reads the current entry, adds the count, then swaps it into the list in place of the
            // old entry. The list and the UPDATE both move by the same amount.
            k = SearchIteminBag (id);
            k.count += count;
            RemoveBagItem (id);
            items.Add (k);
            IsInsertnew = false;
        } else {
            //背包里不存在，创建一个
            q = new SQLiteQuery (Global.db, "INSERT INTO ItemBag(Id,Count) VALUES(" + id + "," + count + ")");
            k = new itemBag ();
            k.id = id;
            k.count = count;
            items.Add (k);
            IsInsertnew = true;
        }
        q.Step ();
        q.Release ();
        Global.db.Close ();
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.UpdateGetPutItemIntoBag(IsInsertnew,id,count);

        return k;
    }

    //id: 小於等於0 為金錢類型, -1 為金幣
    // count 獲得幾個
    public void TakeReward(int id , int count) {
        if (id <= 0) {
            if(id == -1)
                updateMoney(count,0);
            else
                updateMoney(0,count);
        } else {
            putItemIntoBag(id,count);
        }
    }

    /// <summary>
    /// Stores the completion with the current local time in DateTime's default string form. The
    /// in-memory entry reads DateTime.Now again, so the two timestamps can differ slightly.
    /// </summary>
    public void FinishAchieve(int id) {
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "INSERT INTO AchieveBag(ID,Time)VALUES(" + id + ",'" + DateTime.Now + "')");
        q.Step ();
        q.Release ();
        Global.db.Close ();
        AchieveBag a = new AchieveBag ();
        a.id = id;
        a.time = DateTime.Now + "";
        achieveBag.Add (a);
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.InsertFinishAchieve(id);
    }

    /// <summary>
    /// Same test as isCompleteAchieve: true once any AchieveBag entry has this id.
    /// </summary>
    public bool HaveTakeAchievement (int id)
    {
        foreach (AchieveBag achieveBag in achieveBag) {
            if (achieveBag.id == id)
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// Counterpart of FinishAchieve for daily missions: it writes DailyMissionBag and appends to
    /// dailyachieveBag.
    /// </summary>
    public void FinishMission(int id)
    {
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "INSERT INTO DailyMissionBag(ID,Time)VALUES(" + id + ",'" + DateTime.Now + "')");
        q.Step ();
        q.Release ();
        Global.db.Close ();
        AchieveBag a = new AchieveBag ();
        a.id = id;
        a.time = DateTime.Now + "";
        dailyachieveBag.Add (a);
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.InsertFinishMission(id);
    }
#region 插入新成就
    /// <summary>
    /// Groups kills by monster type and reports one count per type. For [5,5,7], listType is [5,7]
    /// and killCount is [2,1], so type 5 is reported with 2 and type 7 with 1.
    /// </summary>
    public  void InputMonsterAhieve(List<int> killnums)
    {
        List<int> listType=new List<int>();
        foreach (int id in killnums) {
            if(!listType.Contains(id))
                listType.Add(id);
        }

        int[] killCount=new int[listType.Count];
        foreach (int id in killnums) {
            for(int k=0;k<listType.Count;k++)
            {
                if(listType[k]==id)
                    killCount[k]+=1;
            }
        }
        for (int i=0; i<listType.Count; i++) {
            InputAchieveInfo("MONSTERCOUNT",listType[i]+"",killCount[i]);
            InputMissionInfo("MONSTERCOUNT",listType[i]+"",killCount[i]);
            // InputAchieveLocal runs after the two database writers because they pick INSERT or
            // UPDATE from the in-memory count. Bumping it first would make a first-time entry look
            // as if it already existed.
            InputAchieveLocal("MONSTERCOUNT",listType[i]+"",killCount[i]);
        }
    }
    
    /// <summary>
    /// The kill total goes under ALLMONSTER with target "1". For example, 12 kills adds 12.
    /// </summary>
    public  void InputAllMonsterAchieve(List<int> killnums)
    {
        InputAchieveInfo("ALLMONSTER",1+"",killnums.Count);
        InputMissionInfo("ALLMONSTER",1+"",killnums.Count);
        InputAchieveLocal("ALLMONSTER",1+"",killnums.Count);
    }
    
    /// <summary>
    /// Reports the total under target "all", then a count per balloon type as in
    /// InputMonsterAhieve. The "all" total goes to achievements and local progress only, not to
    /// daily missions.
    /// </summary>
    public void InputBalloonAhieve(List<int> balloonNums)
    {
        //擊破類成失不需要進行控製
        if(balloonNums.Count==0)
            return ;
        InputAchieveInfo("BALLOONCOUNT","all",balloonNums.Count);
        InputAchieveLocal("BALLOONCOUNT","all",balloonNums.Count);

        List<int> listType=new List<int>();
        foreach (int id in balloonNums) {
            if(!listType.Contains(id))
                listType.Add(id);
        }

        int[] killCount=new int[listType.Count];
        foreach (int id in balloonNums) {
            for(int k=0;k<listType.Count;k++)
            {
                if(listType[k]==id)
                    killCount[k]+=1;
            }
        }
        for (int i=0; i<listType.Count; i++) {
            InputAchieveInfo("BALLOONCOUNT",listType[i]+"",killCount[i]);
            InputMissionInfo("BALLOONCOUNT",listType[i]+"",killCount[i]);
            InputAchieveLocal("BALLOONCOUNT",listType[i]+"",killCount[i]);
        }
    }

    /// <summary>
    /// Coin gains go to all three stores under GETCOIN/"1".
    /// </summary>
    public void InputCoinAchieve(int count)
    {
        InputAchieveInfo("GETCOIN",1+"",count);
        InputMissionInfo("GETCOIN",1+"",count);
         InputAchieveLocal("GETCOIN",1+"",count);
    }
    
    /// <summary>
    /// Uses target "2", the key getLevellimit reads. This is separate from the "1" target used by
    /// InputClearstageAchieve.
    /// </summary>
    public void InputClearStageCount(int count)
    {
        InputAchieveInfo("CLEARSTAGE",2+"",count);
        InputAchieveLocal("CLEARSTAGE",2+"",count);
    }

    /// <summary>
    /// Tops up each unlock counter to match the owned count. With 3 weapons and UNLOCKWEAPON
    /// progress 2, 1 is added. Nothing is added when the progress is already equal or higher.
    /// </summary>
    public void InputWeaponRole()
    {
        int weaponCount=getAchieveProgress("UNLOCKWEAPON",1+"");
        if(weapons.Count>weaponCount)
        {
            InputAchieveInfo("UNLOCKWEAPON",1+"",weapons.Count-weaponCount);
            InputAchieveLocal("UNLOCKWEAPON",1+"",weapons.Count-weaponCount);
        }

        int RoleCount=getAchieveProgress("UNLOCKROLE",1+"");
        if(roles.Count>RoleCount)
        {
            InputAchieveInfo("UNLOCKROLE",1+"",roles.Count-RoleCount);
            InputAchieveLocal("UNLOCKROLE",1+"",roles.Count-RoleCount);
        }
    }
    
    /// <summary>
    /// Item kills are tallied per item id, in achievements and local progress only.
    /// </summary>
    public void InputItemkillNum(int itemid,int count)
    {
        InputAchieveInfo("ITEMKILL",itemid+"", count);
        InputAchieveLocal("ITEMKILL",itemid+"", count);
    }

    /// <summary>
    /// Combo counts go to the daily mission and local progress only.
    /// </summary>
    public void InputComboAchieve(int count)
    {
        InputMissionInfo("COMBO",1+"",count);
        InputAchieveLocal("COMBO",1+"",count);
    }
    
    public void InputClearstageAchieve(int count)
    {
        InputMissionInfo("CLEARSTAGE",1+"",count);
        InputAchieveLocal("CLEARSTAGE",1+"",count);
    }
    
    /// <summary>
    /// Each of these two helpers feeds one daily-mission counter plus local progress. Neither
    /// writes AchieveProgress.
    /// </summary>
    public void InputUpdateWeaponAchieve(int count)
    {
        InputMissionInfo("UPDATEWEAPON",1+"",count);
        InputAchieveLocal("UPDATEWEAPON",1+"",count);
    }
    
    public void InputUpdateRoleAchieve(int count)
    {
        InputMissionInfo("UPDATEROLE",1+"",count);
        InputAchieveLocal("UPDATEROLE",1+"",count);
    }

    /// <summary>
    /// Uses the in-memory count to choose the statement. A count of 0 leads to an INSERT, any other
    /// count to an UPDATE that adds Count in SQL. Name and targetID are bound as parameters; Count
    /// is concatenated into the text.
    /// </summary>
    public void InputAchieveInfo(string name,string targetID,int Count)
    {
        int hasCount=getAchieveProgress(name,targetID);

        string sqlString=string.Empty;
        int chaingtime;
        if(GameManager.IsInternalNetworkPlatform)
        {
            chaingtime=ServerUrl.ConvertDateTimeInt(System.DateTime.Now);
        }else
        { 
            chaingtime=ServerUrl.ConvertDateTimeInt(System.DateTime.Now)+ServerUrl.delideltaTime;
        }
        bool IsInsertnew=false;
        if(hasCount!=0)
        {
            sqlString="UPDATE AchieveProgress SET Count=Count+"+Count+" WHERE Name=(?) AND TargetID=(?)";
            IsInsertnew=false;
        }
        else
        {
            sqlString="INSERT INTO AchieveProgress(Name,TargetID,Count) VALUES((?),(?),"+Count+")";
            IsInsertnew=true;
        }
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, sqlString);
        q.Bind (name);
        q.Bind (targetID);
        q.Step ();
        q.Release ();
        Global.db.Close ();
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.UpdateInputAchieveInfo(IsInsertnew,name, targetID,hasCount+Count);
        
       
    }

    /// <summary>
    /// Same INSERT-or-UPDATE choice as InputAchieveInfo, but for DailyMissionProgress, keyed on the
    /// dailyprogress list. No network update is sent.
    /// </summary>
    public void InputMissionInfo(string name,string targetID,int Count)
    {
        int hasCount=getDailyProgress(name,targetID);

        string sqlString=string.Empty;
        bool IsInsertnew=false;
        if(hasCount!=0)
        {
            sqlString="UPDATE DailyMissionProgress SET Count=Count+"+Count+" WHERE Name=(?) AND TargetID=(?)";
            IsInsertnew=false;
        }
        else
        {
            sqlString="INSERT INTO DailyMissionProgress(Name,TargetID,Count) VALUES((?),(?),"+Count+")";
            IsInsertnew=true;
        }
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, sqlString);
        q.Bind (name);
        q.Bind (targetID);
        q.Step ();
        q.Release ();
        Global.db.Close ();
    }

    /// <summary>
    /// Brings the in-memory lifetime and daily lists up to date for every call, whichever database
    /// tables the caller wrote. An existing entry is removed and re-added with the summed count, so
    /// it moves to the end of its list.
    /// </summary>
    private void InputAchieveLocal(string name,string targetID,int count)
    {
        if(getAchieveProgress(name,targetID)==0)
        {
            Achieveprogress ach=new Achieveprogress();
            ach.name=name;
            ach.count=count;
            ach.targetID=targetID;
            achieveprogress.Add(ach);
        }
        else
        {
            for(int i=0;i<achieveprogress.Count;i++)
            {
                if(achieveprogress[i].name!=name)
                    continue;
                if(achieveprogress[i].targetID!=targetID)
                    continue;
                Achieveprogress ach=new Achieveprogress();
                ach.name=name;
                ach.targetID=targetID;
                ach.count=count+achieveprogress[i].count;
                // The loop breaks right after RemoveAt and Add, so the shifted indices are never
                // visited.
                achieveprogress.RemoveAt(i);
                achieveprogress.Add(ach);
                break;
            }
        }

        if(getDailyProgress(name,targetID)==0)
        {
            Achieveprogress ach=new Achieveprogress();
            ach.name=name;
            ach.count=count;
            ach.targetID=targetID;
            dailyprogress.Add(ach);
        }
        else
        {
            for(int i=0;i<dailyprogress.Count;i++)
            {
                if(dailyprogress[i].name!=name)
                    continue;
                if(dailyprogress[i].targetID!=targetID)
                    continue;
                Achieveprogress ach=new Achieveprogress();
                ach.name=name;
                ach.targetID=targetID;
                ach.count=count+dailyprogress[i].count;
                dailyprogress.Remove(dailyprogress[i]);
                dailyprogress.Add(ach);
                break;
            }
        }
    }
    
    
#endregion

#region 道具系統
    /// <summary>
    /// With 5 held and count 2, the row becomes 3. With count 5 or more, the row is deleted. If no
    /// row exists, nothing changes beyond releasing the query and closing the database.
    /// </summary>
    public void RemoveItemInBag(int id, int count) {
        bool isFirstGet = false;
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "SELECT * FROM ItemBag WHERE Id=" + id);
        isFirstGet = q.Step ();
        if (isFirstGet) {
            int hasitem = q.GetInteger ("Count");
            q.Release ();
            int nowitem = hasitem - count;
            string sqlString = "";
            if (nowitem > 0) {
                //物品沒有用完
                sqlString = "UPDATE ItemBag SET Count=Count-" + count + " WHERE Id=" + id;
                itemBag bag = new itemBag ();
                bag.id = id; 
                bag.count = hasitem - count;
                RemoveBagItem (id);
                items.Add (bag);
            } else {
                //物品用完了
                sqlString = "DELETE FROM ItemBag WHERE Id=" + id;
                RemoveBagItem (id);
            }
            q = new SQLiteQuery (Global.db, sqlString);
            q.Step ();
            if (!GameManager.IsInternalNetworkPlatform)
                Global.netsavedate.UpdateRemoveItemInBag(id,nowitem);

        }

        q.Release ();
        Global.db.Close ();

    }
#endregion

    /// <summary>
    /// Returns default(leveldata) when no record matches. InputScore treats an id of 0 in the
    /// result as "no stored record".
    /// </summary>
    public leveldata getLevel(int level) {
        foreach (leveldata l in this.leveldata) {
            if (l.id == level)
                return l;
        }

        return default(leveldata);
    }

    public challengedata getchallengedata(int level) {
        foreach (challengedata l in challenge) {
            if (l.id == level)
                return l;
        }
        
        return default(challengedata);
    }

    /// <summary>
    /// Maps the game mode to a challenge slot: INFINITE is 1, INFINITE2P is 2, AIFLGHT is 3, and
    /// any other mode is 0.
    /// </summary>
    public bool InputInfiniteScore(int floor , int score) {
        int i = 0;

        switch (GameManager.gamemode) {
            case GameMode.INFINITE:
                i = 1;
                break;
                
            case GameMode.INFINITE2P:
            i = 2;
                break;

            case GameMode.AIFLGHT:
            i = 3;
                break;
        }

        challengedata last = getchallengedata(i);


        challengedata d = new challengedata ();
        d.id = i;

        
        // Slots 1 and 2 keep the best score. Slot 3 stores the latest score, clamped at 0, so a
        // lower run replaces a higher one in the database.
        d.score = last.score > score ? last.score : score;
        if (i == 3) {
            if (score < 0)
                score = 0;
            d.score = score;
        }
        

        string tabe = "";
        string sqlString = "";
        bool IsInsertnew=false;
        tabe = "Challenge";
        if (last.id != 0) {
            sqlString = "UPDATE " + tabe + " SET Score=" + d.score
                + " WHERE ID=" + i;
            IsInsertnew=false;
        } else {
            // A first slot-3 run scoring 0 is discarded before anything is written, locally or in
            // the database.
            if(i==3&&d.score==0)
            {
                return false;
            }
            sqlString = "INSERT INTO " + tabe + "(ID,Score)VALUES(" + i + "," + d.score + ")";
            IsInsertnew=true;
        }
        // The in-memory record keeps the larger of the old and new score for every slot, including
        // slot 3.
        InputInfiniteScoreLocal(i , score);

        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, sqlString);
        q.Step ();
        q.Release ();
        Global.db.Close ();
        if (!GameManager.IsInternalNetworkPlatform) {
            Global.netsavedate.UpdateInfiniteScore(IsInsertnew,i,d.score);
        }

        // Returns true only when an existing record's stored score went up. A first record returns
        // false.
        if (last.id != 0 && d.score > last.score) {
            return true;
            
        }
        
        return false;
    }

    // 插入分數
    public bool InputScore(int id , int score , int stars) {
        leveldata last = getLevel(id);
        leveldata l = new leveldata ();
        l.id = id;
        l.score = last.score > score ? last.score : score;
        l.stars = last.stars > stars ? last.stars : stars;

        InputScoreLocal(id , score , stars);

        string tabe = "";
        string sqlString = "";
        tabe = "Level";
        bool IsInsertnew=false;
        if (last.id != 0) {
            sqlString = "UPDATE " + tabe + " SET Score=" + l.score
                + ",Stars=" + l.stars + " WHERE ID=" + id;
            IsInsertnew=false;
        } else {
            sqlString = "INSERT INTO " + tabe + "(ID,Score,Stars)"
                + "VALUES(" + id + "," + l.score + ",'" + l.stars + "')";
            IsInsertnew=true;
        }

        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, sqlString);
        q.Step ();
        q.Release ();
        Global.db.Close ();

        if (!GameManager.IsInternalNetworkPlatform) {
            Global.netsavedate.UpdateInputScore(IsInsertnew, id, l.score, l.stars);
        }

        if (last.id != 0 && l.stars > last.stars) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Merges into the in-memory list with the same max rules as InputScore. A new level id is
    /// appended as given.
    /// </summary>
    void InputScoreLocal(int id , int score , int stars) {
        bool isExist = false;
        for (int i = 0; i < leveldata.Count; i ++) {
            if (leveldata[i].id == id) {
                isExist = true;
                leveldata last = leveldata[i];
                leveldata l = new leveldata ();
                l.id = id;
                l.score = last.score > score ? last.score : score;
                l.stars = last.stars > stars ? last.stars : stars;
                leveldata.RemoveAt(i);
                leveldata.Add(l);
                break;
            }
        }

        if (!isExist) {
            leveldata l = new leveldata ();
            l.id = id;
            l.score = score;
            l.stars = stars;
            leveldata.Add(l);
        }
    }

    /// <summary>
    /// Keeps the larger of the stored and new score for the slot, or appends a new entry when the
    /// slot has no record.
    /// </summary>
    void InputInfiniteScoreLocal(int id , int score) {
        bool isExist = false;
        for (int i = 0; i < challenge.Count; i++) {
            if (challenge[i].id == id) {
                isExist = true;
                challengedata last = challenge[i];
                challengedata l = new challengedata ();
                l.id = id;
                l.score = last.score > score ? last.score : score;
                challenge.RemoveAt(i);
                challenge.Add(l);
                break;
            }
        }

        if (!isExist) {
            challengedata l = new challengedata ();
            l.id = id;
            l.score = score;
            challenge.Add(l);
        }
    }

    /// <summary>
    /// Returns 0 both for a missing entry and for an entry whose count is 0. The database writers
    /// treat both cases as "not yet stored".
    /// </summary>
    public int getAchieveProgress(string name,string targetID)
    {
        foreach (Achieveprogress ap in achieveprogress) {
            if (ap.name == name && ap.targetID == targetID)
                return ap.count;
        }
        
        return 0;
    }

    public int getDailyProgress(string name,string targetID)
    {
        foreach (Achieveprogress ap in dailyprogress) {
            if (ap.name == name && ap.targetID == targetID)
                return ap.count;
        }
        
        return 0;
    }

    /// <summary>
    /// Advances the daily reward day through 1 to 7 and wraps: 7 becomes 8, which resets to 1. The
    /// claim time is stored as the local DateTime string.
    /// </summary>
    public void TakeDailyReward() {
        account.dailyreward++;
        if (account.dailyreward > 7)
            account.dailyreward = 1;
        account.takerewardtime = DateTime.Now+"";
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE Account SET DailyReward=(?),TakeRewardTime=(?)");
        q.Bind (account.dailyreward);
        q.Bind (account.takerewardtime);
        q.Step ();
        q.Release ();
        Global.db.Close ();
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.UpdateTakeDailyReward(account.takerewardtime);
    }

    //恢复体力
    public void RecoverHeart(int count , string newtime) {
        DateTime now;
        if(GameManager.IsInternalNetworkPlatform)
        {
            now=System.DateTime.Now;
        }else
        {
            now=System.DateTime.Now.AddSeconds(ServerUrl.delideltaTime);
        }
        account.heart += count;
        if (newtime != "")
            account.lastheartusetime = newtime;
        Global.db.Open (Global.saveData);
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE ACCOUNT SET Heart=" + account.heart + ",LastHeartUseTime=(?)");
        q.Bind (account.lastheartusetime);
        q.Step ();
        q.Release ();
        Global.db.Close ();
        if (!GameManager.IsInternalNetworkPlatform)
            Global.netsavedate.UpdateRecoverHeart(account.heart,account.lastheartusetime.Replace(' ','='));
    }

    //使用体力
    public void UseHeart() {
        if (account.heart > 0) {
            DateTime now;
            if(GameManager.IsInternalNetworkPlatform)
            {
                now=System.DateTime.Now;
            }else
            {
                now=System.DateTime.Now.AddSeconds(ServerUrl.delideltaTime);
            }
            if (account.heart > 0)
                account.heart--;

            if (account.heart == 4)
                account.lastheartusetime = now + "";
            Global.db.Open (Global.saveData);
            SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE ACCOUNT SET Heart=" + account.heart + ",LastHeartUseTime=(?)");
            q.Bind (account.lastheartusetime);
            q.Step ();
            q.Release ();
            Global.db.Close ();
            if (!GameManager.IsInternalNetworkPlatform)
                Global.netsavedate.UpdateUseHeart(account.heart,account.lastheartusetime.Replace(' ','='));
        }
    }

    /// <summary>
    /// Marks the save as AccountVersion 1, in the shared Global.savedata account and in every
    /// Account row.
    /// </summary>
    public void uploadGameData() {
        Global.db.Open (Global.saveData);
        Global.savedata.account.accountversion = 1;
        SQLiteQuery q = new SQLiteQuery (Global.db, "UPDATE ACCOUNT SET AccountVersion=1");
        q.Step ();
        q.Release ();
        Global.db.Close ();
    }

    /// <summary>
    /// True when a challenge record exists for this slot id, whatever its score.
    /// </summary>
    public bool ExistChangeRecodByID(int id) {
        foreach (challengedata item in challenge) {
            if(item.id == id)
                return true;
        }
        return false;
    }
}
/// <summary>
/// Pairs a pending HTTP request with the callback that receives its response text. The html field
/// starts empty.
/// </summary>
internal struct HttpGetStringQueueInfo
{
	public HttpWebRequest request;
	public Action<string> action;
	public string html;
	public HttpGetStringQueueInfo(HttpWebRequest rs,Action<string>a){action=a;request=rs;html=String.Empty;}

}
