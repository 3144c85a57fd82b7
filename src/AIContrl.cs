/*
 * Drives the second player as a computer opponent in AIFLGHT mode; it never moves anything itself
 * but sets the shared GameManager.up, down and ok flags each frame. After a random start delay it
 * sometimes naps briefly, then casts three horizontal lines from the shooter's muzzle and, when
 * they meet a tagged target, calls HitCheck to stop moving and fire, possibly after a graded
 * delay. Between shots it wanders up or down on timed random choices and sometimes switches to
 * hunting the other player. Coroutines reopen the decision logic after a shot, end a player hunt,
 * and end a short dodge started by an incoming MonsterWeapon trigger.
 */
using UnityEngine;
using System.Collections;

public class AIContrl : MonoBehaviour
{

    /// <summary>
    /// Read for the vertical bounds checks while wandering; it is compared as localPosition, unlike
    /// the trigger dodge, which uses world position.
    /// </summary>
    public Transform player;
    /// <summary>
    /// Supplies delayShoot, delayTimeLeft, delayTimeRight and avoidRate, so the AI rank chosen in
    /// Start sets how fast it fires and how often it dodges.
    /// </summary>
    AIGrade aiGrade;
    Shoot shoot;
    /// <summary>
    /// Seconds between nap rolls: 8 for the first roll, then redrawn as a whole number from 5 to 9.
    /// </summary>
    float sleepIntervalTime=8;
    RaycastHit2D hitUp;
    RaycastHit2D hit;
    RaycastHit2D hitDown;
    float thinkTime = 0;
    float nextThinkTime;
    int ranMove;
    bool startThink;
    /// <summary>
    /// Signed length of the linecasts; the sign sets which way the AI looks, e.g. -12 casts twelve
    /// units toward negative x.
    /// </summary>
    int ranTargetDis;
    float nextSleepTime;
    float gameRecodTime;
    bool isSleep;
    float sleepRecodTime;
    float shootAddo;
    float delayShootAddo;
    float delayShootRrcodTime; 
    /// <summary>
    /// While false, Update skips all decisions and only pushes in the dodge direction.
    /// </summary>
    bool isNeedAcoid=true;
    bool avoidUp;
    float slowTime;
    float nextSlowTime;
    bool isSlow;
    bool startRecordSlow;
    float minMoveTime;
    float nextMinMoveTime;
    bool moveOver;
    bool KillMosnter;
    float startTime=0;
    float findMosnterTime = 0;
    bool stopFindMoster;
    float nextStopFindMosnterTime = 3f;
    bool shotP1;
    /// <summary>
    /// Cleared for 0.6 s after each shot by StartFindMosnter, freezing every decision in Update
    /// until it is set again.
    /// </summary>
    bool overWaitShot = true;
    LayerMask mask;
    bool startKillShotP1;
    // Use this for initialization
    void Start ()
    {
        // Requires GameManager.playerObj2p to exist with a Shoot component, because every linecast
        // starts at shoot.shootPos.
        shoot = GameManager.playerObj2p.GetComponent<Shoot>();
        // Linecasts only see colliders on the Balloon and Water layers; tags are then checked on
        // whatever they hit.
        mask = (1 << LayerMask.NameToLayer("Balloon")) | 1 << LayerMask.NameToLayer("Water");
        if (GameManager.gamemode == GameMode.AIFLGHT)
        {
            if (!GameManager.pvpChangeStance)
            {
                // Whole number 10 to 15, because the integer overload excludes its upper bound.
                ranTargetDis = Random.Range(10, 16);
            }
            else
            {
                ranTargetDis = -Random.Range(10, 16);
            }
        }     
        // The first wander decision comes after 5, 6 or 7 seconds; later ones come from
        // GetNextThinkTime.
        nextThinkTime = Random.Range(5, 8);
        nextSlowTime = Random.Range(0.3f,0.8f);
        nextMinMoveTime = Random.Range(0.3f, 0.6f);
        // Update does nothing until StartThink has waited these 2 to 5 seconds.
        startTime = Random.Range(2, 6);
        StartCoroutine(StartThink());
        aiGrade = Global.foodielocation.getAIGradeinfo(GameManager.pvpCurrentAIRank);
        moveOver = true;
        stopFindMoster = false;
        overWaitShot = true;
        startKillShotP1 = false;
    }

    void Update()
    {

        if (GameManager.gamemode == GameMode.AIFLGHT)
        {
            if (isNeedAcoid)
            {
                if (startThink)
                {
                    if (overWaitShot)
                    {
                        // Roll for a nap each interval: sleepRan above 50 is 49 of the 100 values
                        // 0 to 99, giving a 0.3 to 0.7 s pause in which no linecasts or moves
                        // happen.
                        if (gameRecodTime > sleepIntervalTime)
                        {
                            sleepIntervalTime = Random.Range(5, 10);
                            gameRecodTime = 0;
                            int sleepRan = Random.Range(0, 100);
                            if (sleepRan > 50)
                            {
                                nextSleepTime = Random.Range(0.3f, 0.7f);
                                isSleep = true;
                            }

                        }
                        else
                        {
                            gameRecodTime += Time.deltaTime;
                        }
                        if (isSleep)
                        {
                            sleepRecodTime += Time.deltaTime;
                            if (sleepRecodTime > nextSleepTime)
                            {
                                sleepRecodTime = 0;
                                isSleep = false;
                            }
                        }
                        if (!isSleep)
                        {
                            // Three parallel casts 0.5 units apart widen the look band; e.g. a
                            // muzzle at (0, 1) with ranTargetDis 12 casts toward x 12 at heights
                            // 1.5, 1 and 0.5.
                            hitUp = Physics2D.Linecast(shoot.shootPos.position + new Vector3(0, 0.5f, 0), new Vector2(shoot.shootPos.position.x + ranTargetDis, shoot.shootPos.position.y + 0.5f), mask.value);
                            hit = Physics2D.Linecast(shoot.shootPos.position, new Vector2(shoot.shootPos.position.x + ranTargetDis, shoot.shootPos.position.y), mask.value);
                            hitDown = Physics2D.Linecast(shoot.shootPos.position - new Vector3(0, 0.5f, 0), new Vector2(shoot.shootPos.position.x + ranTargetDis, shoot.shootPos.position.y - 0.5f), mask.value);
                            if (hit || hitDown || hitUp)
                            {
                                // Later tag checks read only hit, so it takes the middle result
                                // first, then the upper, then the lower.
                                if (!hit) hit = hitUp ? hitUp : hitDown;
                                // Targets are acted on only once a move step has run at least its
                                // minimum time or a new think began.
                                if (moveOver)
                                {
                                    stopFindMoster = false;
                                    if (hit.transform.tag == "Monster")
                                    {
                                        shotP1 = false;
                                        // Once committed to monsters, every monster seen is fired
                                        // at, and the return skips this frame's wandering;
                                        // otherwise each sighting has a 49% chance to commit.
                                        if (KillMosnter)
                                        {
                                            HitCheck();
                                            moveOver = true;
                                            GameManager.up = false;
                                            GameManager.down = false;
                                            return;
                                        }
                                        else
                                        {
                                            int ran = Random.Range(0, 100);
                                            if (ran > 50)
                                            {
                                                KillMosnter = true;
                                                HitCheck();
                                                moveOver = true;
                                                GameManager.up = false;
                                                GameManager.down = false;
                                            }
                                        }
                                    }
                                    else if (hit.transform.tag == "Balloon")
                                    {
                                        // Balloons are always fired at and drop any monster
                                        // commitment.
                                        shotP1 = false;
                                        KillMosnter = false;
                                        HitCheck();
                                        GameManager.up = false;
                                        GameManager.down = false;
                                    }
                                    else if (hit.transform.tag == "Energy")
                                    {
                                        HitCheck();
                                    }
                                    else if (shotP1)
                                    {
                                        if (hit.transform.tag == "Player")
                                        {
                                            HitCheck();
                                            // startKillShotP1 makes only the first player hit of a
                                            // hunt schedule StopShotP1, so one hunt is not ended
                                            // several times.
                                            if (startKillShotP1)
                                            {
                                                startKillShotP1 = false;
                                                StartCoroutine(StopShotP1());
                                            }
                                        }
                                    }
                                }
                            }
                            // stopFindMoster is set while a shot settles or a hunt runs, pausing
                            // both the hunt timer and the wandering below.
                            if (!stopFindMoster)
                            {
                                findMosnterTime += Time.deltaTime;
                                // Every 4 to 6 s, 49% of rolls start a hunt; otherwise ranMove is
                                // forced to 30, which the move step treats as down, when the first
                                // player's local y is higher, or 80, treated as up, when it is
                                // not.
                                if (findMosnterTime >= nextStopFindMosnterTime)
                                {
                                    int ran = Random.Range(0, 100);
                                    if (ran > 50)
                                    {
                                        shotP1 = true;
                                        startKillShotP1 = true;
                                        stopFindMoster = true;

                                    }
                                    else
                                    {
                                        if (GameManager.playerObj.transform.localPosition.y > GameManager.playerObj2p.transform.localPosition.y)
                                        {
                                            ranMove = 30;

                                        }
                                        else
                                        {
                                            ranMove = 80;

                                        }
                                    }
                                    findMosnterTime = 0;
                                    nextStopFindMosnterTime = Random.Range(4, 7);
                                }
                                // Ends a pause that started when a new direction was chosen;
                                // nextSlowTime is drawn only once, in Start.
                                if (slowTime >= nextSlowTime)
                                {
                                    isSlow = false;
                                    slowTime = 0;
                                    startRecordSlow = false;
                                }
                                if (!isSlow)
                                {
                                    thinkTime += Time.deltaTime;
                                    // Each think picks a fresh direction, starts the pause and
                                    // restarts the minimum-move clock; e.g. nextThinkTime 1.4 s
                                    // means a new choice 1.4 s of wandering later.
                                    if (thinkTime >= nextThinkTime)
                                    {
                                        thinkTime = 0;
                                        nextThinkTime = GetNextThinkTime();
                                        isSlow = true;
                                        startRecordSlow = true;
                                        ranMove = Random.Range(0, 100);
                                        moveOver = true;
                                        minMoveTime = 0;
                                    }
                                    minMoveTime += Time.deltaTime;
                                    if (minMoveTime > nextMinMoveTime)
                                    {
                                        moveOver = true;
                                    }
                                    // Fire is cleared on every wandering frame; HitCheck's ok
                                    // stays set because stopFindMoster skips this block until the
                                    // shot settles.
                                    GameManager.ok = false;
                                    // Direction flags are refreshed only every tenth frame; at the
                                    // bounds 2.48 and -2.69 the direction is rerolled, but this
                                    // refresh still keeps the current one.
                                    if (Time.frameCount % 10 == 0)
                                    {
                                        if (ranMove > 50)
                                        {
                                            if (player.localPosition.y >= 2.48f)
                                            {
                                                ranMove = Random.Range(0, 100);
                                            }
                                            GameManager.up = true;
                                            GameManager.down = false;
                                        }
                                        else
                                        {
                                            if (player.localPosition.y <= -2.69f)
                                            {
                                                ranMove = Random.Range(0, 100);
                                            }
                                            GameManager.down = true;
                                            GameManager.up = false;
                                        }
                                    }
                                }
                                else if (startRecordSlow)
                                {

                                    slowTime += Time.deltaTime;
                                }
                            }
                        }
                    }
                }
                
            }
            else
            {
                // Dodge mode holds one direction for the 0.4 s StopThinkTime allows.
                if (avoidUp)
                {
                    GameManager.up = true;
                    GameManager.down = false;
                }
                else
                {
                    GameManager.down = true;
                    GameManager.up = false;
                }
            }
        }
    }
    /// <summary>
    /// Stops the current move, clearing up before down, then either fires at once or only after a
    /// random delay.
    /// </summary>
    void HitCheck()
    {
        if (GameManager.up)
        {
            GameManager.up = false;
        }
        else if (GameManager.down)
        {
            GameManager.down = false;
        }
        shootAddo = Random.Range(0, 100);
        // shootAddo is 0 to 99, so the delayed branch runs for values above aiGrade.delayShoot;
        // e.g. delayShoot 70 delays 29 of 100 rolls.
        if (shootAddo > aiGrade.delayShoot)
        {
            // The delay in seconds is a tenth of the grade's bounds, e.g. bounds 2 and 5 give 0.2
            // to 0.5 s; each call adds one frame's time and draws a new delay before comparing.
            delayShootAddo = Random.Range(aiGrade.delayTimeLeft * 0.1f, aiGrade.delayTimeRight * 0.1f);
            delayShootRrcodTime += Time.deltaTime;
            if (delayShootRrcodTime >= delayShootAddo)
            {
                GameManager.ok = true;
                stopFindMoster = true;
                // Firing pauses target search and, through StartFindMosnter, freezes Update's
                // decisions for 0.6 s.
                StartCoroutine(StartFindMosnter(0.6f));       
                delayShootRrcodTime = 0;
            }
        }
        else
        {
            GameManager.ok = true;
            stopFindMoster = true;
            StartCoroutine(StartFindMosnter(0.6f));
        }
   
    }
    void MoveTimeReocd()
    {
        minMoveTime += Time.deltaTime;
        if (minMoveTime > nextMinMoveTime)
        {
            moveOver = true;
        }
    }

    /// <summary>
    /// Sets the next minimum move time to 0.5 to 0.75 s and returns the next think interval, 1 to 2
    /// s.
    /// </summary>
    float GetNextThinkTime()
    {
        nextMinMoveTime = Random.Range(0.5f, 0.75f);
        return Random.Range(1.0f, 2.0f);
    }

    void FixedUpdate()
    {

    }

    public void Shootflyweapon()
    {
        
    }
 
    IEnumerator StartThink()
    {
        yield return new WaitForSeconds(startTime);
        startThink = true;

    }
    /// <summary>
    /// Clears overWaitShot while waiting, so Update skips everything for time seconds, then reopens
    /// searching and decisions.
    /// </summary>
    IEnumerator StartFindMosnter(float time)
    { 
        overWaitShot = false;
        yield return new WaitForSeconds(time);
        stopFindMoster = false;
        overWaitShot = true;     
    }
    IEnumerator StopShotP1()
    {
        // Integer overload, so a hunt lasts 1, 2 or 3 seconds after its first player hit.
        yield return new WaitForSeconds(Random.Range(1, 4));
        stopFindMoster = false;
        shotP1 = false;
    }
    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == "MonsterWeapon")
        {
            // A roll of 0 to 99 at or below avoidRate dodges, e.g. avoidRate 30 dodges on 31 of
            // 100 rolls.
            int ran = Random.Range(0, 100);
            if (ran <= aiGrade.avoidRate)
            {
                // Dodges down when at or above world y 0.8 and up below it.
                if (transform.position.y >= 0.8f)
                {
                    avoidUp = false;
                }
                else
                {
                    avoidUp = true;
                }

                isNeedAcoid = false;
                StartCoroutine(StopThinkTime());
            }
        }
    }
    IEnumerator StopThinkTime()
    {
        // Dodging lasts 0.4 s before normal decisions resume.
        yield return new WaitForSeconds(0.4f);
        isNeedAcoid = true;
    }
}
