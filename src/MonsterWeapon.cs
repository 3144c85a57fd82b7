/*
 * Runs one enemy projectile or hazard from spawn to removal. Start fixes its aim or target height
 * by MonsterWeaponType and gives gravity-driven shots a single impulse from Force. While
 * useGravity is false, Update moves the weapon each frame by type and runs DeadEffect once hp,
 * lowered only through LoseHp, reaches zero. The trigger and particle callbacks take floored att
 * from players, and walls, ground and leaving the view remove it. timeCountig is shared state: it
 * is the PINGPANG lifetime, the SHURIKEN hover delay and the particle-hit cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterWeapon : MonoBehaviour {
    public MonsterWeaponType mwt;
    public int maxhp = 1;
    public Vector3 direction = Vector3.right;
    public float speed = 4;
    public float att = 1;

    public Vector2 Force;
    private int hp;

    public bool useGravity;
    public MonsterHp hpSlider;
    public GameControl gamecontrol;
    public int point;
    public Transform pointPos;
    private float timeCountig = 0;
    /// <summary>
    /// Set only on the BOMB death path, so Update stops calling DeadEffect while that animation
    /// plays.
    /// </summary>
    private bool deadAnim;

    public bool p2;

    public SkeletonAnimation skeleton;
    
	// Use this for initialization
	void Start () {
        if (skeleton)
        {
            skeleton.state.Event += new Spine.AnimationState.EventDelegate(HandleEvent);
        }
        hp = maxhp;
        if (useGravity)
        {
            // Gravity weapons get this one push and are then left to physics, because Update moves
            // a weapon only when useGravity is false.
            rigidbody2D.AddForce(Force);
        }
        if (mwt == MonsterWeaponType.SMALLDRAGON)
        {
            skeleton.state.SetAnimation(0, "skill_spr02_nu", true);
            // The aim is taken once at spawn, so the dragon flies in a straight line toward where
            // player one stood and does not home in.
            direction = (GameManager.playerObj.transform.position - transform.position).normalized;
        }
        else if (mwt == MonsterWeaponType.TOPLAYER)
        {
            if (p2)
                direction = ((GameManager.playerObj2p.transform.position + new Vector3(0f, 0.1f)) - transform.position).normalized;
            else
            direction = ((GameManager.playerObj.transform.position+new Vector3(0f,0.1f)) - transform.position).normalized;
            // The child named "t" marks which way the sprite faces. The angle between that facing
            // and the aim is scaled by 180/π and negated, which turns the sprite to point along
            // its flight.
            if (transform.FindChild("t") != null)
            {
                float angle = GameManager.Angle(direction, (transform.FindChild("t").position - transform.position).normalized) * 180 / Mathf.PI;
                transform.Rotate(0,0,-angle);
            }
        }
        else if (mwt == MonsterWeaponType.BIRD)
        {
            // BIRD picks a height between -1.5 and 0, and Update moves it only while it is below
            // that height.
            targetY = Random.Range(-1.5f, 0);
        }
        else if (mwt == MonsterWeaponType.HORIZONTAL && p2)
        {
            // On the second player's side, both the x of direction and the x scale are negated, so
            // (1,0) becomes (-1,0) and the sprite is mirrored to match.
            direction = new Vector3(direction.x*-1, direction.y);
            transform.localScale = new Vector3(transform.localScale.x*-1, transform.localScale.y);
        }
	}
    void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e) {
						// Only the event named "balloon_bow01_disa" is handled. Destroy takes
						// effect at the end of the frame, so transform.position is still valid for
						// the explosion call that follows it.
						switch (e.Data.name) {
						case "balloon_bow01_disa":
                                Destroy(gameObject);
                                GameManager.Boom(transform.position, 5, 15, JoyControl.P1);
								break;
						}
				}
	
	// Update is called once per frame
	void Update () {
        if (hpSlider)
        {
            hpSlider.SetSliderValue((float)hp / (float)maxhp);
        }
        if (hp <= 0&&!deadAnim)
        {
            if (hpSlider)
            {
                Destroy(hpSlider.gameObject);
            }
            DeadEffect();
        }

        if (transform.position.x > 50)
        {
            Destroy(gameObject);
        }

        // Most types move at twice speed, so speed 4 covers 8 units per second. BIRD moves at
        // speed itself.
        if (!useGravity)
        {
            switch (mwt)
            {
                case MonsterWeaponType.PINGPANG:
                    timeCountig += Time.deltaTime;
                    transform.position += speed * direction * Time.deltaTime * 2;
                    // After 30 seconds PINGPANG hands over to gravity and disables this component,
                    // which also stops every later hp check in Update.
                    if (timeCountig > 30)
                    {
                        rigidbody2D.gravityScale = 1;
                        enabled = false;
                    }
                    break;
                case MonsterWeaponType.HORIZONTAL:
                case MonsterWeaponType.SMALLDRAGON:
                case MonsterWeaponType.TOPLAYER:
                case MonsterWeaponType.BEAM:
                    transform.position += speed * direction * Time.deltaTime*2;
                    break;
                case MonsterWeaponType.PARABOLA:
                    if (useGravity)
                    {
                        rigidbody2D.AddForce(direction * speed);
                        useGravity = false;
                    }
                    break;
                case MonsterWeaponType.BIRD:
                    if(transform.position.y<targetY)
                    transform.position += speed*direction*Time.deltaTime;
                    break;
                case MonsterWeaponType.FOLLOWONCE:
                    transform.position += speed * direction * Time.deltaTime*2;
                    break;
                case MonsterWeaponType.FIRELINE:
                    timeCountig += Time.deltaTime;
                    break;
                case MonsterWeaponType.SHURIKEN:
                    // SHURIKEN flies along direction until x reaches 13 and then waits there for
                    // more than 2 seconds. After that it chases attacker from wherever it is, and
                    // with no attacker it stays put.
                    if (flytoself)
                    {
                        if (attacker)
                        {
                            Vector3 d = (attacker.transform.position - transform.position).normalized;
                            transform.position += speed * d * Time.deltaTime * 2;
                        }
                    }
                    else
                    {
                        if (transform.position.x < 13)
                        {
                            transform.position += speed * direction * Time.deltaTime * 2;
                        }
                        else
                        {
                            timeCountig +=Time.deltaTime ;
                            if (timeCountig > 2)
                            {
                                flytoself = true;
                            }
                        }
                    }
                    break;
            }
        }
	}

    private void SetAnim(string a, bool l)
    {
        if (skeleton)
        {
            skeleton.state.SetAnimation(0, a, l);
        }
    }

    void DeadEffect()
    {
        // Only the listed types have a death effect. A BOMB with a skeleton is not destroyed here:
        // its body is made kinematic, its animation plays and deadAnim is set.
        switch (mwt)
        {
            case MonsterWeaponType.BOMB:
                if (skeleton)
                {
                    rigidbody2D.isKinematic = true;
                    SetAnim("balloon_bow01_bo", false);
                    deadAnim = true;
                }
                break;
            case MonsterWeaponType.HORIZONTAL:
            case MonsterWeaponType.PARABOLA:
            case MonsterWeaponType.FOLLOWONCE:
            case MonsterWeaponType.FIRELINE:
            case MonsterWeaponType.SMALLDRAGON:
            case MonsterWeaponType.TOPLAYER:
            case MonsterWeaponType.BEAM:
                EffectManager.initPref(EffectEnum.E_Firehit, transform.position);
                Destroy(gameObject);
                break;
            case MonsterWeaponType.BIRD:
                EffectManager.initPref(EffectEnum.E_rolechange, transform.position);
                Destroy(gameObject);
                break;
        }
    }

    void OnBecameVisible()
    {
       
    }
    void OnBecameInvisible()
    {
        if(mwt!=MonsterWeaponType.PINGPANG)
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        // SMALLDRAGON, BEAM, SHURIKEN and PINGPANG pass through what they hit, while other types
        // are destroyed when they hit a player or a wall.
        bool isdestroy = true;
        if (mwt == MonsterWeaponType.SMALLDRAGON || mwt == MonsterWeaponType.BEAM || mwt == MonsterWeaponType.SHURIKEN|| mwt == MonsterWeaponType.PINGPANG)
        {
            isdestroy = false;
        }
        switch (c.tag)
        {
            case "Player":
            case "Player2P":
                PlayerAttribute p = c.GetComponent<PlayerAttribute>();
               
                // att is floored, so att 1.7 deals 1 and anything below 1 deals 0.
                p.LoseHp(Mathf.FloorToInt(att));
                if (isdestroy)
                {
                    Destroy(gameObject);
                }
                break;
            case "Wall":
                if (isdestroy)
                {
                    EffectManager.initPref(EffectEnum.E_Firehit, transform.position);
                    Destroy(gameObject);
                }
                break;
        }
    }
    void OnTriggerStay2D(Collider2D c)
    {
       
    }
    void OnCollisionEnter2D(Collision2D c)
    {
        if (mwt != MonsterWeaponType.WIND&&c.transform.tag == "Ground")
        {
            EffectManager.initPref(EffectEnum.E_Firehit, transform.position);
            Destroy(gameObject);
        }
    }
    public void LoseHp(int value)
    {
        hp -= value;
        if (hp < 0)
        {
            hp = 0;
        }
    }
    private bool flytoself;
    public Transform attacker;

    void OnParticleCollision(GameObject other)
    {
        // Damage applies only when a particle hits the object named "checkCollision", whose parent
        // carries PlayerAttribute, and the player is not in the GOD state. At least 0.2 seconds
        // must also have built up in timeCountig. Resetting it to 0 allows at most five hits per
        // second, and only for types whose Update advances the counter.
        if (other.name == "checkCollision" && GameManager.playerState != RoleState.GOD && timeCountig >= 0.2f)
        {
            PlayerAttribute p = other.transform.parent.GetComponent<PlayerAttribute>();
            p.LoseHp(Mathf.FloorToInt(att));
            timeCountig = 0;
            
        }

    }

    private float targetY;
}
