/*
 * Drives one balloon target: each frame it rises or falls, and hits through ShootBalloon cut its
 * hp and, at zero, pop it in a way chosen by its function (bomb, fire, rock or plain). Start must
 * load the stats for bname from Global.foodielocation before SetUpDiff scales hp by level. It also
 * finds GameControl and has UIControl create a separate hp bar object, which every removal path
 * has to destroy. With a SkeletonAnimation present, a pop or fly-away only starts an animation,
 * and HandleEvent finishes the job (effects, scoring, bombs, Destroy) when that animation raises
 * its named events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Balloon : MonoBehaviour {
    /// <summary>
    /// Sub-balloons: HideSkeleton and fly act on them, and a COMPLEX balloon is removed once every
    /// one is at zero hp or below.
    /// </summary>
    public Balloon[] childBalloons;
    private GameControl gamecontrol;
    public BalloonType btype;
    public BalloonName bname;
    public BalloonFunction function;
    public float speed;
    string poAnim=string.Empty;
    string flyAnim = string.Empty;
    public Transform ComboPoint;
    public Transform PointPoint;
    /// <summary>
    /// Monster hanging from this balloon, if any; while its state is GOD, hits do no damage.
    /// </summary>
    public MonsterFather mf;
    public Color bColor;
    public int point;
    public int hp;
    /// <summary>
    /// hp right after level scaling; the hp bar shows hp / maxHp.
    /// </summary>
    int maxHp;
    public SkeletonAnimation skeletonAnim;
    
    /// <summary>
    /// When set, the balloon pops by itself on passing highExplose, and HandleEvent then skips
    /// Shootballoon and passes false to InitPoint.
    /// </summary>
    public bool destroySelf;
    MonsterHp hpslider;
    float highExplose;
    BalloonAtt balloonatt;
    /// <summary>
    /// Set by Sorption; only FALL balloons act on it.
    /// </summary>
    bool flytotargetpos;
    Vector2 targetpos;
    /// <summary>
    /// Controller of the latest hit, passed on to scoring and explosions that happen later in
    /// animation events.
    /// </summary>
    JoyControl joyControl;
	void Start () {
        // loadAttribute must run first: SetUpDiff reads balloonatt and scales the hp that
        // loadAttribute sets.
        loadAttribute();
        SetUpDiff();
        gamecontrol = GameObject.FindWithTag("GameControl").GetComponent<GameControl>();
        hpslider = GameObject.FindWithTag("UIControl").GetComponent<UIControl>().InitBalloonHp(this.gameObject);
        hpslider.gameObject.SetActive(false);
        // Self-popping height, picked per balloon between 0 and 4 world units.
        highExplose = Random.Range(0f, 4f);
        if (skeletonAnim)
        {
            skeletonAnim.state.Event += HandleEvent;
        }
        if (function == BalloonFunction.BOMB) {
            // BOMB balloons join the shared GameControl.balloons list; the balloon_bow01_disa
            // event takes them out again.
            GameControl.balloons.Add(this);
        }
	}

    /// <summary>
    /// Called by Spine for each animation event; the event name picks which step of a pop or
    /// fly-away to finish.
    /// </summary>
    void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        switch (e.Data.name)
        {
            // Pop frame: shows the burst effect at the UI position, calls Shootballoon unless the
            // balloon popped by itself, and cuts loose any hanging monster by removing the joint
            // and rigidbody.
            case "balloon_bo":
                EffectManager.initPref(EffectEnum.E_Bo, GameManager.WorldToUI(this.transform.position));
                if (!destroySelf)
                {
                    gamecontrol.Shootballoon(balloonatt.id);
                }
                gamecontrol.InitPoint(GameManager.WorldToUI(PointPoint.position), GameManager.WorldToUI(this.transform.position), UnityEngine.Color.white, point, !destroySelf, joyControl);
                if (mf)
                {
                    Destroy(GetComponent<Joint2D>());
                    Destroy(rigidbody2D);
                    mf.balloonInit = null;
                }
                break;
            case "balloon_fly":
                // Destroy takes effect at the end of the frame, so the lines after it still run on
                // a live object.
                Destroy(this.gameObject);
                if (hpslider)
                {
                    Destroy(hpslider.gameObject);
                }
                break;
            case "balloon_disa":
                Destroy(this.gameObject);
                if (hpslider)
                {
                    Destroy(hpslider.gameObject);
                }
                // A ROCK balloon whose disappear animation ends leaves a rock behind.
                if (function == BalloonFunction.ROCK)
                {
                    GameObject rock = Resources.Load("Prefabs/Bullet/Rock") as GameObject;
                    Instantiate(rock, this.transform.position, rock.transform.rotation);
                }
                break;
            case "balloon_bow01_disa":
                GameControl.balloons.Remove(this);
                // BIGBOMB uses BigBoom with larger figures; every other balloon raising this event
                // uses Boom, credited to joyControl.
                if (function == BalloonFunction.BIGBOMB)
                {
                    GameManager.BigBoom(this.transform.position, 5f, 30);
                }
                else
                { 
                   GameManager.Boom(this.transform.position,3.4f,20,joyControl);
                }
                Destroy(this.gameObject);
                break;
        }
    }
    void loadAttribute() {
        // Stats are looked up by the enum name, e.g. BalloonName.Balloon_cat01 gives the key
        // "Balloon_cat01".
        balloonatt = Global.foodielocation.getBalloonAttribute(bname.ToString());
        hp = maxHp = balloonatt.hp;
        poAnim = balloonatt.poanim;
        flyAnim = balloonatt.flyanim;
        point = balloonatt.point;
    }
    /// <summary>
    /// Shows (true) or hides (false) the skeleton renderers of this balloon and its sub-balloons;
    /// sub-balloons with no skeleton are skipped.
    /// </summary>
    public void HideSkeleton(bool b) {
        if (skeletonAnim) {
            skeletonAnim.renderer.enabled = b;
        }
        foreach (Balloon ba in childBalloons)
        {
            if (ba.skeletonAnim)
            {
                ba.skeletonAnim.renderer.enabled = b;
            }
        }
    }
    void SetUpDiff() {
        int level = GameManager.currentLevel + GameManager.diffimprove;
        if (balloonatt.followlevel)
        {
            // level / 5 is integer division, so growth per level steps up every five levels.
            // Example: hp 100 at level 6 gives 100 * (1 + 5 * (0.2 + 1 * 0.1)) = 250; level 1
            // leaves hp unchanged.
            hp = maxHp = Mathf.FloorToInt(hp * (1 + (level-1) * (0.2f + (level / 5) * 0.1f)));
        }
    }
	// Update is called once per frame
	void Update () {
        if (hpslider)
        {
            // The cast keeps the ratio fractional, e.g. 30 / 40 gives 0.75 rather than 0.
            hpslider.SetSliderValue(hp / (float)maxHp);
        }
        // With a skeleton, explose removes the collider, so this check stops explose from running
        // again every frame while the pop animation plays.
        if (destroySelf&&GetComponent<Collider2D>()) {
            if (transform.position.y > highExplose)
            {
                explose();
            }
        }
        // Anything above y 10 is removed along with its hp bar.
        if (transform.position.y > 10) {
            Destroy(this.gameObject);
            if (hpslider) {
                Destroy(hpslider.gameObject);
            }
        }
        // Effective speed is half of speed; SpeedDown halves it again and takes priority over
        // SpeedDownSmall's 0.8. Example: speed 4 moves 2, 1 or 1.6 units per second.
        float tempspeed = speed / 2;
        switch (btype)
        {
            case BalloonType.NORMAL:
                if (GameManager.SpeedDown)
                {
                    tempspeed *= 0.5f;
                }
                else
                {
                    if (GameManager.SpeedDownSmall)
                    {
                        tempspeed *= 0.8f;
                    }
                }
                this.transform.position += Vector3.up  * tempspeed * Time.deltaTime;
                break;
            case BalloonType.FALL:
                if (GameManager.SpeedDown)
                {
                    tempspeed *= 0.5f;
                }
                else
                {
                    if (GameManager.SpeedDownSmall)
                    {
                        tempspeed *= 0.8f;
                    }
                }
                // While pulled by Sorption, the balloon moves at a fixed 2 units per second toward
                // the target, ignoring speed, and resumes falling once within 0.5 of it.
                if (flytotargetpos)
                {
                    Vector3 dir=((Vector3)targetpos-this.transform.position).normalized;
                    this.transform.position += dir *Time.deltaTime* 2f;
                    if (Vector3.Distance(transform.position, targetpos) < 0.5f) {
                        flytotargetpos = false;
                    }
                }
                else
                {
                    this.transform.position += Vector3.down * tempspeed * Time.deltaTime;
                }
                break;
        }
        // A COMPLEX balloon goes once every sub-balloon is at zero hp or below; with no
        // sub-balloons it goes on its first Update.
        if (function == BalloonFunction.COMPLEX) {
            bool zeroCount = true;
            foreach(Balloon ba in childBalloons){
                if (ba.hp > 0) {
                    zeroCount = false;
                }
            }
            if (zeroCount) {
                Destroy(this.gameObject);
            }
        }
        // A BIGBOMB balloon is removed once it rises above y 1.
        if (function == BalloonFunction.BIGBOMB)
        {
            if (transform.position.y > 1)
            {
                Destroy(this.gameObject);
            }
        }
	}
    /// <summary>
    /// Pops without damage. With a skeleton it only starts the pop animation and drops the
    /// collider, leaving effects and scoring to HandleEvent; without one it bursts at once and
    /// calls InitPoint with false, as a self-pop does.
    /// </summary>
    public void explose() {
        if (hpslider)
        {
            Destroy(hpslider.gameObject);
        }
        // The string "null" in the attribute data marks no sound.
        if (balloonatt.posound!="null")
        {
            AudioSource.PlayClipAtPoint(SoundsManager.getByName(balloonatt.posound), transform.position);
        }
        if (skeletonAnim)
        {
            skeletonAnim.state.SetAnimation(0,poAnim,false);
            Destroy(collider2D);
        }
        else {
            EffectManager.initPref(EffectEnum.E_Bo, this.transform.position);
            Destroy(this.gameObject);
            gamecontrol.InitPoint(GameManager.WorldToUI(PointPoint.position), GameManager.WorldToUI(this.transform.position), UnityEngine.Color.white,point,false,joyControl);
        }
    }
    /// <summary>
    /// Applies att damage from the weapon attid and returns false only for FIRE balloons, hit or
    /// killed; every other case returns true, including a GOD monster's immunity.
    /// </summary>
    public bool ShootBalloon(int att,int attid,WeaponInit wi,JoyControl controller) {
        joyControl = controller;
        if (mf&&mf.state==RoleState.GOD)
        {
            return true;
        }
        bool onlyhit = true;
        if(hp!=maxHp){
            onlyhit=false;
        }
        hp -= att;
        // hp has no lower bound, so overkill leaves it negative, which the COMPLEX parent check
        // still counts as dead.
        if (hp <= 0) {                                           //death
            if (mf)
            {
                // The monster is given this controller before checkEnergy runs.
                mf.joycontrol = controller;
                mf.checkEnergy();
            }
            // Unparents a monster held as a child so it survives when this object is destroyed.
            if (GetComponentInChildren<MonsterFather>()) {
                (GetComponentInChildren<MonsterFather>()).transform.parent = null;
            }


            gamecontrol.totalkillbyone(attid);
            // Detaches from any parent so the balloon no longer follows it while popping.
            transform.parent = null;
            if (hpslider)
            {
                Destroy(hpslider.gameObject);
            }
            if (balloonatt.posound != "null")
            {
                AudioSource.PlayClipAtPoint(SoundsManager.getByName(balloonatt.posound), transform.position);
            }
            if (balloonatt.combo)
            {
                gamecontrol.ShootCombo(true, GameManager.WorldToUI(ComboPoint.position), controller);
            }
            // For skeleton balloons the pop animation's events do the burst, scoring and
            // Shootballoon call; removing the collider stops further hits meanwhile.
            if (skeletonAnim)
            {
                skeletonAnim.state.SetAnimation(0, poAnim, false);
                Destroy(collider2D);
            }
            else
            {
                if (function == BalloonFunction.BOMB)
                {
                    GameManager.Boom(this.transform.position, 3.4f, 20,joyControl);
                    Destroy(this.gameObject);
                }
                else
                {
                    if (function == BalloonFunction.FIRE)
                    {
                        EffectManager.initPref(EffectEnum.E_fireoff, this.transform.position);
                        Destroy(this.gameObject);
                        if (wi != null)
                        {
                            // BOSS maps pass false to FireBalloon, all others true.
                            if (GameManager.maptype == MapType.BOSS)
                            {
                                wi.FireBalloon(false);
                            }
                            else
                            {
                                wi.FireBalloon(true);
                            }
                        }
                        return false;
                    }
                    else
                    {
                        // A ROCK balloon drops a rock on every hit; at zero hp it goes with its last rock.
                        if (function == BalloonFunction.ROCK)
                        {
                            GameObject rock = Resources.Load("Prefabs/Bullet/Rock") as GameObject;
                            Instantiate(rock,this.transform.position,rock.transform.rotation);
                            Destroy(this.gameObject);
                            return true;
                        }
                        else
                        {
                            // A plain balloon without a skeleton bursts at once and calls
                            // InitPoint with true and Shootballoon, as a shot pop does in
                            // HandleEvent.
                            EffectManager.initPref(EffectEnum.E_Bo, this.transform.position);
                            Destroy(this.gameObject);
                            gamecontrol.InitPoint(GameManager.WorldToUI(PointPoint.position), GameManager.WorldToUI(this.transform.position), UnityEngine.Color.white, point, true, controller);
                            gamecontrol.Shootballoon(balloonatt.id);
                        }
                    }
                }
            }
        }
        else {
            // Surviving hit: FIRE balloons still show their effect and call the weapon back on
            // each hit, but stay alive.
            if (function == BalloonFunction.FIRE)
            {
                EffectManager.initPref(EffectEnum.E_fireoff, this.transform.position);
                if (wi != null)
                {
                    if (GameManager.maptype == MapType.BOSS)
                    {
                        wi.FireBalloon(false);
                    }
                    else
                    {
                        wi.FireBalloon(true);
                    }
                }
                return false;
            }
            else
            {
                if (function == BalloonFunction.ROCK)
                {
                    GameObject rock = Resources.Load("Prefabs/Bullet/Rock") as GameObject;
                    Instantiate(rock, this.transform.position, rock.transform.rotation);
                    return true;
                }
                else
                {
                    // The hit reaction plays only with a living monster attached and a hitanim
                    // configured; the idle loop is queued to follow it.
                    if (mf != null && mf.hp > 0 && (balloonatt.hitanim != "null" && skeletonAnim))
                    {                                   //animation
                        skeletonAnim.state.SetAnimation(0, balloonatt.hitanim, false);
                        skeletonAnim.state.AddAnimation(0, balloonatt.idleanim, true, 0f);
                        AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.towerselect), this.transform.position);
                    }
                    // Balloon_cat01 turns green when hit and survives, and its later pop and fly
                    // animations use the "_green" variants.
                    if (bname == BalloonName.Balloon_cat01)
                    {
                        skeletonAnim.state.SetAnimation(0, "idle_green", true);
                        poAnim = balloonatt.poanim + "_green";
                        flyAnim = balloonatt.flyanim + "_green";
                    }
                }
                
            }
            
        }
        return true;
    }
    System.Collections.IEnumerator waitAnim()
    {
        yield return new WaitForSeconds(0.5f);
        skeletonAnim.state.SetAnimation(0, poAnim, false);
       
    }
    /// <summary>
    /// Releases the balloon from its monster; one tied by a DistanceJoint2D becomes a rising NORMAL
    /// balloon at double speed, so speed 2 moves 2 units per second instead of 1.
    /// </summary>
    public void BalloonGo() {
        if (mf) {
            mf = null;
        }
        if (GetComponent<DistanceJoint2D>()) {
            Destroy(this.GetComponent<DistanceJoint2D>());
            this.btype = BalloonType.NORMAL;
            speed *= 2;
        }
    }
    /// <summary>
    /// Sends the balloon away: drops the tether and collider, then a skeleton BOMB explodes at
    /// once, other skeleton balloons play their fly animation, whose balloon_fly event destroys
    /// them, a COMPLEX balloon without skeleton passes the call to each remaining sub-balloon, and
    /// any other one is destroyed.
    /// </summary>
    public void fly() {//complex
        if (GetComponent<DistanceJoint2D>()) {
            Destroy(this.GetComponent<DistanceJoint2D>());
            Destroy(this.collider2D);
        }
        if (skeletonAnim)
        {
            if (function == BalloonFunction.BOMB)
            {
                GameManager.Boom(this.transform.position, 3.4f, 20, joyControl);
                Destroy(this.gameObject);
            }
            else
            {
                if (skeletonAnim&&flyAnim!="null")
                {
                    skeletonAnim.state.SetAnimation(0, flyAnim, false);
                }

                AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.ballon_fly), this.transform.position);
            }
        }
        else
        {
            if (function == BalloonFunction.COMPLEX)
            {
                foreach (Balloon ba in childBalloons) {
                    // Destroyed sub-balloons compare equal to null in Unity and are skipped.
                    if (ba)
                    {
                        ba.fly();
                    }
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
       
    }

    /// <summary>
    /// Starts the pull toward target that Update applies to FALL balloons.
    /// </summary>
    public void Sorption(Vector2 target)
    {
        flytotargetpos = true;
        targetpos = target;
    }
}
