/*
 * Drives one enemy through a per-frame state machine. Update refreshes skill timers, ground
 * contact, the shadow and the health bar, then either glides the monster toward targetPos or hands
 * control to one behaviour method chosen by monstertype. Each behaviour method switches on the
 * inherited path value: walking to a drop point, riding a balloon, rope or jump up or down,
 * arriving at a point registered with gamecontrol, and falling when killed. checkHp is the shared
 * death transition, and HandleEvent turns Spine animation events into attacks, jumps and death
 * effects on the frame the animation marks them. Attacks are paced by skilltimeCounting together
 * with the cooldowns returned by getSkillCD.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Reads and writes the state it shares with MonsterFather (hp, path, dir, targetPos, balloonInit
/// and more) directly. A change of path in one frame therefore picks which case of the behaviour
/// method runs on the next frame.
/// </summary>
public class NormalMonster : MonsterFather
{
    /// <summary>
    /// Waypoints for the Fish patrol and for the editor gizmo. When the array is non-empty, Start
    /// also detaches its container and registers the monster in GameControl.monsters. Fish indexes
    /// it without a length check, so a Fish needs at least one entry.
    /// </summary>
    public Transform[] paths;
    /// <summary>
    /// Index of the waypoint Fish is heading to. It wraps to 0 after the last entry, so with three
    /// points it runs 0, 1, 2, 0.
    /// </summary>
    int pathidx=0;
    /// <summary>
    /// Gates kinematic standing in smallwolf: the body is held still only while both grounded and
    /// this flag are true. smallwolf sets it back to true when the wolf lands, moving downward, on
    /// another monster.
    /// </summary>
    public bool checkGround=true;
    /// <summary>
    /// Rotation rate factor used by Fish. Each frame the fish turns by targetRotZ times deltaTime
    /// times 3 degrees, so the turn slows as the remaining angle shrinks; 0 means no turning.
    /// </summary>
    private float targetRotZ = 0;
    /// <summary>
    /// Seconds accumulated by Fish in Move2; once it passes randomTime the fish leaves its patrol
    /// and lunges. PlayDown also adds to it while descending on the rope.
    /// </summary>
    private float timeCountingFish;
    /// <summary>
    /// Holds different units depending on the method. For Fish it is a time in seconds. The Move1
    /// branches of NormalDown, NormalFlghtUp, NormalFlghtDown and PlayDown overwrite it with a
    /// world y height at which their JUMP state ends.
    /// </summary>
    public float randomTime;
    /// <summary>
    /// Result of this frame's ground linecast, kept so smallwolf can inspect the collider it stands
    /// on.
    /// </summary>
    RaycastHit2D hit;
    private float logiccd = 0f;
	// Use this for initialization
	void Awake () {

	}
	/// <summary>
	/// Runs once before the first Update. The event hook is added only when a skeleton is assigned,
	/// so a monster without one never receives HandleEvent calls from its own animation. getSkills
	/// runs here so the cooldowns exist before NormalAttackMethod asks for them.
	/// </summary>
	void Start () {
        if(skeletonAnimation)
           skeletonAnimation.state.Event+=HandleEvent;
        getSkills();
        SetUpDiff();
        // The health bar starts hidden, although Update still feeds it a value every frame.
        if (monsterHp)monsterHp.gameObject.SetActive(false);
        // With waypoints present, the parent of the first waypoint's parent is cleared. The
        // waypoint container then stops following whatever held it, so the route stays fixed in
        // the world while the monster moves.
        if (paths.Length > 0)
        {
            paths[0].parent.parent = null;
            // Only monsters with a path are added to the shared list; Fish removes itself from it
            // when it dies.
            GameControl.monsters.Add(this);
        }
        // A bullet value of "play" overrides the inspector type, so Update routes this monster to
        // PlayDown.
        if (info.bullet == "play")
            monstertype = MonsterType.PLAY;
	}
    /// <summary>
    /// Called by Spine when an animation reaches a named event key. For PlayDown it is also called
    /// by the rope prop's skeleton. The switch turns the event name into the gameplay action timed
    /// to that frame; names without a case are ignored.
    /// </summary>
    void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        switch (e.Data.name)
        {
            case "shout":
                Shout();
                break;
            case "magic":
                break;
            // For SMALLWOLF, attack01 fires knife02 at once. Other types start the parameterless
            // Attack overload, not the two-argument coroutine defined in this class.
            case "attack01":
                if (monstertype == MonsterType.SMALLWOLF) Attack("knife02");
                else StartCoroutine(Attack());
                break;
            case "attack03":
                // attack03 throws bomb01 from the head transform.
                Attack("bomb01", head);
                break;
            case "attack02":
                // attack02 spawns a SpaceDoor prefab loaded from Resources by path. If the load
                // returns nothing, nothing is spawned.
                GameObject tempbullet = Resources.Load("Prefabs/Bullet/SpaceDoor") as GameObject;
                if (tempbullet)
                {
                    // The x position defaults to 10. With a positive x scale it is rerolled to a
                    // random value between 0 and 1. The y position is random between -0.8 and the
                    // monster's own height.
                    float posx = 10f;
                    if (transform.localScale.x > 0)
                        posx = Random.Range(0, 1f);
                    var gb = Instantiate(tempbullet, new Vector2(posx, Random.Range(-0.8f, transform.position.y)), tempbullet.transform.rotation) as GameObject;
                }
                break;
            // balloon_dead01 hands the body to physics so it drops. In scene 2 it also parents a
            // bubble effect to the body, which the FALL states later find by the name
            // E_Qipao(Clone) and destroy on landing.
            case "balloon_dead01":
                rigidbody2D.isKinematic = false;
                AudioSource.PlayClipAtPoint(SoundsManager.getByName("fall1"), transform.position);
                if (GameManager.Sceneindex == 2)
                {
                    var go = EffectManager.initPref(EffectEnum.E_Qipao, transform.position);
                    go.transform.parent = transform;
                }
                break;
            // The dead event spawns smoke and ends the monster with the fall-death type.
            case "dead":
                EffectManager.initPref(EffectEnum.E_Smoke, transform.position);
                Dead(DeadType.FALLDEAD);
                break;
            // jumpforce_up and jumpforce_down push upward with forces of 450 and 150 and set
            // gravity scale to 1. At the same gravity, the larger force gives the higher hop.
            case "jumpforce_up":
                rigidbody2D.AddForce(new Vector2(0, 450));
                rigidbody2D.gravityScale = 1;
                break;
            case "jumpforce_down":
                rigidbody2D.AddForce(new Vector2(0, 150));
                rigidbody2D.gravityScale = 1;
                break;
            // jump, jump1 and jump2 each play jump_02 once and then loop idle. jump1 also forces a
            // negative x scale and jump2 a positive one, keeping the current size.
            case "jump":
                SetAnimation("jump_02", false);
                AddAnimation("idle", true);
                break;
            case "jump1":
                SetAnimation("jump_02", false);
                AddAnimation("idle", true);
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                break;
            case "jump2":
                SetAnimation("jump_02", false);
                AddAnimation("idle", true);
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                break;
        }
    }
    /// <summary>
    /// Editor-only drawing of the waypoint route with iTween: a yellow straight-line polyline and a
    /// red smoothed path through the same points.
    /// </summary>
    void OnDrawGizmos()
    {
        if (paths.Length > 0)
        {
            iTween.DrawLine(paths, Color.yellow);
            iTween.DrawPath(paths, Color.red);
        }
    }
	// Update is called once per frame
	void Update () {
        // Every skill timer advances before any behaviour runs, so a cooldown checked later this
        // frame already includes this frame's time.
        foreach (CD tcd in cds)
        {
            tcd.update();
        }
        // Seconds since the last attack decision. NormalAttackMethod resets it to 0 each time its
        // gate opens after more than 1 second; ShipMemberAttackMethod does so after more than 4.
        skilltimeCounting += Time.deltaTime;
        // The name of the animation on track 0 is cached so ShipMemberAttack can tell when idle_02
        // is playing.
        if(skeletonAnimation)
           currentAnimation = skeletonAnimation.state.GetCurrent(0).animation.name;

        // A line from the body to the groundcheck point, hitting only the Ground layer, decides
        // ground contact. 1 << layer turns the layer index into the single-bit mask that Linecast
        // expects.
        hit = Physics2D.Linecast(transform.position, groundcheck.position, 1 << LayerMask.NameToLayer("Ground"));
        // RaycastHit2D converts to true only when a collider was hit.
        grounded = hit;
        // The tag of the surface underfoot lets the FALL states tell the landing floor
        // (DownGround) from another monster (Monster). With no hit the tag is emptied, so a stale
        // tag never matches.
        if (hit)
        {
            groundTag = hit.transform.tag;
        }
        else
        {
            groundTag = string.Empty;
        }
        // The shadow is shown only while the body is standing on ground.
        if (grounded)
        {
            shadow.enabled = true;
        }
        else
        {
            shadow.enabled = false;
        }
        if (monsterHp)
        {
            // Casting hp to float first keeps the ratio fractional: 30 of 40 gives 0.75, where
            // integer division of two ints would give 0.
            monsterHp.SetSliderValue((float)hp / maxHp);
        }
        // flytopos overrides all type logic. The monster glides toward targetPos at 2.2 units per
        // second until it is within 0.3 units.
        if (flytopos)
        {
            if (Vector2.Distance(transform.position, targetPos) > 0.3f)
            {
                var dir = ((Vector3)targetPos - transform.position).normalized;
                transform.position += dir * 2.2f * Time.deltaTime;
            }
            else if (Mathf.Abs(transform.localScale.x) < 0.45f)
            {
                // A monster whose x scale is below 0.45 in size on arrival is destroyed. A larger
                // one simply stops flying and resumes its type behaviour from the next frame.
                Destroy(gameObject);
            }
            else
            {
                flytopos = false;
            }
        }
        else
        {
            // At most one behaviour method runs per frame, chosen by monstertype. Types with no
            // case here receive only the shared updates above.
            switch (monstertype)
            {
                case MonsterType.NORMALFLY:
                    NormalFly();
                    break;
                case MonsterType.NORMALDOWN:
                    NormalDown();
                    break;
                case MonsterType.SHIPMEMBER:
                    ShipMemberAttack();
                    break;
                case MonsterType.CAPTAIN:
                    CaptainLogic();
                    break;
                case MonsterType.FISH:
                    Fish();
                    break;
                case MonsterType.FISHBROTHER:
                    fishbrother();
                    break;
                case MonsterType.FAKEDOWN:
                    FakeDown();
                    break;
                case MonsterType.PLAY:
                    PlayDown();
                    break;
                case MonsterType.SMALLWOLF:
                    smallwolf();
                    break;
                case MonsterType.FLGHTUP:
                    NormalFlghtUp();
                    break;
                case MonsterType.FLGHTDOWN:
                    NormalFlghtDown();
                    break;
            }
        }
    }
    /// <summary>
    /// Behaviour for stacking wolves: physics is frozen while standing, a wolf can ride the one
    /// below it, and path selects a walk, an attack or the death fall.
    /// </summary>
    void smallwolf()
    {
        // Landing on another monster while moving downward re-arms ground holding. If that
        // monster's Initnum is exactly one lower, this wolf becomes its child so the stack moves
        // together. For example, wolf 5 landing on wolf 4 becomes its child, while wolf 5 landing
        // on wolf 3 stays unparented.
        if (groundTag == "Monster")
        {
            if (rigidbody2D.velocity.y < 0)
            {
                checkGround = true;
                if (hit && hit.transform.GetComponent<MonsterFather>() && hit.transform.GetComponent<MonsterFather>().Initnum == Initnum - 1)
                {
                    transform.parent = hit.transform;
                }
            }

        }
        // Grounded wolves are kinematic so the stack does not slide or topple; in the air, physics
        // takes over.
        if (grounded && checkGround)
        {
            rigidbody2D.isKinematic = true;
        }
        else
        {
            rigidbody2D.isKinematic = false;
        }
        switch (path)
        {
            // Move1 and a living Move2 both hold the state at GOD. Move1 sets speed to 3, and
            // Move2 runs the shared attack routine. A kill in Move2 detaches the wolf from
            // whatever it rides before it falls.
            case MovePath.Move1:
                state = RoleState.GOD;
                speed = 3;
                break;
            case MovePath.Move2:
                if (checkHp())
                    transform.parent = null;
                else
                {
                    state = RoleState.GOD;
                    NormalAttackMethod();
                }
                break;

            // FALL finishes only on DownGround. A paused skeleton (TimeScale 0) goes to STOP3.
            // Otherwise any bubble child is removed, the landing animation and sound play, and the
            // body is frozen in STOP.
            case MovePath.FALL:
                if (grounded && groundTag == "DownGround")
                {
                    if (skeletonAnimation.state.TimeScale == 0)
                    {
                        path = MovePath.STOP3;
                    }
                    else
                    {
                        if (transform.FindChild("E_Qipao(Clone)"))
                        {
                            Destroy(transform.FindChild("E_Qipao(Clone)").gameObject);
                        }
                        SetAnimation("dead_jump", false);
                        rigidbody2D.isKinematic = true;
                        path = MovePath.STOP;
                        AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.land131), transform.position);

                    }
                }
                break;
        }

    }
    /// <summary>
    /// In Move2 the fish swims left at 2 units per second with a negative x scale and is destroyed
    /// once x drops below -10. Any other path value leaves it where it is.
    /// </summary>
    void fishbrother()
    {
        switch (path)
        {
            case MovePath.Move2:
                transform.position += Vector3.left * 2 * Time.deltaTime;
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
                if (transform.position.x < -10)
                {
                    Destroy(gameObject);
                }
                break;
        }
    }
    /// <summary>
    /// Patrols the waypoints, then lunges at the player after randomTime seconds, turning the body
    /// toward its travel direction as it goes. Death switches to a slow rise to y 2.8 followed by
    /// the Small coroutine.
    /// </summary>
    void Fish()
    {
        // Applied before the switch so the angle computed last frame keeps easing in. For example,
        // a targetRotZ of 30 over a 0.02 s frame turns the body 1.8 degrees.
        if (targetRotZ != 0)
        {
            transform.Rotate(0, 0, targetRotZ * Time.deltaTime * 3);
        }
        switch (path)
        {
            case MovePath.Move1:
                // Move1 lasts one frame: attributes are loaded with argument 1 and the patrol
                // starts.
                LoadAttribute(1);
                path = MovePath.Move2;
                break;
            case MovePath.Move2:
                timeCountingFish += Time.deltaTime;
                // Heads straight for the current waypoint. dir is the shared field, so the same
                // vector later feeds the body-angle calculation.
                dir = (Vector2)(paths[pathidx].position - transform.position).normalized;
                float angle;
                bool checkdir=false;
                // checkdir records whether facing changed this frame. The flip itself uses a
                // negative x scale when heading right and a positive one when heading left.
                if (dir.x >= 0)
                {
                    if (transform.localScale.x > 0)
                    {
                        checkdir = true;
                    }
                    transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                else if (transform.localScale.x < 0)
                {
                    checkdir = true;
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                // Moves speed units per second along dir.
                transform.position += (Vector3)dir * Time.deltaTime *speed;
                // A waypoint counts as reached within 0.1 units, after which the index advances
                // and wraps to 0 past the end.
                if (Vector2.Distance(transform.position, paths[pathidx].position) < 0.1f)
                {
                    pathidx++;
                    if (pathidx >= paths.Length)
                        pathidx = 0;
                }
                // After randomTime seconds of patrol, the target is frozen at the player's current
                // position. The lunge therefore does not track later player movement.
                if (timeCountingFish > randomTime)
                {
                    path = MovePath.JUMP;
                    targetPos = GameManager.playerObj.transform.position;
                    dir = (targetPos - (Vector2)transform.position).normalized;
                    {
                        // Facing is set once for the lunge, using the same sign rule as the
                        // patrol.
                        if (dir.x >= 0)
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        else
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                    }
                }
                // When a child named t exists, the direction from the body to it is compared with
                // dir through GameManager.Angle. That result is multiplied by 180/π to give
                // degrees, and its negation becomes the turn still to apply.
                if (transform.FindChild("t") != null)
                {
                    var targetangle=GameManager.Angle(dir, ((Vector2)transform.FindChild("t").position - (Vector2)transform.position).normalized);
                    angle = targetangle * 180 / Mathf.PI;
                    targetRotZ =-angle;
                }
                // Death during patrol resets the rotation, removes the fish from
                // GameControl.monsters and makes it kinematic, then queues the dying animations
                // before FALL lifts it.
                if (hp <= 0)
                {
                    path = MovePath.FALL;
                    targetRotZ =0;
                    transform.rotation = new Quaternion();
                    GameControl.monsters.Remove(this);
                    rigidbody2D.isKinematic = true;
                    SetAnimation("dead_01", false);
                    AddAnimation("dead_fall", true);
                }
                break;
            // JUMP re-aims the body every frame but moves only once within 3 degrees of alignment,
            // then at 7 units per second. Past x 20 it stops in STOP.
            case MovePath.JUMP:
                if (transform.FindChild("t") != null)
                {
                    var targetangle = GameManager.Angle(dir, ((Vector2)transform.FindChild("t").position - (Vector2)transform.position).normalized);
                    angle = targetangle * 180 / Mathf.PI;
                    targetRotZ = -angle;
                }
                if (Mathf.Abs(targetRotZ) < 3)
                {
                    transform.position += (Vector3)dir * Time.deltaTime * 7f;
                    if (transform.position.x > 20)
                    {
                        path = MovePath.STOP;
                    }
                }
                // Same death transition as in Move2, so a fish killed mid-lunge also rises.
                if (hp <= 0)
                {
                    path = MovePath.FALL;
                    targetRotZ = 0;
                    transform.rotation = new Quaternion();
                    GameControl.monsters.Remove(this);
                    rigidbody2D.isKinematic = true;
                    SetAnimation("dead_01", false);
                    AddAnimation("dead_fall", true);
                }
                break;
            case MovePath.ARRIVE:

                break;
            // FALL lifts the body 1 unit per second until y reaches 2.8, then starts Small once
            // and parks in STOP so the coroutine is not restarted.
            case MovePath.FALL:
                if (transform.position.y < 2.8f)
                {
                    transform.position += Vector3.up * Time.deltaTime;
                }
                else
                {
                    StartCoroutine(Small());
                    path = MovePath.STOP;
                }
                break;
            case MovePath.STOP:

                break;

        }
    }
    /// <summary>
    /// Contact damage applies only to monster_fish01. Touching either player plays att_01 and
    /// deducts att rounded down, so an att of 7.9 removes 7. Other monster names ignore the
    /// trigger.
    /// </summary>
    void OnTriggerEnter2D(Collider2D c)
    {
        switch (c.tag)
        {
            case "Player":
            case "Player2p":
                if (monstername == MonsterName.monster_fish01)
                {
                    SetAnimation("att_01", false);
                    AddAnimation("idle", true);
                    var player = c.GetComponent<PlayerAttribute>();
                    player.LoseHp(Mathf.FloorToInt(att));
                }
                break;
        }
    }
    /// <summary>
    /// In Move2 the captain is pinned to a negative x scale. On the frame checkHp reports death,
    /// gravity scale 1 and a dynamic body let it drop; a living captain takes no action here.
    /// </summary>
    void CaptainLogic()
    {
        switch (path)
        {
            case MovePath.Move2:
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);//force right
                if (checkHp())
                {
                    rigidbody2D.gravityScale = 1;
                    rigidbody2D.isKinematic = false;
                }
                else
                {

                }


                break;

        }
    }
    /// <summary>
    /// A living ship member in Move2 attacks only while idle_02 is the current animation, so a bomb
    /// wind-up or strike already in progress is not restarted. A kill detaches it from its parent.
    /// </summary>
    void ShipMemberAttack()
    {
        switch (path)
        {
            case MovePath.Move2:
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);//force right
                if (checkHp())
                {
                    transform.parent = null;
                }
                else
                {
                    if (currentAnimation == "idle_02")
                    {
                        ShipMemberAttackMethod();
                    }
                }

                break;
            // FALL turns physics on every frame and removes the health bar, then waits for a
            // DownGround landing. A paused skeleton goes to STOP3 instead of playing the landing.
            case MovePath.FALL:
                rigidbody2D.isKinematic = false;
                rigidbody2D.gravityScale = 1;
                if (monsterHp)
                {
                    Destroy(monsterHp.gameObject);
                }
                if (grounded && groundTag == "DownGround")
                {
                    if (skeletonAnimation.state.TimeScale == 0)
                    {
                        path = MovePath.STOP3;
                    }
                    else
                    {
                        SetAnimation("dead_jump", false);
                        rigidbody2D.isKinematic = true;
                        path = MovePath.STOP;
                        AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.land131), transform.position);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Spawns the balloon prefab named by balloonName at balloonPos and ties the monster to it.
    /// When no prefab comes back, nothing happens and balloonInit keeps its previous value. The
    /// Move2 states treat a null value there as a lost balloon.
    /// </summary>
    private void initBalloon(BalloonType type)
    {
        var go = Global.foodielocation.getBalloonobj(balloonName);
        if (go)
        {
            var balloon = Instantiate(go, balloonPos.position, new Quaternion()) as GameObject;
            var balloonScript=balloon.GetComponent<Balloon>();
            // balloonscale multiplies the prefab scale, and 0 means leave it unchanged; 1.5 gives
            // a balloon half again as large.
            if (info.balloonscale != 0)
            {
                balloon.transform.localScale *= info.balloonscale;
            }
            // Stored so the Move2 states can detect a popped balloon through the null check and
            // checkHp can release it.
            balloonInit = balloonScript;
            // In scene 2, outside the two flight modes, the monster is also parented to the
            // balloon so it moves with it directly.
            if(GameManager.gamemode!=GameMode.LOCALFLGHT&&GameManager.gamemode!=GameMode.AIFLGHT&& GameManager.Sceneindex == 2)
            transform.parent = balloonScript.transform;
            // The balloon receives its type, this monster and the inherited balloonSpeed.
            balloonScript.btype = type;
            balloonScript.mf = this;
            balloonScript.speed = balloonSpeed;
            // A distance joint set to the current gap keeps the monster's rigidbody hanging at
            // that distance from the balloon.
            var balloonJoint = balloon.AddComponent<DistanceJoint2D>();
            balloonJoint.connectedBody = rigidbody2D;
            balloonJoint.distance = Vector2.Distance(balloonPos.position, transform.position);
        }
    }
    /// <summary>
    /// Shared death check. With hp above 0 it returns false and changes nothing. At or below 0 it
    /// runs the whole death transition and returns true. It sets path to FALL, so a caller in Move2
    /// or JUMP does not reach it again next frame.
    /// </summary>
    bool checkHp()
    {
        if (hp <= 0)
        {
            // Rope and root props are removed and the monster detached first, so the body falls
            // free.
            if (ropebear)
            {
                transform.parent = null;
                Destroy(ropebear);
            }
            if(root)
            {
                Destroy(root);
            }
            checkEnergy();
            tag = "DEAD";
            // A living balloon is released with fly rather than destroyed.
            if (balloonInit)
            {
                balloonInit.fly();
            }
            transform.parent = null;
            path = MovePath.FALL;
            // The score popup appears only when gamecontrol is set. It is placed from
            // pointInitTrans and the body, both converted to UI coordinates, and carries
            // pointvalue.
            if(gamecontrol)
            gamecontrol.InitPoint(GameManager.WorldToUI(pointInitTrans.position), GameManager.WorldToUI(transform.position), Color.white, pointvalue, false,joycontrol);
            AudioSource.PlayClipAtPoint(SoundsManager.getByName("fall1"), transform.position);
            SetAnimation("dead_01", false);
            AddAnimation("dead_fall", true);
            if (ropebear)
            {
                transform.parent = null;
                Destroy(ropebear);
            }
            if (root)
            {
                Destroy(root);
            }
            // Every linked faker is killed with this monster and the list is cleared, so a later
            // call finds it empty.
            foreach (var faker in fakers)
            {
                if (faker)
                {
                    faker.hp = 0;
                }
            }
            fakers.Clear();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Balloon ascent; nothing runs until needPos holds a drop point. The monster walks to
    /// needPos[0].x on the ground, then either hops (canJump) or takes a balloon, and rises until y
    /// passes 3.5. It then registers as a danger and walks to its arrival point. Losing the balloon
    /// or its hp drops it into FALL, and STOP2 or STOP3 end it.
    /// </summary>
    void NormalFly()
    {
        if (needPos.Count > 0)
        {
            switch (path)
            {
                case MovePath.Move1:
                    if (grounded)
                    {
                        // movetoTarget returns true on the frame the monster is within 0.1 units
                        // of the drop point, and only then is the launch configured.
                        if (movetoTarget(new Vector3(needPos[0].x, transform.position.y)))
                        {

                            // In the two-player endless mode, Random.Range(0, 100) returns 0 to
                            // 99, so <= 50 is a 51 in 100 chance of a positive x scale with p2
                            // set. That chance applies only while the second player is alive. If
                            // the first player is dead, this branch is always taken.
                            if (GameManager.gamemode == GameMode.INFINITE2P)
                            {
                                if ((Random.Range(0, 100) <= 50 && GameManager.playerState2p != RoleState.DEAD) || GameManager.playerState == RoleState.DEAD)
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x)*1, transform.localScale.y, 1);//force right
                                    p2 = true;
                                }
                                else
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);//force left
                                }
                            }
                            else
                            {
                                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);//force left
                            }
                            // The collider becomes a trigger, so the body stops colliding
                            // physically while it rises.
                            GetComponent<BoxCollider2D>().isTrigger = true;
                            if (canJump)
                            {
                                SetAnimation("jump_up", false);
                                AddAnimation("idle", true);
                                path = MovePath.JUMP;
                            }
                            else
                            {
                                initBalloon(BalloonType.NORMAL);
                                path = MovePath.Move2;
                                rigidbody2D.gravityScale = 1;
                                SetAnimation("idle", true);
                            }
                        }
                    }
                    break;
                // JUMP waits for the hop to carry the body above a threshold drawn fresh each
                // frame between -2 and -1. It therefore fires by y -1 at the latest, then attaches
                // a balloon.
                case MovePath.JUMP:
                    if (!checkHp())
                    {
                        if (transform.position.y > Random.Range(-2f, -1f))
                        {
                            initBalloon(BalloonType.NORMAL);
                            path = MovePath.Move2;
                        }
                    }
                    break;
                // Move2 with balloonInit gone means the balloon was destroyed. The monster dies at
                // once: it is tagged DEAD, plays the pop animation and gets a 200 upward push
                // before falling.
                case MovePath.Move2:
                    if (balloonInit == null)
                    {
                        tag = "DEAD";
                        hp = 0;
                       path= MovePath.FALL;
                       SetAnimation("balloon_dead01", false);
                       AddAnimation("dead_fall", true);
                       rigidbody2D.AddForce(new Vector2(0,200));
                    }
                    else
                    {
                        // Above y 3.5 the ride is over. The balloon leaves, the monster is
                        // registered with gamecontrol, and it takes its arrival point from there.
                        if (transform.position.y > 3.5)
                        {
                            balloonInit.BalloonGo();
                            path = MovePath.ARRIVE;
                            gamecontrol.AddDangerMonster(this);
                            targetPos = gamecontrol.getArrivePos(this);
                        }
                        else
                        {
                            // During the rise, a death ends this frame's work. A live monster
                            // starts Froze while any E_SlowDown effect exists in the scene, passes
                            // (5, 0) to Bigsorption while an E_DarkHoleBig exists, and then may
                            // attack.
                            if (checkHp())
                            {
                                break;
                            }
                            if (GameObject.Find("E_SlowDown(Clone)") != null)
                            {
                                StartCoroutine(Froze());
                            }
                            if (GameObject.Find("E_DarkHoleBig(Clone)") != null)
                            {
                                Bigsorption(new Vector2(5, 0));
                            }
                            NormalAttackMethod();
                        }
                    }
                    break;
                // Move3 only waits for the same y 3.5 exit, with no attack and no lost-balloon
                // check.
                case MovePath.Move3:
                    if (transform.position.y > 3.5)
                    {
                        balloonInit.BalloonGo();
                        path = MovePath.ARRIVE;
                        gamecontrol.AddDangerMonster(this);
                        targetPos = gamecontrol.getArrivePos(this);
                    }
                    break;
                // ARRIVE detaches the body, drops the health bar and switches to STOP2 if hp is
                // gone. The movement below still runs this frame.
                case MovePath.ARRIVE:
                    transform.parent = null;
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    if (hp <= 0)
                    {
                        path = MovePath.STOP2;
                    }
                    // Only on the ground: gravity is off, the target is flattened to the current
                    // height, and dir is recomputed only when zero. movetoTarget leaves dir set,
                    // so the heading written during the Move1 walk is kept unless something
                    // cleared it.
                    if (grounded)
                    {
                        rigidbody2D.gravityScale = 0;
                        targetPos = new Vector2(targetPos.x, transform.position.y);
                        if (dir == Vector2.zero)
                        {
                            dir = (targetPos - (Vector2)transform.position).normalized;
                        }
                        if (targetPos.x > transform.position.x)
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        else
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        // While more than 0.2 units away and still dynamic, the body steps 2 units
                        // per second. Once close, or once kinematic, it stops, idles and takes a
                        // positive x scale.
                        if (Vector2.Distance(transform.position, targetPos) > 0.2f && !rigidbody2D.isKinematic)
                        {
                            rigidbody2D.isKinematic = true;
                            rigidbody2D.isKinematic = false;
                            transform.position += (Vector3)dir * 2 * Time.deltaTime;
                            SetAnimation("run", true);
                        }
                        else
                        {
                            rigidbody2D.isKinematic = true;
                            SetAnimation("idle", true);
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);//time to attack
                        }

                    }
                    break;
                // FALL removes any health bar and waits for DownGround. A skeleton paused at
                // TimeScale 0 ends in STOP3 with the ice effect. Otherwise the landing animation
                // and sound play, and STOP leaves the body lying there.
                case MovePath.FALL:
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    if (grounded && groundTag == "DownGround")
                    {
                        if (skeletonAnimation.state.TimeScale == 0)
                        {
                            path = MovePath.STOP3;
                        }
                        else
                        {
                            SetAnimation("dead_jump", false);
                            rigidbody2D.isKinematic = true;
                            path = MovePath.STOP;
                            AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.land131), transform.position);

                        }
                    }
                    break;
                case MovePath.STOP:

                    break;
                // STOP2 and STOP3 both call Dead with the fall type and RemoveDangerMonster with
                // Initnum and queueNum. They differ only in the effect spawned: smoke or ice.
                case MovePath.STOP2:
                    Dead(DeadType.FALLDEAD);
                    EffectManager.initPref(EffectEnum.E_Smoke, transform.position);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);
                    break;
                case MovePath.STOP3:
                    Dead(DeadType.FALLDEAD);
                    EffectManager.initPref(EffectEnum.E_IceGround, transform.position);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);
                    break;
            }
        }
    }
    /// <summary>
    /// Steps toward targetPos at the inherited speed and reports arrival, rewriting dir and the
    /// facing on every call, including the arrival frame. For example, speed 3 over 0.02 s frames
    /// gives 0.06 units per step. From 0.5 units away, seven steps bring the gap to 0.08, and the
    /// next call returns true.
    /// </summary>
    public bool movetoTarget(Vector2 targetPos)
    {
        dir = (targetPos - (Vector2)transform.position).normalized;
        float movespeed = speed*1;
        // A target to the right gives a negative x scale; one level with or left of the body gives
        // a positive one.
        if (targetPos.x > transform.position.x)
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        if (Vector2.Distance(transform.position, targetPos) >= 0.1f)
        {
            transform.position += (Vector3)dir * movespeed * Time.deltaTime;
            SetAnimation("run", true);
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Descent from the top. After walking to the drop point, the monster jumps down (canJump),
    /// hops into water in scene 2, or hangs from a falling balloon, until y drops below -4.2. It
    /// then walks to its arrival point and stays there. Each launch adds one to
    /// gamecontrol.progressMonsterCount when gamecontrol is set.
    /// </summary>
    void NormalDown()
    {
        if (needPos.Count > 0)
        {
            switch (path)
            {
                case MovePath.Move1:
                    if (grounded)
                    {
                        // A monster already right of the drop point is snapped onto it, so
                        // movetoTarget succeeds at once and the monster never walks left.
                        if (transform.position.x > needPos[0].x)
                        {
                            transform.position = new Vector3(needPos[0].x, transform.position.y);
                        }
                        if (movetoTarget(new Vector3(needPos[0].x, transform.position.y)))
                        {

                            // Snapping removes the remaining gap of up to 0.1 units, so the launch
                            // starts exactly at the drop x.
                            transform.position = new Vector3(needPos[0].x, transform.position.y);
                            GetComponent<Collider2D>().isTrigger = true;
                            if (GameManager.gamemode == GameMode.INFINITE2P)
                            {
                                if ((Random.Range(0, 100) <= 50 && GameManager.playerState2p != RoleState.DEAD)||GameManager.playerState==RoleState.DEAD)
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, transform.localScale.y, 1);//force right
                                    p2 = true;
                                }
                                else
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);//force left
                                }
                            }
                            else
                            {
                                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);//force left
                            }
                            // randomTime becomes a height here: JUMP waits until y falls below a
                            // value between 1 and 2. For tribble monsters the value is between 2
                            // and 2.5, so during the descent they switch sooner.
                            if (canJump)
                            {
                                SetAnimation("jump_down", false);
                                AddAnimation("idle", true);
                                path = MovePath.JUMP;
                                randomTime = Random.Range(1, 2f);
                                if (info.bullet == "tribble")
                                    randomTime = Random.Range(2, 2.5f);
                            }
                            else if (GameManager.Sceneindex == 2)
                            {
                                // The water hop pushes up with a force of 150 at gravity scale 1,
                                // and JUMPWATER attaches the balloon once y is below 3.
                                rigidbody2D.AddForce(new Vector2(0, 150));
                                rigidbody2D.gravityScale = 1;
                                AddAnimation("idle", true);
                                path = MovePath.JUMPWATER;
                            }
                            else
                            {
                                // Without a jump, the balloon is attached at once and gravity
                                // scale is set to 1.5.
                                initBalloon(BalloonType.FALL);
                                rigidbody2D.gravityScale = 1.5f;
                                path = MovePath.Move2;
                                SetAnimation("idle", true);
                            }
                            if (gamecontrol)
                            {
                                gamecontrol.progressMonsterCount += 1;

                            }
                        }
                    }
                    break;
                case MovePath.JUMP:
                    if (!checkHp())
                    {
                        // Crossing the randomTime height switches to Move2, runs Tribble for
                        // tribble monsters and attaches a FALL balloon.
                        if (transform.position.y < randomTime)
                        {
                            path = MovePath.Move2;
                            if (info.bullet == "tribble")
                                Tribble();
                            initBalloon(BalloonType.FALL);
                        }
                    }
                    break;
                case MovePath.JUMPWATER:
                    if (!checkHp())
                    {
                        if (transform.position.y < 3f)
                        {
                            initBalloon(BalloonType.FALL);
                            path = MovePath.Move2;
                        }
                    }
                    break;
                case MovePath.Move2:
                    // A lost balloon kills the monster: tag DEAD, hp 0, a 400 upward push before
                    // the fall, and every faker zeroed and the list cleared, as checkHp does.
                    if (balloonInit == null)
                    {
                        tag = "DEAD";
                        hp = 0;
                        path = MovePath.FALL;
                        SetAnimation("balloon_dead01", false);
                        AddAnimation("dead_fall", true);
                        rigidbody2D.AddForce(new Vector2(0,400));
                        foreach (var faker in fakers)
                        {
                            if (faker)
                            {
                                faker.hp = 0;
                            }
                        }
                        fakers.Clear();
                    }
                    else
                    {
                        // Reaching y -4.2 ends the descent. Above it, a living monster may start
                        // Froze and attack; unlike NormalFly, there is no E_DarkHoleBig check
                        // here.
                        if (transform.position.y < -4.2)
                        {
                            balloonInit.BalloonGo();
                            path = MovePath.ARRIVE;
                            gamecontrol.AddDangerMonster(this);
                            targetPos = gamecontrol.getArrivePos(this);
                        }
                        else
                        {
                            if (checkHp())
                            {
                                break;
                            }
                            if (GameObject.Find("E_SlowDown(Clone)") != null)
                            {
                                StartCoroutine(Froze());
                            }
                            NormalAttackMethod();
                        }
                    }
                    break;
                case MovePath.Move3:
                    if (transform.position.y < -4.2f)
                    {
                        balloonInit.BalloonGo();
                        path = MovePath.ARRIVE;
                        gamecontrol.AddDangerMonster(this);
                        targetPos = gamecontrol.getArrivePos(this);
                    }
                    break;
                case MovePath.ARRIVE:
                    // ARRIVE first hides the absorb weapon if one is set. The walk then keeps the
                    // body kinematic and uses a 0.5 unit stop radius.
                    if (absorbWeapon != null)
                    {
                        absorbWeapon.SetActive(false);
                    }
                    transform.parent = null;
                    if (hp <= 0)
                    {
                        path = MovePath.STOP2;
                    }
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    if (grounded)
                    {
                        rigidbody2D.gravityScale = 0;
                        targetPos = new Vector2(targetPos.x, transform.position.y);
                        if (dir == Vector2.zero)
                        {
                            dir = (targetPos - (Vector2)transform.position).normalized;
                        }
                        if (targetPos.x > transform.position.x)
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        else
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        rigidbody2D.isKinematic = true;
                        // The two empty branches catch an overshoot: dir points right but the body
                        // is already right of the target, or the mirror case. No step is taken,
                        // and control falls through to the resting code. For example, with dir.x
                        // 1, x at 4 and a target at 3, the body stays put.
                        if (Vector2.Distance(transform.position, targetPos) > 0.5f)
                        {
                            if (dir.x > 0 && transform.position.x > targetPos.x)
                            {

                            }
                            else if (dir.x < 0 && transform.position.x < targetPos.x)
                            {

                            }
                            else
                            {
                                // The break leaves the switch, so the resting code below runs only
                                // on frames without a step.
                                transform.position += (Vector3)dir * 2 * Time.deltaTime;
                                SetAnimation("run", true);
                                break;
                            }
                        }
                        // At rest the state becomes GOD. A height gap above 0.1 clears dir so it
                        // is recomputed next frame.
                        state = RoleState.GOD;
                        if (Mathf.Abs(targetPos.y - transform.position.y) > 0.1f)
                        {
                            dir = Vector2.zero;
                        }
                        transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                    }
                    break;
                case MovePath.FALL:
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    // Same landing rule as NormalFly, except that a bubble child named
                    // E_Qipao(Clone) is destroyed before the landing animation.
                    if (grounded && groundTag == "DownGround")
                    {
                        if (skeletonAnimation.state.TimeScale == 0)
                        {
                            path = MovePath.STOP3;
                        }else{
                        if (transform.FindChild("E_Qipao(Clone)"))
                        {
                            Destroy(transform.FindChild("E_Qipao(Clone)").gameObject);
                        }
                        SetAnimation("dead_jump", false);
                        rigidbody2D.isKinematic = true;
                        path = MovePath.STOP;
                        AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.land131), transform.position);
                         }
                    }
                    break;
                case MovePath.STOP:

                    break;
                case MovePath.STOP2:
                    Dead(DeadType.FALLDEAD);
                    EffectManager.initPref(EffectEnum.E_Smoke, transform.position);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);
                    break;
                case MovePath.STOP3:
                    Dead(DeadType.FALLDEAD);
                    EffectManager.initPref(EffectEnum.E_IceGround, transform.position);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);
                    break;
            }
        }
    }
    /// <summary>
    /// Balloon ascent for the two flight modes. Unlike NormalFly, the rise moves the transform
    /// directly and ends above y 3.34. The arrival walk heads to gamecontrol.initPos and finishes
    /// in STOP3, which calls Dead with the BLACKHOLE type.
    /// </summary>
    void NormalFlghtUp()
    {
        if (needPos.Count > 0)
        {
            switch (path)
            {
                case MovePath.Move1:
                    if (grounded)
                    {
                        if (movetoTarget(new Vector3(needPos[0].x, transform.position.y)))
                        {

                            transform.position = new Vector3(needPos[0].x, transform.position.y);
                            GetComponent<Collider2D>().isTrigger = true;
                            // A side is picked at random only in the flight modes; elsewhere the
                            // current facing is kept rather than forced.
                            if (GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT)
                            {
                                if ((Random.Range(0, 100) <= 50 && GameManager.playerState2p != RoleState.DEAD) || GameManager.playerState == RoleState.DEAD)
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, transform.localScale.y, 1);//force right
                                    p2 = true;
                                }
                                else
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);//force left
                                }
                            }
                            if (canJump)
                            {
                                SetAnimation("jump_down", false);
                                AddAnimation("idle", true);
                                path = MovePath.JUMP;
                                // JUMP here also waits for y to drop below randomTime before
                                // attaching a NORMAL balloon.
                                randomTime = Random.Range(1, 2f);
                                if (info.bullet == "tribble")
                                    randomTime = Random.Range(2, 2.5f);
                            }
                            else
                            {
                                initBalloon(BalloonType.NORMAL);
                                rigidbody2D.gravityScale = 1.5f;
                                path = MovePath.Move2;
                                SetAnimation("idle", true);
                            }
                            if (gamecontrol)
                            {
                                gamecontrol.progressMonsterCount += 1;

                            }
                        }
                    }
                    break;
                case MovePath.JUMP:
                    if (!checkHp())
                    {
                        if (transform.position.y < randomTime)
                        {
                            path = MovePath.Move2;
                            if (info.bullet == "tribble")
                                Tribble();
                            initBalloon(BalloonType.NORMAL);
                        }
                    }
                    break;
                case MovePath.JUMPWATER:
                    if (!checkHp())
                    {
                        if (transform.position.y < 3f)
                        {
                            initBalloon(BalloonType.NORMAL);
                            path = MovePath.Move2;
                        }
                    }
                    break;
                case MovePath.Move2:
                    // Rise speed is half of balloonSpeed, halved again under SpeedDown or cut to
                    // 80% under SpeedDownSmall. For example, a balloonSpeed of 4 gives 2 units per
                    // second, 1 under SpeedDown and 1.6 under SpeedDownSmall.
                    float speed1 = balloonSpeed/2;//balloon speed
                    if (balloonInit == null)
                    {
                        // On this lost-balloon path checkEnergy is also called before the death
                        // state is set.
                        checkEnergy();
                        tag = "DEAD";
                        hp = 0;
                        path = MovePath.FALL;
                        SetAnimation("balloon_dead01", false);
                        AddAnimation("dead_fall", true);
                        rigidbody2D.AddForce(new Vector2(0,400));
                        foreach (var faker in fakers)
                        {
                            if (faker)
                            {
                                faker.hp = 0;
                            }
                        }
                        fakers.Clear();
                    }
                    else
                    {
                        // Above y 3.34 the ride ends. The second assignment leaves targetPos at
                        // gamecontrol.initPos.
                        if (transform.position.y > 3.34f)
                        {
                            balloonInit.BalloonGo();
                            path = MovePath.ARRIVE;
                            gamecontrol.AddDangerMonster(this);
                            targetPos = gamecontrol.getArrivePos(this);
                            targetPos = new Vector2(gamecontrol.initPos.position.x, gamecontrol.initPos.position.y);
                        }
                        else
                        {
                            // A kill during the rise adds a 400 upward push on top of the checkHp
                            // transition.
                            if (checkHp())
                            {
                                rigidbody2D.AddForce(new Vector2(0, 400));
                                break;
                            }
                            {
                                if (GameObject.Find("E_SlowDown(Clone)") != null)
                                {
                                    StartCoroutine(Froze());
                                }
                                if (GameManager.SpeedDown)
                                {
                                    speed1 *= 0.5f;
                                }else if (GameManager.SpeedDownSmall)
                                {
                                    speed1 *= 0.8f;
                                }
                                transform.position += Vector3.up * speed1 * Time.deltaTime;
                            }
                            NormalAttackMethod();
                        }
                    }
                    break;
                case MovePath.Move3:
                    if (transform.position.y < -4.2f)
                    {
                        balloonInit.BalloonGo();
                        path = MovePath.ARRIVE;
                        gamecontrol.AddDangerMonster(this);
                        targetPos = gamecontrol.getArrivePos(this);
                    }
                    break;
                // ARRIVE here is not gated on grounded and re-reads initPos every frame. When the
                // body rests at the target, path goes straight to STOP3.
                case MovePath.ARRIVE:
                    transform.parent = null;
                    if (hp <= 0)
                    {
                        path = MovePath.STOP2;
                    }
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    {
                        rigidbody2D.gravityScale = 0;
                        targetPos = new Vector2(gamecontrol.initPos.position.x, gamecontrol.initPos.position.y);
                        if (dir == Vector2.zero)
                        {
                            dir = (targetPos - (Vector2)transform.position).normalized;
                        }
                        if (targetPos.x > transform.position.x)
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        else
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        rigidbody2D.isKinematic = true;
                        // Same 0.5 unit stop radius and overshoot test as NormalDown.
                        if (Vector2.Distance(transform.position, targetPos) > 0.5f)
                        {
                            if (dir.x > 0 && transform.position.x > targetPos.x)
                            {

                            }
                            else if (dir.x < 0 && transform.position.x < targetPos.x)
                            {

                            }
                            else
                            {
                                transform.position += (Vector3)dir * 2 * Time.deltaTime;
                                SetAnimation("run", true);
                                break;
                            }
                        }
                        state = RoleState.GOD;
                        if (Mathf.Abs(targetPos.y - transform.position.y) > 0.1f)
                        {
                            dir = Vector2.zero;
                        }
                        transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        // Reaching the spot ends the monster through STOP3 on the next frame.
                        path = MovePath.STOP3;
                    }
                    break;
                case MovePath.FALL:
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    if (grounded && groundTag == "DownGround")
                    {
                        if (skeletonAnimation.state.TimeScale == 0)
                        {
                            path = MovePath.STOP3;
                        }
                        else
                        {
                            if (transform.FindChild("E_Qipao(Clone)"))
                            {
                                Destroy(transform.FindChild("E_Qipao(Clone)").gameObject);
                            }
                            SetAnimation("dead_jump", false);
                            rigidbody2D.isKinematic = true;
                            path = MovePath.STOP;
                            AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.land131), transform.position);
                        }
                    }
                    break;
                case MovePath.STOP:

                    break;
                case MovePath.STOP2:
                    Dead(DeadType.FALLDEAD);
                    EffectManager.initPref(EffectEnum.E_Smoke, transform.position);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);
                    break;
                // STOP3 ends with the BLACKHOLE death type and no effect, whether it was reached
                // by arriving or by a paused landing.
                case MovePath.STOP3:
                    Dead(DeadType.BLACKHOLE);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);

                    break;
            }
        }
    }
    /// <summary>
    /// Descent for the flight modes. It behaves like NormalDown until the ride ends below y -4.2,
    /// where the target becomes gamecontrol.initPosDown. ARRIVE then walks horizontally toward it
    /// and finishes in STOP3 with the BLACKHOLE death type.
    /// </summary>
    void NormalFlghtDown()
    {
        if (needPos.Count > 0)
        {
            switch (path)
            {
                case MovePath.Move1:
                    if (grounded)
                    {
                        if (movetoTarget(new Vector3(needPos[0].x, transform.position.y)))
                        {

                            transform.position = new Vector3(needPos[0].x, transform.position.y);
                            GetComponent<Collider2D>().isTrigger = true;
                            if (GameManager.gamemode == GameMode.AIFLGHT || GameManager.gamemode == GameMode.LOCALFLGHT)
                            {
                                if ((Random.Range(0, 100) <= 50 && GameManager.playerState2p != RoleState.DEAD) || GameManager.playerState == RoleState.DEAD)
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, transform.localScale.y, 1);//force right
                                    p2 = true;
                                }
                                else
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);//force left
                                }
                            }
                            if (canJump)
                            {
                                SetAnimation("jump_down", false);
                                AddAnimation("idle", true);
                                path = MovePath.JUMP;
                                randomTime = Random.Range(1, 2f);
                                if (info.bullet == "tribble")
                                    randomTime = Random.Range(2, 2.5f);
                            }
                            else if (GameManager.Sceneindex == 2)
                            {
                                rigidbody2D.AddForce(new Vector2(0, 150));
                                rigidbody2D.gravityScale = 1;
                                AddAnimation("idle", true);
                                path = MovePath.JUMPWATER;
                            }
                            else
                            {
                                initBalloon(BalloonType.FALL);
                                rigidbody2D.gravityScale = 1.5f;
                                path = MovePath.Move2;
                                SetAnimation("idle", true);
                            }
                            if (gamecontrol)
                            {
                                gamecontrol.progressMonsterCount += 1;

                            }
                        }
                    }
                    break;
                case MovePath.JUMP:
                    if (!checkHp())
                    {
                        if (transform.position.y < randomTime)
                        {
                            path = MovePath.Move2;
                            if (info.bullet == "tribble")
                                Tribble();
                            initBalloon(BalloonType.FALL);
                        }
                    }
                    break;
                case MovePath.JUMPWATER:
                    if (!checkHp())
                    {
                        if (transform.position.y < 3f)
                        {
                            initBalloon(BalloonType.FALL);
                            path = MovePath.Move2;
                        }
                    }
                    break;
                case MovePath.Move2:
                    if (balloonInit == null)
                    {
                        checkEnergy();
                        tag = "DEAD";
                        hp = 0;
                        path = MovePath.FALL;
                        SetAnimation("balloon_dead01", false);
                        AddAnimation("dead_fall", true);
                        rigidbody2D.AddForce(new Vector2(0,400));
                        foreach (var faker in fakers)
                        {
                            if (faker)
                            {
                                faker.hp = 0;
                            }
                        }
                        fakers.Clear();
                    }
                    else
                    {
                        // The ride ends below y -4.2, as in NormalDown.
                        if (transform.position.y < -4.2)
                        {
                            balloonInit.BalloonGo();
                            path = MovePath.ARRIVE;
                            gamecontrol.AddDangerMonster(this);
                            // Only the x of initPosDown matters in the end, because ARRIVE
                            // flattens the target to the current height every frame.
                            targetPos = new Vector2(gamecontrol.initPosDown.position.x, gamecontrol.initPosDown.position.y);
                        }
                        else
                        {
                            if (checkHp())
                            {
                                break;
                            }
                            if (GameObject.Find("E_SlowDown(Clone)") != null)
                            {
                                StartCoroutine(Froze());
                            }
                            NormalAttackMethod();
                        }
                    }
                    break;
                case MovePath.Move3:
                    if (transform.position.y < -4.2f)
                    {
                        balloonInit.BalloonGo();
                        path = MovePath.ARRIVE;
                        gamecontrol.AddDangerMonster(this);
                        targetPos = gamecontrol.getArrivePos(this);
                    }
                    break;
                case MovePath.ARRIVE:
                    transform.parent = null;
                    if (hp <= 0)
                    {
                        path = MovePath.STOP2;
                    }
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    {
                        rigidbody2D.gravityScale = 0;
                        targetPos = new Vector2(targetPos.x, transform.position.y);
                        if (dir == Vector2.zero)
                        {
                            dir = (targetPos - (Vector2)transform.position).normalized;
                        }
                        if (targetPos.x > transform.position.x)
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        else
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        rigidbody2D.isKinematic = true;
                        if (Vector2.Distance(transform.position, targetPos) > 0.5f)
                        {
                            if (dir.x > 0 && transform.position.x > targetPos.x)
                            {

                            }
                            else if (dir.x < 0 && transform.position.x < targetPos.x)
                            {

                            }
                            else
                            {
                                transform.position += (Vector3)dir * 2 * Time.deltaTime;
                                SetAnimation("run", true);
                                break;
                            }
                        }
                        state = RoleState.GOD;
                        if (Mathf.Abs(targetPos.y - transform.position.y) > 0.1f)
                        {
                            dir = Vector2.zero;
                        }
                        transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        path = MovePath.STOP3;
                    }
                    break;
                case MovePath.FALL:
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    if (grounded && groundTag == "DownGround")
                    {
                        if (skeletonAnimation.state.TimeScale == 0)
                        {
                            path = MovePath.STOP3;
                        }
                        else
                        {
                            if (transform.FindChild("E_Qipao(Clone)"))
                            {
                                Destroy(transform.FindChild("E_Qipao(Clone)").gameObject);
                            }
                            SetAnimation("dead_jump", false);
                            rigidbody2D.isKinematic = true;
                            path = MovePath.STOP;
                            AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.land131), transform.position);
                        }
                    }
                    break;
                case MovePath.STOP:

                    break;
                case MovePath.STOP2:
                    Dead(DeadType.FALLDEAD);
                    EffectManager.initPref(EffectEnum.E_Smoke, transform.position);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);
                    break;
                case MovePath.STOP3:
                    Dead(DeadType.BLACKHOLE);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);

                    break;
            }
        }
    }
    /// <summary>
    /// Descent on a rope prop. After the walk and a low-gravity jump, crossing the randomTime
    /// height spawns the RopeBear prefab, parents the monster to its transNeed and listens to its
    /// skeleton's events. The rope then lowers at 0.5 units per second until y -3. There the
    /// monster lets go, falls, and walks to its arrival point once grounded.
    /// </summary>
    void PlayDown()
    {
        if (needPos.Count > 0)
        {
            switch (path)
            {
                case MovePath.Move1:
                    if (grounded)
                    {
                        if (movetoTarget(new Vector3(needPos[0].x, transform.position.y)))
                        {

                            transform.position = new Vector3(needPos[0].x, transform.position.y);
                            GetComponent<Collider2D>().isTrigger = true;
                            if (GameManager.gamemode == GameMode.INFINITE2P)
                            {
                                if ((Random.Range(0, 100) <= 50 && GameManager.playerState2p != RoleState.DEAD) || GameManager.playerState == RoleState.DEAD)
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * 1, transform.localScale.y, 1);//force right
                                    p2 = true;
                                }
                                else
                                {
                                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);//force left
                                }
                            }
                            else
                            {
                                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);//force left
                            }
                            if (canJump)
                            {
                                SetAnimation("jump_02", false);
                                AddAnimation("idle", true);
                                path = MovePath.JUMP;
                                // Gravity scale 0.5 slows this jump, and randomTime, between 1.5
                                // and 2, is the y height where the rope takes over.
                                randomTime = Random.Range(1.5f, 2f);
                                rigidbody2D.gravityScale = 0.5f;

                            }
                            else if (GameManager.Sceneindex == 2)
                            {
                                rigidbody2D.AddForce(new Vector2(0, 150));
                                rigidbody2D.gravityScale = 1;
                                AddAnimation("idle", true);
                                path = MovePath.JUMPWATER;
                            }
                            else
                            {
                                initBalloon(BalloonType.FALL);
                                rigidbody2D.gravityScale = 1.5f;
                                path = MovePath.Move2;
                                SetAnimation("idle", true);
                            }
                            if (gamecontrol)
                            {
                                gamecontrol.progressMonsterCount += 1;

                            }
                        }
                    }
                    break;
                case MovePath.JUMP:
                    if (!checkHp())
                    {
                        if (transform.position.y < randomTime)
                        {
                            path = MovePath.Move2;
                            // The rope skeleton's events also go to HandleEvent, so its animation
                            // can trigger the same jump and attack actions as the monster's own.
                            ropebear = Instantiate(Resources.Load("Prefabs/RopeBear") as GameObject, transform.position, new Quaternion()) as GameObject;
                            transform.parent = ropebear.GetComponent<GetTransformNeed>().transNeed.transform;
                            ropebear.GetComponent<GetTransformNeed>().skeletonanimation.state.Event += HandleEvent;
                            // Kinematic so that the parent transform, not physics, carries the
                            // body.
                            rigidbody2D.isKinematic = true;
                        }
                    }
                    break;
                case MovePath.JUMPWATER:
                    if (!checkHp())
                    {
                        if (transform.position.y < 3f)
                        {
                            initBalloon(BalloonType.FALL);
                            path = MovePath.Move2;
                        }
                    }
                    break;
                case MovePath.Move2:
                    // Death is checked first; on death checkHp removes the rope and root.
                    if (checkHp())
                    {
                        break;
                    }
                    // When a joint exists, its length is reset to the current distance from root,
                    // so it follows the body rather than pulling it.
                    if (joint)
                    {
                        joint.distance = Vector2.Distance(root.transform.position, transform.position);
                    }
                    if (GameObject.Find("E_SlowDown(Clone)") != null)
                    {
                        StartCoroutine(Froze());
                    }
                     timeCountingFish += Time.deltaTime;
                    // Below y -3 the rope is dropped: root and rope are destroyed and physics
                    // takes over with a jump and then a falling animation. Only once grounded does
                    // path switch to ARRIVE, so these lines repeat every frame the body is still
                    // in the air.
                    if (transform.position.y < -3)
                    {
                        if (root)
                        {
                            Destroy(root);
                        }
                        if (ropebear)
                        {
                            Destroy(ropebear);
                            transform.parent = null;
                        }
                        rigidbody2D.isKinematic = false;
                        SetAnimation("jump_02", false);
                        AddAnimation("jump_fall", true);
                        if (grounded)
                        {
                            path = MovePath.ARRIVE;
                            gamecontrol.AddDangerMonster(this);
                            targetPos = gamecontrol.getArrivePos(this);
                            // Rotation taken on from the rope is reset on landing.
                            transform.rotation = new Quaternion();
                        }

                    }
                    else{
                    // Above y -3 the whole rope prop is lowered by 0.5 units per second, carrying
                    // the child monster with it.
                    if (ropebear)
                    {
                        ropebear.transform.Translate(new Vector3(0, -0.5f) * Time.deltaTime);
                    }
                    }

                    break;
                // ARRIVE mirrors NormalDown: it is gated on grounded, uses a 0.5 unit stop radius
                // and an overshoot test, and then holds GOD at rest.
                case MovePath.ARRIVE:
                    transform.parent = null;
                    if (hp <= 0)
                    {
                        path = MovePath.STOP2;
                    }
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    if (grounded)
                    {
                        rigidbody2D.gravityScale = 0;
                        targetPos = new Vector2(targetPos.x, transform.position.y);
                        if (dir == Vector2.zero)
                        {
                            dir = (targetPos - (Vector2)transform.position).normalized;
                        }
                        if (targetPos.x > transform.position.x)
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        else
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                        }
                        rigidbody2D.isKinematic = true;
                        if (Vector2.Distance(transform.position, targetPos) > 0.5f)
                        {
                            if (dir.x > 0 && transform.position.x > targetPos.x)
                            {

                            }
                            else if (dir.x < 0 && transform.position.x < targetPos.x)
                            {

                            }
                            else
                            {
                                transform.position += (Vector3)dir * 2 * Time.deltaTime;
                                SetAnimation("run", true);
                                break;
                            }
                        }
                        state = RoleState.GOD;
                        if (Mathf.Abs(targetPos.y - transform.position.y) > 0.1f)
                        {
                            dir = Vector2.zero;
                        }
                        transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                    }
                    break;
                // FALL re-enables gravity scale 1 and a dynamic body every frame, since the rope
                // had made the body kinematic.
                case MovePath.FALL:
                    rigidbody2D.gravityScale = 1;
                    rigidbody2D.isKinematic = false;
                    if (monsterHp)
                    {
                        Destroy(monsterHp.gameObject);
                    }
                    if (grounded && groundTag == "DownGround")
                    {
                        if (skeletonAnimation.state.TimeScale == 0)
                        {
                            path = MovePath.STOP3;
                        }
                        else
                        {
                        if (transform.FindChild("E_Qipao(Clone)"))
                        {
                            Destroy(transform.FindChild("E_Qipao(Clone)").gameObject);
                        }
                        SetAnimation("dead_jump", false);
                        rigidbody2D.isKinematic = true;
                        path = MovePath.STOP;
                        AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.land131), transform.position);
                        }
                    }
                    break;
                case MovePath.STOP:

                    break;
                case MovePath.STOP2:
                    Dead(DeadType.FALLDEAD);
                    EffectManager.initPref(EffectEnum.E_Smoke, transform.position);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);
                    break;
                // STOP3 here calls Dead with the fall type and spawns no effect.
                case MovePath.STOP3:
                    Dead(DeadType.FALLDEAD);
                    gamecontrol.RemoveDangerMonster(Initnum, queueNum);

                    break;

            }
        }
    }
    /// <summary>
    /// Death check for decoys. At hp 0 or below it spawns the role-change effect and destroys the
    /// monster and its balloon. It returns false on every path.
    /// </summary>
    bool checkHpFake()
    {
        if (hp <= 0)
        {
            EffectManager.initPref(EffectEnum.E_rolechange, transform.position);
            Destroy(gameObject);
            if (balloonInit)
            {
                Destroy(balloonInit.gameObject);
            }
        }
        return false;
    }
    /// <summary>
    /// Decoy descent. Move1 attaches a FALL balloon in one frame. Move2 vanishes with the
    /// role-change effect once below y -4.2; otherwise it checks death and starts Froze while
    /// E_SlowDown exists. No attack runs for decoys.
    /// </summary>
    void FakeDown()
    {
        switch (path)
        {
            case MovePath.Move1:
                initBalloon(BalloonType.FALL);
                path = MovePath.Move2;
                break;
            case MovePath.Move2:
                if (transform.position.y < -4.2)
                {
                    if (balloonInit)
                    {
                        Destroy(balloonInit.gameObject);
                    }
                    // Destroy takes effect after the current frame, so transform.position can
                    // still be read for the effect on the next line.
                    Destroy(gameObject);
                    EffectManager.initPref(EffectEnum.E_rolechange, transform.position);
                }
                else
                {
                    if (checkHpFake())
                    {
                        break;
                    }
                    if (GameObject.Find("E_SlowDown(Clone)") != null)
                    {
                        StartCoroutine(Froze());
                    }
                }
                break;
        }
    }
    void GetBalloon(BalloonType bt)
    {
        switch (bt)
        {
            case BalloonType.NORMAL:
                break;
        }
    }
    /// <summary>
    /// Attack decision, opened only once skilltimeCounting exceeds 1 second. The counter resets
    /// whenever the gate opens, whether or not an attack happens. info.bullet selects the rule, and
    /// "null" means no attack. A chosen attack starts the Attack coroutine with an animation and
    /// repeat count, then increments attackCount.
    /// </summary>
    private void NormalAttackMethod()
    {
        if (skilltimeCounting > 1)
        {
            var anim = "att_01";

            var count = 1;
            if (info.bullet != "null")
            {
                var cd = new CD("f", 0, 0);
                var doAttack = false;
                switch (info.bullet)
                {
                    // Random.Range(0, 100) returns 0 to 99, so <= 20 is a 21% chance per ready
                    // cooldown, and SMALLWOLF always passes. Other types attack only within 3
                    // units of the player's height. The cooldown is spent whenever the roll
                    // passes, even if the height test then blocks the attack.
                    case "rock01":
                    case "lance01":
                    case "knife01":
                        cd = getSkillCD(info.bullet);
                        if (cd.canUse())
                        {
                            if (Random.Range(0, 100) <= 20 || monstertype == MonsterType.SMALLWOLF)
                            {
                                if (monstertype == MonsterType.SMALLWOLF)
                                {
                                    doAttack = true;
                                }
                                else
                                {
                                    doAttack = Mathf.Abs(transform.position.y - GameManager.playerObj.transform.position.y) < 3;
                                }
                                cd.UseSkill();
                            }
                        }
                        break;

                    // shout attacks whenever its cooldown is ready.
                    case "shout":
                        cd = getSkillCD(info.bullet);
                        if (cd.canUse())
                        {
                            doAttack = true;
                            cd.UseSkill();
                        }
                        break;
                    // dart01 uses the same 21% roll and 3 unit height limit, spending the cooldown
                    // on a passed roll.
                    case "dart01":
                        cd = getSkillCD(info.bullet);
                        if (cd.canUse() &&
                            Random.Range(0, 100) <= 20)
                        {
                            doAttack = Mathf.Abs(transform.position.y - GameManager.playerObj.transform.position.y) < 3;
                            cd.UseSkill();
                        }
                        break;
                    // gun01 plays the attack 4 times, or 2 for monster_crocodile02, within 2 units
                    // of the player's height. The cooldown is spent on every ready check.
                    case "gun01":
                        cd = getSkillCD(info.bullet);
                        if (cd.canUse())
                        {
                            count = 4;
                            if(monstername==MonsterName.monster_crocodile02)
                                count = 2;
                            doAttack = Mathf.Abs(transform.position.y - GameManager.playerObj.transform.position.y) < 2;
                            cd.UseSkill();
                        }
                        break;
                    // rock02 has no cooldown: a 10% roll, no earlier attack, and within 1.5 units
                    // of height. Since attackCount must still be below 1, it fires at most once.
                    case "rock02":
                        doAttack = Random.Range(0, 100) < 10 && attackCount < 1 && Mathf.Abs(transform.position.y - GameManager.playerObj.transform.position.y) < 1.5f;
                        break;
                    // spacedoor attacks with att_02 only while the monster is below y 1, and
                    // spends the cooldown only then.
                    case "spacedoor":
                        cd = getSkillCD(info.bullet);
                        if (cd.canUse())
                        {
                            if (transform.position.y < 1)
                            {
                                anim = "att_02";
                                doAttack = true;
                                cd.UseSkill();
                            }
                        }
                        break;
                }

                if (doAttack)
                {
                    // With a count of 4, the animation restarts four times, 0.3 s apart.
                    StartCoroutine(Attack(anim, count));
                    attackCount++;
                }
            }
            skilltimeCounting = 0;
        }
    }
    /// <summary>
    /// Plays anim count times, 0.3 seconds apart, queueing idle after each one. A monster whose hp
    /// has dropped to 0 skips the animation but still waits out the loop. For example, a count of 2
    /// takes 0.6 s and queues idle twice.
    /// </summary>
    private IEnumerator Attack(string anim, int count)
    {
        for (int i = 0; i < count; i++)
        {
                if (hp > 0)
                {
                    SetAnimationBreak(anim, false);
                }
            yield return new WaitForSeconds(0.3f);
            AddAnimation("idle", true);
        }
    }
    /// <summary>
    /// Ship member attacks, opened only once skilltimeCounting exceeds 4 seconds. For lance01 or
    /// bomb01 with a ready cooldown, a 50% roll starts the bomb sequence. Otherwise, within 3 units
    /// of the player's height, a quick att_01 plays. If the height test fails, the cooldown stays
    /// unspent.
    /// </summary>
    private void ShipMemberAttackMethod()
    {
        if (skilltimeCounting > 4)
        {
            if (info.bullet != "null")
            {
                var cd = new CD("f", 0, 0);
                switch (info.bullet)
                {
                    case "lance01":
                    case "bomb01":
                        cd = getSkillCD(info.bullet);
                        if (cd.canUse())
                        {
                            if (Random.Range(0, 100) < 50)
                            {
                                // The bomb throw holds state GOD until waitPlayAnim sets IDLE 3
                                // seconds later: 2 s of wind-up plus 1 s after att_03.
                                state = RoleState.GOD;
                                SetAnimation("takebomb", false);
                                AddAnimation("idle_03", true);
                                StartCoroutine(waitPlayAnim(2f, "att_03", "idle_02"));
                                cd.UseSkill();
                                // The warning mark spawns 0.5 above head and is parented to the
                                // monster so it follows it.
                                var warningMark = EffectManager.initPref(EffectEnum.E_Tanhao, head.position + new Vector3(0, 0.5f));
                                warningMark.transform.parent = transform;
                            }
                            else if (Mathf.Abs(transform.position.y - GameManager.playerObj.transform.position.y) < 3)
                            {
                                SetAnimation("att_01", false);
                                AddAnimation("idle_02", true);
                                cd.UseSkill();
                            }
                        }
                        break;
                }
                
            }
            skilltimeCounting = 0;
        }
    }
    /// <summary>
    /// Waits t seconds, plays a once and then loops n, and after one more second returns the state
    /// to IDLE.
    /// </summary>
    private IEnumerator waitPlayAnim(float t, string a, string n)
    {
        yield return new WaitForSeconds(t);
        // A monster killed during the wait (hp at or below 0) does not throw.
        if (hp <= 0)
        {
            yield break;
        }
        SetAnimation(a, false);
        AddAnimation(n, true);
        yield return new WaitForSeconds(1f);
        state = RoleState.IDLE;
    }
    /// <summary>
    /// Signed angle in degrees from one vector to another. Vector2.Angle gives the unsigned 0 to
    /// 180 value, and the z of the cross product gives the turn sense. For example, from (1, 0) to
    /// (0, 1) the cross z is 1, so the result is -90; the reverse order gives 90.
    /// </summary>
    float VectorAngle(Vector2 from, Vector2 to)
    {
        float angle;

        Vector3 cross = Vector3.Cross(from, to);
        angle = Vector2.Angle(from, to);

        return cross.z > 0 ? -angle : angle;
    }
}
