/*
 * Scripts an opening scene frame by frame: a wolf leader walks in, a squad of wolves walks, floats
 * down on balloons and runs off right, then a knocked-up pig, a lift and the pig brothers take
 * over until the brothers walk back and control passes to UIControl. Update is the only driver; it
 * checks boolean flags that are only ever switched on, each by the stage before it, and calls the
 * step methods every frame. Per-wolf progress lives in the badwolf array, whose movePathIndex
 * picks MoveToA, MoveToB or MoveToC. Every speech bubble goes through the CreatTalkObj coroutine,
 * and the component destroys its own GameObject once the brothers pass x = 26.
 */
using UnityEngine;
using System.Collections;



public class SosPigBrother : MonoBehaviour
{
    //每个狼的坐标都有自己的规律X
    private float[] wolfsPathA;
    private float[] wolfsPathB;

    //坏狼的结构体，记录坏狼的信息
    private badwolf[] badwolfs;
    /// <summary>
    /// Per-wolf progress: movePathIndex 0, 1 and 2 select the leg stepped by MoveToA, MoveToB and
    /// MoveToC, and 3 leaves the wolf where it stopped; talkindex lets each wolf speak at most once
    /// per leg.
    /// </summary>
    private struct badwolf
    {
        public SkeletonAnimation sa;
        public int movePathIndex;
        public GameObject balloon;
        /// <summary>
        /// Set once a wolf lands; from then on Update lifts its balloon away every frame.
        /// </summary>
        public bool isOnGround;
        public int talkindex;
    }

    //是否开始移动猪头人
    private bool isStartMove = false;
    //狼王前进的速度
    private float speed = 2f;
    //死掉的猪猪人被打飞时的速度
    private float speeddeadPigs = 3.6f;
    //是否开始后退的标识
    private bool isStartGoBack = false;
    //猪猪兄弟的走路速度
    private float speedBrother = 1.8f;
    //猪猪兄弟是否开始走
    private bool isPigBrotherMove = false;
    //是否猪猪死掉的哪个猪猪人开始飞
    private bool isDeadPigMove = false;
    //狼王
    public SkeletonAnimation wolfLeader;
    //狼王底部准备的狼王
    public SkeletonAnimation wolfLeaderButtom;
    //猪猪兄弟
    public Transform pigBrother;
    //死亡的那只猪猪人
    public Transform deadPig;
    //飞船是否开始回退
    private bool isAirShipBack = false;
    //对话框的父亲
    public Transform shiBuKeDangTrans;
    //死亡猪猪人身上的2D刚体组件
    public Rigidbody2D deadPigRigidbody2d;
    //是否所有的狼都死掉了
    bool isallwolfsDead = false;
    //死猪猪的孪生兄弟
    public GameObject deadPigbrother;
    //猪猪兄弟是否开始后退
    bool ispigbrotherMoveBack = false;
    //退到死猪猪的面前之前运动的时间
    private float backmoveTimeLength = 13;
    //狼王底部起来的狼开始说话的那一刻
    private bool iswolfleaderButtomTalk = false;
    //猪猪兄弟是否开始说话
    private bool pigtalk;
    /// <summary>
    /// One-shot guards: each speech below plays only on the first frame its flag is still false.
    /// </summary>
    private bool houtalk;
    //猪猪兄弟再次说话
    private bool niutalk;
    private bool yangtalk;
    private bool niutalkagain;
    private bool houtalkagain;

    /// <summary>
    /// Guards the single speech at shiBuKeDangTrans once the brothers cross x = 0.
    /// </summary>
    private int talkIndex = 0;

    //坏狼数组
    public SkeletonAnimation[] wolfs;
    //猪猪数组
    public SkeletonAnimation[] pigs;
    //猪猪兄弟的尾巴
    public SkeletonAnimation[] pigbrothersTai;
    //死亡的狼
    public SkeletonAnimation[] wolfsdeads;
    //升降机
    public Transform airShip;

    UIControl uicontrol;
    //门
    SpriteRenderer doorrender;
    GameObject e_smoke;
    GameObject talk;
    // Use this for initialization
    void Start () {
	    talk = Resources.Load("Prefabs/UI/talkInfo") as GameObject;
        uicontrol = GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
        // The door stays hidden for the whole scene and is only re-enabled when the brothers get
        // back past x = 26.
        doorrender = GameObject.Find("MainGame").transform.FindChild("door").GetComponent<SpriteRenderer>();
        doorrender.enabled = false;
        //坏狼狗的路径数组
        wolfsPathA = new float[wolfs.Length];
        wolfsPathB = new float[wolfs.Length];
        // The path and state arrays are sized from wolfs, so they share its indices; each wolf
        // needs a child named Balloon.
        badwolfs = new badwolf[wolfs.Length];
        for (int i = 0; i < wolfs.Length; i++)
        {
            // For example with four wolves the stop points are 5, 4, 3 and 2, so later wolves end
            // their first leg further left and land spread out.
            wolfsPathA[i] = 5 - i;
            badwolfs[i].sa = wolfs[i];
            badwolfs[i].balloon = wolfs[i].transform.FindChild("Balloon").gameObject;
        }
        for (int i = 0; i < wolfs.Length; i++)
        {
            wolfsPathB[i]= 20 - i;
        }


        GameManager.gameproduce = GameProduce.WAITTOSTART;



        e_smoke = Resources.Load("Effects/E_Smoke") as GameObject;

    }
	
	// Update is called once per frame
	void Update () {
        // Pins the game state to WAITTOSTART every frame, so any other value set elsewhere is
        // reverted on this component's next Update.
        if (GameManager.gameproduce != GameProduce.WAITTOSTART)
        {
            GameManager.gameproduce = GameProduce.WAITTOSTART;
        }

        if (isStartMove)
        {
            //坏狼移动
            for (int i = 0; i < badwolfs.Length; i++)
            {
                // Index 3 falls to default, so a wolf that reached the right edge stays put.
                switch (badwolfs[i].movePathIndex)
                {
                    case 0:
                        MoveToA(i);
                        break;
                    case 1:
                        MoveToB(i);
                        break;
                    case 2:
                        MoveToC(i);
                        break;
                    default:
                        break;
                }
            }
        }

        //开场特效由狼王到目的地
        if (!isStartMove)
        {
            // The leader walks right toward x = 8 but stops past 6.5; that crossing sets
            // isStartMove, so this branch never runs again.
            Vector3 end = new Vector3(8, wolfLeader.transform.position.y);
            Vector3 normalized = (end - wolfLeader.transform.position).normalized;

            if (wolfLeader.transform.position.x > 6.5f)
            {
                isStartMove = true;
                wolfLeader.transform.localScale = new Vector3(1, 1, 1);
                // The name check keeps SetAnimation from restarting the loop; every per-frame
                // animation switch in this class uses the same check.
                if(wolfLeader.state.GetCurrent(0).animation.name != "victory")
                {
                    wolfLeader.state.SetAnimation(0, "victory", true);

                }
                StartCoroutine(CreatTalkObj(wolfLeader.transform.FindChild("head"), "进攻猪猪村！", 0));
            }
            else
            {
                //始终朝目标方向前进
                wolfLeader.transform.position = wolfLeader.transform.position + normalized * speed * Time.deltaTime;
            }
        }


        //猪猪兄弟移动
        if (isPigBrotherMove)
        {
            PigBrothersMove();
        }

        //猪猪死掉的那只猪猪人
        if (isDeadPigMove)
        {
            DeadPigMove();
        }

        //升降机动
        if (airShip.gameObject.activeSelf)
        {
            // AirShipMove zeroes the lift's scale; growing by half a unit per second on x and y
            // brings it to full size in about 2 seconds.
            if (airShip.localScale.x < 1)
            {
                airShip.localScale = new Vector3(airShip.localScale.x + Time.deltaTime / 2, airShip.localScale.y + Time.deltaTime / 2);
            }
        }


        if (isAirShipBack)
        {
            airShip.position += Vector3.left * speed * Time.deltaTime;
        }


        //风车出现，死猪猪猪飞出，
        if (deadPigRigidbody2d != null)
        {
            // Once the pig's rigidbody passes left of x = -0.2 the leader and the lift retreat;
            // destroying it makes the null check above fail afterward, since Unity treats
            // destroyed objects as null, so this fires once.
            if (deadPigRigidbody2d.transform.position.x < -0.2f)
            {
                isStartGoBack = true;
                isAirShipBack = true;
                Destroy(deadPigRigidbody2d.gameObject);
            }
        }

        //气球飞走
        for (int i = 0; i < badwolfs.Length; i++)
        {
            // A balloon destroyed by BalloonFly compares equal to null, so it is no longer moved.
            if (badwolfs[i].isOnGround && badwolfs[i].balloon!= null)
            {
                BalloonFly(i);
            }
        }



        //狼王掉头走
        if (isStartGoBack)
        {
            if (wolfLeader.state.GetCurrent(0).animation.name != "run")
            {
                wolfLeader.state.SetAnimation(0, "run", true);
            }
            // Runs left at 1.5 × 1.8 = 2.7 units per second, slower than the brothers' 3.6.
            wolfLeader.transform.position += Vector3.left * 1.5f * speedBrother * Time.deltaTime;
        }

        //猪猪兄弟往回走
        if (ispigbrotherMoveBack)
        {
            PigBrothersMoveBack();
        }
    }


    //坏狼狗向A段走
    void MoveToA(int i)
    {
        // Wolf i walks right until x passes wolfsPathA[i], then celebrates and moves to stage 1.
        if (badwolfs[i].movePathIndex == 0)
        {

            // The target keeps the wolf's own y, so the step is horizontal; since wolfsPathA[i] is
            // 5 - i, the stop point lies short of x = 8.
            Vector3 end = new Vector3(8, wolfs[i].transform.position.y);
            Vector3 normalized = (end - wolfs[i].transform.position).normalized;

            if (wolfs[i].transform.position.x > wolfsPathA[i])
            {
                if (wolfs[i].state.GetCurrent(0).animation.name != "victory")
                {
                    wolfs[i].state.SetAnimation(0, "victory", true);

                }
                badwolfs[i].movePathIndex = 1;
            }
            else
            {
                //始终朝目标方向前进
                wolfs[i].transform.position = wolfs[i].transform.position + normalized * speed * Time.deltaTime;
            }


        }
    }

    //坏狼狗向B段走
    void MoveToB(int i)
    {
        if (badwolfs[i].movePathIndex == 1)
        {

            // Descends toward (wolfsPathA[i], -5) and counts as landed below y = -4.2, before
            // reaching the target.
            Vector3 end = new Vector3(wolfsPathA[i], -5);
            Vector3 normalized = (end - wolfs[i].transform.position).normalized;

            if (wolfs[i].transform.position.y < -4.2f)
            {
                badwolfs[i].movePathIndex = 2;
                badwolfs[i].isOnGround = true;
            }
            else
            {
                // Only wolves 1 and 3 have a descent line, but every wolf moves to talkindex 1 so
                // MoveToC can play its own line.
                if (badwolfs[i].talkindex == 0)
                {
                    if (i == 1)
                    { 
                        StartCoroutine(CreatTalkObj(wolfs[i].transform.FindChild("head"), "我有点恐高T_T" , 0));
                    }
                    else if (i == 3)
                    { 
                        StartCoroutine(CreatTalkObj(wolfs[i].transform.FindChild("head"), "谁来接住我？" ,0.5f));
                    }
                    badwolfs[i].talkindex = 1;
                }

                //始终朝目标方向前进
                wolfs[i].transform.position = wolfs[i].transform.position + normalized * speed * Time.deltaTime;

				// While floating down the wolf idles and shows its balloon; the balloon is
				// released once isOnGround is set.
				if (wolfs[i].state.GetCurrent (0).animation.name != "idle") {
					wolfs[i].state.SetAnimation(0, "idle", true);
				}
				if (!badwolfs[i].balloon.activeSelf) {
					badwolfs[i].balloon.SetActive(true);}
            }


        }
    }

    //坏狼狗向C段走
    void MoveToC(int i)
    {
        if (badwolfs[i].movePathIndex == 2)
        {
            if (wolfs[i].state.GetCurrent(0).animation.name != "run")
            {
                wolfs[i].state.SetAnimation(0, "run", true);
            }
            // Runs right toward x = 20 and stops past 16, entering stage 3.
            Vector3 end = new Vector3(20, wolfs[i].transform.position.y);

            Vector3 normalized = (end - wolfs[i].transform.position).normalized;
            if (wolfs[i].transform.position.x > 16)
            {
                //第一种可能性：到达终点
                badwolfs[i].movePathIndex = 3;

                if (wolfs[i].state.GetCurrent(0).animation.name != "victory")
                {
                    wolfs[i].state.SetAnimation(0, "victory", true);
                }

                // Only the arrival of the last wolf in the array starts the next part: the lift,
                // the dead pig's first step and the destruction of every wolf happen in this
                // frame.
                if (i == wolfs.Length - 1)
                {
                    isDeadPigMove = true;

                    AirShipMove();

                    DeadPigMove();

                    for (int j = 0; j < wolfs.Length; j++)
                    {
                        Destroy(wolfs[j].gameObject);
                    }
                }
            }
                
            else
            {
                //始终朝目标方向前进
                wolfs[i].transform.position = wolfs[i].transform.position + normalized * speed * Time.deltaTime;

                // Wolves 0 and 2 speak once while running, and every wolf moves to talkindex 2.
                if (badwolfs[i].talkindex == 1)
                {
                    if (i == 0)
                    { 
                        StartCoroutine(CreatTalkObj(wolfs[i].transform.FindChild("head"), "我闻到了小猪的香味！" , 0));
                    }
                    else if (i == 2)
                    { 
                        StartCoroutine(CreatTalkObj(wolfs[i].transform.FindChild("head"), "我要吃肉！" , 0));
                    }
                    badwolfs[i].talkindex = 2;
                }
            }





        }
    }

    //升降机移动
    void AirShipMove()
    {
        // Starting at zero scale lets the growth step in Update scale the lift up.
        airShip.localScale = Vector3.zero;
        airShip.gameObject.SetActive(true);
    }

    //死猪猪的那只猪人开始移动
    void DeadPigMove()
    {
        if (deadPig.position.x < -7)
        {
            deadPig.gameObject.SetActive(false);
        }

        if (!deadPig.gameObject.activeSelf)
        {
            deadPig.gameObject.SetActive(true);
        }

        // Called every frame while isDeadPigMove is set, so the pig slides left at 3.6 units per
        // second.
        deadPig.position += Vector3.left * speeddeadPigs * Time.deltaTime;

        if (!isPigBrotherMove)
        {
            // The first frame the pig is left of x = 15 it is handed to physics with an upward
            // impulse of 7 and the brothers start; isPigBrotherMove keeps this from repeating.
            if (deadPig.position.x < 15f)
            {
                deadPigRigidbody2d.isKinematic = false;
                deadPigRigidbody2d.AddForce(new Vector2(0, 7), ForceMode2D.Impulse);

                isPigBrotherMove = true;
            }
        }

        if (!iswolfleaderButtomTalk)
        {
            // The second wolf leader speaks once, on the first call.
            StartCoroutine(CreatTalkObj(wolfLeaderButtom.transform.FindChild("head"), "呼叫空中支援！" , 0));
            iswolfleaderButtomTalk = true;
        }

    }

    //气球飞出
    void BalloonFly(int index)
    {
        if (badwolfs[index].balloon.transform.parent != null)
        {
            // Detaching lets the balloon move in world space and survive its wolf's destruction.
            badwolfs[index].balloon.transform.parent = null;
        }
        // Rises at 1.8 units per second until it passes y = 30.
        badwolfs[index].balloon.transform.position = badwolfs[index].balloon.transform.position + Vector3.up * speedBrother * Time.deltaTime;

        if (badwolfs[index].balloon.transform.position.y > 30)
        {
            Destroy(badwolfs[index].balloon);
        }
    }


    //猪猪兄弟开始移动
    void PigBrothersMove()
    {
        // Once moving back starts this leg stops for good, even though isPigBrotherMove stays set.
        if (!ispigbrotherMoveBack)
        {
            if (!pigBrother.gameObject.activeSelf)
            {
                pigBrother.gameObject.SetActive(true);
            }

            // Walks left at 2 × 1.8 = 3.6 units per second.
            pigBrother.position += Vector3.left * 2 * speedBrother * Time.deltaTime;

            if (!pigtalk)
            {
                StartCoroutine(CreatTalkObj(pigs[0].transform.FindChild("head"), "站住！", 0 ));
                pigtalk = true; 
            }

            if (!houtalk)
            {
                StartCoroutine(CreatTalkObj(pigs[3].transform.FindChild("head"), "哪里跑！？" ,1));
                houtalk = true ;
            }

            // Crossing x = -6 starts waitDead exactly once; the brothers keep walking left until
            // waitDead sets the move-back flag.
            if (pigBrother.position.x < -6 && !isallwolfsDead)
            {
                isallwolfsDead = true;

                StartCoroutine(waitDead());
            }
        }
    }

	//猪猪兄弟往回走
	void PigBrothersMoveBack()
	{
		// Counts down 13 seconds from the first move-back frame; the brothers may only pause past
		// x = 11 while time remains.
		backmoveTimeLength -= Time.deltaTime;
        
        if (!deadPigbrother.activeSelf)
        {
            deadPigbrother.SetActive(true);
        }
        for (int i = 0; i < pigbrothersTai.Length; i++)
        {
            pigbrothersTai[i].transform.localScale = new Vector3(-1, 1, 1);
        }
		// Example: starting from x = -6 at 3.6 units per second, the brothers pass 11 after about
		// 4.7 seconds, idle for the remaining 8.3 or so, then run on once the timer hits zero.
		if (pigBrother.position.x > 11 && backmoveTimeLength> 0)
		{
			for (int i = 0; i < pigs.Length; i++)
			{
				if (pigs [i].state.GetCurrent (0).animation.name != "idle")
					pigs [i].state.SetAnimation (0, "idle", true);
			}
			if (!niutalkagain)
			{
				StartCoroutine(CreatTalkObj(pigs[4].transform.FindChild("head"), "我们得建立防御！" , 0));
				niutalkagain = true; 
			}
			if (!houtalkagain)
			{
				// Delayed 1.5 seconds so the reply follows the first bubble.
				StartCoroutine(CreatTalkObj(pigs[1].transform.FindChild("head"), "说得没错！",1.5f));
				houtalkagain = true ;
			}
			
		} 
		else {
			pigBrother.position += Vector3.right * 2 * speedBrother * Time.deltaTime;
			for (int i = 0; i < pigs.Length; i++) 
			{
				if (pigs [i].state.GetCurrent (0).animation.name != "run") {
					pigs [i].state.SetAnimation (0, "run", true);
				}
			}
		}

        if (pigBrother.position.x > 0 && talkIndex == 0)
        {
            talkIndex = 1;
            StartCoroutine(CreatTalkObj(shiBuKeDangTrans, "我们势不可挡！" , 0));
        }

        //如果回到初始位置，创建之前猪圈
        if (pigBrother.position.x > 26)
        {
            // Past x = 26 the scene ends: the door shows, UIControl takes over and this object is
            // destroyed, which also stops any coroutine of this component still waiting.
            doorrender.enabled = true;
            uicontrol.BeginUpdateMonster();
            Destroy(this.gameObject);
        }
    }

    
    //所有的坏狼被反弹，飞出屏幕
    IEnumerator waitDead()
    {
        isallwolfsDead = true;
        // Launches each dead wolf in turn, 0.9 seconds apart, up and right with an impulse of (4,
        // 8); only indices 0 to 3 speak.
        for (int i = 0; i < wolfsdeads.Length; i++)
        {
            wolfsdeads[i].gameObject.SetActive(true);
            wolfsdeads[i].state.SetAnimation(0, "dead_01", true);
            wolfsdeads[i].state.AddAnimation(0, "dead_jump", false, 0.5f);

            Rigidbody2D rig2d = wolfsdeads[i].transform.GetComponent<Rigidbody2D>();
            rig2d.isKinematic = false;
            rig2d.AddForce(new Vector2(4, 8), ForceMode2D.Impulse);

            if (i == 0)
            {
                StartCoroutine(CreatTalkObj(wolfsdeads[i].transform.FindChild("head"), "哎呦~我的屁股！" , 0));
            }
            else if (i == 1) {
                StartCoroutine(CreatTalkObj(wolfsdeads[i].transform.FindChild("head"), "不是我干的", 0));
            }
            else if (i == 2) {
                
                StartCoroutine(CreatTalkObj(wolfsdeads[i].transform.FindChild("head"), "英雄饶命~", 0));
            }
            else if (i == 3)
            {
                StartCoroutine(CreatTalkObj(wolfsdeads[i].transform.FindChild("head"), "好讨厌的感觉啊！" , 0));
            }

            yield return new WaitForSeconds(0.9f);

            if (i == 2)
            {
                // The brothers turn back after the third wolf's wait, about 2.7 seconds after
                // waitDead starts.
                ispigbrotherMoveBack = true;
            }

            // Wolf i launches at 0.9·i seconds, smokes at 0.9·(i+1)+0.7 and is removed at
            // 0.9·(i+1)+1.1, so wolf 0 smokes at 1.6 and is gone at 2.0.
            StartCoroutine(waitCreatE_Somke(i));

            StartCoroutine(DestroyWolf(wolfsdeads[i].gameObject));

        }


    }

    //创建死亡爆灰
    IEnumerator waitCreatE_Somke(int i)
    {
        yield return new WaitForSeconds(0.7f);

        GameObject effectsmoke = Instantiate(e_smoke) as GameObject;

        // Parented at the wolf's origin, so the smoke follows it and is destroyed with it 0.4
        // seconds later.
        effectsmoke.transform.parent = wolfsdeads[i].transform;
        effectsmoke.transform.localPosition = Vector3.zero;
    }

    //创建移动对话框
    IEnumerator CreatTalkObj(Transform target, string str, float timer)
    {
        yield return new WaitForSeconds(timer);

        GameObject initobj = Instantiate(talk) as GameObject;

        initobj.GetComponent<TalkInfoUI>().SetValue(target, str);

        // Setting parent keeps the world transform, so the scale is reset to one afterward under
        // the UI root.
        initobj.transform.parent = uicontrol.transform;

        initobj.transform.localScale = Vector3.one;

        initobj.SetActive(true);
    }

    //销毁狼
    IEnumerator DestroyWolf(GameObject wolf)
    {
        yield return new WaitForSeconds(1.1f);
        Destroy(wolf);
    }
}
