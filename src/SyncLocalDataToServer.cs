/*
 * Copies every row of the local SQLite save tables to the server, one signed HTTP GET per row,
 * through SyncTableData. Each request names its table and carries a where JSON that picks the
 * server row, always AccountID plus GameID or Name and TargetID, and a data JSON of the values to
 * store. One timestamp is computed at the start and shared by every request. The database is
 * opened at the start and closed once all requests are queued; responses arrive later in
 * callbacks, and syncNum counts the requests still waiting for a reply.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class SyncLocalDataToServer
{ 
    /// <summary>
    /// Rises when a request is sent and falls when its reply arrives, so zero means every queued
    /// row has been answered.
    /// </summary>
    public int syncNum;
    /// <summary>
    /// 同步服务器数据
    /// </summary>
    public void SyncServerData()
    {
        string accountid =ServerUrl.accountID;
        // Shared by every request and hashed into each token; it is ConvertDateTimeInt of the
        // current time plus ServerUrl.delideltaTime.
        int time =ServerUrl.ConvertDateTimeInt(System.DateTime.Now)+ ServerUrl.delideltaTime;
        string key = ServerUrl.key;
        //同步Accout表数据
        Dictionary<string, string> odataWhere = new Dictionary<string, string>();
        // The account row is matched on the server by AccountID alone; here the data JSON does not
        // repeat it.
        odataWhere.Add("AccountID", accountid);
        JsonData whereData = JsonMapper.ToJson(odataWhere);
        
        Global.db.Open(Global.saveData);
        // Only the first Account row is read, since Step is called once.
        SQLiteQuery query = new SQLiteQuery(Global.db, "SELECT * FROM Account");
        query.Step();
        Dictionary<string, string> dataWhere = new Dictionary<string, string>();

        dataWhere.Add("Coin", query.GetInteger("Coin").ToString());
        dataWhere.Add("Rmb", query.GetInteger("Rmb").ToString());
        dataWhere.Add("Weapon", query.GetInteger("Weapon").ToString());
        dataWhere.Add("Role", query.GetInteger("Role").ToString());
        // Spaces in the time strings become '=' before they are sent.
        dataWhere.Add("LoginTime", query.GetString("LoginTime").ToString().Replace(' ', '='));
        dataWhere.Add("DailyMission", query.GetString("DailyMission").ToString());
        dataWhere.Add("DailyReward", query.GetInteger("DailyReward").ToString());
        dataWhere.Add("VIP", query.GetInteger("VIP").ToString());
        dataWhere.Add("TakeRewardTime", query.GetString("TakeRewardTime").Replace(' ', '='));
        dataWhere.Add("Heart", query.GetInteger("Heart").ToString());
        dataWhere.Add("LastHeartUseTime", query.GetString("LastHeartUseTime").Replace(' ', '='));
        dataWhere.Add("InfiniteCount", query.GetInteger("InfiniteCount").ToString());
        dataWhere.Add("InfiniteCount2p", query.GetInteger("InfiniteCount2p").ToString());

        JsonData myData = JsonMapper.ToJson(dataWhere);
        // Row values are already turned into JSON before Release, so the pending request does not
        // read the query.
        SyncTableData("account", time.ToString(), key, whereData, myData);
        query.Release();

        //同步武器背包表
        query = new SQLiteQuery(Global.db, "SELECT * FROM WeaponBag");
        // One request per row; an empty table sends nothing.
        while (query.Step())
        {
            Dictionary<string, string> odataWhere1 = new Dictionary<string, string>();
            odataWhere1.Add("AccountID", accountid);
            // Where and data both carry AccountID and GameID, so each server row is matched to one
            // local ID.
            odataWhere1.Add("GameID", query.GetInteger("ID").ToString());
            Dictionary<string, string> dataWhere1 = new Dictionary<string, string>();
            dataWhere1.Add("AccountID", accountid);
            dataWhere1.Add("GameID", query.GetInteger("ID").ToString()); 
            dataWhere1.Add("Level", query.GetInteger("Level").ToString());


            myData = JsonMapper.ToJson(dataWhere1);
            SyncTableData("weaponbag", time.ToString(), key, JsonMapper.ToJson(odataWhere1), myData);
        }
        query.Release();

        //同步道具背包表
        query = new SQLiteQuery(Global.db, "SELECT * FROM ItemBag");
        while (query.Step())
        {
            Dictionary<string, string> odataWhere2 = new Dictionary<string, string>();
            odataWhere2.Add("AccountID", accountid);
            odataWhere2.Add("GameID", query.GetInteger("ID").ToString());           
            JsonData itemWhereData = JsonMapper.ToJson(odataWhere2);

            Dictionary<string, string> dataWhere2 = new Dictionary<string, string>();
            dataWhere2.Add("AccountID", accountid);
            dataWhere2.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere2.Add("Count", query.GetInteger("Count").ToString());


            myData = JsonMapper.ToJson(dataWhere2);
            SyncTableData("itembag", time.ToString(), key, itemWhereData, myData);
        }
        query.Release();

        //同步关卡信息表
        query = new SQLiteQuery(Global.db, "SELECT * FROM Level Order By ID");
        while (query.Step())
        {
            Dictionary<string, string> odataWhere3 = new Dictionary<string, string>();
            odataWhere3.Add("AccountID", accountid);
            odataWhere3.Add("GameID", query.GetInteger("ID").ToString());          
            JsonData levelWhereData = JsonMapper.ToJson(odataWhere3);

            Dictionary<string, string> dataWhere3 = new Dictionary<string, string>();
            dataWhere3.Add("AccountID", accountid);
            dataWhere3.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere3.Add("Score", query.GetInteger("Score").ToString());
            dataWhere3.Add("Stars", query.GetInteger("Stars").ToString());


            myData = JsonMapper.ToJson(dataWhere3);
            SyncTableData("level", time.ToString(), key, levelWhereData, myData);
        }
        query.Release();

        //同步竞技场信息表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM Challenge Order By ID");
        while (query.Step())
        {
            Dictionary<string, string> odataWhere3 = new Dictionary<string, string>();
            odataWhere3.Add("AccountID", accountid);
            odataWhere3.Add("GameID", query.GetInteger("ID").ToString());
            JsonData challengeWhereData = JsonMapper.ToJson(odataWhere3);
            Dictionary<string, string> dataWhere3 = new Dictionary<string, string>();
            dataWhere3.Add("AccountID", accountid);
            dataWhere3.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere3.Add("Score", query.GetInteger("Score").ToString());
            
            myData = JsonMapper.ToJson(dataWhere3);
            SyncTableData("challenge", time.ToString(), key, challengeWhereData, myData);
        }
        query.Release();

        //同步角色背包表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM RoleBag");
        while (query.Step())
        {
            Dictionary<string, string> odataWhere4 = new Dictionary<string, string>();
            odataWhere4.Add("AccountID", accountid);
            odataWhere4.Add("GameID", query.GetInteger("ID").ToString()); 
            JsonData roleWhereData = JsonMapper.ToJson(odataWhere4);

            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere4.Add("Level", query.GetInteger("Level").ToString());


            myData = JsonMapper.ToJson(dataWhere4);
            SyncTableData("rolebag", time.ToString(), key, roleWhereData, myData);
        }
        query.Release();

        //同步成就进度表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM AchieveProgress");
        while (query.Step())
        {
            Dictionary<string, string> odataWhere4 = new Dictionary<string, string>();
            odataWhere4.Add("AccountID", accountid);
            // Progress rows have no ID and are matched by Name and TargetID instead.
            odataWhere4.Add("Name", query.GetString("Name")); 
            odataWhere4.Add("TargetID", query.GetString("TargetID"));
            JsonData achieveProgressWhereData = JsonMapper.ToJson(odataWhere4);

            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("Name", query.GetString("Name"));
            dataWhere4.Add("TargetID", query.GetString("TargetID"));
            dataWhere4.Add("Count", query.GetInteger("Count").ToString());


            myData = JsonMapper.ToJson(dataWhere4);
            SyncTableData("achieveprogress", time.ToString(), key, achieveProgressWhereData, myData);
        }
        query.Release();


        //同步成就奖励表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM AchieveBag");
        while (query.Step())
        {
            Dictionary<string, string> odataWhere4 = new Dictionary<string, string>();
            odataWhere4.Add("AccountID", accountid);
            odataWhere4.Add("GameID", query.GetInteger("ID").ToString());
            JsonData achieveBagWhereData = JsonMapper.ToJson(odataWhere4);

            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere4.Add("Time", query.GetString("Time"));

            myData = JsonMapper.ToJson(dataWhere4);
            SyncTableData("achievebag", time.ToString(), key, achieveBagWhereData, myData);
        }
        query.Release();


        //同步日常进度表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM DailyMissionProgress");
        while (query.Step())
        {
            Dictionary<string, string> odataWhere4 = new Dictionary<string, string>();
            odataWhere4.Add("AccountID", accountid);
            odataWhere4.Add("Name", query.GetString("Name"));
            odataWhere4.Add("TargetID", query.GetString("TargetID"));
            JsonData dailyProgressWhereData = JsonMapper.ToJson(odataWhere4);

            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("Name", query.GetString("Name"));
            dataWhere4.Add("TargetID", query.GetString("TargetID"));
            dataWhere4.Add("Count", query.GetInteger("Count").ToString());

            myData = JsonMapper.ToJson(dataWhere4);
            SyncTableData("dailymissionprogress", time.ToString(), key, dailyProgressWhereData, myData);
        }
        query.Release();


        //同步日常奖励表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM DailyMissionBag");
        while (query.Step())
        {
            Dictionary<string, string> odataWhere4 = new Dictionary<string, string>();
            odataWhere4.Add("AccountID", accountid);
            odataWhere4.Add("GameID", query.GetInteger("ID").ToString());
            JsonData dailyBagWhereData = JsonMapper.ToJson(odataWhere4);

            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere4.Add("Time", query.GetString("Time"));

            myData = JsonMapper.ToJson(dataWhere4);
            SyncTableData("dailymissionbag", time.ToString(), key, dailyBagWhereData, myData);
        }
        query.Release();

        // Closed once every request is queued; callbacks only parse replies and never touch the
        // database.
        Global.db.Close();
    }
    /// <summary>
    /// 同步单张本地数据表数据到服务器
    /// </summary>
    /// <param name="table">表名</param>
    /// <param name="time">时间</param>
    /// <param name="key">密钥/加密规则</param>
    /// <param name="whereData">where条件</param>
    /// <param name="myData">更新的数据</param>
    private void SyncTableData(string table, string time, string key, JsonData whereData, JsonData myData)
    { 
        // Counted before the request goes out, so a caller polling syncNum sees it at once.
        syncNum++;
        // The token hashes table, where JSON, data JSON, time and ServerUrl.key joined in that
        // order, so the server must rebuild the same string to check it.
        string str = table + whereData.ToString() + myData.ToString() + time + ServerUrl.key;      
        string token =ServerUrl.GetMD5Hash(str);
        // Where and data are URL-escaped; time and token are added as they are.
        string url = ServerUrl.base_url + ServerUrl.set_save_date + "TableName=" + table + "&Where=" + WWW.EscapeURL(whereData.ToString()) + "&Data=" + WWW.EscapeURL(myData.ToString()) + "&time=" + time + "&token=" + token;
        testHttp.GetInstance().Get(url, delegate (string doc)
        {
            // Decremented before the reply is parsed, so the count falls even when the reply
            // reports failure.
            syncNum--;
            JsonData dataObject = JsonMapper.ToObject(doc);
            int status = (int)(dataObject["status"]);
            // A status of 1 is success; any other value logs the whole reply and the table name.
            if (status == 1)
            {
                Debug.Log("上传表数据成功--" + table);             
            }
            else
            {
                Debug.Log(dataObject.ToJson());
                Debug.Log("上传表数据失败--" + table);
            }

        });
       
    }



}
