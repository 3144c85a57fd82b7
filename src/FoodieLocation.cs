/*
 * Holds the static tables of the game data and answers lookups on them, each by a linear scan in
 * list order, so with duplicate ids the first row wins. The lists must be filled before any getter
 * is used, and OrderAchieveAndMission also needs Global.savedata loaded, since it reads completion
 * state and writes the day's mission picks to the save database. The string helpers split the '@'
 * and '*' formats into lists and maps, and monster prefabs are cached by name after their first
 * load from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The static game data of FoodieLocation.db. Global.LoadDBInfo fills the lists; the getters look a
/// row up and give default(T) on a miss, so an id of 0 means "not found".
/// Split formats: lists use '@' ("wolf01@wolf02"), pairs inside an entry use '*' ("3*Balloon_red"),
/// id lists use ',' ("1,2").
/// </summary>
public class FoodieLocation {
	public List<weaponInfo> weapons = new List<weaponInfo>();
	public List<levelInfo> levels = new List<levelInfo>();
	public List<MonsterGroup> monstergroups = new List<MonsterGroup>();
	public List<NewInfiniteLevel> newinfinitelevels = new List<NewInfiniteLevel>();
	public List<NewInfiniteLevel> newinfinitelevels2p = new List<NewInfiniteLevel>();
	public List<NewInfiniteLevel> newpvpflghtlevels = new List<NewInfiniteLevel>();
	public List<monsterInfo> monsters = new List<monsterInfo>();
	public List<Role> roles = new List<Role>();
	public List<RandomName> randomNamesList = new List<RandomName>();
	public List<PVPLevel> pvpLevels = new List<PVPLevel>();
	public List<MonsterSkill> monsterskills = new List<MonsterSkill>();
	public List<weaponUpdate> weaponsUpdate = new List<weaponUpdate>();
	public List<MonsterUpdate> monsterupdate = new List<MonsterUpdate>();
	public List<RoleUpdate> rolesUpdate = new List<RoleUpdate>();
	public List<RoleSkill> roleskills = new List<RoleSkill>();
	public List<BalloonAtt> balloonsatt = new List<BalloonAtt>();
	public List<GameObject> balloonsObj = new List<GameObject>();
	public List<gameMission> gamemissions = new List<gameMission>();
	public List<ItemInfo> items = new List<ItemInfo>();
	public List<gameReward> gamerewards = new List<gameReward>();
	public List<GameObject> gamerewardsObj = new List<GameObject>();
	public List<obstacleInfo> obstacles = new List<obstacleInfo>();
	public List<Achievement> achievements = new List<Achievement>();
	public List<Achievement> dailymissions = new List<Achievement>();
	/// <summary>
	/// The missions picked for the current day, filled by OrderAchieveAndMission when empty;
	/// CheckNetSaveData clears it before reloading a downloaded save, so a new pick is made then.
	/// </summary>
	public List<Achievement> dailymissionsfilter = new List<Achievement>();
	public List<dailyReward> dailyrewards = new List<dailyReward>();
	public List<FlyItem> flyitems = new List<FlyItem>();
	public List<AIGrade> aiGrades = new List<AIGrade>();
	public List<AIRankOdds> aiRankOdds = new List<AIRankOdds>();
	public List<AIRoleChange> aiRoleChanges = new List<AIRoleChange>();
	public List<AISceneOdd> aiSceneOdds = new List<AISceneOdd>();
	public List<Talk> talks = new List<Talk>();
	public List<PlayersRank> playersrank = new List<PlayersRank>();

	// 每天的每日任务个数
	private const int dailyMissionCount = 3;
	// 怪物预制体缓存 (Prefabs/<Name>)
	private Dictionary<string, GameObject> monsterObjs = new Dictionary<string, GameObject>();

	public weaponInfo getWeaponInfo(int id) {
		foreach (weaponInfo w in weapons) {
			// The first row with the id is returned, so a duplicate id later in the list is never
			// reached.
			if (w.id == id)
				return w;
		}
		return default(weaponInfo);
	}

	public weaponUpdate getWeaponupdateInfo(int weaponId, int level) {
		foreach (weaponUpdate w in weaponsUpdate) {
			if (w.id == weaponId && w.level == level)
				return w;
		}
		return default(weaponUpdate);
	}

	public Role getRoleInfo(int id) {
		foreach (Role r in roles) {
			if (r.id == id)
				return r;
		}
		return default(Role);
	}

	public RoleUpdate getRoleUpdateInfo(int roleId, int level) {
		foreach (RoleUpdate r in rolesUpdate) {
			if (r.id == roleId && r.level == level)
				return r;
		}
		return default(RoleUpdate);
	}

	public RoleUpdate getroleUpdate(int roleId, int level) {
		// Gives the same row as getRoleUpdateInfo for the same arguments.
		return getRoleUpdateInfo(roleId, level);
	}

	/// <summary>
	/// skillIds is a comma list of RoleSkill ids, e.g. "1,2"; "null" gives no skills.
	/// </summary>
	public RoleSkill[] getroleskill(string skillIds) {
		List<RoleSkill> result = new List<RoleSkill>();
		// The literal text "null" in a table cell is treated like an empty list.
		if (string.IsNullOrEmpty(skillIds) || skillIds == "null")
			return result.ToArray();
		foreach (string s in skillIds.Split(',')) {
			// int.Parse throws FormatException on an entry that is not a number, so one bad entry
			// fails the whole call.
			int id = int.Parse(s);
			// Ids with no matching skill are skipped, so the array can be shorter than the list;
			// order follows the list, and a repeated id gives a repeated skill.
			foreach (RoleSkill r in roleskills) {
				if (r.id == id) {
					result.Add(r);
					break;
				}
			}
		}
		return result.ToArray();
	}

	public levelInfo getlevelInfo(int id) {
		foreach (levelInfo l in levels) {
			if (l.id == id)
				return l;
		}
		return default(levelInfo);
	}

	public MonsterGroup getMonsterGroup(int id) {
		foreach (MonsterGroup g in monstergroups) {
			if (g.id == id)
				return g;
		}
		return default(MonsterGroup);
	}

	public NewInfiniteLevel getinfinitelevelInfo(int id) {
		return findInfiniteLevel(newinfinitelevels, id);
	}

	public NewInfiniteLevel getinfinitelevelinfo2p(int id) {
		return findInfiniteLevel(newinfinitelevels2p, id);
	}

	public NewInfiniteLevel getpvpflghtlevelinfo2p(int id) {
		return findInfiniteLevel(newpvpflghtlevels, id);
	}

	/// <summary>
	/// Shared by the three endless-level getters, which differ only in the list they search.
	/// </summary>
	private NewInfiniteLevel findInfiniteLevel(List<NewInfiniteLevel> list, int id) {
		foreach (NewInfiniteLevel l in list) {
			if (l.id == id)
				return l;
		}
		return default(NewInfiniteLevel);
	}

	/// <summary>
	/// A random PVPInfiniteLevel id among the rows of that scene; 0 when the scene has none.
	/// </summary>
	public int getRandompvplevelinfo(int pvpScene) {
		List<int> ids = new List<int>();
		foreach (NewInfiniteLevel l in newpvpflghtlevels) {
			if (l.scene == pvpScene)
				ids.Add(l.id);
		}
		if (ids.Count == 0)
			return 0;
		// Random.Range with ints excludes the upper bound, so with 3 matching ids the index is 0,
		// 1 or 2.
		return ids[Random.Range(0, ids.Count)];
	}

	public monsterInfo getMonsterInfo(string name) {
		foreach (monsterInfo m in monsters) {
			if (m.monsterName == name)
				return m;
		}
		return default(monsterInfo);
	}

	public monsterInfo getMonsterInfo(int id) {
		foreach (monsterInfo m in monsters) {
			if (m.monsterID == id)
				return m;
		}
		return default(monsterInfo);
	}

	public MonsterUpdate getMonsterUpdateInfo(string name, int level) {
		foreach (MonsterUpdate m in monsterupdate) {
			if (m.name == name && m.level == level)
				return m;
		}
		return default(MonsterUpdate);
	}

	public List<CD> getMonsterSkill(string monsterName) {
		// A new list on each call, one CD per skill row of the monster; empty when the monster has
		// no skills.
		List<CD> cds = new List<CD>();
		foreach (MonsterSkill s in monsterskills) {
			if (s.monstername == monsterName)
				cds.Add(new CD(s.skillname, s.cd, s.att));
		}
		return cds;
	}

	public GameObject getMonsterobj(string name) {
		GameObject prefab;
		// A missing resource caches null, and a cached null fails this test, so a missing prefab
		// is looked up in Resources again on every call and null is returned.
		if (!monsterObjs.TryGetValue(name, out prefab) || prefab == null) {
			prefab = Resources.Load("Prefabs/" + name) as GameObject;
			monsterObjs[name] = prefab;
		}
		return prefab;
	}

	public void addMonsterObj(MonsterGroup g) {
		// Repeated names cost one load only, as later calls hit the cache.
		foreach (string name in getMonsterList(g.monsterorder))
			getMonsterobj(name);
	}

	/// <summary>
	/// The endless monsterorder is "name*weight*max@…"; only the names are loaded.
	/// </summary>
	public void updateMonsterObj(NewInfiniteLevel l) {
		foreach (string entry in l.monsterorder.Split('@'))
			getMonsterobj(entry.Split('*')[0]);
	}

	/// <summary>
	/// "wolf01@wolf01@wolf02" gives one monster name per spawn.
	/// </summary>
	public List<string> getMonsterList(string monsterOrder) {
		// No trimming: an empty string gives a list holding one empty name.
		return new List<string>(monsterOrder.Split('@'));
	}

	/// <summary>
	/// "1@3@5" gives the lanes 1, 3, 5 (1..7).
	/// </summary>
	public List<int> getMonsterPosList(string pos) {
		List<int> result = new List<int>();
		foreach (string p in pos.Split('@'))
			result.Add(int.Parse(p));
		return result;
	}

	public List<int> randMonsterPosList(List<int> pos) {
		// Works on a copy, so the caller's list is left as it was.
		List<int> source = new List<int>(pos);
		List<int> result = new List<int>();
		while (source.Count > 0) {
			// Each value is drawn once and removed, so the result is a shuffle of the input;
			// [1,3,5] can come out as [5,1,3].
			int i = Random.Range(0, source.Count);
			result.Add(source[i]);
			source.RemoveAt(i);
		}
		return result;
	}

	/// <summary>
	/// "Balloon_red@Balloon_blue" gives the pool of balloon names.
	/// </summary>
	public List<string> getBalloonList(string balloonOrder) {
		return new List<string>(balloonOrder.Split('@'));
	}

	/// <summary>
	/// "3*Balloon_bomb01@5*Balloon_blue" gives spawn number (1-based) -> balloon name; "null" gives none.
	/// </summary>
	public Dictionary<int, string> getlevelBalloonAssigns(string balloonAssign) {
		Dictionary<int, string> result = new Dictionary<int, string>();
		if (string.IsNullOrEmpty(balloonAssign) || balloonAssign == "null")
			return result;
		foreach (string entry in balloonAssign.Split('@')) {
			string[] kv = entry.Split('*');
			// A repeated spawn number keeps its last entry; an entry without '*' throws
			// IndexOutOfRangeException on kv[1].
			result[int.Parse(kv[0])] = kv[1];
		}
		return result;
	}

	public BalloonAtt getBalloonAttribute(string name) {
		foreach (BalloonAtt b in balloonsatt) {
			if (b.name == name)
				return b;
		}
		return default(BalloonAtt);
	}

	/// <summary>
	/// balloonsObj is index-aligned with balloonsatt (Global.LoadDBInfo), so the prefab sits at the
	/// index of the balloon's row. Null when there is none.
	/// </summary>
	public GameObject getBalloonobj(string name) {
		for (int i = 0; i < balloonsatt.Count; i++) {
			if (balloonsatt[i].name == name)
				return i < balloonsObj.Count ? balloonsObj[i] : null;
		}
		return null;
	}

	public gameMission getGamemission(int id) {
		foreach (gameMission m in gamemissions) {
			if (m.id == id)
				return m;
		}
		return default(gameMission);
	}

	public ItemInfo getItemInfo(int id) {
		foreach (ItemInfo i in items) {
			if (i.id == id)
				return i;
		}
		return default(ItemInfo);
	}

	/// <summary>
	/// Same ids as Savedata.TakeReward: -1 coin, other ≤0 jewel, >0 the item's image.
	/// </summary>
	public string getItemIcon(int rewardId) {
		if (rewardId == -1)
			return "b1";
		if (rewardId <= 0)
			return "icon_jewel";
		return getItemInfo(rewardId).image;
	}

	public obstacleInfo getObstacleInfo(int id) {
		foreach (obstacleInfo o in obstacles) {
			if (o.id == id)
				return o;
		}
		return default(obstacleInfo);
	}

	public Achievement getDailyMission(int id) {
		foreach (Achievement a in dailymissions) {
			if (a.id == id)
				return a;
		}
		return default(Achievement);
	}

	/// <summary>
	/// Achievements not yet claimed come first (the menu shows the first 21). When no missions are
	/// picked for the day (a first start, or the daily reset emptied dailymissionsfilter),
	/// dailyMissionCount random ones are picked and kept in Account.DailyMission ("3,7"), which
	/// LoadSaveData reads back on a later start; unfinished ones come first.
	/// </summary>
	public void OrderAchieveAndMission() {
		List<Achievement> open = new List<Achievement>();
		List<Achievement> done = new List<Achievement>();
		// The split keeps the table order inside each group, so the menu order is stable apart
		// from moving claimed ones to the end.
		foreach (Achievement a in achievements) {
			if (Global.savedata.isCompleteAchieve(a.id))
				done.Add(a);
			else
				open.Add(a);
		}
		achievements.Clear();
		achievements.AddRange(open);
		achievements.AddRange(done);

		// Picks are made only when the list is empty, so repeated calls during the day keep the
		// same missions.
		if (dailymissionsfilter.Count == 0) {
			List<Achievement> pool = new List<Achievement>(dailymissions);
			// With fewer than dailyMissionCount daily missions in the table, all of them are
			// picked.
			while (pool.Count > 0 && dailymissionsfilter.Count < dailyMissionCount) {
				// Drawing and removing from the pool means no mission is picked twice.
				int i = Random.Range(0, pool.Count);
				dailymissionsfilter.Add(pool[i]);
				pool.RemoveAt(i);
			}
			// The ids are joined in pick order.
			Global.savedata.account.dailymission = string.Join(",", dailymissionsfilter.ConvertAll(a => a.id.ToString()).ToArray());
			// The database is opened and closed around this single write.
			Global.db.Open(Global.saveData);
			// The statement has no WHERE, so it sets DailyMission on every row of Account.
			SQLiteQuery q = new SQLiteQuery(Global.db, "UPDATE Account SET DailyMission=(?)");
			q.Bind(Global.savedata.account.dailymission);
			q.Step();
			q.Release();
			Global.db.Close();
		}
		// The two lists are reused to split the day's picks by completion.
		open.Clear();
		done.Clear();
		foreach (Achievement a in dailymissionsfilter) {
			if (Global.savedata.isCompleteMission(a.id))
				done.Add(a);
			else
				open.Add(a);
		}
		// The list is reordered in place, so holders of the same list object see the new order.
		dailymissionsfilter.Clear();
		dailymissionsfilter.AddRange(open);
		dailymissionsfilter.AddRange(done);
	}

	public dailyReward getDailyrewardInfo(int dayId) {
		foreach (dailyReward d in dailyrewards) {
			if (d.id == dayId)
				return d;
		}
		return default(dailyReward);
	}

	public FlyItem getflyitem(int id) {
		foreach (FlyItem f in flyitems) {
			if (f.id == id)
				return f;
		}
		return default(FlyItem);
	}

	/// <summary>
	/// The tier with the highest point the score reaches; below every tier, the lowest tier.
	/// </summary>
	public PVPLevel getPVPLevel(int integral) {
		if (pvpLevels.Count == 0)
			return default(PVPLevel);
		PVPLevel lowest = pvpLevels[0];
		// The result starts at the first row, so found tells a real match from that starting
		// value, which may lie above the score.
		PVPLevel result = lowest;
		bool found = false;
		// The list may be unsorted, so the lowest tier is tracked during the same pass. With tiers
		// at 0, 100 and 300, a score of 150 gives the 100 tier, 300 gives the 300 tier, and -5
		// matches none and falls back to the 0 tier.
		foreach (PVPLevel p in pvpLevels) {
			if (p.point < lowest.point)
				lowest = p;
			if (p.point <= integral && (!found || p.point > result.point)) {
				result = p;
				found = true;
			}
		}
		return found ? result : lowest;
	}

	public AIGrade getAIGradeinfo(int aiRank) {
		foreach (AIGrade a in aiGrades) {
			if (a.id == aiRank)
				return a;
		}
		return default(AIGrade);
	}

	public AIRankOdds getAIRankOddsinfo(int id) {
		foreach (AIRankOdds a in aiRankOdds) {
			if (a.id == id)
				return a;
		}
		return default(AIRankOdds);
	}

	public AISceneOdd getAISceneOddsinfo(int id) {
		foreach (AISceneOdd a in aiSceneOdds) {
			if (a.id == id)
				return a;
		}
		return default(AISceneOdd);
	}

	public AIRoleChange getAIRoleChangeinfo(int scene, int aiRank) {
		foreach (AIRoleChange a in aiRoleChanges) {
			// Both the scene and the AI rank must match; the first such row is returned.
			if (a.scnene == scene && a.airank == aiRank)
				return a;
		}
		return default(AIRoleChange);
	}

	public Talk getTalkInfo(int id) {
		foreach (Talk t in talks) {
			if (t.id == id)
				return t;
		}
		return default(Talk);
	}
}
