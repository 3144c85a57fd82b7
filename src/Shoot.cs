/*
 * Runs a player's firing. ShootTest uses a cooldown timer and a burst counter to decide whether to
 * start the shoot animation. The shoot, shootgun and shoothxb methods create a bullet from the
 * current prefab, copy attack, speed and crit into it, and turn it for the player's side. A
 * special weapon held in bulletSpecial is carried at the muzzle and released by the next ShootTest
 * instead. bulletCount drops as bullets are fired, starts the reload animation at zero in
 * FixedUpdate and is refilled by reload; ChangeBullet swaps the prefab for a timed period.
 */
using UnityEngine;

public class Shoot : MonoBehaviour 
{
	public Transform shootPos;
	public Transform [] shootPosGroup;

	public GameObject bullet;

	public WeaponInit bulletSpecial;
	
	private bool autoShoot;

	//连续射击间隔
	private float lastShootTime;
	
	// 射击间隔
	private float timeTrigger = 0.8f;

    /// <summary>
    /// Seconds since the last shot; it grows only while shootCount is zero, and ShootTest compares
    /// it with the role's interval.
    /// </summary>
    public float timeCounting = 0.8f;
	
	// 连续射击最大时间
	private float continuousShootTime = 0.25f;
	
	private int shootCount;

	public string shootsound;
	public WeaponInit weaponinit;
	private float crital;
	private PlayerAnimation animationcontrol;
	private PlayerAttribute playerattribute;
	private weaponInfo weaponinfo;
	private weaponUpdate weaponupdate;
	private RoleUpdate roleupdate;
	//射击这针对还是持续射击每次的子弹数目
	public int bulletCount;

	/// <summary>
	/// Seconds left on a temporary bullet set by ChangeBullet; when it drops below zero, Update
	/// restores the weapon's normal bullet.
	/// </summary>
	private float SuperBulletTimeCounting;

    public FlyWeapon flyweapon;

    public Transform flypos;

	private int attid;
	
	void Start () 
	{
        superbulletEffect.SetActive(false);
		animationcontrol = GetComponent<PlayerAnimation>();
		playerattribute=GetComponent<PlayerAttribute>();
		weaponinfo=animationcontrol.weaponinfo;
		// timeTrigger and bulletCount are first set from weapon and role data, then overwritten by
		// LoadAttribte from the weapon's upgrade row.
		timeTrigger = weaponinfo.interval;
		bulletCount=animationcontrol.roleinfo.bulletcount;
		roleupdate = Global.foodielocation.getRoleUpdateInfo(Global.savedata.account.role,Global.savedata.getRole(Global.savedata.account.role).level);
		LoadAttribte(false);
		// Only the muzzle's x comes from the weapon; y and z keep their scene values.
		shootPos.localPosition=new Vector3(weaponinfo.shootPosX,shootPos.localPosition.y,shootPos.localPosition.z);
	}

    public void JudgeFlyWeapon(int roleid)
    {
        Role role = Global.foodielocation.getRoleInfo(roleid);
        if (role.flyweapon == "thunder")
        {
            // Only a role whose flyweapon is "thunder" gets a flying weapon; it is spawned at the
            // muzzle and given the role's speed and attack and the flypos rotation point.
            GameObject fly = Instantiate(Resources.Load("Prefabs/Bullet/Bullet05") as GameObject, shootPos.position, bullet.transform.rotation) as GameObject;
            flyweapon = fly.GetComponent<FlyWeapon>();
            flyweapon.speed = role.bulletspeed;
            flyweapon.weaponAtt = role.att;
            flyweapon.rotatePoint = flypos;
            flyweapon.controller = animationcontrol.controller;
        }
    }

	public void ChangeShootPos(int id)
	{
		// Ids start at 1: id 1 selects shootPosGroup[0].
		shootPos=shootPosGroup[id - 1 ];
	}

	private void LoadAttribte(bool maxlevel)
	{
		// Passing true uses the weapon's max level instead of the saved level; the upgrade row for
		// that level supplies crit, fire interval and magazine size.
		int lev=Global.savedata.getWeapon(weaponinfo.id).level;
		if(maxlevel)
		{
			lev=weaponinfo.maxlevel;
		}
		weaponupdate=Global.foodielocation.getWeaponupdateInfo(weaponinfo.id,lev);
		crital=weaponupdate.crital;
		timeTrigger=weaponupdate.interval;
		bulletCount=weaponupdate.bulletcount;
	}

    public GameObject superbulletEffect;
	
	void Update () 
	{   
		// A magazine size of 10000 or more skips the ammo readout; otherwise the text shows the
		// current count in green and the maximum in white.
		if(weaponupdate.bulletcount<10000)
		{
			animationcontrol.uicontrol.setBulletCount("[00FF00]"+bulletCount+"/[FFFFFF]"+weaponupdate.bulletcount,animationcontrol.controller);
		}
		if(GameManager.gameproduce==GameProduce.GAMING && GameManager.showFightTouchButtons)
		{
			//如果是特殊武器，只会执行一次射击
			if(bulletSpecial==null)
				{
				// autoShoot stays on after the first ShootTest, so ShootTest keeps running every
				// frame until ReleaseShoot or the empty-magazine reload turns it off.
				if(autoShoot) 
				{
					//Shoot bullet
					ShootTest();
				}
			}
			else
			{
				bulletSpecial.transform.position=shootPos.position;
			}

		}
		if (0==shootCount) {
						timeCounting += Time.deltaTime;
				}
		// Example: ChangeBullet with a timing of 5 shows the effect for five seconds, then
		// restores weaponinfo.bullet and the role's shoot sound.
		if (SuperBulletTimeCounting > 0) {
				SuperBulletTimeCounting -= Time.deltaTime;
				if(SuperBulletTimeCounting<0)
				{
					this.ChangeBullet(weaponinfo.bullet, 0,animationcontrol.roleinfo.shootSound);
                    superbulletEffect.SetActive(false);
				}
                else if (!superbulletEffect.activeSelf)
                {
                    superbulletEffect.SetActive(true);
                }
		}
	}

	void FixedUpdate()
	{
		if(GameManager.gameproduce == GameProduce.GAMING)
		{
			if(0 >= this.bulletCount)
			{
				// The current-animation check starts the reload once instead of restarting it
				// every physics step; a reloadAnim of "0" skips reloading entirely.
				if(animationcontrol.currentAnimation!=animationcontrol.roleinfo.reloadAnim && animationcontrol.roleinfo.reloadAnim != "0")
				{
					
					animationcontrol.SetAnimation(animationcontrol.roleinfo.reloadAnim,false);
					animationcontrol.AddAnimation("idle",true,1f);
					if(weaponinfo.reloadsound!="null")
					{
						AudioSource.PlayClipAtPoint(SoundsManager.getByName(weaponinfo.reloadsound),transform.position);
					}
					autoShoot=false;
				}
			}
		}
	}

    public void Shootflyweapon()
    {
        if(flyweapon)
        {
            flyweapon.Ready();
            // Firing the flying weapon resets the shot timer, as a normal shot does.
            timeCounting = 0;
        }
    }
	/// <summary>
	/// Shooting Mangement for bullet
	/// </summary>
	public void ShootTest()
	{
		if(GameManager.gameproduce==GameProduce.GAMING)
		{
			if(animationcontrol.currentAnimation!="hurt" && playerattribute.hp>0 && animationcontrol.currentAnimation!="appear")
			{
				// Releasing a special weapon turns on its flight, its physics when it uses
				// gravity, and its sound, then drops the reference so the next call takes the
				// normal path.
				if(bulletSpecial)
				{
					if(!bulletSpecial.canShoot)
					{		
						bulletSpecial.canShoot=true;
						if(bulletSpecial.useGravity)
						{
							bulletSpecial.rigidbody2D.isKinematic=false;
						}
						if(bulletSpecial.audio)
						{
							bulletSpecial.audio.Play();
						}
                        bulletSpecial = null;
                        timeCounting = 0;
                        if (burstEffect)
                        {
                            Destroy(burstEffect);
                        }
					}
				}
				else
				{
					autoShoot = true;
					
					//检测是否射击
					bool isShoot=false;

                    // In burst mode the timer counts 1.5 times as fast: with a role interval of
                    // 0.6, 0.4 seconds of waiting is enough.
                    float elapsed = timeCounting;
                    if (GameManager.Burstmode)
                    {
                        elapsed *= 1.5f;
                    }

					if(elapsed >= animationcontrol.roleinfo.interval)
					{
						isShoot=true;
						shootCount=1;
					}
					else
					{
						//如果还可以连续射击
						if(shootCount < bulletCount && shootCount > 0&& weaponinfo.continuous)
						{
							float time=Time.time-lastShootTime;
							if(time<continuousShootTime)
								{
								if(time>0.17f)
								{
									isShoot=true;
									shootCount++;
								}
							}
							else
							{
								timeCounting = time;
								shootCount = 0;
							}
						}
						else
						{
							//如果不可以连续射击
							shootCount=0;
						}
					}
					if(bulletCount<=0)
					{
						isShoot=false;//如果没子弹了
					}
					if(isShoot)
					{
						// No bullet is created here; this step only starts the shoot animation and
						// resets timeCounting and lastShootTime.
						animationcontrol.SetAnimation("shoot", false);
						if(animationcontrol.roleinfo.bullet=="Boomerang")
						{
							animationcontrol.AddAnimation("idle_noweapon",true,0.27f);
						}
						else
						{
							animationcontrol.AddAnimation("idle",true,0.27f);
						}

						timeCounting = 0f;
						lastShootTime = Time.time;
					}
				}

			}
		}
	}
	
	//创建音速并发射
	public void shoot()
	{
		GameObject shoot = Instantiate(bullet, shootPos.position, bullet.transform.rotation) as GameObject;
		audio.PlayOneShot(SoundsManager.getByName(shootsound));
		WeaponInit shootweapon=shoot.GetComponent<WeaponInit>();
		shootweapon.att=animationcontrol.roleinfo.att;
		// attID increases with each bullet from this shooter, so every shot gets a distinct id.
		shootweapon.attID=attid++;
		shootweapon.controller=animationcontrol.controller;
        if (GameManager.Burstmode)
        {
            // Burst mode adds 5% attack, rounded by GameManager.Round; for example, 20 becomes 21.
            shootweapon.att = GameManager.Round(shootweapon.att * 1.05f);
        }
		shootweapon.speed=animationcontrol.roleinfo.bulletspeed;
		shootweapon.crital=animationcontrol.roleinfo.crital;
		shootweapon.canShoot=true;
		shoot.name=bullet.name;
		if(shootweapon.audio)
		{
			shootweapon.audio.playOnAwake=true;
		}
		// The magazine drops only for roles whose bulletcount is positive.
		if(animationcontrol.roleinfo.bulletcount > 0)
		{
			this.bulletCount--;
		}

		// Outside AI fight, P2's bullets are turned. In AI fight with pvpChangeStance, P1's
		// bullets are turned instead and P2's keep their controller. Otherwise P2's bullets are
		// turned.
		if(GameManager.gamemode != GameMode.AIFLGHT)
		{
			if(animationcontrol.controller == JoyControl.P2)
			{
				shootweapon.ChangeDirecition();
			}
		}else if(GameManager.pvpChangeStance){
			if(animationcontrol.controller == JoyControl.P1)
			{
				shootweapon.ChangeDirecition();
			}else{
				shootweapon.controller = animationcontrol.controller;
			}
		}else if(animationcontrol.controller == JoyControl.P2)
			{
				shootweapon.ChangeDirecition();
			}
	}

	public void shootgun()
	{
		GameObject shoot = Instantiate(bullet, shootPos.position, bullet.transform.rotation) as GameObject;
		audio.PlayOneShot(SoundsManager.getByName(shootsound));
		WeaponInit shootweapon=shoot.GetComponent<WeaponInit>();
		shootweapon.att=animationcontrol.roleinfo.att;
		shootweapon.attID=attid++;
		shootweapon.controller=animationcontrol.controller;
		if (GameManager.Burstmode)
		{
			shootweapon.att = GameManager.Round(shootweapon.att * 1.05f);
		}
		// Unlike shoot, the speed comes from the weapon data, the magazine is not reduced, and a
		// gun effect is spawned at the muzzle's UI position.
		shootweapon.speed=weaponinfo.bulletSpeed;
		shootweapon.crital=animationcontrol.roleinfo.crital;
		shootweapon.canShoot=true;
		shoot.name=bullet.name;
		if(shootweapon.audio)
		{
			shootweapon.audio.playOnAwake=true;
		}
		if(GameManager.gamemode != GameMode.AIFLGHT)
		{
			if(animationcontrol.controller == JoyControl.P2)
			{
				shootweapon.ChangeDirecition();
				
			}
		}
		else if(GameManager.pvpChangeStance){
			if(animationcontrol.controller == JoyControl.P1)
			{
				shootweapon.ChangeDirecition();
			}
		}else if(animationcontrol.controller == JoyControl.P2)
		{
			shootweapon.ChangeDirecition();
		}
		EffectManager.initPref(EffectEnum.E_Gun01,GameManager.WorldToUI(shootPos.position));
	}

	public void reload()
	{
		// Refills to the role's bulletcount, not to the upgrade value that LoadAttribte set.
		this.bulletCount=animationcontrol.roleinfo.bulletcount;
	}

    public void shoothxb()
    {
        GameObject shoot = Instantiate(bullet, shootPos.position, bullet.transform.rotation) as GameObject;
        audio.PlayOneShot(SoundsManager.getByName(shootsound));
        WeaponInit shootweapon = shoot.GetComponent<WeaponInit>();
        shootweapon.att = animationcontrol.roleinfo.att;
        shootweapon.attID = attid++;
        if (GameManager.Burstmode)
        {
            shootweapon.att = GameManager.Round(shootweapon.att * 1.05f);
        }
        shootweapon.controller = animationcontrol.controller;
        shootweapon.speed = animationcontrol.roleinfo.bulletspeed;
        shootweapon.canShoot = true;
        shoot.name = bullet.name;
        shootweapon.crital = animationcontrol.roleinfo.crital;
        if (shootweapon.audio)
        {
            shootweapon.audio.playOnAwake = true;
        }

        if (GameManager.gamemode != GameMode.AIFLGHT)
        {
            if (animationcontrol.controller == JoyControl.P2)
            {
                shootweapon.ChangeDirecition();

            }
        }
        else if (GameManager.pvpChangeStance)
        {
            if (animationcontrol.controller == JoyControl.P1)
            {
                shootweapon.ChangeDirecition();
            }
        }
        else if (animationcontrol.controller == JoyControl.P2)
        {
            shootweapon.ChangeDirecition();
        }
        // Unlike shoot, this always takes one round from the magazine.
        bulletCount--;
    }


	//松开方向键停止射击
	public void ReleaseShoot()
	{
		// Roles with a reload animation keep autoShoot on after release; for them, FixedUpdate
		// turns it off when the magazine is empty.
		if(animationcontrol.roleinfo.reloadAnim == "0")
		{
			autoShoot=false;
		}
	}

	public void ChangeBullet(string n, float timing, string s)
	{
        bullet = Resources.Load("Prefabs/Bullet/" + n) as GameObject;
		SuperBulletTimeCounting = timing;
		// An empty sound name keeps the current shootsound.
		if(s != string.Empty)
		{
			shootsound=s;
		}
		
	}

    public GameObject burstEffect;

	void OnTriggerEnter2D(Collider2D c)
	{
		WeaponInit bullet=c.GetComponent<WeaponInit>();
		if(bullet)
		{
			if(bullet.wt==WeaponType.BOOMERANGRETURN)
			{
				if(bullet.controller==animationcontrol.controller)
				{
					// A returning boomerang is caught only by its own thrower and only after its
					// timeCounting passes 1; catching it adds one to bulletCount.
					if(bullet.timeCounting>1)
					{
						if(playerattribute.hp>0)
						{
							animationcontrol.SetAnimation("takeweapon",false);
							animationcontrol.AddAnimation("idle",true,0.2f);
							AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.monkey_getweapon01),transform.position);
						}
						bullet.destroySelf();
						bulletCount++;
					}
				}
			}
			if(bullet.wt==WeaponType.BOOMERANG)
			{
				bool isOverlap=false;//是否是回旋镖碰撞
				// An outgoing boomerang moving right from P1 or left from P2 is destroyed on
				// contact, and the catch animation plays if this player is alive.
				if(bullet.dir==MoveDirection.RIGHT && bullet.controller==JoyControl.P1)
				{
					isOverlap=true;
				}
				if(bullet.dir==MoveDirection.LEFT && bullet.controller==JoyControl.P2)
				{
					isOverlap=true;
				}
				if(isOverlap)
				{
					if(playerattribute.hp>0)
					{
						animationcontrol.SetAnimation("takeweapon",false);
						animationcontrol.AddAnimation("idle",true,0.2f);
					}
					Destroy(c.gameObject);
				}
			}
		}
	}



}
