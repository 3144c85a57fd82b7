// The save rules of Savedata: each change reaches SaveData.db, so every test reads the save back after a new start.
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Every test boots with the internal network flag set and then reads its results back through
/// Restart, so an assertion passes only if the change reached the save.
/// </summary>
public class SaveRulesTests : GameTest
{
	public SaveRulesTests()
	{
		GameManager.IsInternalNetworkPlatform = true;
		Boot();
	}

	/// <summary>
	/// Reads Global.savedata on every use, so after Restart it follows whatever object the new
	/// start put there.
	/// </summary>
	Savedata S { get { return Global.savedata; } }

	new void Restart()
	{
		base.Restart();
		GameManager.IsInternalNetworkPlatform = true;
	}

	[Fact]
	public void MoneyNeverGoesBelowZero()
	{
		S.updateMoney(100, 50);
		// Coins go 100 − 30 = 70. Diamonds go 50 − 80 and stop at 0. Later, −500 coins stop at 0
		// while 9 diamonds are added.
		S.updateMoney(-30, -80);
		Restart();
		Assert.Equal(70, S.account.coin);
		Assert.Equal(0, S.account.rmb);
		S.updateMoney(-500, 9);
		Restart();
		Assert.Equal(0, S.account.coin);
		Assert.Equal(9, S.account.rmb);
	}

	[Theory]
	[InlineData(-1, 0, 7, 0, 0)]   // -1: coins
	[InlineData(0, 0, 0, 7, 0)]    // 0 and below: diamonds
	[InlineData(2, 3, 0, 0, 10)]   // above 0: an item, added to what the bag holds
	public void TakeRewardGoesByRewardId(int id, int held, int coin, int rmb, int itemCount)
	{
		// The item case holds 3 first and receives 7, ending at 10. The coin and diamond cases put
		// nothing in the bag.
		if (held > 0) S.putItemIntoBag(id, held);
		S.TakeReward(id, 7);
		Restart();
		Assert.Equal(coin, S.account.coin);
		Assert.Equal(rmb, S.account.rmb);
		Assert.Equal(itemCount, S.SearchIteminBag(2).count);
	}

	[Fact]
	public void ChallengeCountsChangeByTheGivenSteps()
	{
		// From the starting counts 2, 2 and 3 these steps give 1, 4 and 1.
		S.updateChallengeCount(-1, 2, -2);
		Restart();
		Assert.Equal(1, S.account.infinitecount);
		Assert.Equal(4, S.account.infinitecount2p);
		// The network PVP count is kept in the VIP column.
		Assert.Equal(1, S.account.pvpnetcount);
		Assert.Equal(1, S.account.vip);
	}

	[Fact]
	public void WeaponsAndRolesAreBoughtAtLevelOne_UpgradedAndEquipped()
	{
		S.buyWeapon(3);
		S.buyRole(2);
		S.updateWeapon(3, 4);
		S.updateRole(2, 5);
		S.useWeapon(3);
		S.useRole(2);
		Restart();
		Assert.Equal(4, S.getWeapon(3).level);
		// Weapon 1 is already owned at level 1, which is why the bag holds two weapons and the
		// unlock achievements count 2.
		Assert.Equal(1, S.getWeapon(1).level);
		Assert.Equal(5, S.getRole(2).level);
		Assert.Equal(3, S.account.weapon);
		Assert.Equal(2, S.account.role);
		Assert.Equal(2, S.weapons.Count);
		// Owning and upgrading count for achievements and daily missions.
		Assert.Equal(2, S.getAchieveProgress("UNLOCKWEAPON", "1"));
		Assert.Equal(2, S.getAchieveProgress("UNLOCKROLE", "1"));
		Assert.Equal(1, S.getDailyProgress("UPDATEWEAPON", "1"));
		Assert.Equal(1, S.getDailyProgress("UPDATEROLE", "1"));
	}

	[Fact]
	public void BagItemsGoInAndOut_AnEmptiedItemLeavesTheBag()
	{
		S.putItemIntoBag(1, 2);
		S.putItemIntoBag(1, 3);
		S.putItemIntoBag(3, 1);
		// Item 1 reaches 2 + 3 = 5, and removing 4 leaves 1. Removing item 2, which was never
		// added, leaves both entries in place.
		S.RemoveItemInBag(1, 4);
		S.RemoveItemInBag(2, 1);
		Restart();
		Assert.Equal(1, S.SearchIteminBag(1).count);
		Assert.Equal(2, S.items.Count);
		// Removing 5 from a count of 1, and 1 from a count of 1, must leave the bag empty.
		S.RemoveItemInBag(1, 5);
		S.RemoveItemInBag(3, 1);
		Restart();
		Assert.Empty(S.items);
	}

	[Fact]
	public void AchievementAndMissionProgressAddUp_ClaimsAreKept()
	{
		// Monster type 3 appears twice in the first list and once in the second, which adds up to
		// 3. Type 5 appears once.
		S.InputMonsterAhieve(new List<int> { 3, 3, 5 });
		S.InputMonsterAhieve(new List<int> { 3 });
		S.InputBalloonAhieve(new List<int> { 2, 2 });
		S.InputItemkillNum(1, 4);
		S.InputComboAchieve(6);
		Restart();
		Assert.Equal(3, S.getAchieveProgress("MONSTERCOUNT", "3"));
		Assert.Equal(1, S.getAchieveProgress("MONSTERCOUNT", "5"));
		Assert.Equal(3, S.getDailyProgress("MONSTERCOUNT", "3"));
		Assert.Equal(2, S.getAchieveProgress("BALLOONCOUNT", "all"));
		Assert.Equal(2, S.getDailyProgress("BALLOONCOUNT", "2"));
		// Item kills are an achievement only, combos a daily mission only.
		Assert.Equal(4, S.getAchieveProgress("ITEMKILL", "1"));
		Assert.Equal(0, S.getDailyProgress("ITEMKILL", "1"));
		Assert.Equal(6, S.getDailyProgress("COMBO", "1"));
		Assert.Equal(0, S.getAchieveProgress("COMBO", "1"));

		Achievement a = Global.foodielocation.achievements[0];
		S.TakeReward(a.rewardid, a.rewardcount);
		S.FinishAchieve(a.id);
		S.FinishMission(5);
		Restart();
		Assert.True(S.isCompleteAchieve(a.id));
		Assert.True(S.HaveTakeAchievement(a.id));
		Assert.True(S.isCompleteMission(5));
		// Checks a mission id other than 5: it uses 6 when the achievement's id happens to be 5.
		Assert.False(S.isCompleteMission(a.id == 5 ? 6 : a.id));
	}

	[Fact]
	public void LevelScoresKeepTheBest_EndlessToo_ButNetworkPvpKeepsTheLatest()
	{
		// Of these three calls only the second returns true. Score and stars are then kept best-of
		// separately: 900 from the third call, 3 stars from the second.
		Assert.False(S.InputScore(1, 500, 2));
		Assert.True(S.InputScore(1, 300, 3));
		Assert.False(S.InputScore(1, 900, 1));
		GameManager.gamemode = GameMode.INFINITE;
		// The current game mode picks the challenge row: INFINITE is 1, INFINITE2P is 2 and
		// AIFLGHT is 3. Endless keeps 100 over 40, and the duel row keeps the latest 12.
		S.InputInfiniteScore(0, 100);
		S.InputInfiniteScore(0, 40);
		GameManager.gamemode = GameMode.INFINITE2P;
		S.InputInfiniteScore(0, 70);
		GameManager.gamemode = GameMode.AIFLGHT;
		S.InputInfiniteScore(0, 0);
		// A first network-PVP result of 0 is not recorded, so the next one is.
		Assert.False(S.ExistChangeRecodByID(3));
		S.InputInfiniteScore(0, 30);
		S.InputInfiniteScore(0, 12);
		Restart();
		Assert.Equal(900, S.getLevel(1).score);
		Assert.Equal(3, S.getLevel(1).stars);
		Assert.Equal(100, S.getchallengedata(1).score);
		Assert.Equal(70, S.getchallengedata(2).score);
		Assert.Equal(12, S.getchallengedata(3).score);
	}

	[Fact]
	public void TheLevelLimitIsOnePastTheHighestClearedLevel()
	{
		Assert.Equal(1, S.getLevellimit());
		Assert.Equal(1, S.getChallengeLimit());
		S.InputScore(1, 10, 1);
		S.InputScore(2, 10, 1);
		// Levels 1, 2 and 4 are cleared, so the limit is 4 + 1 = 5 and the gap at level 3 does not
		// matter. One 2P score moves the challenge limit from 1 to 3.
		S.InputScore(4, 10, 1);
		GameManager.gamemode = GameMode.INFINITE2P;
		S.InputInfiniteScore(0, 5);
		Restart();
		Assert.Equal(5, S.getLevellimit());
		Assert.Equal(3, S.getChallengeLimit());
		// The limit also raises the "clear stages" achievement to the levels it unlocks past the first.
		Restart();
		// The CLEARSTAGE progress equals the limit minus one (5 − 1 = 4) and stays 4 over repeated
		// restarts, so it is not added again on each start.
		Assert.Equal(4, S.getAchieveProgress("CLEARSTAGE", "2"));
		Assert.Equal(5, S.getLevellimit());
		Restart();
		Assert.Equal(4, S.getAchieveProgress("CLEARSTAGE", "2"));
	}

	[Fact]
	public void HeartsAreUsedDownToZero_TheTimerStartsAtFour_AndRecover()
	{
		// Hearts start at 5. The first use stamps a parseable time, and a second use (3 left)
		// keeps that stamp.
		S.UseHeart();
		string started = S.account.lastheartusetime;
		Assert.True(DateTime.TryParse(started, out _));
		S.UseHeart();
		Restart();
		Assert.Equal(3, S.account.heart);
		Assert.Equal(started, S.account.lastheartusetime);
		// Five more uses from 3 stop at 0. RecoverHeart(2) then gives 2, and its empty time
		// argument leaves the stamp as it was.
		for (int i = 0; i < 5; i++) S.UseHeart();
		S.RecoverHeart(2, "");
		Restart();
		Assert.Equal(2, S.account.heart);
		Assert.Equal(started, S.account.lastheartusetime);
		// A non-empty time argument replaces the stored stamp, and one more heart gives 3.
		S.RecoverHeart(1, "2026/1/2 3:04:05");
		Restart();
		Assert.Equal(3, S.account.heart);
		Assert.Equal("2026/1/2 3:04:05", S.account.lastheartusetime);
	}

	[Fact]
	public void TheDailyRewardCyclesOneToSeven()
	{
		Assert.Equal(1, S.account.dailyreward);
		// From 1, six claims reach 7 and record today's date. The seventh claim wraps back to 1.
		for (int i = 0; i < 6; i++) S.TakeDailyReward();
		Restart();
		Assert.Equal(7, S.account.dailyreward);
		Assert.Equal(DateTime.Now.Date, DateTime.Parse(S.account.takerewardtime).Date);
		S.TakeDailyReward();
		Restart();
		Assert.Equal(1, S.account.dailyreward);
	}
}
