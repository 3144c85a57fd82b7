/*
 * Copies two SQLite databases bundled in StreamingAssets into a writable folder, then loads them
 * into static in-memory lists. InitLocalDB overwrites the game-content database on every call and
 * fills foodielocation through LoadDBInfo. InitSaveData copies the save database only when no copy
 * exists yet, while ReplaceSaveData always overwrites it; both then fill savedata through
 * LoadSaveData. CheckInfo runs the content load, the save load and Login in that order, because
 * Login reads the login time and challenge counts that LoadSaveData sets. All reads and writes go
 * through the single shared db connection, which each step opens and closes itself, so these calls
 * must not overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Global {
	/// <summary>
	/// Static table of game content (weapons, levels, monsters and so on) filled by LoadDBInfo and
	/// read from here by the rest of the program.
	/// </summary>
	public static FoodieLocation foodielocation = new FoodieLocation();
	/// <summary>
	/// Player progress loaded by LoadSaveData; Login also clears and rewrites parts of it.
	/// </summary>
	public static Savedata savedata = new Savedata();
	public static SetNetSaveData netsavedate = new SetNetSaveData();
	public static CheckNetSaveData checkNetDate = new CheckNetSaveData();
	public static UploadLocalDataToServer uploadData = new UploadLocalDataToServer();
	public static SyncLocalDataToServer syncLocalToServer = new SyncLocalDataToServer();
	public static bool isBiading = false;
	/// <summary>
	/// Holds only the file name until InitLocalDB runs, then the full writable path that db.Open
	/// uses.
	/// </summary>
	private static string dbName = "FoodieLocation.db";
	/// <summary>
	/// Like dbName, starts as a bare file name and is replaced by the full writable path in
	/// InitSaveData or ReplaceSaveData; Login opens the save database through it afterwards.
	/// </summary>
	public static string saveData = "SaveData.db";
	/// <summary>
	/// Collects exception text from the copy steps; each Init or Replace method resets it, so it
	/// only describes the latest attempt.
	/// </summary>
	public static string log = string.Empty;
	/// <summary>
	/// One connection object shared by both databases; each method opens it on the file it needs
	/// and closes it again before returning.
	/// </summary>
	public static SQLiteDB db = new SQLiteDB();
	
	public static string LoadName = string.Empty;
	public static string lastLoadName = string.Empty;
	public static string platformID = "93";
	public static string platformStr = string.Empty;
	/// <summary>
	/// When set to a non-empty string, LiveDatabasePath places the database copies here instead of
	/// under Application.persistentDataPath.
	/// </summary>
	public static string persistendatapath = string.Empty;

	/// <summary>
	/// Yielding the WWW object lets a Unity coroutine suspend until the request finishes, then end.
	/// </summary>
	private static IEnumerator Download(WWW www)
	{
		yield return www;
	}

	/// <summary>
	/// Copies the bundled content database over any existing copy and loads every table into
	/// foodielocation. If the bundled bytes come back null, nothing is written or loaded. A failed
	/// write is logged, but the method still opens and reads whatever file is at the path.
	/// </summary>
	public static void InitLocalDB()
	{
		log = string.Empty;
		byte[] data = DatabaseData(dbName);
		string filepath = LiveDatabasePath(dbName);
		// From here on dbName is the full path, which is what db.Open needs.
		dbName = filepath;
		if (data != null) {
			try {
				// FileMode.Create truncates an existing file, so the writable copy always matches
				// the bundled database after this call.
				using (FileStream fs = new FileStream(filepath, FileMode.Create, FileAccess.Write)) {
					fs.Write(data, 0, data.Length);
				}
			} catch (Exception e) {
				log = log + "\nTest Fail With Exception" + e.ToString ();
				log += "\n\n Did you copy db into StreamingAssets?\n";
				Debug.Log(log);
			}

			// The connection must be open before LoadDBInfo runs its queries and is closed right
			// after, freeing db for the save database.
			db.Open (dbName);
			LoadDBInfo(db);
			db.Close ();
		}
	}

	/// <summary>
	/// Reads each content table in turn, builds one object per row and appends it to the matching
	/// foodielocation list. The lists are appended to, not cleared, so a second run would add every
	/// row again; CheckInfo only calls InitLocalDB while weapons is empty. Each query is released
	/// before the next one is created, and all of them run on the shared db connection.
	/// </summary>
	private static void LoadDBInfo(SQLiteDB d)
	{
		SQLiteQuery q = new SQLiteQuery(db, "SELECT * FROM Weapon");
		while (q.Step()) {
			weaponInfo p = new weaponInfo ();
			p.id = q.GetInteger("ID");
			p.name = q.GetString ("Name");
			p.image = q.GetString ("Image");
			// Price holds two comma-separated integers; for example "100,5" gives cPrice 100 and
			// rPrice 5. If the second part is missing or either part is not numeric, int.Parse or
			// the index throws and loading stops at this row.
			string[] cPrice_rPrice = q.GetString ("Price").Split (',');
			p.cPrice = int.Parse (cPrice_rPrice [0]);
			p.rPrice = int.Parse (cPrice_rPrice [1]);
			p.note = q.GetString("Note");
			p.crital = (float)q.GetDouble ("Crit");
			p.interval = (float)q.GetDouble ("Interval");
			p.att = q.GetInteger("Att");
			p.bullet = q.GetString("Bullet");
			p.bulletSpeed = (float)q.GetDouble("BulletSpeed");
			p.bulletSpecial = q.GetString("BulletSpecial");
			p.bulletspecialcd = q.GetInteger ("BulletSpecialCD");
			p.region = q.GetString ("Region");
			p.sound = q.GetString ("Sound");
			p.anim = q.GetString ("Anim");
			p.idle = q.GetString ("Idle");
			// The column is a 0/1 flag: only 1 becomes true, and any other value becomes false.
			p.continuous = q.GetInteger ("Continuous") == 1 ? true : false;
			p.bulletcount = q.GetInteger ("BulletCount");
			p.maxlevel = q.GetInteger ("MaxLevel");
			p.skeletondata = q.GetString ("SkeletonData");
			p.reloadanim = q.GetString ("ReloadAnim");
			p.shootPosX = (float)q.GetDouble ("ShootPosX");
			p.reloadsound = q.GetString ("ReloadSound");
			p.flyweapon = q.GetString ("FlyWeapon");

			foodielocation.weapons.Add(p);
		}
		q.Release();

		q = new SQLiteQuery(db, "SELECT * FROM Level");
		while (q.Step()) {
			levelInfo p = new levelInfo ();
			p.id = q.GetInteger ("ID");
			p.scene = q.GetInteger ("Scene");
			p.monstertotal = q.GetInteger ("MonsterTotal");
			p.clearcondition = q.GetString ("ClearCondition");
			p.monsterOder = q.GetString ("MonsterOrder");
			p.monsterlevel = q.GetString ("MonsterLevel");
			p.boomcount = q.GetInteger ("BoomCount");
			p.pos = q.GetString ("Pos");
			p.warning = q.GetString ("Warning");
			p.firstsecond = q.GetString ("FirstSecond");
			p.inittime = q.GetString ("InitTime");
			p.type = q.GetString ("Type");
			p.mission2 = q.GetInteger ("Mission2");
			p.mission3 = q.GetInteger ("Mission3");
			p.target2 = q.GetInteger ("Target2");
			p.target3 = q.GetInteger ("Target3");
			p.ballooninterval = (float)q.GetDouble ("BalloonInterval");
			p.balloonorder = q.GetString ("BalloonOrder");
			p.balloonassign = q.GetString ("BalloonAssign");
			p.gamereward = q.GetInteger ("GameReward");
			p.obstacle = q.GetString ("Obstacle");
			p.leadweapon = q.GetInteger ("LeadWeapon");
			p.propweapon = q.GetInteger ("PropWeapon");
			p.timeenergy = q.GetString ("TimeEnergy");
			p.monsterenergy = q.GetString ("MonsterEnergy");
			p.itemssell = q.GetString ("ItemsSell");
			foodielocation.levels.Add(p);
		}
		q.Release();

		q = new SQLiteQuery(db, "SELECT * FROM MonsterGroup");
		while (q.Step()) {
			MonsterGroup p = new MonsterGroup ();
			p.id = q.GetInteger ("ID");
			p.monstertotal = q.GetInteger ("MonsterTotal");
			p.monsterorder = q.GetString ("MonsterOrder");
			p.monsterlevel = q.GetInteger ("MonsterLevel");
			p.inittime = q.GetString ("InitTime");
			p.pos = q.GetString ("Pos");
			p.type = q.GetString ("Type");
			p.balloonorder = q.GetString ("BalloonOrder");
			p.balloonassign = q.GetString ("BalloonAssign");
			foodielocation.monstergroups.Add(p);
		}
		q.Release();
		// The NewInfiniteLevel, NewInfiniteLevel2p and PVPInfiniteLevel tables share the
		// NewInfiniteLevel type but fill separate lists; only the PVP table also reads
		// MonsterEnergy.
		q = new SQLiteQuery(db, "SELECT * FROM NewInfiniteLevel");
		while (q.Step()) {
			NewInfiniteLevel p = new NewInfiniteLevel ();
			p.id = q.GetInteger ("ID");
			p.monstertotal = q.GetInteger ("MonsterTotal");
			p.monsterorder = q.GetString ("MonsterOrder");
			p.firstsecond = q.GetString ("FirstSecond");
			p.balloonorder = q.GetString ("BalloonOrder");
			p.itemrandom = q.GetString ("ItemRandom");
			p.itemrandomtime = q.GetString ("ItemRandomTime");
			p.grouprandomtime = q.GetString ("GroupRandomTime");
			p.group = q.GetString ("Group");
			p.scene = q.GetInteger ("Scene");
			foodielocation.newinfinitelevels.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM NewInfiniteLevel2p");
		while (q.Step()) {
			NewInfiniteLevel p = new NewInfiniteLevel ();
			p.id = q.GetInteger ("ID");
			p.monstertotal = q.GetInteger ("MonsterTotal");
			p.monsterorder = q.GetString ("MonsterOrder");
			p.firstsecond = q.GetString ("FirstSecond");
			p.balloonorder = q.GetString ("BalloonOrder");
			p.itemrandom = q.GetString ("ItemRandom");
			p.itemrandomtime = q.GetString ("ItemRandomTime");
			p.grouprandomtime = q.GetString ("GroupRandomTime");
			p.group = q.GetString ("Group");
			p.scene = q.GetInteger ("Scene");
			foodielocation.newinfinitelevels2p.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM PVPInfiniteLevel");
		while (q.Step()) {
			NewInfiniteLevel p = new NewInfiniteLevel ();
			p.id = q.GetInteger ("ID");
			p.monstertotal = q.GetInteger ("MonsterTotal");
			p.monsterorder = q.GetString ("MonsterOrder");
			p.firstsecond = q.GetString ("FirstSecond");
			p.balloonorder = q.GetString ("BalloonOrder");
			p.itemrandom = q.GetString ("ItemRandom");
			p.itemrandomtime = q.GetString ("ItemRandomTime");
			p.grouprandomtime = q.GetString ("GroupRandomTime");
			p.monsterenergy = q.GetString ("MonsterEnergy");
			p.group = q.GetString ("Group");
			p.scene = q.GetInteger ("Scene");
			foodielocation.newpvpflghtlevels.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM Monster");
		while (q.Step()) {
			monsterInfo p = new monsterInfo ();
			p.monsterID = q.GetInteger ("ID");
			p.monsterName = q.GetString ("Name");
			p.image = q.GetString ("Image");
			p.hp = q.GetInteger ("Hp");
			p.att = q.GetInteger ("Att");
			p.speed = (float)q.GetDouble ("Speed");
			p.balloonSpeed = (float)q.GetDouble ("BalloonSpeed");
			p.pointValue = q.GetInteger ("PointValue");
			p.bullet = q.GetString("Bullet");
			p.hitsound = q.GetString("HitSound");
			p.balloon = q.GetString ("Balloon");
			p.chineseName = q.GetString ("ChineseName");
			p.jump = q.GetInteger ("Jump") == 1 ? true : false;
			p.balloonscale = (float)q.GetDouble("BalloonScale");
			foodielocation.monsters.Add(p);
		}
		q.Release();
		
		q = new SQLiteQuery(db, "SELECT * FROM Role");
		while (q.Step()) {
			Role p = new Role ();
			p.id = q.GetInteger ("ID");
			// Same "current,second" price layout as the Weapon table, parsed the same way.
			string[] cPrice_rPrice = q.GetString ("Price").Split (',');
			p.cPrice = int.Parse (cPrice_rPrice [0]);
			p.rPrice = int.Parse (cPrice_rPrice [1]);
			p.name = q.GetString ("Name");
			p.hp = q.GetInteger ("Hp");
			p.flyweapon = q.GetString ("FlyWeapon");
			p.image = q.GetString ("Image");
			p.note = q.GetString ("Note");
			p.note2 = q.GetString ("Note2");
			p.maxLevel = q.GetInteger ("MaxLevel");
			p.skillid = q.GetString ("SkillID");
			p.att = q.GetInteger ("Att");
			p.bulletcount = q.GetInteger ("BulletCount");
			p.bulletspecial = q.GetString ("BulletSpecial");
			p.bullet = q.GetString ("Bullet");
			p.bulletspeed = q.GetInteger ("BulletSpeed");
			p.interval = (float)q.GetDouble ("Interval");
			p.crital = q.GetInteger ("Crital");
			p.reloadAnim = q.GetString ("ReloadAnim");
			p.shootSound = q.GetString ("shootSound");
			foodielocation.roles.Add(p);
		}
		q.Release ();
		// Each row gives one first/last name pair that is kept apart in randomNamesList.
		q = new SQLiteQuery(db, "SELECT * FROM RandomName");
		while (q.Step()) {
			RandomName p = new RandomName ();
			p.first = q.GetString ("first");
			p.last = q.GetString ("last");
			foodielocation.randomNamesList.Add(p);
		}
		q.Release ();
		q = new SQLiteQuery(db, "SELECT * FROM PVPLevel");
		while (q.Step()) {
			PVPLevel p = new PVPLevel ();
			p.point = q.GetInteger ("point");
			p.name = q.GetString ("MonsterName");
			p.picture = q.GetString ("Image");
			foodielocation.pvpLevels.Add(p);
		}
		q.Release();

		q = new SQLiteQuery(db, "SELECT * FROM MonsterSkill");
		while (q.Step()) {
			MonsterSkill p = new MonsterSkill ();
			p.monstername = q.GetString ("Monster");
			p.skillname = q.GetString ("SkillName");
			p.att = (float)q.GetDouble ("Att");
			p.cd = (float)q.GetDouble ("Cd");
			foodielocation.monsterskills.Add(p);
		}
		q.Release ();

		q = new SQLiteQuery(db, "SELECT * FROM WeaponUpdate");
		while (q.Step()) {
			weaponUpdate p = new weaponUpdate ();
			p.id = q.GetInteger ("ID");
			p.level = q.GetInteger ("Level");
			p.att = q.GetInteger ("Att");
			p.crital = (float)q.GetDouble ("Crit");
			p.interval = (float)q.GetDouble ("Interval");
			p.costgold = q.GetInteger ("CostGold");
			p.costjewel = q.GetInteger ("CostJewel");
			p.bulletcount = q.GetInteger ("BulletCount");
			foodielocation.weaponsUpdate.Add(p);
		}
		q.Release();

		q = new SQLiteQuery(db, "SELECT *  FROM MonsterUpdate");
		while(q.Step ()) {
			MonsterUpdate p = new MonsterUpdate();
			p.id = q.GetInteger("ID");
			p.level = q.GetInteger("Level");
			p.hp = q.GetInteger("Hp");
			p.att = q.GetInteger("Att");
			p.def = q.GetInteger("Def");
			p.name = q.GetString("Name");
			p.speed = (float)q.GetDouble("Speed");
			p.balloonSpeed = (float)q.GetDouble("BalloonSpeed");
			p.energy = q.GetInteger("Energy");
			foodielocation.monsterupdate.Add(p);
		}
		q.Release();
		
		q = new SQLiteQuery(db, "SELECT * FROM RoleUpDate");
		while(q.Step ()) {
			RoleUpdate p = new RoleUpdate();
			p.id = q.GetInteger("ID");
			p.level = q.GetInteger("Level");
			p.hp = q.GetInteger("HP");
			p.costgold = q.GetInteger("CostGold");
			p.costjewel = q.GetInteger("CostJewel");
			p.addcoin = q.GetInteger("AddCoin");
			p.crital = q.GetInteger("Crital");
			foodielocation.rolesUpdate.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM RoleSkill");
		while (q.Step()) {
			RoleSkill p = new RoleSkill ();
			p.id = q.GetInteger ("ID");
			p.skillname = q.GetString ("Name");
			p.image = q.GetString ("Image");
			p.followlevel = q.GetInteger ("FollowLevel") == 1 ? true : false;
			p.skillpower = (float)q.GetDouble ("SkillPower");
			p.skillpowerupdate = q.GetString ("SkillPowerUpdate");
			p.bufftime = (float)q.GetDouble ("BuffTime");
			p.bufftimeupdate = q.GetString ("BuffTimeUpdate");
			p.chinesename = q.GetString ("ChineseName");
			p.cd = q.GetInteger ("CD");
			foodielocation.roleskills.Add(p);
		}
		q.Release();
		
		q = new SQLiteQuery(db, "SELECT * FROM Balloon");
		while(q.Step()) {
			BalloonAtt p = new BalloonAtt();
			p.id = q.GetInteger("ID");
			p.name = q.GetString("Name");
			p.hp = q.GetInteger("Hp");
			p.chinesename = q.GetString("ChineseName");
			p.poanim = q.GetString("poAnim");
			p.flyanim = q.GetString("flyAnim");
			p.point = q.GetInteger("PointValue");
			p.posound = q.GetString("poSound");
			p.hitanim = q.GetString("hitAnim");
			p.idleanim = q.GetString("idleAnim");
			p.combo = q.GetInteger("Combo") == 1 ? true : false;
			p.followlevel = q.GetInteger("FollowLevel") == 1 ? true : false;
			foodielocation.balloonsatt.Add(p);
			// Resources.Load returns null when no prefab matches the balloon name. Only prefabs
			// that are found are added, so balloonsObj can be shorter than balloonsatt, and the
			// two lists' indexes need not match.
			var prefab = Resources.Load("prefabs/" + p.name) as GameObject;
			if (prefab){
				foodielocation.balloonsObj.Add(prefab);
			}
		}
		q.Release();
		
		q = new SQLiteQuery(db, "SELECT * FROM GameMission");
		while (q.Step()) {
			gameMission p = new gameMission ();
			p.id = q.GetInteger ("ID");
			p.name = q.GetString ("Name");
			p.targetid = q.GetString ("TargetID");
			p.note1 = q.GetString ("Note1");
			p.note2 = q.GetString ("Note2");
			p.image = q.GetString ("Image");
			p.showtarget = q.GetInteger ("Showtarget") == 1 ? true : false;
			foodielocation.gamemissions.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM Item");
		while (q.Step()) {
			ItemInfo p = new ItemInfo ();
			p.id = q.GetInteger ("ID");
			p.name = q.GetString ("Name");
			p.note = q.GetString ("Note");
			p.image = q.GetString ("Image");
			string[] cPrice_rPrice = q.GetString ("Price").Split (',');
			p.cPrice = int.Parse (cPrice_rPrice [0]);
			p.rPrice = int.Parse (cPrice_rPrice [1]);
			foodielocation.items.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM GameReward");
		while (q.Step()) {
			gameReward p = new gameReward ();
			p.id = q.GetInteger ("ID");
			p.name = q.GetString ("Name");
			p.point = q.GetInteger ("Point");
			// Pos holds "x,y" as integers; for example "120,-40" becomes Vector2(120, -40).
			string[] pos = q.GetString ("Pos").Split (',');
			p.pos = new Vector2 (int.Parse (pos [0]), int.Parse (pos [1]));
			p.sound = q.GetString ("Sound");
			foodielocation.gamerewards.Add(p);
			// Unlike the balloon prefabs, this adds the load result even when it is null, so
			// gamerewardsObj stays index-aligned with gamerewards.
			foodielocation.gamerewardsObj.Add(Resources.Load("Prefabs/Reward/" + p.name) as GameObject);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM Obstacle");
		while (q.Step()) {
			obstacleInfo p = new obstacleInfo ();
			p.id = q.GetInteger ("ID");
			p.hp = q.GetInteger ("Hp");
			p.point = q.GetInteger ("Point");
			p.sound = q.GetString ("Sound");
			p.name = q.GetString ("Name");
			foodielocation.obstacles.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM Achievement");
		while (q.Step()) {
			Achievement p = new Achievement ();
			p.id = q.GetInteger ("ID");
			p.typeid = q.GetInteger ("TypeID");
			p.name = q.GetString ("Name");
			p.targetid = q.GetString ("TargetID");
			p.note1 = q.GetString ("Note1");
			p.note2 = q.GetString ("Note2");
			p.image = q.GetString ("Image");
			p.targetcount = q.GetInteger ("TargetCount");
			p.title = q.GetString ("Title");
			p.rewardid = q.GetInteger ("RewardID");
			p.rewardcount = q.GetInteger ("RewardCount");
			foodielocation.achievements.Add(p);
		}
		q.Release();	
		// Daily missions reuse the Achievement type but leave typeid unset, since this table has
		// no TypeID column.
		q = new SQLiteQuery(db, "SELECT * FROM DailyMission");
		while (q.Step()) {
			Achievement p = new Achievement ();
			p.id = q.GetInteger ("ID");
			p.name = q.GetString ("Name");
			p.targetid = q.GetString ("TargetID");
			p.note1 = q.GetString ("Note1");
			p.note2 = q.GetString ("Note2");
			p.image = q.GetString ("Image");
			p.targetcount = q.GetInteger ("TargetCount");
			p.title = q.GetString ("Title");
			p.rewardid = q.GetInteger ("RewardID");
			p.rewardcount = q.GetInteger ("RewardCount");
			foodielocation.dailymissions.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM DailyReward");
		while (q.Step()) {
			dailyReward p = new dailyReward ();
			p.id = q.GetInteger ("ID");
			p.rewarditem = q.GetString ("RewardItem");
			p.rewardweapon = q.GetInteger ("RewardWeapon");
			p.iconname = q.GetString ("IconName");
			p.itemname = q.GetString ("ItemName");
			foodielocation.dailyrewards.Add(p);
		}
		q.Release();	
		q = new SQLiteQuery(db, "SELECT * FROM FlyItem");
		while (q.Step()) {
			FlyItem p = new FlyItem ();
			p.id = q.GetInteger ("ID");
			p.name = q.GetString ("Name");
			p.chinesename = q.GetString ("ChineseName");
			p.energy = q.GetInteger ("Energy");
			p.speed = (float)q.GetDouble ("Speed");
			p.pos = q.GetString ("Pos");
			foodielocation.flyitems.Add(p);
		}
		q.Release();	
		q = new SQLiteQuery(db, "SELECT * FROM AIGrade");
		while (q.Step()) {
			AIGrade p = new AIGrade ();
			p.id = q.GetInteger ("ID");
			p.avoidRate = q.GetInteger ("AvoidRate");
			p.delayShoot = q.GetInteger ("DelayShoot");
			p.delayTimeRight = q.GetInteger ("DelayTimeRight");
			p.delayTimeLeft = q.GetInteger ("DelayTimeLeft");
			foodielocation.aiGrades.Add(p);
		}
		q.Release();	
		q = new SQLiteQuery(db, "SELECT * FROM AIRankOdds");
		while (q.Step()) {
			AIRankOdds p = new AIRankOdds ();
			p.id = q.GetInteger ("ID");
			p.oneOdd = q.GetInteger ("OneOdd");
			p.twoOdd = q.GetInteger ("TwoOdd");
			p.threeOdd = q.GetInteger ("ThreeOdd");
			p.fourOdd = q.GetInteger ("FourOdd");
			p.fiveOdd = q.GetInteger ("FiveOdd");
			foodielocation.aiRankOdds.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM AIRoleChange");
		while (q.Step()) {
			AIRoleChange p = new AIRoleChange ();
			p.id = q.GetInteger ("ID");
			p.airank = q.GetInteger ("Airank");
			p.scnene = q.GetInteger ("Scnene");
			p.roleOneOdd = q.GetInteger ("RoleOneOdd");
			p.roleTwoOdd = q.GetInteger ("RoleTwoOdd");
			p.roleThreeOdd = q.GetInteger ("RoleThreeOdd");
			p.roleFourOdd = q.GetInteger ("RoleFourOdd");
			p.roleFiveOdd = q.GetInteger ("RoleFiveOdd");
			foodielocation.aiRoleChanges.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM AISceneOdd");
		while (q.Step()) {
			AISceneOdd p = new AISceneOdd ();
			p.id = q.GetInteger ("ID");
			p.oneScene = q.GetInteger ("OneScene");
			p.twoScene = q.GetInteger ("TwoScene");
			p.threeScene = q.GetInteger ("ThreeScene");
			p.fourScene = q.GetInteger ("FourScene");
			foodielocation.aiSceneOdds.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM Talks");
		while (q.Step()) {
			Talk p = new Talk ();
			p.id = q.GetInteger ("ID");
			p.dialog = q.GetString ("Dialog");
			p.image = q.GetString ("Image");
			p.action = q.GetString ("Action");
			p.monsterID = q.GetInteger ("MonsterID");
			foodielocation.talks.Add(p);
		}
		q.Release();
		q = new SQLiteQuery(db, "SELECT * FROM PlayersRank");
		while (q.Step()) {
			PlayersRank p = new PlayersRank ();
			p.id = q.GetInteger ("ID");
			p.pvpnickname = q.GetString ("PVPnickName");
			p.singlenickname = q.GetString ("SingleNickName");
			p.doublenickname = q.GetString ("DoubleNickName");
			p.pvprank = q.GetInteger ("PVPRank");
			p.singlerank = q.GetInteger ("SingelRank");
			p.doublerank = q.GetInteger ("DoubleRank");
			p.pvpscore = q.GetInteger ("PVPScore");
			p.singlescore = q.GetInteger ("SingleScore");
			p.doublescore = q.GetInteger ("DoubleScore");
			foodielocation.playersrank.Add(p);
		}
		q.Release();
	}


	/// <summary>
	/// Copies the bundled save database only when no writable copy exists yet, so existing player
	/// progress is kept. It then loads the copy into savedata.
	/// </summary>
	public static void InitSaveData()
	{
		log = string.Empty;
		byte[] data = DatabaseData(saveData);
		string filepath = LiveDatabasePath(saveData);
		saveData = filepath;
		// When the file already exists, the bundled bytes are read but ignored. If data is null
		// and no file exists, LoadSaveData still runs against the missing path.
		if (data != null&&!File.Exists(filepath)) {
			try {
				using (FileStream fs = new FileStream(filepath, FileMode.Create, FileAccess.Write)) {
					fs.Write(data, 0, data.Length);
				}
			} catch (Exception e) {
				log = log + "\nTest Fail With Exception" + e.ToString ();
				log += "\n\n Did you copy db into StreamingAssets?\n";
			}
		}
		LoadSaveData();
	}



	/// <summary>
	/// Always overwrites the writable save database with the bundled one, resetting stored
	/// progress, and then reloads savedata from it.
	/// </summary>
	public static void ReplaceSaveData()
	{
		log = string.Empty;
		// Uses the literal file name because saveData may already hold the full path set by an
		// earlier InitSaveData or ReplaceSaveData call.
		byte[] data = DatabaseData("SaveData.db");
		string filepath = LiveDatabasePath("SaveData.db");
		saveData = filepath;
		if (data != null) {
			try {
				using (FileStream fs = new FileStream(filepath, FileMode.Create, FileAccess.Write)) {
					fs.Write(data, 0, data.Length);
				}
			} catch (Exception e) {
				log = log + "\nTest Fail With Exception" + e.ToString ();
				log += "\n\n Did you copy db into StreamingAssets?\n";
			}
		}
		LoadSaveData();
	}

	
	/// <summary>
	/// Each save list is cleared before it is refilled, so calling this again replaces progress in
	/// memory instead of duplicating it; so is dailymissionsfilter, which Login also clears on a new
	/// day.
	/// </summary>
	private static void LoadSaveData() 	{
		// Opens the save database itself, so the caller must not have db open on another file.
		db.Open (saveData);
		SQLiteQuery q = new SQLiteQuery(db, "SELECT * FROM Account");
		// Only the first Account row is read. If the table is empty, the account fields keep their
		// earlier values.
		if(q.Step())
		{
			savedata.account.coin = q.GetInteger("Coin");
			savedata.account.rmb = q.GetInteger("Rmb");
			savedata.account.weapon = q.GetInteger("Weapon");
			savedata.account.role = q.GetInteger("Role");
			savedata.account.logintime = q.GetString("LoginTime");
			savedata.account.dailymission = q.GetString("DailyMission");
			savedata.account.dailyreward = q.GetInteger("DailyReward");
			savedata.account.vip = q.GetInteger("VIP");
			savedata.account.takerewardtime = q.GetString("TakeRewardTime");
			savedata.account.heart = q.GetInteger("Heart");
			savedata.account.lastheartusetime = q.GetString("LastHeartUseTime");
			savedata.account.infinitecount = q.GetInteger("InfiniteCount");
			savedata.account.infinitecount2p = q.GetInteger("InfiniteCount2p");
			// pvpnetcount is taken from the VIP column, not from a column of its own, and Login
			// later uses it in the PVP challenge-count calculation.
			savedata.account.pvpnetcount = savedata.account.vip;
			savedata.account.accountversion = q.GetInteger ("AccountVersion");
		}
		q.Release();
		savedata.weapons.Clear();
		q = new SQLiteQuery(db, "SELECT * FROM WeaponBag");
		while(q.Step())
		{
			weaponBag p = new weaponBag();
			p.id =  q.GetInteger("ID");
			p.level = q.GetInteger("Level");
			savedata.weapons.Add(p);
		}
		q.Release();
		savedata.items.Clear();
		q = new SQLiteQuery(db, "SELECT * FROM ItemBag");
		while(q.Step())
		{
			itemBag p = new itemBag();
			p.id =  q.GetInteger("ID");
			p.count = q.GetInteger("Count");
			savedata.items.Add(p);
		}
		q.Release();
		savedata.leveldata.Clear();
		// Sorting by ID gives level and challenge progress in ID order, whatever order the rows
		// are stored in.
		q = new SQLiteQuery(db, "SELECT * FROM Level Order By ID");
		while(q.Step())
		{
			leveldata p = new leveldata();
			p.id =  q.GetInteger("ID");
			p.score = q.GetInteger("Score");
			p.stars = q.GetInteger("Stars");
			savedata.leveldata.Add(p);
		}
		q.Release();
		savedata.challenge.Clear();
		q = new SQLiteQuery(db, "SELECT * FROM Challenge Order By ID");
		while(q.Step())
		{
			challengedata p = new challengedata();
			p.id =  q.GetInteger("ID");
			p.score = q.GetInteger("Score");
			savedata.challenge.Add(p);
		}
		q.Release();
		savedata.roles.Clear();
		q = new SQLiteQuery(db, "SELECT * FROM RoleBag");
		while(q.Step())
		{
			roleBag p = new roleBag();
			p.id =  q.GetInteger("ID");
			p.level = q.GetInteger("Level");
			savedata.roles.Add(p);
		}
		q.Release();
		savedata.achieveprogress.Clear();
		q = new SQLiteQuery(db, "SELECT * FROM AchieveProgress");
		while(q.Step())
		{
			Achieveprogress p = new Achieveprogress();
			p.name =  q.GetString("Name");
			p.targetID =  q.GetString("TargetID");
			p.count = q.GetInteger("Count");
			savedata.achieveprogress.Add(p);
		}
		q.Release();
		savedata.achieveBag.Clear();
		q = new SQLiteQuery(db, "SELECT * FROM AchieveBag");
		while(q.Step())
		{
			AchieveBag p = new AchieveBag();
			p.id =  q.GetInteger("ID");
			p.time =  q.GetString("Time");
			savedata.achieveBag.Add(p);
		}
		q.Release();
		savedata.dailyprogress.Clear();
		q = new SQLiteQuery(db, "SELECT * FROM DailyMissionProgress");
		while(q.Step())
		{
			Achieveprogress p = new Achieveprogress();
			p.name =  q.GetString("Name");
			p.targetID =  q.GetString("TargetID");
			p.count = q.GetInteger("Count");
			savedata.dailyprogress.Add(p);
		}
		q.Release();
		savedata.dailyachieveBag.Clear();
		q = new SQLiteQuery(db, "SELECT * FROM DailyMissionBag");
		while(q.Step())
		{
			AchieveBag p = new AchieveBag();
			p.id =  q.GetInteger("ID");
			p.time =  q.GetString("Time");
			savedata.dailyachieveBag.Add(p);
		}
		q.Release();
		foodielocation.dailymissionsfilter.Clear();
		// The stored mission list may be a null value or the text "null"; both mean no daily
		// missions were chosen. Otherwise it is a comma-separated list of IDs.
		if (savedata.account.dailymission != "null" && savedata.account.dailymission != null) {
			string[] dailymissionID = savedata.account.dailymission.Split (',');
			for (int j= 0; j < dailymissionID.Length; j ++) {
				// For example "3,7" adds the daily missions with IDs 3 and 7, looked up in
				// foodielocation. This step depends on the content database having been loaded
				// first, and a non-numeric entry makes int.Parse throw before db.Close is reached.
				foodielocation.dailymissionsfilter.Add(foodielocation.getDailyMission (int.Parse (dailymissionID [j])));
			}
		}
		db.Close ();
	}

	/// <summary>
	/// Reads a file from StreamingAssets through WWW and blocks the calling thread until the read
	/// completes. The result is the raw bytes, which the Init methods null-check before writing.
	/// </summary>
	private static byte[] DatabaseData(string filename)
	{
		byte[] result = null;
		string filepath = BundleDatePath (filename);
		WWW www = new WWW (filepath);
		while (!www.isDone) {};
		result = www.bytes;
		return result;
	}
	/// <summary>
	/// Builds the path to a file bundled in StreamingAssets.
	/// </summary>
	private static string BundleDatePath(string filename) {
		string filepath = string.Empty;
		filepath = System.IO.Path.Combine (Application.streamingAssetsPath, filename);
		return filepath;
	}
	/// <summary>
	/// Chooses the writable folder for database copies: persistendatapath when it is non-empty,
	/// otherwise Application.persistentDataPath.
	/// </summary>
	private static string LiveDatabasePath(string filename)
	{
		if (Global.persistendatapath != string.Empty) {
			return System.IO.Path.Combine(persistendatapath, filename);
		} else {
			return System.IO.Path.Combine(Application.persistentDataPath, filename);
		}
	}

	/// <summary>
	/// An empty weapons list marks content as not yet loaded, so this runs the whole start-up chain
	/// at most until weapons has rows. The order matters: Login needs the save data that
	/// InitSaveData loads.
	/// </summary>
	public static void CheckInfo(){
		if (Global.foodielocation.weapons.Count == 0) {
			Global.InitLocalDB();
			Global.InitSaveData();
			Global.Login();
		}
	}
	
	/// <summary>
	/// Starts a new daily period when this is the first login or the calendar day has changed since
	/// the stored login time. In that case it clears daily progress, stamps the new login time in
	/// memory and in the Account table, resets the challenge counts and reports the login over the
	/// network when an account ID exists.
	/// </summary>
	public static void Login(){
		DateTime logintime;
		// A missing or unparsable stored time, including the text "null", counts as a first login.
		bool isFirstLogin = !DateTime.TryParse (Global.savedata.account.logintime,out logintime);
		
		bool isPass = false;
		// The current time comes from the server timestamp in ServerUrl, not from the device
		// clock.
		DateTime now = ServerUrl.StampToDateTime(ServerUrl.serverTime.ToString());
		if (!isFirstLogin) {
			// A new day means a later year, or the same year with a later day of year. For
			// example, a last login on day 100 and now on day 101 of the same year passes, while
			// another login on day 101 does not. A stored time later than now never passes.
			if (now.Year > logintime.Year || (now.DayOfYear > logintime.DayOfYear && now.Year == logintime.Year)) {
				isPass = true;
			}else{
				isPass = false;
			}
		}
		if(isFirstLogin || isPass){
			// Daily mission bags, progress and the chosen mission filter are cleared together, so
			// no progress is left over from the previous day.
			Global.savedata.dailyachieveBag.Clear ();
			Global.savedata.dailyprogress.Clear ();
			Global.foodielocation.dailymissionsfilter.Clear ();
			// The copy kept in memory has spaces replaced by '=', the same form sent to LoginInfo
			// below, while the Account table is given the plain now.ToString() text.
			Global.savedata.account.logintime = now.ToString().Replace(' ','=');
			// The arguments are the start-of-day limits minus the stored counts: 2 for each
			// infinite mode and 3 for PVP. For example, infinitecount 1 and pvpnetcount 0 pass 1
			// and 3.
			Global.savedata.updateChallengeCount (2 - Global.savedata.account.infinitecount, 2 - Global.savedata.account.infinitecount2p, 3 - Global.savedata.account.pvpnetcount);
			Global.db.Open(Global.saveData);
			// The UPDATE has no WHERE clause, so it sets LoginTime on every Account row.
			SQLiteQuery q = new SQLiteQuery(Global.db, "UPDATE Account SET LoginTime=(?)");
			Debug.Log(now);
			q.Bind(now.ToString());
			q.Step();
			q.Release();
			// The network report is only sent once an account ID is known; the local database
			// update happens either way.
			if(ServerUrl.accountID!=null){
				Global.netsavedate.LoginInfo(now.ToString().Replace(' ','='));
			}
			Global.db.Close();
		}
	}
}
