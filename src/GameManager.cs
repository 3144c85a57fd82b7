/*
 * Holds the game's global state in static fields and offers static helpers that act on it: input
 * flags, mode, level, round results, ranks, player objects and the UI camera. Reload resets the
 * per-round part of that state, and it branches on gamemode, so gamemode must be set before it is
 * called. Boom, BigBoom, Vortex, VortexBig, FireRain and getmonsterTrace walk the shared
 * GameControl.monsters, obstacles and balloons lists, pick targets by distance and movement path,
 * and apply damage, pulls or freezes. The key helpers merge keyboard keys, joystick buttons and
 * the input axes "Axis 1", "Axis 2", "Axis 5" and "Axis 6" into one boolean check each.
 */
using UnityEngine;

public class GameManager {
    public static bool testMode = false;
    public static bool showFightTouchButtons;
    public static bool showDailyLogin = false;
    public static bool IsInternalNetworkPlatform;
    public static bool ShowJoystickP2Control;
    public static string userIDLocal = string.Empty;
    public static string uuid = string.Empty;
    /// <summary>
    /// Reload sets ok and the four direction flags back to false.
    /// </summary>
    public static bool ok = false;
    public static bool left = false;
    public static bool right = false;
    public static bool up = false;
    public static bool down = false;

    public static int startTime = 0;

    //判断是否第一次启动游戏
    public static bool isFirst;

    //游戏模式
    public static GameMode gamemode;

    public static int tryroleid = 2;

    //存储当前关卡ID
    public static int currentLevel = 1;

    //是否解锁了关卡
    public static bool unlocklevel = false;

    //正常的游戏结果
    public static GameResult gameresult = GameResult.NONE;

    //飞行战游戏结果
    public static FlghtGameResult flghtGameResult = FlghtGameResult.NONE;

    //游戏背景设置
    public static bool MusicOpen = true;


    //是否回到选关界面
    public static bool backtochoooseLevel;

    //是否回到主界面
    public static bool backtobattleprepare;

    //是否回到商店界面
    public static bool backtoshop;

    //当前选择的战士ID
    public static int nowRoleIDP1 = 1, nowRoleIDP2 = 1;


    public static int startindexP1;
    public static int startindexP2;

    //玩家难度系数提升次数
    public static int diffimprove = 0;

    //用来存储解锁到的最高关
    public static int maxLevel;

    //游戏进行过程
    public static GameProduce gameproduce = GameProduce.WAITTOSTART;

    //单人和双人的玩家状态
    public static RoleState playerState, playerState2p, bossState;

    //玩家飞机死亡表现时间
    public static bool deadeffectover, deadeffectover2p, bossdeadeffectover;

    //当前的地图类型
    public static MapType maptype = MapType.GRASS;

    //减速状态默认为false
    public static bool SpeedDown = false;

    /// <summary>
    /// Reload clears this together with SpeedDown.
    /// </summary>
    public static bool SpeedDownSmall = false;

    //设置玩家
    public static GameObject playerObj, playerObj2p;

    /// <summary>
    /// Reload sets this back to 90 only in the LOCALFLGHT and AIFLGHT modes.
    /// </summary>
    public static float totalGameTime = 90f;

    public static bool Burstmode = false;

    //更换武器则暴击概率达到100% 加倍
    public static bool coinBuff = false;

    /// <summary>
    /// While this is unset, WorldToUI returns Vector3.zero.
    /// </summary>
    public static Camera uicamera;

    //武器可量
    public static int weaponEnergy1P, weaponEnergy2P;

    public static int aiPlayerIntegral;
    public static int pvpNetRank;
    public static int singleRank;
    public static int doubleRank;
    public static int pvpCurrentAIRank;
    public static int pvpCurrentScene;
    public static int pvpCurrentRoleID;
    public static string pvpAINickName;
    public static string pvpAIspriteName;
    public static bool pvpChangeStance;
    public static bool isPvpNetBack;
    public static int pvpNetWinNumber;

    // 场景可用索引
    public static int Sceneindex = 1;
    /// <summary>
    /// 生成一个气球的随机颜色
    /// </summary>
    public static Color RandomBalloonColor()
    {
        // Random.Range with int arguments leaves out the upper bound, so this yields 0, 1 or 2
        // with equal odds. With this range the default branch and the white fallback are not
        // reached.
        switch (Random.Range(0, 3))
        {
            case 0:
                return Color.red;

            case 1:
                return Color.blue;

            case 2:
                return Color.yellow;

            default:
                break;
        }

        return Color.white;
    }






    public static Vector3 WorldToUI(Vector3 point)
    {
        if (uicamera)
        {
            // The point goes through the main camera to screen pixels and back out through the UI
            // camera. Setting z to 0 puts the result on the UI plane. Camera.main must exist.
            Vector3 pos = Camera.main.WorldToScreenPoint(point);

            Vector3 vec3 = uicamera.ScreenToWorldPoint(pos);
            vec3.z = 0;
            return vec3;
        }
        else
        {
            return Vector3.zero;
        }
    }

    public static Vector3 UIToWorld(Vector3 point)
    {
        // This reads UICamera.currentCamera instead of the uicamera field, so the two conversions
        // can use different UI cameras.
        if (UICamera.currentCamera)
        {
            Vector3 pos = UICamera.currentCamera.WorldToScreenPoint(point);

            Vector3 vec3 = Camera.main.ScreenToWorldPoint(pos);
            vec3.z = 0;
            return vec3;
        }
        else
        {
            return Vector3.zero;
        }
    }

    //游戏开始
    public static void Reload()
    {
        // The local is always false and only feeds the chained assignments below.
        bool reload = false;//重置操作设置为false值

        //让游戏的炸弹大招等特种技能按钮失效

        ok = left = right = down = up = reload;//重置操作设置为false值

        gameproduce = GameProduce.WAITTOSTART;

        // Of the three death-effect flags only the 1P one is reset here. deadeffectover2p and
        // bossdeadeffectover keep their values.
        SpeedDown = SpeedDownSmall = deadeffectover = Burstmode = coinBuff = reload;

        diffimprove = 0; //重置玩家遇到关卡难度系数

        gameresult = GameResult.NONE;//游戏结果设定为无

        weaponEnergy1P = weaponEnergy2P = 0;

        // Only the infinite and flight modes start over at level 1. Other modes keep currentLevel,
        // and only the flight modes reset the timer and the flight result.
        if (gamemode == GameMode.INFINITE || gamemode == GameMode.INFINITE2P)
        {
            //无尽游戏则关卡从第一关重新开始
            //这是当前关的数值
            currentLevel = 1;
        }
        else if (gamemode == GameMode.LOCALFLGHT || gamemode == GameMode.AIFLGHT)
        {
            totalGameTime = 90f;
            flghtGameResult = FlghtGameResult.NONE;
            currentLevel = 1;
        }

        //试玩模式
        if (gamemode == GameMode.TRY)
        {
            // Both players go back to role 1. tryroleid is not changed here.
            nowRoleIDP1 = nowRoleIDP2 = 1;
        }









    }

    //飞行模式下的计时器
    public static bool isActiveTime = false;



    #region 工具
    /// <summary>
    /// isKeyEnter uses this as an extra confirm key.
    /// </summary>
    public static KeyCode DPAD_CENTER = (KeyCode)10;
    //角度
    public static float Angle(Vector2 s, Vector2 e)
    {
        // The result is in radians and is not wrapped, so it lies between -2π and 2π. For example,
        // s=(1,0) and e=(0,1) give 0 and π/2, so the method returns π/2.
        float startAngle = Mathf.Atan2(s.y, s.x);
        float endAngle = Mathf.Atan2(e.y, e.x);
        return endAngle - startAngle;
    }

    //5 Round
    public static int Round(float value)
    {
        // 10 to the power 0 is 1, so this rounds to the nearest whole number, with halves going
        // up. For example, 2.5 becomes 3 and 3 floors to 3, while -2.5 becomes -2 and floors to
        // -2.
        float scale = Mathf.Pow(10, 0);
        float v = (value * scale) + 0.5f;
        return Mathf.FloorToInt(v);
    }

    //Boom
    public static void Boom(Vector3 boomPos, float range, int att, JoyControl controller)
    {
        EffectManager.initPref(EffectEnum.E_Bomb, boomPos);

        // Only monsters within range that move on Move2 or JUMP take the blast. Null entries are
        // skipped but stay in the list.
        foreach (MonsterFather item in GameControl.monsters)
        {

            if (item)
            {
                if (Vector2.Distance(item.transform.position, boomPos) <= range)
                {
                    if (item.path == MovePath.Move2 || item.path == MovePath.JUMP)
                    {
                        item.Explose(att, controller);
                    }
                }

            }
        }

        //遍历水晶矿山
        for (int i = GameControl.obstacles.Count - 1; i >= 0; i--)
        {
            // Obstacles are hit at any distance up to range, with no check for null entries.
            if (Vector2.Distance(GameControl.obstacles[i].transform.position, boomPos) <= range)
            {
                GameControl.obstacles[i].LoseHp(att);
            }
        }


        //遍历气球发射器
        for (int i = GameControl.balloons.Count - 1; i >= 0; i--)
        {
            // The loop runs backwards, so RemoveAt on a null balloon does not shift the entries
            // still to be visited.
            if (GameControl.balloons[i] == null)
            {
                GameControl.balloons.RemoveAt(i);
                continue;
            }

            if (Vector2.Distance(GameControl.balloons[i].transform.position, boomPos) <= range)
            {
                GameControl.balloons[i].ShootBalloon(55, 2000, null, controller);
            }
        }
    }

    /// 大炸弹的AOE
    public static void BigBoom(Vector3 boomPos, float range, int att)
    {
        // Unlike Boom, every monster in range is hit whatever its path. Damage goes through
        // BossLoseHP with no controller, and obstacles and balloons are not touched.
        EffectManager.initPref(EffectEnum.E_Bomb, boomPos);

        foreach (MonsterFather item in GameControl.monsters)
        {
            if (item)
            {
                if (Vector2.Distance(item.transform.position, boomPos) <= range)
                {
                    item.BossLoseHP(att, boomPos, item.gameObject, false, null);
                }
            }
        }
    }

    public static void Vortex(Vector2 boomPos, float range, int att, JoyControl joycontrol, bool triggerskill)
    {
        EffectManager.initPref(EffectEnum.E_Vortex, boomPos);
        //使得音效的作用范围为飞机本身
        Vector2 pullCenter = boomPos - new Vector2(0f, 0.2f);

        //遍历怪物
        foreach (MonsterFather item in GameControl.monsters)
        {
            if (item != null)
            {
                // The range test uses the lowered pullCenter, while the pull and the damage use
                // boomPos itself.
                if (Vector2.Distance(item.transform.position, pullCenter) <= range)
                {
                    if (item.path == MovePath.Move2 || item.path == MovePath.JUMP)
                    {

                        // Bosses, captains, normal attackers, PLAY monsters and JUMP movers are
                        // damaged but not pulled. In effect only ordinary Move2 monsters are
                        // pulled.
                        if (item.tag != "BossBody" && item.monstertype != MonsterType.CAPTAIN && item.monstertype != MonsterType.NORMALATTACK && item.path != MovePath.JUMP && ( item.monstertype != MonsterType.PLAY ) )
                        {
                            item.sorption(boomPos);
                        }

                        // Monsters tagged BossBody take damage through BossLoseHP. Every other
                        // monster takes it through LoseHp, which also receives triggerskill and
                        // joycontrol.
                        if (item.tag == "BossBody")
                        {
                            item.BossLoseHP(att, boomPos, null, false, new WeaponInit());
                        }
                        else
                        {
                            item.LoseHp(att, boomPos, false, 2000, triggerskill, new WeaponInit(), joycontrol);
                        }

                    }
                }
            }
        }
    }

    public static void VortexBig(Vector2 boomPos, JoyControl controller)
    {
        EffectManager.initPref(EffectEnum.E_DarkHoleBig, boomPos);
        //遍历怪物
        for (int i = GameControl.monsters.Count - 1; i >= 0; i--)
        {
            if (GameControl.monsters[i] != null)
            {
                if (GameControl.monsters[i].path == MovePath.Move2)
                {
                    GameControl.monsters[i].Bigsorption(boomPos, controller);
                }
            }

        }
    }
    //火焰暴击特技
    public static void FireRain(JoyControl control)
    {
        // The effect is spawned at the origin. Entries are used without a null check, and each
        // Move2 or JUMP monster starts its own Froze coroutine.
        EffectManager.initPref(EffectEnum.E_SlowDown, Vector3.zero);

        foreach (MonsterFather item in GameControl.monsters)
        {
            if (item.path == MovePath.Move2 || item.path == MovePath.JUMP)
            {
                item.StartCoroutine(item.Froze(control));
            }

        }
    }

    //返回一个怪物

    public static MonsterFather getmonsterTrace()
    {
        // This hands out the first Move2 or JUMP monster not yet marked as traced and marks it, so
        // each later call gets a different monster. It returns null once none is left. Nothing
        // here clears beenTraced again.
        foreach (MonsterFather item in GameControl.monsters)
        {
            if (item.path == MovePath.Move2 || item.path == MovePath.JUMP)
            {
                if (item.beenTraced == false)
                {
                    item.beenTraced = true;
                    return item;
                }
            }

        }
        return null;
    }



    public static bool is2pMode()
    {
        // Only INFINITE2P and LOCALFLGHT count as two-player. AIFLGHT counts as single-player.
        if (gamemode == GameMode.INFINITE2P || gamemode == GameMode.LOCALFLGHT)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //使用全局的Input则可以实现跨平台运行
    /// <summary>
    /// 确定键，用于和手柄交互
    /// </summary>
    public static bool isKeyEnter()
    {
        // Every key counts only on the frame it is pressed, so holding one confirms once.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(DPAD_CENTER) || Input.GetKeyDown(KeyCode.JoystickButton0)
         || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 键盘向上箭头
    /// </summary>
    public static bool isKeyUp()
    {
        // The direction checks use GetKey and the axes, so they stay true on every frame while
        // held. Raw axes use a 0.1 dead zone and smoothed axes use 0.2. For up, "Axis 6" is read
        // inverted: a negative value means up.
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxisRaw("Axis 2") > 0.1 || Input.GetAxis("Axis 6") < -0.2f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 键盘向下箭头
    /// </summary>
    public static bool isKeyDown()
    {
        // Mirror of isKeyUp: a negative "Axis 2" or a positive "Axis 6" means down.
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxisRaw("Axis 2") < -0.1 || Input.GetAxis("Axis 6") > 0.2f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 键盘向左箭头
    /// </summary>
    public static bool isKeyLeft()
    {
        // Left is a negative "Axis 5" past the 0.2 smoothed dead zone or a negative "Axis 1" past
        // the 0.1 raw dead zone.
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Axis 5") < -0.2f || Input.GetAxisRaw("Axis 1") < -0.1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 键盘向右箭头
    /// </summary>
    public static bool isKeyRight()
    {
        // Right mirrors isKeyLeft with positive values on the same two axes.
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Axis 5") > 0.2f || Input.GetAxisRaw("Axis 1") > 0.1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 返回键
    /// </summary>
    public static bool isKeyEscape()
    {
        // Like isKeyEnter, this fires only on the frame the key is pressed, for Escape or joystick
        // button 3.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton3))
        {
            return true;
        }
        return false;
    }
    #endregion
}
