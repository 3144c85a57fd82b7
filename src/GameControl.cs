/*
 * Runs one gameplay scene. On load it reads level tables from Global.foodielocation for the
 * current GameManager mode. Each frame it spawns monsters, balloons and items, tracks points,
 * combos and mission goals, and decides win or loss. Awake and the wave loaders turn the level
 * text into parallel spawn lists, weight ranges and time windows, and Update hands each frame to
 * one mode routine that advances gametime and works through TimeToInit or the random timers.
 * Spawned monsters get a reference to this component, and its public methods keep the kill,
 * danger-slot, point and combo records that checkMission finally writes to Global.savedata.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Much of the state sits in GameManager statics (mode, level, map type, game phase, player and
/// boss state), which this component both reads and writes. Three spawn counters move together and
/// are reset whenever a new wave or group loads: initNum is the 1-based number given to the next
/// monster, initNumBefore is the next index into monsterposList, and initmonsterCount is the next
/// index into monsterList or the count spawned in a group.
/// </summary>
public class GameControl : MonoBehaviour
{
    /// <summary>
    /// 场地环境
    /// </summary>
    public SceneMistiness scenemistiness;
    /// <summary>
    /// Scene backgrounds indexed by scene number minus one; changeScene activates the entry at idx
    /// minus one and hides the rest.
    /// </summary>
    public GameObject[] Scenes;
    /// <summary>
    /// 升级现实条件场景显示转换
    /// </summary>
    public SceneBlack sceneblack;
    /// <summary>
    /// 背景音乐
    /// </summary>
    public AudioClip music;
    /// <summary>
    /// 道路
    /// </summary>
    public Wheel[] wheel;
    /// <summary>
    /// 门
    /// </summary>
    public Rock rock;
    /// <summary>
    /// 那辆出现在车门里的车
    /// </summary>
    public Car car;
    /// <summary>
    /// 减速时，屏幕图片
    /// </summary>
    public GameObject E_SlowDown;
    /// <summary>
    /// 怪物初始点（上）
    /// </summary>
    public Transform initPos;
    /// <summary>
    /// 怪物初始点（下）
    /// </summary>
    public Transform initPosDown;
    /// <summary>
    /// 怪物需要移动到固定的地点
    /// </summary>
    List<MonsterFather> monstersDanger = new List<MonsterFather>();
    /// <summary>
    /// 怪物固定点
    /// </summary>
    public Transform[] monsterPoints = new Transform[3];
    /// <summary>
    /// 气球出现固定点
    /// </summary>
    public Transform[] balloonPoints = new Transform[3];

    /// <summary>
    /// 连击面板
    /// </summary>
    public Combo combo = new Combo();
    /// <summary>
    /// 连击面板2P
    /// </summary>
    public Combo combo2P = new Combo();

    /// <summary>
    /// ui面板
    /// </summary>
    private UIControl uicontrol;
    /// <summary>
    /// 计数器
    /// </summary>
    float TimeCounting = 0f;
    /// <summary>
    /// 爆炸的气球数量
    /// </summary>
    int exploseBalloon = 0;
    /// <summary>
    /// 下一个气球出现时间
    /// </summary>
    float balloonTimeCounting = 0f;
    /// <summary>
    /// 准备出场的怪物
    /// </summary>
    int initNum = 1;
    /// <summary>
    /// 得分
    /// </summary>
    public int totalPoint = 0;
    /// <summary>
    /// P1得分
    /// </summary>
    public int p1ToalPoint = 0;
    /// <summary>
    /// P2得分
    /// </summary>
    public int p2ToalPoint = 0;
    /// <summary>
    /// 怪物队列
    /// </summary>
    List<string> monsterList = new List<string>();
    /// <summary>
    /// 怪物出场区域
    /// </summary>
    List<int> monsterposList = new List<int>();
    /// <summary>
    /// 气球队列
    /// </summary>
    List<string> balloonList = new List<string>();
    /// <summary>
    /// 气球分配
    /// </summary>
    Dictionary<int, string> balloonassigns = new Dictionary<int, string>();
    /// <summary>
    /// 飞行的怪物计数
    /// </summary>
    public int progressMonsterCount = 0;

    /// <summary>
    /// 限时出现的物体
    /// </summary>
    Dictionary<float, FlyItem> timeenergy = new Dictionary<float, FlyItem>(); 
    /// <summary>
    /// 怪物出现的物体
    /// </summary>
    Dictionary<int, string> monsterenergy = new Dictionary<int, string>();
    /// <summary>
    /// boss移动改变点
    /// </summary>
    public Transform[] bossMoves = new Transform[0];

    /// <summary>
    /// 在现场等级
    /// </summary>
    int initNumBefore = 0;
    /// <summary>
    /// 地图类型
    /// </summary>
    public MapType maptype;

    /// <summary>
    /// 所有的怪物
    /// </summary>
    public static List<MonsterFather> monsters = new List<MonsterFather>();
    /// <summary>
    /// 所有的障碍
    /// </summary>
    public static List<Obstacle> obstacles = new List<Obstacle>();
    /// <summary>
    /// 所有的气球
    /// </summary>
    public static List<Balloon> balloons = new List<Balloon>();
    /// <summary>
    /// 所有被杀死的怪物id
    /// </summary>
    public List<int> killNumsID = new List<int>();
    /// <summary>
    /// 所有被消除的气球
    /// </summary>
    public List<int> balloonNumsID = new List<int>();
    /// <summary>
    /// 怪物的权重
    /// </summary>
    List<MonsterWeight> monstersweight = new List<MonsterWeight>();
    /// <summary>
    /// 怪物队列
    /// </summary>
    string[] monsterCountqueue;
    /// <summary>
    /// 怪物警告队列
    /// </summary>
    string[] monsterwarning;
    /// <summary>
    /// 出现怪物的计数
    /// </summary>
    int initmonsterCount = 0;
    /// <summary>
    /// 警报的时间
    /// </summary>
    float warningTime = -5f;
    /// <summary>
    /// 关卡信息
    /// </summary>
    levelInfo levelinfo;
    /// <summary>
    /// 无尽模式关卡信息
    /// </summary>
    NewInfiniteLevel infinitelevelinfo;
    /// <summary>
    /// 道具随机
    /// </summary>
    List<ItemRandom> itemsrandom = new List<ItemRandom>();
    /// <summary>
    /// 关卡开始就运动的怪物等待队列
    /// </summary>
    public Transform[] downModemonsterQueue;
    /// <summary>
    /// 关卡开始就运动的怪物占位图
    /// </summary>
    public bool[] downModemonster;

    /// <summary>
    /// 随机组合
    /// </summary>
    List<int> grouprandom = new List<int>();
    /// <summary>
    /// 怪物组合
    /// </summary>
    MonsterGroup monstergroup;
    /// <summary>
    /// 当前游戏时间
    /// </summary>
    public float currentTime = 0f;
    /// <summary>
    /// 门的Hp
    /// </summary>
    public int doorHp = 3;
    /// <summary>
    /// 任务1
    /// </summary>
    gameMission mission2 = new gameMission();

    /// <summary>
    /// 任务2
    /// </summary>
    gameMission mission3 = new gameMission();

    /// <summary>
    /// 任务1目标
    /// </summary>
    int target2 = 0;

    /// <summary>
    /// 任务2目标
    /// </summary>
    int target3 = 0;

    /// <summary>
    /// 任务名称1
    /// </summary>
    public string mission2Name;

    /// <summary>
    /// 任务名称2
    /// </summary>
    public string mission3Name;

    /// <summary>
    /// 一次杀死的怪物数量
    /// </summary>
    int killbyonetime = 0;
    /// <summary>
    /// 最大杀死的数量
    /// </summary>
    int maxkillbyone;
    /// <summary>
    /// 最后一个武器id
    /// </summary>
    int lastattid = 0;
    /// <summary>
    /// 失去hp 任务
    /// </summary>
    public int losehp = 0;
    /// <summary>
    /// 获得门的
    /// </summary>
    public int missmonstercount = 0;
    /// <summary>
    /// 游戏时间
    /// </summary>
    float gametime = 0;

    /// <summary>
    /// 第一时间
    /// </summary>
    float firstsecond = 0f;

    /// <summary>
    /// 第一放怪物
    /// </summary>
    bool leadweapon = false;
    /// <summary>
    /// 开始送道具武器
    /// </summary>
    bool propweapon = false;

    /// <summary>
    /// 怪物随机出现时间段
    /// </summary>
    CreateSection randGrouptime;
    /// <summary>
    /// 组合随机出现时间段
    /// </summary>
    CreateSection randItemtime;
    /// <summary>
    /// 生产时间段
    /// </summary>
    CreateSection[] createSction = new CreateSection[7];

    /// <summary>
    /// 组合创建怪物的时间
    /// </summary>
    List<float> TimeToInit = new List<float>();
    /// <summary>
    /// 无尽模式 创建怪物种类
    /// </summary>
    List<int> infiniteNums = new List<int>();
    /// <summary>
    /// 完成任务2
    /// </summary>
    public bool ok2 = false;
    /// <summary>
    /// 完成任务3
    /// </summary>
    public bool ok3 = false;

    /// <summary>
    /// The body is empty, so calling it has no effect.
    /// </summary>
    public void MistScene() { }

    /// <summary>
    /// Runs before Start, so the level data parsed here is ready when Start sets up the progress
    /// bar. Normal and try modes go through loadNormallevel. Infinite and flight modes fill
    /// monstersweight, itemsrandom, monsterenergy, grouprandom and the two random time windows
    /// directly.
    /// </summary>
    void Awake()
    {
        Global.lastLoadName = "game";

        // These lists are static and outlive earlier plays of this scene. Clearing them stops
        // stale entries from an earlier round from being seen by noMonsterFly, the skills or
        // getMovingMonstercount.
        monsters.Clear();
        balloons.Clear();
        Global.CheckInfo();
        // Needs an object tagged UIControl that carries a UIControl component; without one the
        // chained GetComponent call throws before any level is loaded.
        uicontrol = GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
        // Both combo trackers share the same UI panel reference.
        combo.uicontrol = combo2P.uicontrol = uicontrol;
        // Normal mode may also spend bag items through JudgeItem at level start.
        if (GameManager.gamemode == GameMode.NORMAL)
        {
            loadNormallevel(GameManager.currentLevel);
            JudgeItem();
        }
        if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P || GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT)
        {
            // The single-player table is fetched first and then replaced for 2P and the flight
            // modes, so the last matching branch decides which table is used.
            infinitelevelinfo = Global.foodielocation.getinfinitelevelInfo(GameManager.currentLevel);
            if (GameManager.gamemode == GameMode.INFINITE2P)
            {
                infinitelevelinfo = Global.foodielocation.getinfinitelevelinfo2p(GameManager.currentLevel);
            }
            else if (GameManager.gamemode == GameMode.LOCALFLGHT || GameManager.gamemode == GameMode.AIFLGHT)
            {
                // Flight modes move both spawn anchors to fixed local positions before any monster
                // exists, because the flight spawners create monsters at initPos or initPosDown.
                initPos.localPosition = new Vector3(-3.44f, 3.34f, 0);
                initPosDown.localPosition = new Vector3(14.35f, -4.11f, 0);
                // The pvp scene number is first mapped through getRandompvplevelinfo, and the
                // result picks the level table. Scenes above 1 are switched in by changeScene,
                // which in flight modes waits only 0.01 s whatever delay is passed.
                int scene = Global.foodielocation.getRandompvplevelinfo(GameManager.pvpCurrentScene);
                infinitelevelinfo = Global.foodielocation.getpvpflghtlevelinfo2p(scene);
                if (GameManager.pvpCurrentScene > 1)
                {
                    StartCoroutine(changeScene(GameManager.pvpCurrentScene, 1.5f));
                }
            }
            if (GameManager.gamemode == GameMode.LOCALFLGHT)
            {
                // Local flight forces both players to role id 1.
                GameManager.nowRoleIDP1 = GameManager.nowRoleIDP2 = 1;
            }
            // updateMonsterObj receives the wave description before any prefab is looked up with
            // getMonsterobj.
            Global.foodielocation.updateMonsterObj(infinitelevelinfo);
            balloonList = Global.foodielocation.getBalloonList(infinitelevelinfo.balloonorder);
            // This local array hides the static monsters list inside Awake. It only holds split
            // text and is reused below for the energy, group and time strings.
            string[] monsters = infinitelevelinfo.monsterorder.Split('@');
            int pos = 0;
            // Each entry reads name*weight*maxCount. The weights stack into consecutive ranges, so
            // an entry whose range starts at 100 or more can never be hit by the 0 to 99 roll in
            // randomMonster.
            for (int i = 0; i < monsters.Length; i++)
            {
                string[] infos = monsters[i].Split('*');
                MonsterWeight mw = new MonsterWeight();
                mw.monstername = infos[0];
                mw.x1 = pos;
                mw.x2 = pos + int.Parse(infos[1]);
                pos = mw.x2;
                mw.maxCount = int.Parse(infos[2]);
                monstersweight.Add(mw);
            }
            // firstsecond is the gametime after which the next random monster may spawn; a value
            // of 1 lets the first one appear one second into the wave.
            firstsecond = 1f;
            // The literal text null marks an absent list in the level tables. Each entry reads
            // id*randnum*maxcount and is later rolled by RandomFlyItem.
            if (infinitelevelinfo.itemrandom != "null")
            {
                string[] itemrandoms = infinitelevelinfo.itemrandom.Split('@');
                for (int i = 0; i < itemrandoms.Length; i++)
                {
                    string[] itemrandom = itemrandoms[i].Split('*');
                    ItemRandom ir = new ItemRandom();
                    ir.id = int.Parse(itemrandom[0]);
                    ir.randnum = int.Parse(itemrandom[1]);
                    ir.maxcount = int.Parse(itemrandom[2]);
                    itemsrandom.Add(ir);
                }
            }
            // Entries read key*flyItemId, and only the item name is kept. The flight spawners
            // treat the key as a percent chance, while InitDownMonster matches it against the
            // spawn number. A repeated key makes Dictionary.Add throw.
            if (infinitelevelinfo.monsterenergy != "null" && infinitelevelinfo.monsterenergy != null)
            {
                monsters = infinitelevelinfo.monsterenergy.Split('@');
                for (int i = 0; i < monsters.Length; i++)
                {
                    string[] monsterinfo = monsters[i].Split('*');
                    monsterenergy.Add(int.Parse(monsterinfo[0]), Global.foodielocation.getflyitem(int.Parse(monsterinfo[1])).name);
                }
            }
            // group is a comma list of monster group ids; the update routines draw from it without
            // replacement.
            monsters = infinitelevelinfo.group.Split(',');
            for (int i = 0; i < monsters.Length; i++)
            {
                grouprandom.Add(int.Parse(monsters[i]));
            }
            // Each window is given as a,b in whole seconds of gametime. For example, 10,40 allows
            // group rolls only while gametime lies between 10 and 40.
            monsters = infinitelevelinfo.grouprandomtime.Split(',');
            randGrouptime = new CreateSection(int.Parse(monsters[0]), int.Parse(monsters[1]));
            monsters = infinitelevelinfo.itemrandomtime.Split(',');
            randItemtime = new CreateSection(int.Parse(monsters[0]), int.Parse(monsters[1]));
            // Sceneindex is 1-based; it later selects the music (index minus one), the defense
            // type and the balloon kinds.
            GameManager.Sceneindex = infinitelevelinfo.scene;
        }
        if (GameManager.gamemode == GameMode.TRY)
        {
            // Try mode loads level id 10000 plus the tried role id through the same getlevelInfo
            // table as normal levels.
            loadNormallevel(10000 + GameManager.tryroleid); ;
        }
        // Publishing the inspector map type lets the other methods read it from
        // GameManager.maptype.
        GameManager.maptype = maptype;
    }

    /// <summary>
    /// 加载一般关卡
    /// </summary>
    /// <param name="level"></param>
    private void loadNormallevel(int level)
    {
        // The lists filled here are parallel: entry k of monsterList, monsterposList and the
        // inittime text all describe the k-th monster, so the sort below swaps all three together.
        levelinfo = Global.foodielocation.getlevelInfo(level);
        balloonassigns = Global.foodielocation.getlevelBalloonAssigns(levelinfo.balloonassign);
        monsterList = Global.foodielocation.getMonsterList(levelinfo.monsterOder);
        monsterposList = Global.foodielocation.getMonsterPosList(levelinfo.pos);
        balloonList = Global.foodielocation.getBalloonList(levelinfo.balloonorder);
        // Warning entries are spawn numbers separated by @; NormalModeUpdate compares each of
        // them, minus one, with initNum.
        monsterwarning = levelinfo.warning.Split('@');
        string[] times = levelinfo.inittime.Split('@');
        // Bubble sort by effective start time, which is the listed time minus half a second per
        // position number, so higher positions start earlier. For example, times 6@4 with
        // positions 1 and 1 give keys 5.5 and 3.5 and swap. Times 5@4 with positions 3 and 1 give
        // 3.5 and 3.5 and keep their order, because the test is strictly greater.
        for (int i = 0; i < times.Length; i++)
        {
            for (int j = 0; j < times.Length - 1 - i; j++)
            {
                float t = 0f;
                // TryParse leaves t at 0 for unreadable text, so such an entry sorts as time zero,
                // while the float.Parse further down would throw on the same text.
                float.TryParse(times[j], out t);
                float time1 = t - monsterposList[j] * 0.5f;
                float.TryParse(times[j + 1], out t);
                float time2 = t - monsterposList[j + 1] * 0.5f;
                if (time1 > time2)
                {
                    string m = monsterList[j];
                    monsterList[j] = monsterList[j + 1];
                    monsterList[j + 1] = m;

                    int m2 = monsterposList[j];
                    monsterposList[j] = monsterposList[j + 1];
                    monsterposList[j + 1] = m2;

                    string ttt = times[j];
                    times[j] = times[j + 1];
                    times[j + 1] = ttt;
                }
            }
        }
        TimeToInit.Clear();
        // Each spawn is scheduled one second before its sorted key. For example, time 4 at
        // position 1 gives 4 - 0.5 - 1 = 2.5 seconds of gametime.
        for (int i = 0; i < times.Length; i++)
        {
            TimeToInit.Add(float.Parse(times[i]) - monsterposList[i] * 0.5f - 1f);
        }
        // The mission label joins note1, the target (only when showtarget is set) and note2. With
        // a target of 20 that is note1 + "20" + note2.
        mission2 = Global.foodielocation.getGamemission(levelinfo.mission2);
        target2 = levelinfo.target2;
        mission3 = Global.foodielocation.getGamemission(levelinfo.mission3);
        target3 = levelinfo.target3;
        mission2Name = mission2.note1 + (mission2.showtarget ? target2 + "" : string.Empty) + mission2.note2;
        mission3Name = mission3.note1 + (mission3.showtarget ? target3 + "" : string.Empty) + mission3.note2;
        // Timed items are keyed by the second of gametime at which they appear, with entries
        // reading seconds*flyItemId; a repeated second makes Dictionary.Add throw.
        if (levelinfo.timeenergy != "null")
        {
            string[] energys = levelinfo.timeenergy.Split('@');
            for (int i = 0; i < energys.Length; i++)
            {
                string[] energyinfo = energys[i].Split('*');
                timeenergy.Add(float.Parse(energyinfo[0]), Global.foodielocation.getflyitem(int.Parse(energyinfo[1])));
            }
        }
        // These keys are compared with the spawn number in InitDownMonster and with
        // initmonsterCount + 1 in InitFlyMonster.
        if (levelinfo.monsterenergy != "null")
        {
            string[] energys = levelinfo.monsterenergy.Split('@');
            for (int i = 0; i < energys.Length; i++)
            {
                string[] monsterinfo = energys[i].Split('*');
                monsterenergy.Add(int.Parse(monsterinfo[0]), Global.foodielocation.getflyitem(int.Parse(monsterinfo[1])).name);
            }
        }
    }

    /// <summary>
    /// 设置强制出现怪物，也就是适合刷怪的时候
    /// </summary>
    private void SetInfiniteNums()
    {
    }

    /// <summary> 
    /// 随机死亡模式关卡
    /// </summary>
    public void RandomInfiniteModeLevel()
    {
        // gametime restarts because every timer of the new wave (firstsecond, the group window and
        // the item window) is compared against it.
        gametime = 0f;

        int lastscene = infinitelevelinfo.scene;
        bool isend = false;
        if (GameManager.gamemode == GameMode.INFINITE2P)
        {
            // Only block-opening levels 1, 6, 11 and so on can be drawn. With 20 levels, Range(0,
            // 4) gives 0 to 3 and so 1, 6, 11 or 16. The loop rerolls when the pick equals
            // currentLevel - 4, the opening level of the block just finished; leaving level 10,
            // for example, excludes 6.
            int lvl = 1 + UnityEngine.Random.Range(0, Global.foodielocation.newinfinitelevels2p.Count / 5) * 5;
            while (lvl == GameManager.currentLevel - 4)
            {
                lvl = 1 + UnityEngine.Random.Range(0, Global.foodielocation.newinfinitelevels2p.Count / 5) * 5;
            }
            GameManager.currentLevel = lvl;
            NewInfiniteLevel ninfst = Global.foodielocation.getinfinitelevelinfo2p(GameManager.currentLevel);
            // A returned entry with id 0 counts as no such level, and the wave falls back to level
            // 1.
            isend = (ninfst.id == 0);


        }
        else
        {
            int lvl = 1 + UnityEngine.Random.Range(0, Global.foodielocation.newinfinitelevels.Count / 5) * 5;
            while (lvl == GameManager.currentLevel - 4)
            {
                lvl = 1 + UnityEngine.Random.Range(0, Global.foodielocation.newinfinitelevels.Count / 5) * 5;
            }
            GameManager.currentLevel = lvl;
            NewInfiniteLevel ninfst = Global.foodielocation.getinfinitelevelInfo(GameManager.currentLevel);
            isend = (ninfst.id == 0);
        }
        if (isend)
        {
            GameManager.currentLevel = 1;
        }
        // All three spawn counters restart, so the new wave numbers its monsters from 1 again.
        initNumBefore = 0;
        initmonsterCount = 0;
        initNum = 1;

        infinitelevelinfo = Global.foodielocation.getinfinitelevelInfo(GameManager.currentLevel);
        if (GameManager.gamemode == GameMode.INFINITE2P)
        {
            infinitelevelinfo = Global.foodielocation.getinfinitelevelinfo2p(GameManager.currentLevel);
        }
        Global.foodielocation.updateMonsterObj(infinitelevelinfo);
        balloonList = Global.foodielocation.getBalloonList(infinitelevelinfo.balloonorder);
        string[] monsters = infinitelevelinfo.monsterorder.Split('@');
        int pos = 0;
        // Weights accumulate into half-open ranges [x1, x2). For example, "a*30*5@b*70*9" gives a
        // = 0-30 and b = 30-100 for a 0..99 roll. The new wave's entries replace the earlier ones.
        monstersweight.Clear();
        for (int i = 0; i < monsters.Length; i++)
        {
            string[] infos = monsters[i].Split('*');
            MonsterWeight mw = new MonsterWeight();
            mw.monstername = infos[0];
            mw.x1 = pos;
            mw.x2 = pos + int.Parse(infos[1]);
            pos = mw.x2;
            mw.maxCount = int.Parse(infos[2]);
            monstersweight.Add(mw);
        }

        firstsecond = 1f;

        // itemsrandom is rebuilt from the table, which also discards the nowcount each entry
        // gathered in the previous wave.
        itemsrandom.Clear();
        if (infinitelevelinfo.itemrandom != "null")
        {
            string[] itemrandoms = infinitelevelinfo.itemrandom.Split('@');
            for (int i = 0; i < itemrandoms.Length; i++)
            {
                string[] itemrandom = itemrandoms[i].Split('*');
                ItemRandom ir = new ItemRandom();
                ir.id = int.Parse(itemrandom[0]);
                ir.randnum = int.Parse(itemrandom[1]);
                ir.maxcount = int.Parse(itemrandom[2]);
                itemsrandom.Add(ir);
            }
        }
        monsters = infinitelevelinfo.group.Split(',');
        // grouprandom is refilled with all of this wave's group ids, since the update routines
        // remove each id they draw.
        grouprandom.Clear();
        for (int i = 0; i < monsters.Length; i++)
        {
            grouprandom.Add(int.Parse(monsters[i]));
        }
        monsters = infinitelevelinfo.grouprandomtime.Split(',');
        randGrouptime = new CreateSection(int.Parse(monsters[0]), int.Parse(monsters[1]));
        monsters = infinitelevelinfo.itemrandomtime.Split(',');
        randItemtime = new CreateSection(int.Parse(monsters[0]), int.Parse(monsters[1]));
        // WaveNum is still 1 on the first call from Start, so that first scene switch uses a zero
        // delay and skips the loading effect in changeScene.
        if (infinitelevelinfo.scene != lastscene)
        {
            if (WaveNum == 1)
            {
                StartCoroutine(changeScene(infinitelevelinfo.scene, 0f));
            }
            else
            {
                StartCoroutine(changeScene(infinitelevelinfo.scene, 1.5f));
            }

        }
        if (infinitelevelinfo.scene != lastscene)
        {
            StartCoroutine(changeScene(infinitelevelinfo.scene, 1.5f));
        }
        GameManager.Sceneindex = infinitelevelinfo.scene;
        // Scene 1 gives the player the SHIP defense and every other scene gives the BRACKET one;
        // either way a player object must already exist for the change to apply.
        switch (GameManager.Sceneindex)
        {
            case 1:

                if (GameManager.playerObj)
                {
                    PlayerAnimation pa = GameManager.playerObj.GetComponent<PlayerAnimation>();
                    pa.dtype = Defense.SHIP;
                    pa.updateDefense();
                }
                break;
            default:
                if (GameManager.playerObj)
                {
                    PlayerAnimation pa = GameManager.playerObj.GetComponent<PlayerAnimation>();
                    pa.dtype = Defense.BRACKET;
                    pa.updateDefense();
                }
                break;
        }
        // Clearing the group id makes the update routine use random spawning until a new group is
        // rolled.
        monstergroup.id = 0;
        // Music tracks are indexed from zero, hence Sceneindex - 1.
        Music.LoadMusic(GameManager.Sceneindex - 1);
    }

    /// <summary>
    /// Counts the waves played in this scene, starting at 1. UpdateinfiniteModeLevel raises it, and
    /// the infinite modes show it as the level label.
    /// </summary>
    int WaveNum = 1;
    /// <summary>
    /// 更新无尽模式关卡
    /// </summary>
    public void UpdateinfiniteModeLevel()
    {
        // WaveNum rises before the branch, so a wave that ends on a fifth level is counted too.
        WaveNum++;
        // After every fifth level (5, 10, and so on) the next block is drawn at random instead of
        // moving on, and RandomInfiniteModeLevel does the whole reload.
        if (GameManager.currentLevel % 5 == 0)
        {
            RandomInfiniteModeLevel();
            return;
        }
        gametime = 0f;

        int lastscene = infinitelevelinfo.scene;
        bool isend = false;
        if (GameManager.gamemode == GameMode.INFINITE2P)
        {
            // Looks one level ahead. If level currentLevel + 1 has id 0, the table has run out, so
            // play wraps to level 1 and diffimprove grows by one.
            NewInfiniteLevel ninfst = Global.foodielocation.getinfinitelevelinfo2p(GameManager.currentLevel + 1);
            isend = (ninfst.id == 0);

        }
        else
        {
            NewInfiniteLevel ninfst = Global.foodielocation.getinfinitelevelInfo(GameManager.currentLevel + 1);
            isend = (ninfst.id == 0);
        }
        if (!isend)
        {
            GameManager.currentLevel++;
        }
        else
        {
            GameManager.currentLevel = 1;
            GameManager.diffimprove++;
        }
        initNumBefore = 0;
        initmonsterCount = 0;
        initNum = 1;

        infinitelevelinfo = Global.foodielocation.getinfinitelevelInfo(GameManager.currentLevel);
        if (GameManager.gamemode == GameMode.INFINITE2P)
        {
            infinitelevelinfo = Global.foodielocation.getinfinitelevelinfo2p(GameManager.currentLevel);
        }
        Global.foodielocation.updateMonsterObj(infinitelevelinfo);
        balloonList = Global.foodielocation.getBalloonList(infinitelevelinfo.balloonorder);
        string[] monsters = infinitelevelinfo.monsterorder.Split('@');
        int pos = 0;
        monstersweight.Clear();
        for (int i = 0; i < monsters.Length; i++)
        {
            string[] infos = monsters[i].Split('*');
            MonsterWeight mw = new MonsterWeight();
            mw.monstername = infos[0];
            mw.x1 = pos;
            mw.x2 = pos + int.Parse(infos[1]);
            pos = mw.x2;
            mw.maxCount = int.Parse(infos[2]);
            monstersweight.Add(mw);
        }

        firstsecond = 1f;

        itemsrandom.Clear();
        if (infinitelevelinfo.itemrandom != "null")
        {
            string[] itemrandoms = infinitelevelinfo.itemrandom.Split('@');
            for (int i = 0; i < itemrandoms.Length; i++)
            {
                string[] itemrandom = itemrandoms[i].Split('*');
                ItemRandom ir = new ItemRandom();
                ir.id = int.Parse(itemrandom[0]);
                ir.randnum = int.Parse(itemrandom[1]);
                ir.maxcount = int.Parse(itemrandom[2]);
                itemsrandom.Add(ir);
            }
        }
        // monsterenergy is emptied first, so keys from the previous wave cannot attach items to
        // this wave's monsters.
        monsterenergy.Clear();
        if (infinitelevelinfo.monsterenergy != "null" && infinitelevelinfo.monsterenergy != null)
        {
            monsters = infinitelevelinfo.monsterenergy.Split('@');
            for (int i = 0; i < monsters.Length; i++)
            {
                string[] monsterinfo = monsters[i].Split('*');
                monsterenergy.Add(int.Parse(monsterinfo[0]), Global.foodielocation.getflyitem(int.Parse(monsterinfo[1])).name);
            }
        }
        monsters = infinitelevelinfo.group.Split(',');
        grouprandom.Clear();
        for (int i = 0; i < monsters.Length; i++)
        {
            grouprandom.Add(int.Parse(monsters[i]));
        }
        monsters = infinitelevelinfo.grouprandomtime.Split(',');
        randGrouptime = new CreateSection(int.Parse(monsters[0]), int.Parse(monsters[1]));
        monsters = infinitelevelinfo.itemrandomtime.Split(',');
        randItemtime = new CreateSection(int.Parse(monsters[0]), int.Parse(monsters[1]));
        GameManager.Sceneindex = infinitelevelinfo.scene;
        // The scene switches only when the new level uses a different scene, with the 1.5 s
        // loading delay outside the flight modes.
        if (infinitelevelinfo.scene != lastscene)
        {
            StartCoroutine(changeScene(infinitelevelinfo.scene, 1.5f));
        }
        switch (GameManager.Sceneindex)
        {
            case 1:

                if (GameManager.playerObj)
                {
                    PlayerAnimation pa = GameManager.playerObj.GetComponent<PlayerAnimation>();
                    pa.dtype = Defense.SHIP;
                    pa.updateDefense();
                }
                break;
            default:
                if (GameManager.playerObj)
                {
                    PlayerAnimation pa = GameManager.playerObj.GetComponent<PlayerAnimation>();
                    pa.dtype = Defense.BRACKET;
                    pa.updateDefense();
                }
                break;
        }
        monstergroup.id = 0;
        Music.LoadMusic(GameManager.Sceneindex - 1);
    }
    // Use this for initialization

    void Start()
    {
        // One occupancy flag per queue point; getArrivePos sets a flag and RemoveDangerMonster
        // clears it.
        downModemonster = new bool[downModemonsterQueue.Length];
        // Boss maps hide the progress bar, because BossModeUpdate never reports progress.
        if (GameManager.gamemode == GameMode.NORMAL || GameManager.gamemode == GameMode.TRY)
        {
            if (maptype != MapType.BOSS)
            {
                uicontrol.SetLevelProgressBigPos(levelinfo);
            }
            else
            {
                uicontrol.levelProgress.gameObject.SetActive(false);
            }
        }
        // The infinite modes load their first real wave here: RandomInfiniteModeLevel replaces the
        // table Awake parsed with a randomly drawn block start.
        if (GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P)
        {
            RandomInfiniteModeLevel();
        }
        else if (GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT)
        {
            Music.LoadMusic(GameManager.Sceneindex - 1);
        }
        else
        {
            // Normal and try modes play the clip assigned to this component.
            Music.LoadMusic(music);
        }
        // Seven spawn sections, each 0.9 wide and one unit apart. The spawners use only x2, so a
        // monster given position k walks to x = k + 0.58; position 3, for example, goes to 3.58.
        createSction[0] = new CreateSection(0.68f, 1.58f);
        createSction[1] = new CreateSection(1.68f, 2.58f);
        createSction[2] = new CreateSection(2.68f, 3.58f);
        createSction[3] = new CreateSection(3.68f, 4.58f);
        createSction[4] = new CreateSection(4.68f, 5.58f);
        createSction[5] = new CreateSection(5.68f, 6.58f);
        createSction[6] = new CreateSection(6.68f, 7.58f);
    }

    /// <summary>
    /// Dims the scene for three seconds while GameManager.SpeedDown is set, then restores white.
    /// Without a SceneBlack it only waits for the end of the frame.
    /// </summary>
    public IEnumerator ShowTime()
    {
        if (sceneblack)
        {
            sceneblack.setColor(new Color(0.1254902f, 0.1254902f, 0.1254902f), false);
            GameManager.SpeedDown = true;
            yield return new WaitForSeconds(3f);
            sceneblack.setColor(Color.white, true);
            GameManager.SpeedDown = false;
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 1 ，判断是否爆炸气球
    /// 2 ，判断玩法
    /// 3 ，显示环境
    /// 4 ，作弊
    /// </summary>
    void Update()
    {
        // The time label is reset to empty at the start of every frame.
        uicontrol.SetTimeLabel(string.Empty);

        // Both combo trackers advance every frame regardless of mode.
        combo.update();
        combo2P.update();

        // Shows the door monsters against doorHp using inline color tags. For example, 2/3 appears
        // with the 2 in red.
        this.uicontrol.DangerMonsterCountLabel.text = "[FF0000]" + monstersDanger.Count + "[FFFFFF]/" + doorHp;
        this.uicontrol.currentLevelLabel.text = GameManager.currentLevel + "";
        // Infinite modes show the wave counter instead of the table level, which jumps between
        // blocks.
        if (GameManager.gamemode == GameMode.INFINITE2P || GameManager.gamemode == GameMode.INFINITE)
        {
            this.uicontrol.currentLevelLabel.text = WaveNum + "";
        }
        // One mode routine runs per frame, and AIFLGHT shares the local flight logic.
        switch (GameManager.gamemode)
        {
            case GameMode.NORMAL:
                if (GameManager.maptype == MapType.BOSS)
                {
                    BossModeUpdate();
                }
                else if (uicontrol.isCanNormalModeUpdate)
                {
                    NormalModeUpdate();
                }
                // Mission progress is recomputed every normal-mode frame, boss maps included.
                updateMissionstate();
                break;
            case GameMode.INFINITE:
                InfinitelModeUpdate();
                break;
            case GameMode.INFINITE2P:
                InfinitelModeUpdate2P();
                break;
            case GameMode.LOCALFLGHT:
                LocalFlghtModeUpdate();
                break;
            case GameMode.AIFLGHT:
                LocalFlghtModeUpdate();
                break;
            case GameMode.TRY:
                TryroleUpdate();
                break;
        }
        SceneUpdate();
        Cheat();
    }
    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed time step, so the flight match clock
    /// drops by one physics step per call, independent of frame rate, and only while the phase is
    /// GAMING.
    /// </summary>
    void FixedUpdate()
    {
        if (GameManager.gamemode == GameMode.LOCALFLGHT || GameManager.gamemode == GameMode.AIFLGHT)
        {
            if (GameManager.gameproduce == GameProduce.GAMING)
            {
                GameManager.totalGameTime -= Time.deltaTime;
                uicontrol.UpdateToalTime(GameManager.totalGameTime);
            }
        }
    }
    /// <summary>
    /// 场景图片修改层级的大小
    /// </summary>
    private void SceneUpdate()
    {
        // Both cases are empty, so the call has no effect for any scene.
        switch (GameManager.Sceneindex)
        {
            case 1:
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// 设置左右轮子滚滚滚
    /// </summary>
    /// <param name="dir"></param>
    public void SetwheelDir(Dir dir)
    {
        for (int i = 0; i < wheel.Length; i++)
        {
            wheel[i].SetDir(dir);
        }
    }

    /// <summary>
    /// 作弊
    /// </summary>
    private void Cheat()
    { }

    /// <summary>
    /// 一般模式进度
    /// 1 判断输赢
    /// 2 能量道具，显示是否出现
    /// 3 时间是否到了，怪物是否产生
    /// 4 气球爆炸
    /// </summary>
    private void NormalModeUpdate()
    {
        // Progress is progressMonsterCount, a public counter this class never writes, divided by
        // the level's monstertotal. It is pushed to the bar until the level is won.
        float progress = (float)progressMonsterCount / (float)levelinfo.monstertotal;
        if (GameManager.gameresult != GameResult.WIN)
        {
            uicontrol.UpdateLevelProgress(progress);
        }
        // Loss check: once at least doorHp monsters wait at the door, the first doorHp of them are
        // examined. Any that still exists and is not in the GOD state ends the check for this
        // frame, so defeat waits until each of them is gone or in GOD. Level 0 never loses this
        // way.
        if (monstersDanger.Count >= doorHp && GameManager.gameproduce != GameProduce.OVER && GameManager.currentLevel != 0)
        {
            for (int i = 0; i < doorHp; i++)
            {
                if (monstersDanger[i] && monstersDanger[i].state != RoleState.GOD)
                {
                    return;
                }
            }
            // When relivecount is 0, the relive panel is shown and the frame ends; the defeat
            // below runs only with a nonzero relivecount.
            if (GameManager.playerObj.GetComponent<PlayerAttribute>().relivecount == 0)
            {
                uicontrol.ShowRelive();
                return;
            }
            GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("fail", true);
            GameManager.gameresult = GameResult.LOSE;
            // Only the UP and DOWN map types set the OVER phase here, each starting its own exit
            // animation.
            switch (GameManager.maptype)
            {
                case MapType.UP:
                    GameManager.gameproduce = GameProduce.OVER;
                    StartCoroutine(car.GoAway());
                    break;
                case MapType.DOWN:
                    StartCoroutine(rock.BreakDoor());
                    GameManager.gameproduce = GameProduce.OVER;
                    break;
            }
            Music.StopMusic();
        }
        else if (GameManager.playerState == RoleState.DEAD && GameManager.gameproduce != GameProduce.OVER && GameManager.deadeffectover)
        {
            // The player's death ends the level only after its death effect has finished, so the
            // lose screen follows the animation.
            GameManager.gameproduce = GameProduce.OVER;
            GameManager.gameresult = GameResult.LOSE;
            foreach (MonsterFather mf in monstersDanger)
            {
                mf.SetAnimation("victory", true);
            }
            StartCoroutine(uicontrol.LoseGame(totalPoint, mission2Name, ok2, mission3Name, ok3));
            Music.StopMusic();
        }
        //能量道具出现
        else if (GameManager.gameproduce == GameProduce.GAMING)
        {
            // gametime advances only while GAMING, so any other phase freezes every spawn and item
            // timer.
            gametime += Time.deltaTime;
            // The first due timed item spawns and is removed. The break limits this to one item
            // per frame and stops the foreach right after the dictionary changed, since
            // enumerating a Dictionary again after a change throws.
            foreach (KeyValuePair<float, FlyItem> pair in timeenergy)
            {
                if (gametime >= pair.Key)
                {
                    Vector2 pos = new Vector2(-1.75f, 1.92f);
                    // In this method the value rand keeps the default point. Any other text is
                    // read as x,y, and text without a comma also keeps the default.
                    if (pair.Value.pos == "rand")
                    {
                    }
                    else
                    {
                        string[] p = pair.Value.pos.Split(',');
                        if (p.Length > 1)
                        {
                            pos = new Vector2(float.Parse(p[0]), float.Parse(p[1]));
                        }
                    }
                    InitEnergy(pos, pair.Value.name);
                    timeenergy.Remove(pair.Key);
                    break;
                }
            }


            //是否完成
            if (initNum > levelinfo.monstertotal)
            {

                // After every scheduled monster has spawned, the level is won once no monster is
                // on a moving or jumping path. Celebration sets OVER, so this runs once.
                if (noMonsterFly())
                {
                    Celebration();
                    GameManager.gameresult = GameResult.WIN;
                    Music.StopMusic();
                }
            }
            else
            {
                //是否出警告
                bool warning = false;
                // A warning is due when initNum is one below a listed entry. An entry of 5, for
                // example, makes warning true while initNum is 4, so the spawn numbered 4 carries
                // it.
                for (int i = 0; i < monsterwarning.Length; i++)
                {
                    if (initNum == int.Parse(monsterwarning[i]) - 1)
                    {
                        warning = true;
                        break;
                    }
                }
                // warningTime holds a gametime. Once it is reached, the UI warning shows and the
                // value drops to -1, which keeps this test off until a warned spawn sets it again.
                // The starting value of -5 keeps it off from the beginning.
                if (gametime >= warningTime && warningTime > 0f)
                {
                    uicontrol.showWarning(true, initNum);
                    warningTime = -1f;
                }

                balloonTimeCounting += Time.deltaTime;
                if (balloonTimeCounting >= levelinfo.ballooninterval)
                {
                    balloonTimeCounting = 0f;
                }
                int id = -1;
                // loadNormallevel sorted TimeToInit in ascending order, so the first due entry is
                // normally index 0. Removing it lets each scheduled time spawn at most one
                // monster.
                for (int i = 0; i < TimeToInit.Count; i++)
                {
                    if (gametime >= TimeToInit[i])
                    {
                        id = i;
                        TimeToInit.RemoveAt(i);
                        break;
                    }
                }
                if (id != -1)
                {
                    if (warning)
                    {
                        warningTime = TimeToInit[id] + monsterposList[id] * 0.5f;
                    }
                    // The balloon is random by default. A balloonassigns entry whose key equals
                    // initNum overrides it; a key of 3, for example, fixes the balloon of the
                    // monster numbered 3.
                    string ball = "random";
                    foreach (KeyValuePair<int, string> pair in balloonassigns)
                    {
                        if (pair.Key < initNumBefore)
                        {
                        }
                        else if (pair.Key == initNum)
                        {
                            ball = pair.Value;
                            break;
                        }
                    }

                    // UP maps spawn flying monsters and DOWN maps spawn ground monsters, both at
                    // the monsterlevel given by the level table.
                    switch (GameManager.maptype)
                    {
                        case MapType.UP:
                            InitFlyMonster(warning, int.Parse(levelinfo.monsterlevel), ball);
                            break;
                        case MapType.DOWN:
                            InitDownMonster(warning, int.Parse(levelinfo.monsterlevel), ball);
                            break;
                    }

                    // TimeCounting restarts after each spawn. The infinite and flight modes reuse
                    // the same field as the timer for their once-per-second group roll.
                    TimeCounting = 0;
                }
            }
        }
    }
    private void TryroleUpdate()
    {
        // Try mode measures progress by spawned monsters, initNum - 1 out of monstertotal. After 6
        // spawns out of 12, for example, the bar shows 0.5.
        float progress = (float)(initNum - 1) / (float)levelinfo.monstertotal;
        uicontrol.UpdateLevelProgress(progress);
        // Try mode tolerates up to 99 waiting monsters. From 100 on, it loses once each of them is
        // gone or has a kinematic body.
        if (monstersDanger.Count >= 100 && GameManager.gameproduce != GameProduce.OVER)
        {

            bool over = true;
            for (int i = 0; i < monstersDanger.Count; i++)
            {
                if (monstersDanger[i] && !monstersDanger[i].rigidbody2D.isKinematic)
                {
                    over = false;
                    return;
                }
            }
            GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("fail", true);
            GameManager.gameresult = GameResult.LOSE;
            switch (GameManager.maptype)
            {
                case MapType.UP:
                    if (over)
                    {
                        GameManager.gameproduce = GameProduce.OVER;
                        StartCoroutine(car.GoAway());
                    }
                    break;
                case MapType.DOWN:
                    if (over)
                    {
                        StartCoroutine(rock.BreakDoor());
                        GameManager.gameproduce = GameProduce.OVER;
                    }
                    break;
            }
            Music.StopMusic();
        }
        else if (GameManager.playerState == RoleState.DEAD && GameManager.gameproduce != GameProduce.OVER && GameManager.deadeffectover)
        {
            GameManager.gameproduce = GameProduce.OVER;
            GameManager.gameresult = GameResult.LOSE;
            foreach (MonsterFather mf in monstersDanger)
            {
                mf.SetAnimation("victory", true);
            }
            StartCoroutine(uicontrol.LoseGame(totalPoint, mission2Name, ok2, mission3Name, ok3));
            Music.StopMusic();
        }
        //能量道具出现
        else if (GameManager.gameproduce == GameProduce.GAMING)
        {
            gametime += Time.deltaTime;
            foreach (KeyValuePair<float, FlyItem> pair in timeenergy)
            {
                if (gametime >= pair.Key)
                {
                    Vector2 pos = new Vector2(-1.75f, 1.92f);
                    if (pair.Value.pos == "rand")
                    {
                    }
                    else
                    {
                        string[] p = pair.Value.pos.Split(',');
                        if (p.Length > 1)
                        {
                            pos = new Vector2(float.Parse(p[0]), float.Parse(p[1]));
                        }
                    }
                    InitEnergy(pos, pair.Value.name);
                    timeenergy.Remove(pair.Key);
                    break;
                }
            }


            //是否完成
            if (initNum > levelinfo.monstertotal)
            {

                if (noMonsterFly())
                {

                    // Try mode celebrates through TryCelebration, which leads to the try-role
                    // ending instead of the mission tally.
                    StartCoroutine(TryCelebration());
                    GameManager.gameresult = GameResult.WIN;
                    Music.StopMusic();
                }
            }
            else
            {
                //是否出警告
                bool warning = false;
                for (int i = 0; i < monsterwarning.Length; i++)
                {
                    if (initNum == int.Parse(monsterwarning[i]) - 1)
                    {
                        warning = true;
                        break;
                    }
                }
                if (gametime >= warningTime && warningTime > 0f)
                {
                    uicontrol.showWarning(true, initNum);
                    warningTime = -1f;
                }
                TimeCounting += Time.deltaTime;
                balloonTimeCounting += Time.deltaTime;
                if (balloonTimeCounting >= levelinfo.ballooninterval)
                {
                    balloonTimeCounting = 0f;
                }
                int id = -1;
                for (int i = 0; i < TimeToInit.Count; i++)
                {
                    if (gametime >= TimeToInit[i])
                    {
                        id = i;
                        TimeToInit.RemoveAt(i);
                        break;
                    }
                }
                if (id != -1)
                {
                    if (warning)
                    {
                        warningTime = TimeToInit[id] + monsterposList[id] * 0.5f;
                    }
                    string ball = "random";
                    foreach (KeyValuePair<int, string> pair in balloonassigns)
                    {
                        if (pair.Key < initNumBefore)
                        {
                        }
                        else if (pair.Key == initNum)
                        {
                            ball = pair.Value;
                            break;
                        }
                    }
                    switch (GameManager.maptype)
                    {
                        case MapType.UP:
                            InitFlyMonster(warning, int.Parse(levelinfo.monsterlevel), ball);
                            break;
                        case MapType.DOWN:
                            InitDownMonster(warning, int.Parse(levelinfo.monsterlevel), ball);
                            break;
                    }
                    TimeCounting = 0;
                }
            }
        }
    }

    /// <summary>
    /// Any controller other than P1 goes to the second player's combo.
    /// </summary>
    public void StopCombo(JoyControl control)
    {
        if (control == JoyControl.P1)
        {
            combo.StopCombo();
        }
        else
        {
            combo2P.StopCombo();
        }
    }

    /// <summary>
    /// 初始化能量
    /// </summary>
    /// <param name="pos"></param>
    public GameObject InitEnergy(Vector3 pos, string itemname)
    {
        // Loads the prefab by name from a Resources Prefabs folder on every call. An unknown name
        // leaves itemPrefab null, and the next line then throws.
        GameObject itemPrefab = Resources.Load("Prefabs/" + itemname) as GameObject;
        return Instantiate(itemPrefab, pos, itemPrefab.transform.rotation) as GameObject;
    }
    /// <summary>
    /// 无尽的模式 也是基本模式
    /// 1 判断输赢
    /// 2 能量道具，显示是否出现
    /// 3 时间是否到了，怪物是否产生
    /// 4 怪物波是否都已经进入屏幕
    /// </summary>
    private void InfinitelModeUpdate()
    {
        // Single-player infinite loses when three monsters wait at the door. It checks the first
        // three entries the way NormalModeUpdate checks doorHp entries, but with a fixed count.
        if (monstersDanger.Count >= 3 && GameManager.gameproduce != GameProduce.OVER)
        {
            for (int i = 0; i < 3; i++)
            {
                if (monstersDanger[i] && monstersDanger[i].state != RoleState.GOD)
                {
                    return;
                }
            }
            if (GameManager.playerObj.GetComponent<PlayerAttribute>().relivecount == 0)
            {
                uicontrol.ShowRelive();
                return;
            }
            GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("fail", true);
            GameManager.gameresult = GameResult.LOSE;
            switch (GameManager.maptype)
            {
                case MapType.UP:
                    GameManager.gameproduce = GameProduce.OVER;
                    StartCoroutine(car.GoAway());
                    break;
                case MapType.DOWN:
                    StartCoroutine(rock.BreakDoor());
                    GameManager.gameproduce = GameProduce.OVER;
                    break;
            }
            Music.StopMusic();
        }
        else if (GameManager.playerState == RoleState.DEAD && GameManager.gameproduce != GameProduce.OVER && GameManager.deadeffectover)
        {
            GameManager.gameproduce = GameProduce.OVER;
            GameManager.gameresult = GameResult.LOSE;
            foreach (MonsterFather mf in monstersDanger)
            {
                mf.SetAnimation("victory", true);
            }
            // Before the game-over screen, the UI may offer a try-role screen when
            // isNeedShowTryRole says so.
            if (uicontrol.isNeedShowTryRole())
            {
                uicontrol.tryrole();
            }
            else
            {
                StartCoroutine(uicontrol.infiniteGameOver());
            }
            Music.StopMusic();
        }
        //能量道具出现
        else if (GameManager.gameproduce == GameProduce.GAMING)
        {
            gametime += Time.deltaTime;

            // A wave ends once initNum passes the wave's monstertotal and nothing is moving. On
            // every fifth level, the boss must also be dead.
            if (initNum > infinitelevelinfo.monstertotal)
            {

                if (noMonsterFly())
                {
                    if (GameManager.bossState == RoleState.DEAD || GameManager.currentLevel % 5 != 0)
                    {
                        UpdateinfiniteModeLevel();
                    }
                }
            }
            else if (monstergroup.id != 0)
            {
                // While a group is active, its monsters spawn on the TimeToInit schedule built by
                // loadMonsterGroup. When initmonsterCount reaches the group's monstertotal, the
                // group ends and random spawning resumes two seconds later.
                int id = -1;
                for (int i = 0; i < TimeToInit.Count; i++)
                {
                    if (gametime >= TimeToInit[i])
                    {
                        id = i;
                        TimeToInit.RemoveAt(i);
                        break;
                    }
                }
                if (id != -1)
                {
                    string ball = "random";
                    foreach (KeyValuePair<int, string> pair in balloonassigns)
                    {
                        if (pair.Key < initNumBefore)
                        {
                        }
                        else if (pair.Key == initNum)
                        {
                            ball = pair.Value;
                            break;
                        }
                    }
                    InitDownMonster(false, monstergroup.monsterlevel, ball);
                    if (initmonsterCount >= monstergroup.monstertotal)
                    {

                        monstergroup.id = 0;
                        firstsecond = gametime + 2f;
                    }

                }
            }
            else
            {
                // Group roll: inside the randGrouptime window, once per second of accumulated
                // time, Range(0, 100) < 15 gives a 15 in 100 chance to start an unused group. The
                // return skips random spawning in that frame.
                if (gametime >= randGrouptime.x1 && gametime <= randGrouptime.x2)
                {

                    TimeCounting += Time.deltaTime;
                    if (TimeCounting > 1f)
                    {
                        TimeCounting = 0f;
                        if (Random.Range(0, 100) < 15 && grouprandom.Count > 0)
                        {
                            int id = UnityEngine.Random.Range(0, grouprandom.Count);
                            monstergroup = Global.foodielocation.getMonsterGroup(grouprandom[id]);
                            // Each drawn group id is removed, so a group appears at most once per
                            // wave.
                            grouprandom.RemoveAt(id);
                            loadMonsterGroup(monstergroup);
                            return;
                        }
                    }
                }
                // Random spawn: once gametime passes firstsecond, a weighted monster is drawn. An
                // empty result leaves firstsecond unchanged, so the draw repeats next frame. After
                // a spawn, the next time is gametime plus a random span from the wave's
                // firstsecond text a,b; 2,4, for example, gives 2 to 4 seconds.
                if (gametime >= firstsecond)
                {

                    string m = randomMonster();
                    if (m != string.Empty)
                    {
                        InitDownMonsterInfinite(m, 1);
                        string[] timeseg = infinitelevelinfo.firstsecond.Split(',');
                        firstsecond = gametime + Random.Range(float.Parse(timeseg[0]), float.Parse(timeseg[1]));
                    }

                }
            }

        }
    }
    /// <summary>
    /// Replaces the spawn lists with one monster group's data and schedules it relative to the
    /// current gametime. As in loadNormallevel, the lists stay parallel, and the positions pass
    /// through randMonsterPosList before the sort.
    /// </summary>
    private void loadMonsterGroup(MonsterGroup mg)
    {
        initNumBefore = 0;
        initmonsterCount = 0;

        balloonassigns = Global.foodielocation.getlevelBalloonAssigns(mg.balloonassign);
        monsterList = Global.foodielocation.getMonsterList(mg.monsterorder);
        Global.foodielocation.addMonsterObj(mg);
        monsterposList = Global.foodielocation.getMonsterPosList(mg.pos);
        monsterposList = Global.foodielocation.randMonsterPosList(monsterposList);
        balloonList = Global.foodielocation.getBalloonList(mg.balloonorder);
        // Group times are relative, so each is shifted to absolute gametime and written back as
        // text for the sort.
        string[] times = mg.inittime.Split('@');
        for (int i = 0; i < times.Length; i++)
        {
            times[i] = (float.Parse(times[i]) + gametime) + "";
        }


        for (int i = 0; i < times.Length; i++)
        {
            for (int j = 0; j < times.Length - 1 - i; j++)
            {
                float t = 0f;
                float.TryParse(times[j], out t);
                float time1 = t - monsterposList[j] * 0.5f;
                float.TryParse(times[j + 1], out t);
                float time2 = t - monsterposList[j + 1] * 0.5f;
                if (time1 > time2)
                {
                    string m = monsterList[j];
                    monsterList[j] = monsterList[j + 1];
                    monsterList[j + 1] = m;

                    int m2 = monsterposList[j];
                    monsterposList[j] = monsterposList[j + 1];
                    monsterposList[j + 1] = m2;

                    string ttt = times[j];
                    times[j] = times[j + 1];
                    times[j + 1] = ttt;

                }
            }
        }
        TimeToInit.Clear();
        // Group entries start two seconds after their key instead of one second before it. At
        // gametime 30, for example, a time of 1 at position 2 gives 31 - 1 + 2 = 32.
        for (int i = 0; i < times.Length; i++)
        {
            TimeToInit.Add(float.Parse(times[i]) - monsterposList[i] * 0.5f + 2f);
        }
    }

    /// <summary>
    /// 找出随机的怪物
    /// </summary>
    private string randomMonster()
    {
        // Draws 0 to 99 and looks for the weight range that contains it. A hit on a type already
        // at its cap returns empty instead of trying another type.
        int rand = UnityEngine.Random.Range(0, 100);
        for (int i = monstersweight.Count - 1; i >= 0; i--)
        {
            if (monstersweight[i].isinRange(rand))
            {
                if (monstersweight[i].isMax())
                {
                    return string.Empty;
                }
                // The chosen entry's count rises and the entry moves to the end of the list. The
                // ranges never overlap, so the move does not change which type a roll selects.
                MonsterWeight mw = monstersweight[i];
                mw.nowCount++;
                monstersweight.RemoveAt(i);
                monstersweight.Add(mw);
                return mw.monstername;
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// 模式2p 无尽模式
    /// </summary>
    private void InfinitelModeUpdate2P()
    {
        if (monstersDanger.Count >= 3 && GameManager.gameproduce != GameProduce.OVER)
        {
            for (int i = 0; i < 3; i++)
            {
                if (monstersDanger[i] && monstersDanger[i].state != RoleState.GOD)
                {
                    return;
                }
            }
            if (GameManager.playerObj.GetComponent<PlayerAttribute>().relivecount == 0)
            {
                uicontrol.ShowRelive();
                return;
            }
            GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("fail", true);
            GameManager.gameresult = GameResult.LOSE;
            switch (GameManager.maptype)
            {
                case MapType.UP:
                    GameManager.gameproduce = GameProduce.OVER;
                    StartCoroutine(car.GoAway());
                    break;
                case MapType.DOWN:
                    StartCoroutine(rock.BreakDoor());
                    GameManager.gameproduce = GameProduce.OVER;
                    break;
            }
            Music.StopMusic();
        }
        else if (GameManager.playerState == RoleState.DEAD && GameManager.playerState2p == RoleState.DEAD && GameManager.gameproduce != GameProduce.OVER && GameManager.deadeffectover && GameManager.deadeffectover2p)
        {
            // In 2P, the run ends only when both players are dead and both death effects are done,
            // and the relive offer depends on P1's relivecount alone.
            if (GameManager.playerObj.GetComponent<PlayerAttribute>().relivecount == 0)
            {
                uicontrol.ShowRelive();
                return;
            }
            GameManager.gameproduce = GameProduce.OVER;
            GameManager.gameresult = GameResult.LOSE;
            foreach (MonsterFather mf in monstersDanger)
            {
                mf.SetAnimation("victory", true);
            }
            if (uicontrol.isNeedShowTryRole())
            {
                uicontrol.tryrole();
            }
            else
            {
                StartCoroutine(uicontrol.infiniteGameOver());
            }
            Music.StopMusic();
        }
        //能量道具出现
        else if (GameManager.gameproduce == GameProduce.GAMING)
        {
            gametime += Time.deltaTime;

            if (initNum > infinitelevelinfo.monstertotal)
            {

                if (noMonsterFly())
                {
                    // Unlike single-player infinite, 2P moves on to the next wave without waiting
                    // for a boss death.
                    UpdateinfiniteModeLevel();
                }
            }
            else if (monstergroup.id != 0)
            {
                int id = -1;
                for (int i = 0; i < TimeToInit.Count; i++)
                {
                    if (gametime >= TimeToInit[i])
                    {
                        id = i;
                        TimeToInit.RemoveAt(i);
                        break;
                    }
                }
                if (id != -1)
                {
                    string ball = "random";
                    foreach (KeyValuePair<int, string> pair in balloonassigns)
                    {
                        if (pair.Key < initNumBefore)
                        {
                        }
                        else if (pair.Key == initNum)
                        {
                            ball = pair.Value;
                            break;
                        }
                    }
                    InitDownMonster(false, monstergroup.monsterlevel, ball);
                    if (initmonsterCount >= monstergroup.monstertotal)
                    {

                        monstergroup.id = 0;
                        firstsecond = gametime + 2f;
                    }
                }
            }
            else
            {
                if (gametime >= randGrouptime.x1 && gametime <= randGrouptime.x2)
                {

                    TimeCounting += Time.deltaTime;
                    if (TimeCounting > 1f)
                    {
                        TimeCounting = 0f;
                        // 2P rolls groups at 20 in 100 per second of window time.
                        if (Random.Range(0, 100) < 20 && grouprandom.Count > 0)
                        {
                            int id = UnityEngine.Random.Range(0, grouprandom.Count);
                            monstergroup = Global.foodielocation.getMonsterGroup(grouprandom[id]);
                            grouprandom.RemoveAt(id);
                            loadMonsterGroup(monstergroup);
                            return;
                        }
                    }
                }
                if (gametime >= firstsecond)
                {

                    string m = randomMonster();
                    if (m != string.Empty)
                    {
                        InitDownMonsterInfinite(m, 1);
                        string[] timeseg = infinitelevelinfo.firstsecond.Split(',');
                        firstsecond = gametime + Random.Range(float.Parse(timeseg[0]), float.Parse(timeseg[1]));
                    }

                }
            }

        }
    }

    /// <summary>
    /// 双人飞行模式
    /// </summary>
    private void LocalFlghtModeUpdate()
    {
        // The match clock kept by FixedUpdate ends the round at zero, but only after each
        // remaining waiting monster is gone or kinematic. The winner is then decided by points.
        if (GameManager.totalGameTime <= 0 && GameManager.gameproduce != GameProduce.OVER)
        {
            bool over = true;
            for (int i = 0; i < monstersDanger.Count; i++)
            {
                if (monstersDanger[i] && !monstersDanger[i].rigidbody2D.isKinematic)
                {
                    over = false;
                    return;
                }
            }
            FlghtModelResult();
            switch (GameManager.maptype)
            {
                case MapType.UP:

                    if (over)
                    {
                        GameManager.gameproduce = GameProduce.OVER;
                        StartCoroutine(car.GoAway());

                    }
                    break;
                case MapType.DOWN:
                    if (over)
                    {
                        StartCoroutine(rock.BreakDoor());
                        GameManager.gameproduce = GameProduce.OVER;
                    }
                    break;
            }
            Music.StopMusic();
        }
        else if (GameManager.playerState == RoleState.DEAD && GameManager.playerState2p == RoleState.DEAD)
        {
            // When both players are dead, the round ends once either death effect has finished,
            // while infinite 2P waits for both.
            if (GameManager.gameproduce != GameProduce.OVER)
            {
                if (GameManager.deadeffectover || GameManager.deadeffectover2p)
                {
                    Debug.Log("玩家死了");
                    FlghtModelResult();
                    StartCoroutine(uicontrol.FlghtGameOver());
                    GameManager.gameproduce = GameProduce.OVER;

                    Music.StopMusic();
                }
            }
        }
        //能量道具出现
        else if (GameManager.gameproduce == GameProduce.GAMING)
        {
            gametime += Time.deltaTime;

            //是否完成
            if (monstergroup.id != 0)
            {
                // Flight modes have no wave total. A group runs until initmonsterCount reaches its
                // monstertotal, then random spawns resume one second later.
                int id = -1;
                for (int i = 0; i < TimeToInit.Count; i++)
                {
                    if (gametime >= TimeToInit[i])
                    {
                        id = i;
                        TimeToInit.RemoveAt(i);
                        break;
                    }
                }
                if (id != -1)
                {
                    string ball = "random";
                    foreach (KeyValuePair<int, string> pair in balloonassigns)
                    {
                        if (pair.Key < initNumBefore)
                        {
                        }
                        else if (pair.Key == initNum)
                        {
                            ball = pair.Value;
                            break;
                        }
                    }
                    // Group monsters are split by Range(0, 100) < 50: 50 of 100 rolls spawn at
                    // initPosDown as FLGHTUP and the rest at initPos as FLGHTDOWN.
                    int rand = Random.Range(0, 100);
                    if (rand < 50)
                    {
                        InitMonsterFlghtModel(false, monstergroup.monsterlevel, ball, initPosDown, MonsterType.FLGHTUP);
                    }
                    else
                    {
                        InitMonsterFlghtModel(false, monstergroup.monsterlevel, ball, initPos, MonsterType.FLGHTDOWN);
                    }
                    // InitMonsterFlghtModel does not advance initmonsterCount itself, so it is
                    // counted here.
                    initmonsterCount++;
                    if (initmonsterCount >= monstergroup.monstertotal)
                    {
                        monstergroup.id = 0;
                        firstsecond = gametime + 1f;
                    }
                }
            }
            else
            {
                if (gametime >= randGrouptime.x1 && gametime <= randGrouptime.x2)
                {
                    TimeCounting += Time.deltaTime;
                    if (TimeCounting > 1f)
                    {
                        TimeCounting = 0f;
                        // Flight modes roll groups at 40 in 100 per second of window time.
                        if (Random.Range(0, 100) < 40 && grouprandom.Count > 0)
                        {
                            int id = UnityEngine.Random.Range(0, grouprandom.Count);
                            monstergroup = Global.foodielocation.getMonsterGroup(grouprandom[id]);
                            grouprandom.RemoveAt(id);
                            loadMonsterGroup(monstergroup);
                            return;
                        }
                    }
                }
                if (gametime >= firstsecond)
                {

                    string m = randomMonster();
                    if (m != string.Empty)
                    {
                        // Here rand > 50 picks initPosDown, so 49 of 100 rolls go there and 51 go
                        // to initPos.
                        int rand = Random.Range(0, 100);
                        if (rand > 50)
                        {
                            InitMonsterLoaclFlghtModel(m, 1, initPosDown, MonsterType.FLGHTUP);
                        }
                        else
                        {
                            InitMonsterLoaclFlghtModel(m, 1, initPos, MonsterType.FLGHTDOWN);

                        }
                        string[] timeseg = infinitelevelinfo.firstsecond.Split(',');
                        // The upper bound is reduced by two seconds. For example, a,b of 3,6 gives
                        // 3 to 4 seconds until the next random spawn.
                        firstsecond = gametime + Random.Range(float.Parse(timeseg[0]), float.Parse(timeseg[1]) - 2f);
                    }

                }
            }

        }
    }

    /// <summary>
    /// The body is empty; Update routes AIFLGHT to LocalFlghtModeUpdate instead.
    /// </summary>
    private void AiFlghtModeUpdate()
    {

    }
    /// <summary>
    /// 飞行模式结果
    /// </summary>
    void FlghtModelResult()
    {
        // The higher point total wins: the winner plays appear and the loser plays fail. On a tie
        // only DRAW is stored and neither animation changes. Both player objects must exist for
        // the non-tie cases.
        if (p1ToalPoint > p2ToalPoint)
        {
            GameManager.flghtGameResult = FlghtGameResult.P1WIN;

            GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("appear", true);
            GameManager.playerObj2p.GetComponent<PlayerAnimation>().SetAnimation("fail", true);
        }
        if (p1ToalPoint < p2ToalPoint)
        {
            GameManager.flghtGameResult = FlghtGameResult.P2WIN;
            GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("fail", true);
            GameManager.playerObj2p.GetComponent<PlayerAnimation>().SetAnimation("appear", true);
        }
        if (p1ToalPoint == p2ToalPoint)
        {
            GameManager.flghtGameResult = FlghtGameResult.DRAW;

        }



    }
    /// <summary>
    /// 道具武器
    /// </summary>
    public void PropWeapon()
    {
        // Asks the UI to offer the level's prop weapon whenever the table names one, that is, a
        // nonzero id.
        if (levelinfo.propweapon != 0 && !propweapon)
        {
            uicontrol.InitPropWeapon(levelinfo.propweapon);
        }
    }
    /// <summary>
    /// 初始武器
    /// </summary>
    private void LeadWeapon()
    {

        // Runs on warned spawns. The offer is made only when Global.savedata.getRole returns an
        // entry with id 0 for the lead weapon, and the leadweapon flag is set only then, which
        // stops later offers in this level.
        if (!leadweapon && levelinfo.leadweapon != 0)
        {
            if (Global.savedata.getRole(levelinfo.leadweapon).id == 0)
            {
                uicontrol.InitLeadWeapon(levelinfo.leadweapon);
                leadweapon = true;
            }
        }
    }

    /// <summary>
    /// 头目模式
    /// 1 初始化怪物
    /// 2 判断结果
    /// </summary>
    private void BossModeUpdate()
    {
        // InitBoss is called every frame while the phase is NULL, but it creates a boss only while
        // initNum is 1, so one boss appears.
        if (GameManager.gameproduce == GameProduce.NULL)
        {
            InitBoss();
        }
        else if (GameManager.playerState == RoleState.DEAD && GameManager.gameproduce != GameProduce.OVER && GameManager.deadeffectover)
        {
            GameManager.gameproduce = GameProduce.OVER;
            GameManager.gameresult = GameResult.LOSE;
            StartCoroutine(uicontrol.LoseGame(totalPoint, mission2Name, ok2, mission3Name, ok3));
            Music.StopMusic();
        }
        else if (GameManager.bossState == RoleState.DEAD && GameManager.gameproduce != GameProduce.OVER && GameManager.bossdeadeffectover)
        {
            // Victory waits for the boss death effect, and BigCelebration sets OVER so this fires
            // once.
            GameManager.gameresult = GameResult.WIN;
            BigCelebration();
            Music.StopMusic();
        }
        else if (GameManager.gameproduce == GameProduce.GAMING)
        {
        }
    }
    /// <summary>
    /// 没有怪物飞了
    /// </summary>
    private bool noMonsterFly()
    {
        // A destroyed monster left in the static list tests false through Unity's object check and
        // is skipped. Any live monster on Move, Move2, JUMP or JUMPWATER means the field is not
        // clear. An empty list counts as clear.
        foreach (MonsterFather mf in monsters)
        {
            if (mf)
            {
                if (mf.path == MovePath.Move
                    || mf.path == MovePath.Move2 || mf.path == MovePath.JUMP || mf.path == MovePath.JUMPWATER)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 初始化BOSS怪物
    /// </summary>
    private void InitBoss()
    {
        // initNum moves past 1 below, so later calls do nothing. The boss is the first name in
        // monsterList and spawns at initPos. Its health bar is the UI's shared boss bar, with the
        // head image taken from the monster table.
        if (initNum == 1)
        {
            GameObject monsterPrefab = Resources.Load("Prefabs/" + monsterList[0]) as GameObject;
            GameObject monsterObj = Instantiate(monsterPrefab, initPos.position, monsterPrefab.transform.rotation) as GameObject;
            MonsterFather monster = monsterObj.GetComponent<MonsterFather>();
            Vector2 pos = monsterPoints[0].position;


            monster.monsterHp = uicontrol.bossHP;
            uicontrol.bossHP.gameObject.SetActive(true);
            MonsterHp hp = uicontrol.bossHP;
            monsterInfo mi = Global.foodielocation.getMonsterInfo(monsterList[0]);
            hp.SetHeadSprite(mi.image);
            monster.gamecontrol = this;
            monster.Initnum = initNum++;
            monster.LoadAttribute(1);
        }
    }

    /// <summary>
    /// 出炸弹
    /// </summary>
    private void RandomBalloonbomb()
    {
        // A bomb balloon appears only while some monster is on Move2 and only up to the level's
        // boomcount. It has a 1 in 30 chance per call, since Range(0, 30) == 0, and each of the
        // three list-based spawners calls this once per monster.
        if (monsterinarea() && exploseBalloon < levelinfo.boomcount
            && UnityEngine.Random.Range(0, 30) == 0)
        {
            AudioSource.PlayClipAtPoint(SoundsManager.getByName("ballooninit"), this.transform.position);
            GameObject ballonPref = Instantiate(Global.foodielocation.getBalloonobj("Balloon_bomb01"), balloonPoints[UnityEngine.Random.Range(0, balloonPoints.Length)].position, new Quaternion()) as GameObject;
            // The chosen spawn point only supplies y; x is then drawn between balloonPoints[0] and
            // balloonPoints[2], so those two bound the spawn strip.
            ballonPref.transform.position = new Vector2(UnityEngine.Random.Range(balloonPoints[0].position.x, balloonPoints[2].position.x), ballonPref.transform.position.y);
            Balloon balloon = ballonPref.GetComponent<Balloon>();
            balloon.btype = BalloonType.NORMAL;
            // Bomb speed is a float between 1 and 2.
            balloon.speed = UnityEngine.Random.Range(1f, 2f);
            exploseBalloon++;
        }
    }

    /// <summary>
    ///  初始化飞行怪物
    /// </summary>
    private void InitFlyMonster(bool warning, int level, string ball)
    {
        // monsterposList holds section numbers 1 to 7, and the value picks createSction[value -
        // 1], so 0 or anything above 7 falls outside the array. The post-increment moves
        // initNumBefore on to the next scheduled monster.
        int valueinit = monsterposList[initNumBefore++];
        // The prefab name comes from monsterList at initmonsterCount, which advances at the end of
        // this method even when the prefab has no MonsterFather.
        GameObject monsterPrefab = Global.foodielocation.getMonsterobj(monsterList[initmonsterCount]);

        GameObject monsterObj = Instantiate(monsterPrefab, initPos.position, monsterPrefab.transform.rotation) as GameObject;
        MonsterFather monster = monsterObj.GetComponent<MonsterFather>();
        Vector2 needPos = new Vector2(createSction[valueinit - 1].x2, monsterPoints[0].position.y);
        if (monster)
        {
            monster.needPos.Add(needPos);
            monster.monsterHp = uicontrol.InitMonsterHp(monsterObj);
            monster.gamecontrol = this;
            monster.Initnum = initNum++;
            monster.monstertype = MonsterType.NORMALFLY;
            if (balloonList.Count == 0)
            {
                balloonList = Global.foodielocation.getBalloonList(infinitelevelinfo.balloonorder);
            }
            // A random pick removes the balloon from the pool, so names are drawn without
            // replacement until the pool is empty and refilled.
            if (ball == "random")
            {
                int rand = UnityEngine.Random.Range(0, balloonList.Count);
                monster.balloonName = balloonList[rand];
                balloonList.RemoveAt(rand);
            }
            else
            {
                monster.balloonName = ball;
            }
            monster.LoadAttribute(level);
            // Here the energy keys are compared with initmonsterCount + 1, the 1-based position in
            // monsterList. The first match attaches its item and is removed, and break ends the
            // loop before the changed dictionary is enumerated again.
            foreach (KeyValuePair<int, string> pair in monsterenergy)
            {
                if (initmonsterCount + 1 == pair.Key)
                {
                    monster.boomEnergy = pair.Value;
                    monsterenergy.Remove(pair.Key);
                    break;
                }
            }
            // Adding to the static list makes the monster visible to noMonsterFly, the skills and
            // getMovingMonstercount.
            monsters.Add(monster);
            if (initmonsterCount >= monsterList.Count)
            {
                initmonsterCount = 0;
            }
            RandomBalloonbomb();

            if (warning)
            {
                //创建功能性武器
                LeadWeapon();
            }
        }
        initmonsterCount++;
    }
    public MonsterHp initHpslider(GameObject obj)
    {
        return uicontrol.InitMonsterHp(obj);
    }
    /// <summary>
    /// 出现地面怪物
    /// </summary>
    private void InitDownMonster(bool warning, int level, string ball)
    {
        // Ground counterpart of InitFlyMonster, with three differences. Energy keys are matched
        // against initNum, and an energy monster gets a light green effect parented to it. A
        // prefab without MonsterFather is moved to the prefab's own position but still uses up
        // both list indexes.
        GameObject monsterPrefab = Global.foodielocation.getMonsterobj(monsterList[initmonsterCount]);

        GameObject monsterObj = Instantiate(monsterPrefab, initPos.position, monsterPrefab.transform.rotation) as GameObject;

        MonsterFather monster = monsterObj.GetComponent<MonsterFather>();
        Vector2 needPos;
        // initNumBefore advances before the MonsterFather check, so the position is used up even
        // when the prefab has no such component.
        int valueinit = monsterposList[initNumBefore++];
        if (monster)
        {
            needPos = new Vector2(createSction[valueinit - 1].x2, monsterPoints[0].position.y);
            monster.needPos.Add(needPos);
            monster.monsterHp = uicontrol.InitMonsterHp(monsterObj);
            monster.gamecontrol = this;
            foreach (KeyValuePair<int, string> pair in monsterenergy)
            {
                // initNum is read before it is incremented below, so a key of 4 marks the monster
                // that receives Initnum 4.
                if (initNum == pair.Key)
                {
                    monster.boomEnergy = pair.Value;
                    GameObject effect = EffectManager.initPref(EffectEnum.E_lightgreen, monster.transform.position);
                    effect.transform.parent = monster.transform;
                    monsterenergy.Remove(pair.Key);
                    break;
                }
            }
            monster.Initnum = initNum++;

            monster.monstertype = MonsterType.NORMALDOWN;
            if (balloonList.Count == 0)
            {
                balloonList = Global.foodielocation.getBalloonList(infinitelevelinfo.balloonorder);
            }
            if (ball == "random")
            {
                int rand = UnityEngine.Random.Range(0, balloonList.Count);
                monster.balloonName = balloonList[rand];
                balloonList.RemoveAt(rand);
            }
            else
            {
                monster.balloonName = ball;
            }
            monster.LoadAttribute(level);

            monsters.Add(monster);

            if (initmonsterCount >= monsterList.Count)
            {
                initmonsterCount = 0;
            }
            RandomBalloonbomb();
            //创建功能性武器
            if (warning)
            {
                LeadWeapon();
            }

        }
        else
        {
            monsterObj.transform.position = monsterPrefab.transform.position;
        }
        initmonsterCount++;
    }
    /// <summary>
    /// 无尽模式下怪物的数量
    /// </summary>
    /// <param name="m"></param>
    /// <param name="level"></param>
    private void InitDownMonsterInfinite(string m, int level)
    {
        // Picks a random section index from 0 to 6, so the target x is one of 1.58 to 7.58 in
        // steps of 1. Each spawn raises initNum, which the infinite updates compare with the
        // wave's monstertotal to end the wave. The balloon is always random, and items may appear
        // only while gametime is inside randItemtime.
        int t = UnityEngine.Random.Range(0, createSction.Length);
        GameObject monsterPrefab = Global.foodielocation.getMonsterobj(m);

        GameObject monsterObj = Instantiate(monsterPrefab, initPos.position, monsterPrefab.transform.rotation) as GameObject;

        MonsterFather monster = monsterObj.GetComponent<MonsterFather>();
        Vector2 needPos;
        if (monster)
        {
            needPos = new Vector2(createSction[t].x2, monsterPoints[0].position.y);
            monster.needPos.Add(needPos);
            monster.monsterHp = uicontrol.InitMonsterHp(monsterObj);
            monster.gamecontrol = this;
            monster.Initnum = initNum++;
            monster.monstertype = MonsterType.NORMALDOWN;
            if (balloonList.Count == 0)
            {
                balloonList = Global.foodielocation.getBalloonList(infinitelevelinfo.balloonorder);
            }
            int rand = UnityEngine.Random.Range(0, balloonList.Count);
            monster.balloonName = balloonList[rand];
            balloonList.RemoveAt(rand);
            monster.LoadAttribute(level);
            monsters.Add(monster);

            if (gametime >= randItemtime.x1 && gametime <= randItemtime.x2)
            {
                RandomFlyItem();
            }
        }
    }
    /// <summary>
    /// 初始化双人怪物
    /// </summary>
    /// <param name="level"></param>
    private void InitMonsterFlghtModel(bool warning, int level, string ball, Transform initPostion, MonsterType monsterType)
    {

        // Reads the monster name and its section from the same index, initmonsterCount, while
        // InitDownMonster takes the section from initNumBefore. The caller advances
        // initmonsterCount.
        GameObject monsterPrefab = Global.foodielocation.getMonsterobj(monsterList[initmonsterCount]);

        GameObject monsterObj = Instantiate(monsterPrefab, initPostion.position, monsterPrefab.transform.rotation) as GameObject;

        MonsterFather monster = monsterObj.GetComponent<MonsterFather>();
        Vector2 needPos;
        int valueinit = monsterposList[initmonsterCount];
        if (monster)
        {
            needPos = new Vector2(createSction[valueinit - 1].x2, monsterPoints[0].position.y);
            monster.needPos.Add(needPos);
            monster.monsterHp = uicontrol.InitMonsterHp(monsterObj);
            monster.gamecontrol = this;
            foreach (KeyValuePair<int, string> pair in monsterenergy)
            {
                // Flight energy keys act as percent chances. Range(0, 101) returns 0 to 100, so a
                // key of 30 matches on 31 of 101 rolls. The first matching entry is used once and
                // removed.
                if (UnityEngine.Random.Range(0, 101) <= pair.Key)
                {
                    monster.boomEnergy = pair.Value;

                    GameObject effect = EffectManager.initPref(EffectEnum.E_lightgreen, monster.transform.position);
                    effect.transform.parent = monster.transform;
                    monsterenergy.Remove(pair.Key);
                    break;
                }
            }

            monster.Initnum = initNum++;

            monster.monstertype = monsterType;
            if (balloonList.Count == 0)
            {
                balloonList = Global.foodielocation.getBalloonList(infinitelevelinfo.balloonorder);
            }
            if (ball == "random")
            {
                int rand = UnityEngine.Random.Range(0, balloonList.Count);
                monster.balloonName = balloonList[rand];
                balloonList.RemoveAt(rand);
            }
            else
            {
                monster.balloonName = ball;
            }
            monster.LoadAttribute(level);

            monsters.Add(monster);

            if (initmonsterCount >= monsterList.Count)
            {
                initmonsterCount = 0;
            }
            RandomBalloonbomb();
            //创建功能性武器
            if (warning)
            {
                LeadWeapon();
            }

        }
        else
        {
            monsterObj.transform.position = monsterPrefab.transform.position;
        }

    }
    /// <summary>
    /// 创建飞行怪物
    /// </summary>
    /// <param name="m"></param>
    /// <param name="level"></param>
    private void InitMonsterLoaclFlghtModel(string m, int level, Transform initPostion, MonsterType monsterType)
    {
        // Uses a random section and balloon as InitDownMonsterInfinite does and an energy percent
        // chance as InitMonsterFlghtModel does. RandomFlyItem is tried on every spawn, with no
        // time window.
        int t = UnityEngine.Random.Range(0, createSction.Length);
        GameObject monsterPrefab = Global.foodielocation.getMonsterobj(m);

        GameObject monsterObj = Instantiate(monsterPrefab, initPostion.position, monsterPrefab.transform.rotation) as GameObject;

        MonsterFather monster = monsterObj.GetComponent<MonsterFather>();
        Vector2 needPos;
        if (monster)
        {
            foreach (KeyValuePair<int, string> pair in monsterenergy)
            {
                if (UnityEngine.Random.Range(0, 101) <= pair.Key)
                {
                    monster.boomEnergy = pair.Value;

                    GameObject effect = EffectManager.initPref(EffectEnum.E_lightgreen, monster.transform.position);
                    effect.transform.parent = monster.transform;
                    monsterenergy.Remove(pair.Key);
                    break;
                }
            }
            needPos = new Vector2(createSction[t].x2, monsterPoints[0].position.y);
            monster.needPos.Add(needPos);
            monster.monsterHp = uicontrol.InitMonsterHp(monsterObj);
            monster.gamecontrol = this;
            monster.Initnum = initNum++;
            monster.monstertype = monsterType;
            if (balloonList.Count == 0)
            {
                balloonList = Global.foodielocation.getBalloonList(infinitelevelinfo.balloonorder);
            }
            int rand = UnityEngine.Random.Range(0, balloonList.Count);
            monster.balloonName = balloonList[rand];
            balloonList.RemoveAt(rand);
            monster.LoadAttribute(level);

            monsters.Add(monster);

            RandomFlyItem();
        }
    }

    /// <summary>
    /// 随机限时出现的物体
    /// </summary>
    private void RandomFlyItem()
    {
        // Items need some monster on Move2. Entries are visited from the end, each with its own 0
        // to 99 roll. A hit spawns and counts the item, while a hit on a capped entry stops the
        // loop, so earlier entries get no roll this time.
        if (monsterinarea())
        {
            for (int i = itemsrandom.Count - 1; i >= 0; i--)
            {
                int rand = UnityEngine.Random.Range(0, 100);
                if (itemsrandom[i].isinRange(rand))
                {
                    if (itemsrandom[i].isMax())
                    {
                        break;
                    }
                    FlyItem fi = Global.foodielocation.getflyitem(itemsrandom[i].id);
                    Vector2 pos = new Vector2(-1.75f, 1.92f);
                    // For this method, rand means a random x between 0 and 9 at y -6.
                    if (fi.pos == "rand")
                    {
                        pos = new Vector2(Random.Range(0f, 9f), -6f);
                    }
                    else
                    {
                        string[] p = fi.pos.Split(',');
                        if (p.Length > 1)
                        {
                            pos = new Vector2(float.Parse(p[0]), float.Parse(p[1]));
                        }
                    }
                    InitEnergy(pos, fi.name);
                    // The updated entry goes to the end of the list. Because the loop runs
                    // backward from i, it lies past the indexes still to visit and is not rolled
                    // again in this call.
                    ItemRandom ir = itemsrandom[i];
                    ir.nowcount++;
                    itemsrandom.RemoveAt(i);
                    itemsrandom.Add(ir);

                }
            }
        }
    }

    /// <summary>
    /// 出现气球
    /// </summary>
    IEnumerator InitFlyBalloon()
    {
        // The loop bound is a fresh Range(0, 2) at every check, so 0 or 1. The first check passes
        // half the time and the second never does, which yields zero or one balloon.
        int i = 0;
        while (i < Random.Range(0, 2))
        {
            AudioSource.PlayClipAtPoint(SoundsManager.getByName("ballooninit"), this.transform.position);
            GameObject BalloonObj = Instantiate(Global.foodielocation.getBalloonobj(randomBalloon()), balloonPoints[UnityEngine.Random.Range(0, balloonPoints.Length)].position, new Quaternion()) as GameObject;
            BalloonObj.transform.position = new Vector2(UnityEngine.Random.Range(balloonPoints[0].position.x, balloonPoints[2].position.x), BalloonObj.transform.position.y);
            Balloon balloon = BalloonObj.GetComponent<Balloon>();
            balloon.btype = BalloonType.NORMAL;
            // Integer Range excludes its upper bound, so these balloons move at speed 2, 3 or 4
            // and are worth 50 points.
            balloon.speed = UnityEngine.Random.Range(2, 5);
            balloon.bColor = GameManager.RandomBalloonColor();
            balloon.point = 50;
            yield return new WaitForSeconds(0.5f);
            i++;
        }
    }
    /// <summary>
    /// 命中会变成什么气球
    /// </summary>
    /// <returns></returns>
    string randomBalloon()
    {
        // Scene 2 uses only the water balloon; scene 1 and any other scene pick from the three
        // colored balloons.
        string[] result = new string[] { "Balloon_red", "Balloon_blue", "Balloon_purple" };
        switch (GameManager.Sceneindex)
        {
            case 1:
                break;
            case 2:
                result = new string[] { "Balloon_water01" };
                break;
        }
        return result[Random.Range(0, result.Length)];
    }

    /// <summary>
    /// 生成和标签
    /// </summary>
    /// <returns></returns>
    public void InitPoint(Vector2 pos, Vector2 effectpos, Color labelColor, int point, bool caculatecombo, JoyControl controller)
    {
        // Try mode awards no points. With combo scaling, each blue combo step past the first adds
        // 10 percent: 50 points at blueComboCount 3 becomes 50 × 1.2 = 60 before
        // GameManager.Round. The amount rides in a point ball effect that knows the controller and
        // mode, while the UI shows the +label at pos.
        if (GameManager.gamemode != GameMode.TRY)
        {
            int p = point;
            if (caculatecombo)
            {
                if (controller == JoyControl.P1)
                {
                    p = GameManager.Round(p * (1f + (combo.blueComboCount - 1) * 0.1f));
                }
                else
                {

                    p = GameManager.Round(p * (1f + (combo2P.blueComboCount - 1) * 0.1f));
                }
            }
            GameObject pointobj = EffectManager.initPref(EffectEnum.E_lightballpoint, effectpos);
            PointBall pf = pointobj.GetComponent<PointBall>();
            pf.energy = p;
            pf.gamemode = GameManager.gamemode;
            pf.joycontrol = controller;
            pf.gamecontrol = this;
            uicontrol.InitPoint(pos, labelColor, "+" + p);
        }
    }
    //分数添加
    public void AddPoint(int point)
    {
        // Raises the shared total that POINT missions and the coin reward in checkMission read.
        totalPoint += point;
        uicontrol.UpdateTotalPoint(totalPoint);
    }
    //p1分数添加
    public void AddPointP1(int point)
    {
        // The two per-player totals decide the flight result in FlghtModelResult.
        p1ToalPoint += point;
        uicontrol.UpdateP1TotalPoint(p1ToalPoint);
    }
    //p2分数添加
    public void AddPointP2(int point)
    {
        p2ToalPoint += point;
        uicontrol.UpdateP2TotalPoint(p2ToalPoint);
    }


    /// <summary>
    /// 击中怪物后的统计
    /// </summary>
    /// <param name="shootballoon">是否气球</param>
    /// <param name="initPos">位置</param>
    public void ShootCombo(bool shootballoon, Vector2 initPos, JoyControl control)
    {
        // A balloon hit extends that player's combo, and any other hit ends it. From a count of 2
        // a sound and a UI label play; counts of 7 and above reuse the combo6 sound, and a count
        // of 4, for example, plays combo4.
        if (control == JoyControl.P1)
        {
            if (shootballoon)
            {

                combo.getCombo(initPos);
                int countResult = combo.getComboCount();

                if (countResult > 1)
                {
                    string soundname = string.Empty;
                    if (countResult >= 7)
                    {
                        soundname = "combo6";
                    }
                    else
                    {
                        soundname = "combo" + countResult;
                    }
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(soundname), this.transform.position);
                    uicontrol.InitCombo(initPos, "" + countResult, control);
                }
            }
            else
            {
                combo.StopCombo();
            }
        }
        else
        {
            if (shootballoon)
            {

                combo2P.getCombo(initPos);
                int countResult = combo2P.getComboCount();

                if (countResult > 1)
                {
                    string soundname = string.Empty;
                    if (countResult >= 7)
                    {
                        soundname = "combo6";
                    }
                    else
                    {
                        soundname = "combo" + countResult;
                    }
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(soundname), this.transform.position);
                    uicontrol.InitCombo(initPos, "" + countResult, control);
                }
            }
            else
            {
                combo2P.StopCombo();
            }
        }
    }
    /// <summary>
    /// 爆破后的 id加进去
    /// </summary>
    /// <param name="id"></param>
    public void Shootballoon(int id)
    {
        // Each entry is one popped balloon's id; duplicates are kept so searchBalloon can count
        // them.
        balloonNumsID.Add(id);
    }
    public int searchBalloon(string id)
    {
        // The id arrives as text from the mission table and must parse as an integer. The result
        // counts matching pops: pops 2, 5, 2 give 2 for id 2.
        int a = int.Parse(id);
        int count = 0;
        foreach (int i in balloonNumsID)
        {
            if (i == a)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 消除相应的能量状态
    /// </summary>
    /// <param name="bColor"></param>
    public void EliminateEnergy(Color bColor)
    {
        // Only the first player's combo energy is affected.
        combo.elimilateEnergy(bColor);
    }

    public bool FullEnergy(Color bColor)
    {
        // Checks only the first player's combo, with an exact comparison against 100; colors other
        // than red, blue and yellow return false.
        if (bColor == Color.red)
        {
            return combo.redComboProgress == 100f;
        }
        if (bColor == Color.blue)
        {
            return combo.blueComboProgress == 100f;
        }
        if (bColor == Color.yellow)
        {
            return combo.yellowComboProgress == 100f;
        }
        return false;
    }
    /// <summary>
    /// 移除怪物
    /// </summary>
    /// <param name="monsterID"></param>
    public void RemoveMonster(int monsterID)
    {
        // Removes entries whose Initnum matches and records each one's table id in killNumsID,
        // which drives MONSTERCOUNT missions, getmonsterkills and the achievements saved in
        // checkMission.
        for (int i = 0; i < monsters.Count; i++)
        {
            if (monsters[i].Initnum == monsterID)
            {
                killNumsID.Add(monsters[i].info.monsterID);
                monsters.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 筛选出一定数量内最近的怪物
    /// </summary>
    /// <returns></returns>
    private List<MonsterFather> nearestMonsters()
    {
        // A bubble sort runs directly on the shared static monsters list. Move2 monsters move to
        // the front, ordered by height: highest first on UP maps, lowest first on DOWN maps. Only
        // the first five positions are then checked, and those on Move2 are returned. The static
        // list keeps the new order afterwards.
        List<MonsterFather> result = new List<MonsterFather>();
        switch (GameManager.maptype)
        {
            case MapType.UP:
                for (int j = 0; j < monsters.Count - 1; j++)
                {
                    for (int i = 0; i < monsters.Count - 1 - j; i++)
                    {
                        if (monsters[i + 1].path == MovePath.Move2)
                        {
                            if (monsters[i + 1].transform.position.y > monsters[i].transform.position.y || monsters[i].path != MovePath.Move2)
                            {

                                MonsterFather temp = monsters[i + 1];
                                monsters[i + 1] = monsters[i];
                                monsters[i] = temp;
                            }
                        }
                    }
                }
                for (int i = 0; i < monsters.Count; i++)
                {
                    if (i > 4) break;
                    if (monsters[i].path == MovePath.Move2)
                    {
                        result.Add(monsters[i]);
                    }
                }
                break;
            case MapType.DOWN:
                for (int k = 0; k < monsters.Count - 1; k++)
                {
                    for (int i = 0; i < monsters.Count - 1 - k; i++)
                    {
                        if (monsters[i + 1].path == MovePath.Move2)
                        {
                            if (monsters[i + 1].transform.position.y < monsters[i].transform.position.y || monsters[i].path != MovePath.Move2)
                            {
                                MonsterFather temp = monsters[i + 1];
                                monsters[i + 1] = monsters[i];
                                monsters[i] = temp;
                            }
                        }
                    }
                }
                for (int i = 0; i < monsters.Count; i++)
                {
                    if (i > 4) break;
                    if (monsters[i].path == MovePath.Move2)
                    {
                        result.Add(monsters[i]);
                    }
                }
                break;

        }
        return result;
    }

    /// <summary>
    /// 怪物是否在移动区域
    /// </summary>
    /// <returns></returns>
    private bool monsterinarea()
    {
        // True when any monster is on Move2; the skills, bomb balloons and random items all depend
        // on it.
        foreach (MonsterFather mf in monsters)
        {
            if (mf.path == MovePath.Move2)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 爆炸
    /// </summary>
    public bool useRedSkill()
    {
        // Succeeds when at least one Move2 monster is among the five front entries; the coroutine
        // then hits up to four of them.
        List<MonsterFather> monstersNearest = nearestMonsters();

        if (monstersNearest.Count > 0)
        {
            StartCoroutine(exploseMonsters(monstersNearest, 4));
            return true;
        }
        else
        {
            print("window");
        }

        return false;



    }
    /// <summary>
    /// 杀死怪物
    /// </summary>
    IEnumerator exploseMonsters(List<MonsterFather> monstersNearest, int countLimit)
    {
        // Each target gets Explose with 3000 for P1, 0.1 s apart. The number hit is recorded under
        // item index 1 after the last one.
        int count = 0;
        for (int i = 0; i < monstersNearest.Count; i++)
        {
            if (i + 1 > countLimit)
            {
                break;
            }
            monstersNearest[i].Explose(3000, JoyControl.P1);
            count++;
            yield return new WaitForSeconds(0.1f);
        }
        Global.savedata.InputItemkillNum(1, count);
    }


    /// <summary>
    /// 使用蓝色技能
    /// </summary>
    public bool useBlueSKill()
    {
        // Refuses while a slowdown is already active, so durations do not stack; on success an
        // eight second slowdown starts.
        if (monsterinarea())
        {
            if (!GameManager.SpeedDown)
            {
                StartCoroutine(speedDown(8f));
                return true;
            }
        }
        else
        {
            print("window");
        }
        return false;
    }

    IEnumerator speedDown(float time)
    {
        // GameManager.SpeedDown is the shared slow flag, also set by ShowTime. E_SlowDown.audio is
        // the legacy AudioSource accessor, so the overlay object needs an AudioSource.
        E_SlowDown.SetActive(true);
        E_SlowDown.audio.Play();
        GameManager.SpeedDown = true;
        yield return new WaitForSeconds(time);
        GameManager.SpeedDown = false;
        E_SlowDown.SetActive(false);
    }

    /// <summary>
    /// 使用黄色技能
    /// </summary>
    public bool useYellowSkill()
    {
        // Strikes each waiting monster with 1000, records the count under item index 3, and
        // empties the danger list that the loss checks count.
        if (monstersDanger.Count > 0)
        {

            int sum = 0;

            for (int i = 0; i < monstersDanger.Count; i++)
            {
                monstersDanger[i].LightingHit(1000);
                sum++;
            }
            Global.savedata.InputItemkillNum(3, sum);
            monstersDanger.Clear();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 增加到那个固定点的怪物
    /// </summary>
    /// <param name="mf"></param>
    public void AddDangerMonster(MonsterFather mf)
    {
        // A monster is listed only while at least one queue slot is free, so with every slot taken
        // it does not count toward the door loss. On UP maps it is parented to the car so it moves
        // with it.
        bool isfull = true;
        for (int i = 0; i < downModemonster.Length; i++)
        {
            if (downModemonster[i] == false)
            {
                isfull = false;
                break;
            }
        }

        if (!isfull)
        {
            monstersDanger.Add(mf);
            switch (GameManager.maptype)
            {
                case MapType.UP:
                    mf.transform.parent = car.transform;

                    break;
            }
        }
    }
    /// <summary>
    /// 移除那个固定点的怪物
    /// </summary>
    /// <param name="initNum"></param>
    /// <param name="queuenum"></param>
    public void RemoveDangerMonster(int initNum, int queuenum)
    {
        // Drops the listed monster with that Initnum and frees slot queuenum, which must be a
        // valid index into downModemonster.
        for (int i = 0; i < monstersDanger.Count; i++)
        {
            if (monstersDanger[i].Initnum == initNum)
            {
                monstersDanger.RemoveAt(i);
            }
        }
        downModemonster[queuenum] = false;
    }

    /// <summary>
    /// 获取那个点的位置
    /// </summary>
    /// <param name="mf"></param>
    public Vector2 getArrivePos(MonsterFather mf)
    {
        // Try mode sends monsters far right without claiming a slot and leaves queueNum untouched.
        if (GameManager.gamemode == GameMode.TRY)
        {
            return new Vector2(100f, 0f);
        }
        // Claims the first free slot and reports its index through mf.queueNum, or -1 when all
        // slots are taken.
        int queuenum = -1;
        for (int i = 0; i < downModemonster.Length; i++)
        {
            if (downModemonster[i] == false)
            {
                queuenum = i;
                downModemonster[i] = true;
                break;
            }
        }
        mf.queueNum = queuenum;
        // With no free slot, the monster is sent off screen to x -100 on UP maps and x 100 on DOWN
        // maps; on level 0 it stays where it is.
        if (queuenum < downModemonsterQueue.Length && queuenum >= 0)
        {
            return downModemonsterQueue[queuenum].position;
        }
        else
        {
            Vector2 result = new Vector2();
            switch (GameManager.maptype)
            {
                case MapType.UP:
                    result = new Vector2(-100f, 0f);
                    break;
                case MapType.DOWN:
                    result = new Vector2(100f, 0f);
                    break;
            }
            if (GameManager.currentLevel != 0)
            {
                return result;
            }
            return mf.transform.position;
        }
    }

    /// <summary>
    /// 获取当前怪物的数量
    /// </summary>
    /// <returns></returns>
    public int getDangerMonsterCount()
    {
        return monstersDanger.Count;
    }


    /// <summary>
    /// 移除一个
    /// </summary>
    /// <param name="monster"></param>
    public void removeDangerMonster(MonsterFather monster)
    {
        monstersDanger.Remove(monster);
    }

    /// <summary>
    /// 有一个怪物固定位置了
    /// </summary>
    /// <returns></returns>
    public bool oneMonsterarrived()
    {
        // Looks only at the first waiting monster, so the list must not be empty; a kinematic body
        // counts as arrived.
        return monstersDanger[0].rigidbody2D.isKinematic;
    }
    /// <summary>
    /// 停下来等等，用于这个间隙
    /// </summary>
    public void DangerMonsterLeave()
    {
        // Points every waiting monster at x 100 and zeroes its direction.
        for (int i = 0; i < monstersDanger.Count; i++)
        {
            monstersDanger[i].targetPos = new Vector2(100f, 0f);
            monstersDanger[i].dir = Vector2.zero;
        }
    }

    void OnDrawGizmos()
    {

        // Editor markers: a unit cube at each boss move point.
        if (bossMoves != null)
        {
            for (int i = 0; i < bossMoves.Length; i++)
            {
                Gizmos.DrawCube(bossMoves[i].position, Vector3.one);
            }
        }
    }

    //统计同一武器杀了多少怪
    public void totalkillbyone(int attid)
    {
        // Counts consecutive kills by the same attack id and keeps the longest run. Ids 5, 5, 7,
        // 7, 7, for example, give runs of 2 and 3 and a maximum of 3 for KILLBYONE missions.
        if (attid == lastattid)
        {
            killbyonetime++;
        }
        else
        {
            lastattid = attid;
            killbyonetime = 1;
        }
        if (killbyonetime > maxkillbyone)
        {
            maxkillbyone = killbyonetime;
        }
    }

    /// <summary>
    /// 完成关卡
    /// </summary>
    void Celebration()
    {
        // Shows the win label, plays victory for the player and fail for the waiting monsters, and
        // starts the reward balloons. It sets OVER so the win check does not run again.
        // BigCelebration does the same on boss levels.
        uicontrol.openWinlabelorLose(true);
        AudioSource.PlayClipAtPoint(SoundsManager.getByName("win"), this.transform.position);
        GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("victory", true);

        foreach (MonsterFather m in monstersDanger)
        {
            m.SetAnimation("fail", true);
        }
        StartCoroutine(initBalloonQuickly());
        GameManager.gameproduce = GameProduce.OVER;
    }
    /// <summary>
    /// 大boss完成
    /// </summary>
    void BigCelebration()
    {
        uicontrol.openWinlabelorLose(true);
        AudioSource.PlayClipAtPoint(SoundsManager.getByName("win"), this.transform.position);
        GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("victory", true);
        foreach (MonsterFather m in monstersDanger)
        {
            m.SetAnimation("fail", true);
        }
        StartCoroutine(initBalloonQuickly());
        GameManager.gameproduce = GameProduce.OVER;
    }

    /// <summary>
    /// 尝试模式 ，完成关卡
    /// </summary>
    IEnumerator TryCelebration()
    {
        // Sets OVER at once, then after two seconds lets the UI run its try-role ending; no
        // mission tally happens here.
        uicontrol.openWinlabelorLose(true);
        AudioSource.PlayClipAtPoint(SoundsManager.getByName("win"), this.transform.position);
        GameManager.playerObj.GetComponent<PlayerAnimation>().SetAnimation("victory", true);

        foreach (MonsterFather m in monstersDanger)
        {
            m.SetAnimation("fail", true);
        }
        GameManager.gameproduce = GameProduce.OVER;

        yield return new WaitForSeconds(2f);
        uicontrol.StartCoroutine(uicontrol.tryroleover());
    }
    /// <summary>
    /// 开始创建小气球
    /// </summary>
    IEnumerator initBalloonQuickly()
    {
        // Starts three seconds after the win and then releases fast reward balloons worth 10 each
        // that destroy themselves.
        yield return new WaitForSeconds(3);
        List<Balloon> balloons = new List<Balloon>();

        int i = 0;
        // The bound is rolled anew at every check as 10 plus 0 to 9, so at least 10 and at most 19
        // balloons appear.
        while ((10 + (Random.Range(0, 10)) > i))
        {
            AudioSource.PlayClipAtPoint(SoundsManager.getByName("ballooninit"), this.transform.position);
            GameObject BalloonObj = Instantiate(Global.foodielocation.getBalloonobj(randomBalloon()), balloonPoints[UnityEngine.Random.Range(0, balloonPoints.Length)].position, new Quaternion()) as GameObject;
            BalloonObj.transform.position = new Vector2(UnityEngine.Random.Range(balloonPoints[0].position.x, balloonPoints[2].position.x), BalloonObj.transform.position.y);
            Balloon balloon = BalloonObj.GetComponent<Balloon>();
            balloon.btype = BalloonType.NORMAL;
            // Integer Range excludes 15, so reward balloons move at 12, 13 or 14.
            balloon.speed = UnityEngine.Random.Range(12, 15);
            balloon.bColor = GameManager.RandomBalloonColor();
            balloon.point = 10;
            balloon.destroySelf = true;
            AudioSource.PlayClipAtPoint(SoundsManager.getByName("combo1"), this.transform.position);
            balloons.Add(balloon);
            yield return new WaitForSeconds(.1f);
            i++;
        }
        int j = 0;
        // Waits until every reward balloon is destroyed. Any live one resets j to 0 and waits half
        // a second before checking again from the start.
        while (j < balloons.Count)
        {
            if (balloons[j] != null)
            {
                j = 0;
                yield return new WaitForSeconds(.5f);
                continue;
            }
            j++;

        }
        // Then waits until the UI reports coinOver and no point ball clone remains, so the tally
        // sees the final totalPoint.
        while (UIControl.coinOver == false || GameObject.Find("E_lightballpoint(Clone)") != null)
        {

            yield return new WaitForSeconds(.1f);
        }
        checkMission();

    }


    /// <summary>
    /// 判断任务
    /// </summary>
    /// <returns></returns>
    private void checkMission()
    {
        // MONSTERCOUNT, BALLOONCOUNT, POINT, KILLBYONE and COMBO pass at or above the target,
        // while LOSEHP and MISSMONSTER pass at or below it. A targetid of all counts every kill or
        // pop; any other value names one id. An unknown mission name leaves progress at 0 and the
        // flag as updateMissionstate last set it.
        int active2 = 0;
        int active3 = 0;

        switch (mission2.name)
        {
            case "MONSTERCOUNT":
                if (mission2.targetid == "all")
                {
                    active2 = killNumsID.Count;
                }
                else
                {
                    int id = int.Parse(mission2.targetid);
                    active2 = searchDeadmonstercount(id);

                }
                if (active2 >= target2)
                {
                    ok2 = true;
                }
                break;
            case "BALLOONCOUNT":
                if (mission2.targetid == "all")
                {
                    active2 = balloonNumsID.Count;
                }
                else
                {
                    active2 = searchBalloon(mission2.targetid);
                }
                if (active2 >= target2)
                {
                    ok2 = true;
                }

                break;
            case "POINT":
                active2 = totalPoint;
                if (active2 >= target2)
                {
                    ok2 = true;
                }
                break;
            // LOSEHP measures max hp minus current hp. Max 10 and current 7, for example, give 3,
            // which passes for any target of 3 or more.
            case "LOSEHP":
                if (GameManager.playerObj)
                {
                    PlayerAttribute pa = GameManager.playerObj.GetComponent<PlayerAttribute>();
                    losehp = (pa.maxhp - pa.hp);
                }
                active2 = losehp;
                if (active2 <= target2)
                {
                    ok2 = true;
                }
                break;
            case "MISSMONSTER":
                active2 = monstersDanger.Count;
                if (active2 <= target2)
                {
                    ok2 = true;
                }
                break;
            case "KILLBYONE":
                active2 = maxkillbyone;
                if (active2 >= target2)
                {
                    ok2 = true;
                }
                break;
            case "COMBO":
                active2 = combo.maxCombo;
                if (active2 >= target2)
                {
                    ok2 = true;
                }
                break;


        }

        switch (mission3.name)
        {
            case "MONSTERCOUNT":
                if (mission3.targetid == "all")
                {
                    active3 = killNumsID.Count;
                }
                else
                {
                    int id = int.Parse(mission3.targetid);
                    active3 = searchDeadmonstercount(id);

                }
                if (active3 >= target3)
                {
                    ok3 = true;
                }
                break;
            case "BALLOONCOUNT":
                if (mission3.targetid == "all")
                {
                    active3 = balloonNumsID.Count;
                }
                else
                {
                    active3 = searchBalloon(mission3.targetid);
                }
                if (active3 >= target3)
                {
                    ok3 = true;
                }

                break;
            case "POINT":
                active3 = totalPoint;
                if (active3 >= target3)
                {
                    ok3 = true;
                }
                break;
            case "LOSEHP":
                if (GameManager.playerObj)
                {
                    PlayerAttribute pa = GameManager.playerObj.GetComponent<PlayerAttribute>();
                    losehp = (pa.maxhp - pa.hp);
                }
                active3 = losehp;
                if (active3 <= target3)
                {
                    ok3 = true;
                }
                break;
            case "MISSMONSTER":
                active3 = monstersDanger.Count;
                if (active3 <= target3)
                {
                    ok3 = true;
                }
                break;
            case "KILLBYONE":
                active3 = maxkillbyone;
                if (active3 >= target3)
                {
                    ok3 = true;
                }
                break;
            case "COMBO":
                active3 = combo.maxCombo;
                if (active3 >= target3)
                {
                    ok3 = true;
                }
                break;

        }
        // Coins are a tenth of the score by integer division, then scaled by the role's addcoin
        // percent. 1234 points give 123, and addcoin 20 gives 123 × 120 / 100 = 147.6 before
        // GameManager.Round.
        int coins = this.totalPoint / 10;
        RoleUpdate ru = Global.foodielocation.getRoleUpdateInfo(Global.savedata.account.role, Global.savedata.getRole(Global.savedata.account.role).level);
        float value = coins * (ru.addcoin + 100) / 100f;
        coins = GameManager.Round(value);
        uicontrol.WinGame(totalPoint,
                         mission2Name, ok2, active2 + "/" + target2, (float)active2 / (float)target2, mission2.image,
                          mission3Name, ok3, active3 + "/" + target3, (float)active3 / (float)target3, mission3.image, coins
                          , combo.maxCombo
        );

        // One star for clearing the level plus one per passed mission, so 1 to 3.
        int stars = 1;
        if (ok2)
        {
            stars++;
        }
        if (ok3)
        {
            stars++;
        }
        // Score, coins and the kill and balloon achievements are written to save data here, at the
        // end of a won normal level.
        Global.savedata.InputScore(GameManager.currentLevel, totalPoint, stars);
        Global.savedata.updateMoney(coins, 0);
        Global.savedata.InputMonsterAhieve(killNumsID);
        Global.savedata.InputAllMonsterAchieve(killNumsID);

        Global.savedata.InputBalloonAhieve(balloonNumsID);

    }

    /// <summary>
    /// 更新游戏过程判断运行状态
    /// </summary>
    private void updateMissionstate()
    {
        // Recomputed from scratch every normal-mode frame. Both flags start false and reflect only
        // current values, so a LOSEHP or MISSMONSTER mission can go back to failed after passing.
        // ok2 and ok3 are overwritten at the end, and the UI receives the raw value and its ratio
        // to the target.
        int active2 = 0;
        int active3 = 0;
        bool truefalse2 = false;
        bool truefalse3 = false;
        switch (mission2.name)
        {
            case "MONSTERCOUNT":
                if (mission2.targetid == "all")
                {
                    active2 = killNumsID.Count;
                }
                else
                {
                    int id = int.Parse(mission2.targetid);
                    active2 = searchDeadmonstercount(id);

                }
                if (active2 >= target2)
                {
                    truefalse2 = true;
                }
                break;
            case "BALLOONCOUNT":
                if (mission2.targetid == "all")
                {
                    active2 = balloonNumsID.Count;
                }
                else
                {
                    active2 = searchBalloon(mission2.targetid);
                }
                if (active2 >= target2)
                {
                    truefalse2 = true;
                }

                break;
            case "POINT":
                active2 = totalPoint;
                if (active2 >= target2)
                {
                    truefalse2 = true;
                }
                break;
            case "LOSEHP":
                if (GameManager.playerObj)
                {
                    PlayerAttribute pa = GameManager.playerObj.GetComponent<PlayerAttribute>();
                    losehp = (pa.maxhp - pa.hp);
                }
                active2 = losehp;
                if (active2 <= target2)
                {
                    truefalse2 = true;
                }
                else
                {
                    truefalse2 = false;
                }
                break;
            case "MISSMONSTER":
                active2 = monstersDanger.Count;
                if (active2 <= target2)
                {
                    truefalse2 = true;
                }
                else
                {
                    truefalse2 = false;
                }
                break;
            case "KILLBYONE":
                active2 = maxkillbyone;
                if (active2 >= target2)
                {

                    truefalse2 = true;
                }

                break;
            case "COMBO":
                active2 = combo.maxCombo;
                if (active2 >= target2)
                {
                    truefalse2 = true;
                }
                break;


        }

        switch (mission3.name)
        {
            case "MONSTERCOUNT":
                if (mission3.targetid == "all")
                {

                    active3 = killNumsID.Count;
                }
                else
                {
                    int id = int.Parse(mission3.targetid);
                    active3 = searchDeadmonstercount(id);
                }
                if (active3 >= target3)
                {
                    truefalse3 = true;
                }
                break;
            case "BALLOONCOUNT":
                if (mission3.targetid == "all")
                {
                    active3 = balloonNumsID.Count;
                }
                else
                {
                    active3 = searchBalloon(mission3.targetid);
                }
                if (active3 >= target3)
                {
                    truefalse3 = true;
                }

                break;
            case "POINT":
                active3 = totalPoint;
                if (active3 >= target3)
                {
                    truefalse3 = true;
                }
                break;
            case "LOSEHP":
                if (GameManager.playerObj)
                {
                    PlayerAttribute pa = GameManager.playerObj.GetComponent<PlayerAttribute>();
                    losehp = (pa.maxhp - pa.hp);
                }
                active3 = losehp;
                if (active3 <= target3)
                {
                    truefalse3 = true;
                }
                else
                {
                    truefalse3 = false;
                }
                break;
            case "MISSMONSTER":
                active3 = monstersDanger.Count;
                if (active3 <= target3)
                {
                    truefalse3 = true;
                }
                else
                {
                    truefalse3 = false;
                }
                break;
            case "KILLBYONE":
                active3 = maxkillbyone;
                if (active3 >= target3)
                {
                    truefalse3 = true;
                }
                break;
            case "COMBO":
                active3 = combo.maxCombo;
                if (active3 >= target3)
                {
                    truefalse3 = true;
                }
                break;

        }
        ok2 = truefalse2;
        ok3 = truefalse3;
        uicontrol.updateMission(mission2Name, truefalse2, active2.ToString(), (float)active2 / (float)target2, mission2.image,
                          mission3Name, truefalse3, active3.ToString(), (float)active3 / (float)target3, mission3.image);
    }
    private int searchDeadmonstercount(int id)
    {
        // Counts recorded kills of one monster table id, duplicates included.
        int result = 0;
        foreach (int i in killNumsID)
        {
            if (id == i)
            {
                result++;
            }
        }
        return result;
    }

    public static int getMovingMonstercount()
    {
        // Being static, it counts Move2 monsters in the shared list without needing an instance of
        // this component.
        int mcounnt = 0;
        foreach (MonsterFather mf in monsters)
        {
            if (mf.path == MovePath.Move2)
            {
                mcounnt++;
            }
        }
        return mcounnt;
    }

    public List<IconCount> getmonsterkills()
    {
        // Groups kills by their icon image, newest kills first, then sorts by count descending.
        // Kills with icons A, B, A, for example, give A with 2 then B with 1, and equal counts
        // keep their order.
        List<IconCount> result = new List<IconCount>();
        for (int i = killNumsID.Count - 1; i >= 0; i--)
        {
            string icon = Global.foodielocation.getMonsterInfo(killNumsID[i]).image;
            bool found = false;
            for (int j = 0; j < result.Count; j++)
            {
                if (result[j].iconname == icon)
                {
                    IconCount ic = result[j];
                    ic.count++;
                    result.RemoveAt(j);
                    result.Add(ic);
                    found = true;
                    break;
                }
            }
            if (!found)
            {

                IconCount ic = new IconCount();
                ic.iconname = icon;
                ic.count = 1;
                result.Add(ic);
            }
        }
        for (int i = 0; i < result.Count; i++)
        {
            for (int j = 0; j < result.Count - 1 - i; j++)
            {
                if (result[j].count < result[j + 1].count)
                {
                    IconCount ic = result[j + 1];
                    result[j + 1] = result[j];
                    result[j] = ic;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// 判断是否使用道具
    /// </summary>
    private void JudgeItem()
    {
        // Used only at normal level start and only on DOWN maps. Bag item 1 fires an EnergyFeeder
        // for P1, item 2 places a landmine at (7.5, -3.6), and item 3 raises doorHp to 5 and turns
        // the door golden. Item 3 is removed only when a door object exists, but doorHp rises
        // either way.
        if (GameManager.maptype == MapType.DOWN)
        {
            if (Global.savedata.SearchIteminBag(1).count > 0)
            {
                Global.savedata.RemoveItemInBag(1, 1);

                // Needs an object tagged SpecialPosP1 in the scene.
                GameObject Energyobj = InitEnergy(GameObject.FindWithTag("SpecialPosP1").transform.position, "EnergyFeeder");

                if (Energyobj.GetComponent<Energy>())
                {
                    Energyobj.GetComponent<Energy>().Shoot(JoyControl.P1);
                }
            }
            if (Global.savedata.SearchIteminBag(2).count > 0)
            {
                GameObject landmine = Resources.Load("Prefabs/landmine") as GameObject;

                Instantiate(landmine, new Vector3(7.5f, -3.6f), new Quaternion());
                Global.savedata.RemoveItemInBag(2, 1);
            }
            if (Global.savedata.SearchIteminBag(3).count > 0)
            {
                doorHp = 5;
                if (GameObject.Find("door"))
                {
                    FrontDoor frontdoor = GameObject.Find("door").GetComponent<FrontDoor>();
                    frontdoor.changeGoldendoor();
                    Global.savedata.RemoveItemInBag(3, 1);
                }
            }
        }
    }
    IEnumerator changeScene(int idx, float t)
    {
        // Flight modes and a zero delay skip the loading effect and wait a hundredth of a second;
        // otherwise the loading effect runs for t seconds before the swap.
        if (GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT||t==0f)
        {
            yield return new WaitForSeconds(.01f);
        }
        else
        {
            uicontrol.LoadingEffect();
            yield return new WaitForSeconds(t);
        }
        // idx is 1-based: idx 2 activates Scenes[1] and hides every other entry.
        for (int i = 0; i < Scenes.Length; i++)
        {
            if (idx == i + 1)
            {
                Scenes[i].SetActive(true);
            }
            else
            {

                Scenes[i].SetActive(false);
            }
        }

    }



    //练习模块

    //一键充能
    /// <summary>
    /// 充满能量
    /// </summary>
    public void GetEnergy()
    {
        // Fills the three energy bars of the first player only.
        combo.redComboProgress = combo.blueComboProgress = combo.yellowComboProgress = 100f;
    }
    /// <summary>
    /// 更改等级
    /// </summary>
    public void SetDownRedSkill()
    {
        // Keeps a level that starts at 1 or more from dropping below 1: lowering from 1 lands on 0
        // and is set back to 1.
        Global.savedata.skills.redSkillLevel--;
        if (Global.savedata.skills.redSkillLevel == 0)
        {
            Global.savedata.skills.redSkillLevel = 1;
        }
    }
    public void SetUpRedSkill()
    {
        // Raising past 5 is clamped back to 5; the other skill setters below follow the same two
        // rules.
        Global.savedata.skills.redSkillLevel++;
        if (Global.savedata.skills.redSkillLevel > 5)
        {
            Global.savedata.skills.redSkillLevel = 5;
        }
    }
    public void SetDownBlueSkill()
    {
        Global.savedata.skills.blueSkillLevel--;
        if (Global.savedata.skills.blueSkillLevel == 0)
        {
            Global.savedata.skills.blueSkillLevel = 1;
        }
    }
    public void SetUpBlueSkill()
    {
        Global.savedata.skills.blueSkillLevel++;
        if (Global.savedata.skills.blueSkillLevel > 5)
        {
            Global.savedata.skills.blueSkillLevel = 5;
        }
    }
    public void SetDownYellowSkill()
    {
        Global.savedata.skills.yellowSkillLevel--;
        if (Global.savedata.skills.yellowSkillLevel == 0)
        {
            Global.savedata.skills.yellowSkillLevel = 1;
        }
    }
    public void SetUpYellowSkill()
    {
        Global.savedata.skills.yellowSkillLevel++;
        if (Global.savedata.skills.yellowSkillLevel > 5)
        {
            Global.savedata.skills.yellowSkillLevel = 5;
        }
    }


    #region  跳转到下一个场景

    public void GotoNextScene()
    {
        // Switches between the test scenes: UP maps go to testDown and DOWN maps to testUp, with
        // the target stored in Global.LoadName before the Loading scene is loaded.
        switch (GameManager.maptype)
        {
            case MapType.UP:
                Global.LoadName = "testDown";
                Application.LoadLevel("Loading");
                break;
            case MapType.DOWN:
                Global.LoadName = "testUp";
                Application.LoadLevel("Loading");
                break;
        }
    }
    #endregion
}
