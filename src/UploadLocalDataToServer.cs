/*
 * Sends every row of the local SQLite save tables to the server as one signed HTTP GET each, then
 * hands off to Global.savedata.uploadGameData. The account row is matched by AccountID, while
 * every other table shares one fixed where JSON of ID "0", so rows are told apart only by the
 * AccountID and GameID or Name and TargetID in their data. All requests share one timestamp and go
 * through UploadTableData, which signs them the same way SyncTableData does; checkUploadNum counts
 * those still waiting for a reply. The database is closed before the hand-off, and replies arrive
 * later.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class UploadLocalDataToServer
{
    /// <summary>
    /// Rises per request and falls per reply, so zero means all row uploads have been answered.
    /// </summary>
    public int checkUploadNum = 0;
    /// <summary>
    /// 读取本地数据然后上传到服务器
    /// </summary>
    public void ReadAndUploadDate()
    {
        string accountid =ServerUrl.accountID;
        int time = ServerUrl.ConvertDateTimeInt(System.DateTime.Now)+ ServerUrl.delideltaTime;
        string key = ServerUrl.key;
        //上传Account表数据
        Dictionary<string, string> odataWhere = new Dictionary<string, string>();
        odataWhere.Add("AccountID", accountid);
        JsonData whereData = JsonMapper.ToJson(odataWhere);
        Global.db.Open(Global.saveData);
        SQLiteQuery query = new SQLiteQuery(Global.db, "SELECT * FROM Account");

        // Only the first Account row is read.
        query.Step();       
        Dictionary<string, string> dataWhere = new Dictionary<string, string>();
        // Here AccountID is also put inside the account's data JSON.
        dataWhere.Add("AccountID", accountid);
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
        UploadTableData("account", time.ToString(), key, whereData, myData);
        query.Release();

        //上传武器背包表数据
        Dictionary<string, string> odataWhere1 = new Dictionary<string, string>();
        // This where JSON is reused unchanged for every table from here on, and whereData is never
        // rebuilt.
        odataWhere1.Add("ID", "0");
        whereData = JsonMapper.ToJson(odataWhere1);
        query = new SQLiteQuery(Global.db, "SELECT * FROM WeaponBag");
        // One request per row; an empty table sends nothing.
        while (query.Step())
        {
            Dictionary<string, string> dataWhere1 = new Dictionary<string, string>();
            dataWhere1.Add("AccountID", accountid);
            dataWhere1.Add("GameID", query.GetInteger("ID").ToString());           
            dataWhere1.Add("Level", query.GetInteger("Level").ToString());


            myData = JsonMapper.ToJson(dataWhere1);
            UploadTableData("weaponbag", time.ToString(), key, whereData, myData);
        }
        query.Release();

        //上传道具背包表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM ItemBag");
        while (query.Step())
        {
            Dictionary<string, string> dataWhere2 = new Dictionary<string, string>();
            dataWhere2.Add("AccountID", accountid);
            dataWhere2.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere2.Add("Count", query.GetInteger("Count").ToString());


            myData = JsonMapper.ToJson(dataWhere2);
            UploadTableData("itembag", time.ToString(), key, whereData, myData);
        }
        query.Release();

        //上传关卡信息表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM Level Order By ID");
        while (query.Step())
        {
            Dictionary<string, string> dataWhere3 = new Dictionary<string, string>();
            dataWhere3.Add("AccountID", accountid);
            dataWhere3.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere3.Add("Score", query.GetInteger("Score").ToString());
            dataWhere3.Add("Stars", query.GetInteger("Stars").ToString());


            myData = JsonMapper.ToJson(dataWhere3);
            UploadTableData("level", time.ToString(), key, whereData, myData);
        }
        query.Release();

        //上传竞技场信息表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM Challenge Order By ID");
        while (query.Step())
        {
            Dictionary<string, string> dataWhere3 = new Dictionary<string, string>();
            dataWhere3.Add("AccountID", accountid);
            dataWhere3.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere3.Add("Score", query.GetInteger("Score").ToString());

            myData = JsonMapper.ToJson(dataWhere3);
            UploadTableData("challenge", time.ToString(), key, whereData, myData);
        }
        query.Release();

        //上传角色背包表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM RoleBag");
        while (query.Step())
        {
            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere4.Add("Level", query.GetInteger("Level").ToString());


            myData = JsonMapper.ToJson(dataWhere4);
            UploadTableData("rolebag", time.ToString(), key, whereData, myData);
        }
        query.Release();


        //上传成就进度表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM AchieveProgress");
        while (query.Step())
        {
            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            // Progress rows are identified by Name and TargetID rather than an ID.
            dataWhere4.Add("Name", query.GetString("Name"));
            dataWhere4.Add("TargetID", query.GetString("TargetID"));
            dataWhere4.Add("Count", query.GetInteger("Count").ToString());


            myData = JsonMapper.ToJson(dataWhere4);
            UploadTableData("achieveprogress", time.ToString(), key, whereData, myData);
        }
        query.Release();


        //上传成就奖励表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM AchieveBag");
        while (query.Step())
        {
            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere4.Add("Time", query.GetString("Time"));

            myData = JsonMapper.ToJson(dataWhere4);
            UploadTableData("achievebag", time.ToString(), key, whereData, myData);
        }
        query.Release();

        //上传日常进度表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM DailyMissionProgress");
        while (query.Step())
        {
            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("Name", query.GetString("Name"));
            dataWhere4.Add("TargetID", query.GetString("TargetID"));
            dataWhere4.Add("Count", query.GetInteger("Count").ToString());


            myData = JsonMapper.ToJson(dataWhere4);
            UploadTableData("dailymissionprogress", time.ToString(), key, whereData, myData);
        }
        query.Release();


        //上传日常奖励表数据
        query = new SQLiteQuery(Global.db, "SELECT * FROM DailyMissionBag");
        while (query.Step())
        {
            Dictionary<string, string> dataWhere4 = new Dictionary<string, string>();
            dataWhere4.Add("AccountID", accountid);
            dataWhere4.Add("GameID", query.GetInteger("ID").ToString());
            dataWhere4.Add("Time", query.GetString("Time"));

            myData = JsonMapper.ToJson(dataWhere4);
            UploadTableData("dailymissionbag", time.ToString(), key, whereData, myData);
        }
        query.Release();


        // Closed before uploadGameData runs and while replies may still be pending; callbacks
        // never use the database.
        Global.db.Close();

        //上传游戏数据
        Global.savedata.uploadGameData();
    }
    /// <summary>
    /// 上传单张本地数据表数据
    /// </summary>
    /// <param name="table">表名</param>
    /// <param name="time">时间</param>
    /// <param name="key">密钥/加密规则</param>
    /// <param name="whereData">where条件</param>
    /// <param name="myData">更新的数据</param>
    private void UploadTableData(string table,string time, string key,JsonData whereData, JsonData myData)
    {
        // Counted before sending, so callers polling checkUploadNum see the request at once.
        checkUploadNum++;
        // Hashes table, where JSON, data JSON, time and ServerUrl.key joined in that order,
        // matching the token built in SyncTableData.
        string str = table + whereData.ToString() + myData.ToString() + time+ ServerUrl.key;      
        string token =ServerUrl.GetMD5Hash(str);
        string url = ServerUrl.base_url + ServerUrl.set_save_date + "TableName=" + table + "&Where=" + WWW.EscapeURL(whereData.ToString()) + "&Data=" + WWW.EscapeURL(myData.ToString()) + "&time=" + time + "&token=" + token;
        testHttp.GetInstance().Get(url, delegate (string doc)
        {
            // Decremented before parsing, so the count falls whatever status the reply carries.
            checkUploadNum--;
            JsonData dataObject = JsonMapper.ToObject(doc);
            int status = (int)(dataObject["status"]);
            // Status 1 is logged as success; anything else logs the full reply and the table name.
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
