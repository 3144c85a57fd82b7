/*
 * Runs a boss fight as a per-frame state machine keyed on path: an intro dash to eat a dropped
 * pig, a roaming phase that takes skill names from skillsorderList when their cooldown allows, a
 * slow fall on death, then a final effect and self-destroy. The strike coroutine is the main
 * attack. It drifts the boss in rounds and waits for dropteeth, called from outside, to set
 * shootTeeth. Losing the last tooth stuns the boss, while a round with no tooth drop ends in a
 * charge at the player and a darkened swim back. teethCount, shootTeeth, state and path are shared
 * between Logic, the coroutines, dropteeth and OnTriggerEnter2D.
 */
using UnityEngine;
using Spine;
using System.Collections;
using System.Collections.Generic;

public class FishBoss : MonsterFather {
    UIControl uicontrol;
    public float speedX, speedy;
    /// <summary>
    /// Position in skillsorderList of the next skill to try; it advances only when that skill's
    /// cooldown allows use, and wraps to 0.
    /// </summary>
    int skillindex = 0;
    float targetRotZ = 0f;
    float angel;
    public List<string> skillsorderList = new List<string>();
    GameObject fishgroup;
    public Material myMat;
    /// <summary>
    /// Teeth left to drop during strike; dropteeth lowers it, and SetupTeeth or the charge's bite
    /// refill it to 4.
    /// </summary>
    public int teethCount = 4;
    /// <summary>
    /// Indexed 1-based through OpenWall, so only one collider is enabled at a time.
    /// </summary>
    public Collider2D[] walls;
    public GameObject beamObj;
    GameObject faketeeth;
    public Transform beamPos;
    /// <summary>
    /// Set by dropteeth and consumed by strike to end the current drift round early.
    /// </summary>
    bool shootTeeth;
    void Start() {
        myMat.color = new Color(0.5019608f, 0.5019608f, 0.5019608f);
        transform.position = new Vector3(-7.48f, -1.6f);
        uicontrol = GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
        if (skeletonAnimation) {
            skeletonAnimation.state.Event += HandleEvent;
        }
        getSkills();
        RandomSpeed();
        fishgroup = Resources.Load("Prefabs/monster_fishgroup01") as GameObject;
        faketeeth = Resources.Load("Prefabs/Faketeeth") as GameObject;
        LoadAttribute(1);
        t = transform.FindChild("t");
        OpenWall(1);
        InitDeadPig();
    }
    Transform t;
    GameObject deadpig;
    void InitDeadPig() {
        // The pig spawns above and left of the boss; Move1 waits for it to drop below y 2 before
        // dashing at it.
        deadpig = Instantiate(Resources.Load("Prefabs/dead_pig"), new Vector3(-4.5f, 4f), Quaternion.Euler(0f, 0f, -40f)) as GameObject;
    }

    /// <summary>
    /// Both components fall between 0 and 0.6 and are never negative, so the drift vector points
    /// right and/or up before info.speed scales it.
    /// </summary>
    void RandomSpeed() {
        speedX = Random.Range(0f, 0.6f);
        speedy = Random.Range(0f, 0.6f);
    }
    /// <summary>
    /// For example, OpenWall(2) with three walls enables walls[1] and disables walls[0] and
    /// walls[2]; an idx outside 1..Length disables them all.
    /// </summary>
    void OpenWall(int idx) {
        for (int i = 0; i < walls.Length; i++) {
            if (i == (idx - 1))
                walls[i].enabled = true;
            else
                walls[i].enabled = false;
        }
    }
    void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {

    }
    void Update() {
        GameManager.bossState = state;
        if (skeletonAnimation) {
            // Cached each frame so isAttacking and dropteeth can compare animation names without
            // querying Spine.
            currentAnimation = skeletonAnimation.state.GetCurrent(0).animation.name;
        }
        if (monsterHp) {
            // Slider takes the ratio, e.g. hp 30 of maxHp 120 gives 0.25.
            monsterHp.SetSliderValue((float)hp / (float)maxHp);
        }
        Logic();
    }
    void Logic() {
        foreach (CD cd in cds) {
            cd.update();
        }
        switch (path) {
            case MovePath.Move1:
                // Once the pig is untagged or destroyed this branch is skipped, and the idle check
                // below moves the fight on.
                if (deadpig && (deadpig.tag == "Monster")) {
                    if (deadpig.transform.position.y < 2f) {
                        SetAnimation("att_02", true);
                        Vector3 dir = (deadpig.transform.position - transform.position).normalized;
                        transform.position += Vector3.right * Time.deltaTime * 20f;
                        float dis = Vector2.Distance(transform.position, deadpig.transform.position);
                        // On contact the pig is untagged, its DeadPig script is disabled and it is
                        // made kinematic so it stays put until it is destroyed 0.3 s later.
                        if (dis < 1f) {
                            SetAnimation("att_04", false);
                            AddAnimation("idle", true);
                            deadpig.tag = "Untagged";
                            deadpig.GetComponent<DeadPig>().enabled = false;
                            deadpig.rigidbody2D.isKinematic = true;
                            StartCoroutine(waitDestroyObj(deadpig, .3f));
                        }
                    }
                } else if (currentAnimation == "idle") {
                    GameManager.gameproduce = GameProduce.GAMING;
                    StartCoroutine(waitMovepaht(MovePath.Move2));
                }
                break;
            case MovePath.Move3:
                // Walks right after the charge's return leg, which ends near x -7, until reaching
                // x -1.5, then resumes roaming.
                if (transform.position.x < -1.5f) {
                    transform.position += Vector3.right * Time.deltaTime * speed;
                } else {
                    path = MovePath.Move2;
                }
                break;
            case MovePath.Move2:
                // Death check runs before skill selection, so a boss at 0 hp starts no new skill
                // this frame.
                if (hp <= 0) {
                    if (monsterHp) {
                        Destroy(monsterHp.gameObject);
                    }
                    SetAnimation("att_04", false);
                    AddAnimation("dead_fall", true);
                    state = RoleState.DEAD;
                    path = MovePath.FALL;
                    rigidbody2D.gravityScale = 0.05f;
                    // Ends strike or any other running coroutine so it cannot reset state or path
                    // during the fall.
                    StopAllCoroutines();
                    GameObject livePig = Resources.Load("Prefabs/live_pig") as GameObject;
                    if (livePig) {
                        GameObject lp = Instantiate(livePig, transform.position, new Quaternion()) as GameObject;
                        lp.rigidbody2D.AddForce(new Vector2(4f, 5f), ForceMode2D.Impulse);
                    }
                }
                if (targetRotZ != 0f)
                    transform.Rotate(0, 0, targetRotZ * Time.deltaTime * 3f);
                // A skill starts only when no attack animation plays and state is IDLE; strike
                // sets ATTACKREADY at once, so it is not started twice.
                if (!isAttacking() && (state == RoleState.IDLE)) {
                    string sk = skillsorderList[skillindex];
                    CD cd = getSkillCD(sk);
                    if (cd.canUse()) {
                        // With two skills the index runs 0, 1, 0, 1…; while the chosen skill is on
                        // cooldown the boss drifts instead and retries the same skill next frame.
                        skillindex++;
                        if (skillindex >= skillsorderList.Count) {
                            skillindex = 0;
                        }
                        switch (sk) {
                            case "strike":
                                StartCoroutine(strike());
                                break;
                            case "Beam":
                                break;
                        }
                        cd.UseSkill();
                    } else {
                        transform.position += new Vector3(speedX, speedy) * Time.deltaTime * info.speed;
                    }
                }
                break;
            case MovePath.FALL:
                if (transform.position.y < -3f) {
                    GameManager.bossdeadeffectover = true;
                    path = MovePath.STOP;
                    state = RoleState.DEAD;
                }
                break;
            case MovePath.STOP:
                EffectManager.initPref(EffectEnum.E_Firehit, transform.position);
                Destroy(gameObject);
                break;
        }
    }

    IEnumerator waitDestroyObj(GameObject obj, float t) {
        yield return new WaitForSeconds(t);
        Destroy(obj);
    }
    IEnumerator waitMovepaht(MovePath mp) {
        yield return new WaitForSeconds(2f);
        path = mp;
    }


    /// <summary>
    /// Keeps the boss in GOD state for the 1.5 s charge-up effect, then spawns beamObj at beamPos
    /// and returns to IDLE.
    /// </summary>
    public IEnumerator beam() {
        SetAnimation("idle", true);
        state = RoleState.GOD;
        EffectManager.initPref(EffectEnum.E_fishboss01, beamPos.position);
        yield return new WaitForSeconds(1.5f);
        GameObject beamShot = Instantiate(beamObj, beamPos.position, new Quaternion()) as GameObject;
        MonsterWeapon mw = beamShot.GetComponent<MonsterWeapon>();
        state = RoleState.IDLE;
    }

    /// <summary>
    /// Runs up to four rounds. In each round the boss drifts with the second wall open for at most
    /// 3 s. A tooth drop wins the round, and the last tooth triggers the stun. A round that times
    /// out breaks the loop and leads to the charge.
    /// </summary>
    IEnumerator strike() {
        float timecounting = 0f;
        shootTeeth = false;
        for (int i = 0; i < 4; i++) {
            bool behit = false;
            OpenWall(2);
            SetAnimation("att_02", true);
            state = RoleState.ATTACKREADY;
            timecounting = 0f;
            while (timecounting < 3f) {
                transform.position += new Vector3(speedX, speedy) * Time.deltaTime * info.speed;
                timecounting += Time.deltaTime;
                yield return new WaitForFixedUpdate();
                // Checked before shootTeeth, so the drop that takes teethCount from 1 to 0 leads
                // to the stun rather than another round.
                if (teethCount <= 0) {
                    state = RoleState.STUN;
                    SetAnimation("dead_01", true);
                    timecounting = 0f;
                    callTeeth();
                    // Stays stunned for up to 5 s; SetupTeeth raising teethCount ends the wait
                    // early, and yield break skips the charge.
                    while (timecounting < 5f && (teethCount == 0)) {
                        timecounting += Time.deltaTime;
                        yield return new WaitForFixedUpdate();
                    }
                    state = RoleState.IDLE;
                    OpenWall(1);
                    yield break;
                }
                // Waits 1.133 s in GOD state, then breaks out to a 2 s idle drift in a new random
                // direction before the next round.
                if (shootTeeth) {
                    state = RoleState.GOD;
                    shootTeeth = false;
                    behit = true;
                    yield return new WaitForSeconds(1.133f);
                    break;
                }
            }
            if (behit) {
                OpenWall(1);
                RandomSpeed();
                SetAnimation("idle", true);
                timecounting = 0f;
                while (timecounting < 2f) {
                    transform.position += new Vector3(speedX, speedy) * Time.deltaTime * info.speed;
                    timecounting += Time.deltaTime;
                    yield return new WaitForFixedUpdate();
                }
            } else {
                // Reached when 3 s pass with no tooth drop; the charge below then runs.
                break;
            }
        }

        // Aims one unit below the player and sets ATTACK, the only state in which OnTriggerEnter2D
        // deals contact damage.
        targetPos = GameManager.playerObj.transform.position - new Vector3(0f, 1f);
        dir = (targetPos - (Vector2)transform.position).normalized;
        GameObject effect = EffectManager.initPref(EffectEnum.E_QipaoBallBig, transform.position + new Vector3(0f, 1f));
        effect.transform.parent = transform;
        state = RoleState.ATTACK;
        dir = (targetPos - (Vector2)transform.position).normalized;
        // A player at or behind the boss's x is charged straight ahead, so x still reaches 18.
        if (dir.x <= 0f)
            dir = Vector3.right;
        bool bite = false;
        while (transform.position.x < 18f) {
            transform.position += (Vector3)dir * Time.deltaTime * 12f;
            // The bite fires once, on the first frame past x 9, and refills the teeth for the next
            // strike.
            if (transform.position.x > 9f && !bite) {
                bite = true;
                teethCount = 4;
                SetAnimation("att_04", false);
                AddAnimation("move", true);
            }
            yield return new WaitForFixedUpdate();
        }
       

            // The return leg mirrors and shrinks the boss, darkens it, draws it at sorting order 0
            // and hides the hp bar. Each of these is undone once it passes x -7.
            myMat.color = Color.black;
        dir = Vector3.left;
        OpenWall(1);
        skeletonAnimation.renderer.sortingOrder = 0;
        transform.localScale = new Vector3(-0.4f, 0.4f);
        if (monsterHp) {
            monsterHp.gameObject.SetActive(false);
        }
        state = RoleState.GOD;
        // Keeps the return leg at or below y 1.
        if (transform.position.y > 1f) {
            transform.position = new Vector3(transform.position.x, 1f);
        }
        while (transform.position.x > -7f) {
            transform.position += (Vector3)dir * Time.deltaTime * 5f;
            yield return new WaitForFixedUpdate();
        }
        Destroy(effect);
        SetAnimation("idle", true);
        if (monsterHp) {
            monsterHp.gameObject.SetActive(true);
        }
        transform.localScale = new Vector3(1f, 1f);
        skeletonAnimation.renderer.sortingOrder = 2;
        myMat.color = new Color(0.5019608f, 0.5019608f, 0.5019608f);
        // Hands control back to Logic, which walks the boss right in Move3 before roaming again.
        path = MovePath.Move3;
        state = RoleState.IDLE;
    }
    /// <summary>
    /// Refilling teeth also ends the stun wait in strike, since that loop requires teethCount to be
    /// 0.
    /// </summary>
    public void SetupTeeth() {
        SetAnimation("att_04", false);
        AddAnimation("idle", true);
        teethCount = 4;
    }
    IEnumerator call() {
        GameObject initgroup = Instantiate(fishgroup) as GameObject;
        // The group keeps its prefab x; only its height changes, to 20, when the boss is above y
        // -1.
        if (transform.position.y > -1f) {
            initgroup.transform.position = new Vector3(initgroup.transform.position.x, 20f);
        }
        yield return new WaitForSeconds(3f);
    }
    bool isAttacking() {
        if (skeletonAnimation) {
            if (currentAnimation == "att_03" ||
                currentAnimation == "att_02" ||
                currentAnimation == "att_04")
                return true;
        }
        return false;
    }

    public void dropteeth() {
        // Accepted only during a strike round's drift; the GOD state it sets blocks further drops
        // until strike resets the state.
        if (currentAnimation == "att_02" && teethCount > 0 && state == RoleState.ATTACKREADY) {
            // Animation name comes from the teeth left, e.g. 4 teeth plays att_01_3 and leaves 3.
            SetAnimation("att_01_" + (teethCount - 1), false);
            AddAnimation("att_02", true);
            teethCount--;
            shootTeeth = true;
            state = RoleState.GOD;
        }
    }
    void callTeeth() {
        if (faketeeth) {
            Instantiate(faketeeth, new Vector3(-5f, 5f), new Quaternion());
        }
    }
    void OnTriggerEnter2D(Collider2D c) {
        switch (c.tag) {
            case "Player":
            case "Player2p":
                if (state == RoleState.ATTACK) {
                    PlayerAttribute other = c.GetComponent<PlayerAttribute>();
                    // Damage is att rounded down, e.g. 12.7 deals 12.
                    other.LoseHp(Mathf.FloorToInt(att));

                }
                break;
        }
    }
}
