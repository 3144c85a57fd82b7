-- SaveData.db: the player's save (read by Global.LoadSaveData, changed by Savedata).
-- No PRIMARY KEY/UNIQUE: the code inserts duplicates on purpose. Empty text is 'null' or ''.
BEGIN TRANSACTION;
CREATE TABLE Account(Coin INTEGER, Rmb INTEGER, Weapon INTEGER, Role INTEGER, LoginTime TEXT, DailyMission TEXT, DailyReward INTEGER, VIP INTEGER, TakeRewardTime TEXT, Heart INTEGER, LastHeartUseTime TEXT, InfiniteCount INTEGER, InfiniteCount2p INTEGER, AccountVersion INTEGER);
CREATE TABLE WeaponBag(ID INTEGER, Level INTEGER);
CREATE TABLE ItemBag(ID INTEGER, Count INTEGER);
CREATE TABLE Level(ID INTEGER, Score INTEGER, Stars INTEGER);
CREATE TABLE Challenge(ID INTEGER, Score INTEGER);
CREATE TABLE RoleBag(ID INTEGER, Level INTEGER);
CREATE TABLE AchieveProgress(Name TEXT, TargetID TEXT, Count INTEGER);
CREATE TABLE AchieveBag(ID INTEGER, Time TEXT);
CREATE TABLE DailyMissionProgress(Name TEXT, TargetID TEXT, Count INTEGER);
CREATE TABLE DailyMissionBag(ID INTEGER, Time TEXT);
INSERT INTO Account VALUES(0,0,1,1,'','null',1,3,'',5,'',2,2,0);
INSERT INTO WeaponBag VALUES(1,1);
INSERT INTO RoleBag VALUES(1,1);
COMMIT;
