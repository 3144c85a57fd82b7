/*
 * Animates a helper character in one of three modes chosen by type. ROPE mirrors player 1's up and
 * down input with rope animations and ends on a win or fail pose. BULLET fills a weapon-energy
 * slider and spawns the weapon's special bullet for its player when energy is full or a timer runs
 * out. DROPROCK walks between two x limits and drops a rock whenever skill.canUse allows. setAnim
 * and addAnim skip any request for the animation already recorded as current, so calling them
 * every frame does not restart a loop.
 */
using UnityEngine;

public class pigbrotherAnimation : MonoBehaviour 
{
    public BrotherType type;

    public JoyControl controller;

	public float TimetoInitB = 5f;

    private float speed = 2;

	public SkeletonAnimation skeletonAnimation;
	
	private weaponInfo weaponinfo;

	private GameObject specialB;

	private WeaponInit weaponInit;

	private float TimeCountingB;

	public Transform initBPos;

	public UISlider weaponReadySlider;

    private MoveDirection direction=MoveDirection.RIGHT;

    private Vector3 dir;

    private CD skill;

    private GameObject rockObj;

    private string currentAnim = string.Empty;
	// Use this for initialization
	void Start () 
	{
        rockObj = Resources.Load("Prefabs/Bullet/Rock") as GameObject;
        skill = new CD("skill", 4, 1f);
		if(type==BrotherType.BULLET)
		{
			// BULLET mode takes the special bullet prefab and its cooldown from the account's
			// current weapon, and binds to the slider tagged for its player.
			weaponinfo=Global.foodielocation.getWeaponInfo(Global.savedata.account.weapon);
			specialB=Resources.Load("Prefabs/Bullet/"+weaponinfo.bulletSpecial) as GameObject;
			TimetoInitB=weaponinfo.bulletspecialcd;
			switch(controller)
			{
			case JoyControl.P1:
				weaponReadySlider=GameObject.FindWithTag("weaponSlider").GetComponent<UISlider>();
				break;
			case JoyControl.P2:
				weaponReadySlider=GameObject.FindWithTag("weaponSlider2P").GetComponent<UISlider>();
				break;
			}
		}
	}
	/// <summary>
	/// 根据不同类型播放不同的动画
	/// </summary>
	void Update () 
	{
		switch(type)
		{
		case BrotherType.ROPE:
			ropeBrother();
			break;
		case BrotherType.BULLET:
			bulletBrother();
			break;
        case BrotherType.DROPROCK:
            droprockBrother();
            break;
		}
	}

    private void droprockBrother()
    {
        skill.update();
        switch (direction)
        {
            case MoveDirection.RIGHT:
                // Patrol: heads for x=10 until it passes 6, then for x=-1 until it drops below 2,
                // so it turns before reaching either target.
                if (transform.position.x < 6)
                {
                    movetoTarget(new Vector2(10, transform.position.y));
                }
                else
                {
                    direction = MoveDirection.LEFT;
                }
                break;
            case MoveDirection.LEFT:
                if (transform.position.x > 2)
                {
                    movetoTarget(new Vector2(-1, transform.position.y));
                }
                else
                {
                    direction = MoveDirection.RIGHT;
                }
                break;
        }
        if (skill.canUse())
        {
            // Plays hurt, queues idle and drops a rock at its own position, then calls
            // skill.UseSkill.
            setAnim("hurt",false);
            addAnim("idle",true);
            Instantiate(rockObj, transform.position, rockObj.transform.rotation);
            skill.UseSkill();
        }
    }

    private bool movetoTarget(Vector2 targetPos)
    {
        dir = (targetPos - (Vector2)transform.position).normalized;

        float movespeed = speed * 1f;
        if (targetPos.x > transform.position.x)
        {
            // Faces the target through the sign of localScale.x: negative when moving right,
            // positive when moving left.
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }

        // Within 0.1 units it stops and returns true; otherwise it moves speed times deltaTime
        // toward the target (2 units per second) and returns false.
        if (Vector2.Distance(transform.position, targetPos) >= 0.1f)
        {
            transform.position += dir * movespeed * Time.deltaTime;
            setAnim("pull_idle", true);
            return false;
        }
        else
        {
            return true;
        }
    }




    private void ropeBrother()
    {
        // Shouts during the opening phase, plays rope animations while gaming with the player
        // alive, and shows a win or fail pose in any other phase.
        if (GameManager.gameproduce == GameProduce.OPENLIGHT)
        {
            setAnim("shout", true);
        }
        else if (GameManager.gameproduce == GameProduce.GAMING && GameManager.playerState != RoleState.DEAD)
        {
            // Only the 1P input flags are read, whatever controller is set.
            if (PlayerEventRecieve.PressUp1P)
            {
                setAnim("pull_rope", true);
            }
            else if (PlayerEventRecieve.PressDown1P)
            {
                setAnim("put_rope", true);
            }
            else
            {
                setAnim("pull_idle", true);
            }
        }
        else
        {
            if (GameManager.gameresult == GameResult.WIN)
            {
                setAnim("victory", true);
            }
            else
            {
                setAnim("fail", true);
            }
        }
    }

    private void bulletBrother()
    {
        if (GameManager.gameproduce == GameProduce.GAMING)
        {
            // The timer advances only while gaming, but the fire check below runs in every phase.
            TimeCountingB += Time.deltaTime;
            if(weaponReadySlider)
            {
                if(controller == JoyControl.P1)
                {
                    // Energy uses a 0..100 scale; for example, 50 fills half the slider.
                    weaponReadySlider.value = GameManager.weaponEnergy1P / 100f;
                }
                else
                {
                    weaponReadySlider.value = GameManager.weaponEnergy2P / 100f;
                }
            }
        }
        if (controller == JoyControl.P1)
        {
            //如果bulletCD已经就绪
            if (GameManager.weaponEnergy1P / 100f >= 1 || TimeCountingB >= TimetoInitB)
            {
                GameObject shoot = Instantiate(specialB, initBPos.position, specialB.transform.rotation) as GameObject;
                weaponInit = shoot.GetComponent<WeaponInit>();
                weaponInit.att = weaponinfo.att;
                weaponInit.controller = JoyControl.P1;
                TimeCountingB = 0;
                GameManager.weaponEnergy1P = 0;
                AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
            }
            else
            {
                setAnim("shout", true);
            }
        }
        else
        {
            if (GameManager.weaponEnergy2P / 100f >= 1 || TimeCountingB >= TimetoInitB)
            {
                GameObject shoot = Instantiate(specialB, initBPos.position, specialB.transform.rotation) as GameObject;
                weaponInit = shoot.GetComponent<WeaponInit>();
                weaponInit.att = weaponinfo.att;
                weaponInit.controller = JoyControl.P2;
                // P2's special bullet is turned with ChangeDirecition; P1's keeps the prefab's
                // direction.
                weaponInit.ChangeDirecition();
                TimeCountingB = 0;
                GameManager.weaponEnergy2P = 0;
                AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
            }
            else
            {
                setAnim("shout", true);
            }
        }
    }


    private void setAnim(string anim, bool loop)
    {
        // Skips the call when anim matches currentAnim; addAnim updates the same record, so a
        // queued animation already counts as current.
        if (currentAnim != anim)
        {
            skeletonAnimation.state.SetAnimation(0, anim, loop);
            currentAnim = anim;
        }
    }

    private void addAnim(string anim, bool loop)
    {
        if (currentAnim != anim)
        {
            // Queues on track 0 after the current entry with zero delay.
            skeletonAnimation.state.AddAnimation(0, anim, loop,0);
            currentAnim = anim;
        }
    }
}
