/// <summary>
/// Runs a multi-stage boss as a state machine keyed first by jokerpath (the form) and then by the
/// inherited path (the step inside that form). Update refreshes cooldowns and ground contact each
/// frame, then LogicReal calls the handler for the current form. The shown code moves forms forward
/// only, from FORM1 to FORM2 to FORM3 to FORM4. Each change happens when hp runs out and a landing
/// or rope retreat completes, and maxHp is halved on the first two changes. The checkGround flag
/// and rigidbody2D.isKinematic together decide when physics may move the body: jumps clear the flag
/// and landings set it.
/// </summary>
public class BossJoker:MonsterFather{
	public System.Collections.Generic.List<string> skillsorderList=new System.Collections.Generic.List<string>();
	public  JokerPath jokerpath;
	UIControl uicontrol;
	public float speedX;
	public float speedy;
	int skillindex=0;
	
	/// <summary>
	/// Switched on when form 3 hands over to form 4. Switched off on the form 1 fall, whenever the
	/// boss is airborne in form 3's patrol step, and at the form 4 death.
	/// </summary>
	public UnityEngine.GameObject absorbweapon;
	
	private float targetRotZ;
	private float angel;
	public fourballs fourballs;
	UnityEngine.GameObject smallwolf;
	UnityEngine.GameObject spacedoorObj;
	UnityEngine.GameObject spacedoorInit;
	UnityEngine.GameObject bombObj;
	UnityEngine.GameObject pingpangObj;
	UnityEngine.GameObject jokerballObj;
	UnityEngine.GameObject jokerballInit;
	UnityEngine.GameObject jokerropeObj;
	UnityEngine.GameObject fourballoonsObj;
	UnityEngine.GameObject knifeObj;
	UnityEngine.GameObject pokerObj;
	UnityEngine.GameObject balloonfireObj;
	UnityEngine.GameObject pigbrotherrockObj;
	pigbrotherAnimation pigbrotherrockInit;
	UnityEngine.DistanceJoint2D joint2D;
	/// <summary>
	/// Wolves spawned by form 1, in spawn order. Index 0 stays on the ground while indices 1 to 4
	/// are launched to stack. Only the JUMP step empties it, which lets Move1 spawn a fresh set.
	/// </summary>
	System.Collections.Generic.List<NormalMonster> smallWolfs=new System.Collections.Generic.List<NormalMonster>();
	JokerRope jokerropeinit;
	/// <summary>
	/// While true, a grounded body is made kinematic so it stays put. Jumps set it false first so
	/// the body stays dynamic long enough for the added force to lift it.
	/// </summary>
	bool checkGround=true;
	MoveDirection direction;
	UnityEngine.RaycastHit2D hit;
	/// <summary>
	/// Target height for formfinal's vertical drift. It starts at 0 and is re-rolled between -2.5
	/// and 2.5 each time it is reached.
	/// </summary>
	float RandomY;
	
	// Use this for initialization
	void Start () {
		// Prefabs are loaded once here and reused by every spawn; only smallwolf is null-checked
		// before use.
		smallwolf = UnityEngine.Resources.Load("Prefabs/smallwolf")as UnityEngine.GameObject;
		uicontrol = UnityEngine.GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
		spacedoorObj=UnityEngine.Resources.Load("Prefabs/Bullet/SpaceDoorBoss")as UnityEngine.GameObject;
		bombObj=UnityEngine.Resources.Load("Prefabs/Balloon_bomb02")as UnityEngine.GameObject;
		pingpangObj=UnityEngine.Resources.Load("Prefabs/Bullet/pingpang01")as UnityEngine.GameObject;
		jokerballObj=UnityEngine.Resources.Load("Prefabs/jokerball")as UnityEngine.GameObject;
		jokerropeObj=UnityEngine.Resources.Load("Prefabs/JokerRope")as UnityEngine.GameObject;
		pigbrotherrockObj=UnityEngine.Resources.Load("Prefabs/pigbrotherrock")as UnityEngine.GameObject;
		knifeObj=UnityEngine.Resources.Load("Prefabs/Bullet/knife03")as UnityEngine.GameObject;
		pokerObj=UnityEngine.Resources.Load("Prefabs/Bullet/poker01")as UnityEngine.GameObject;
		balloonfireObj=UnityEngine.Resources.Load("Prefabs/Balloon_fire01")as UnityEngine.GameObject;
		fourballoonsObj=UnityEngine.Resources.Load("Prefabs/FourBalloons")as UnityEngine.GameObject;
		if(skeletonAnimation)
		{
			// Spine events raised while animations play drive the jump and the projectile spawns
			// in HandleEvent.
			skeletonAnimation.state.Event+=HandleEvent;
		}
		LoadAttribute(1);
		getSkills();
		GameControl.monsters.Add(this);
		// The fourballs child starts hidden; formfinal drives it through AttackMode and hides it
		// again on death.
		fourballs.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// Matches Spine animation events by name. jump_01 launches the boss upward with a random force
	/// of 400 to 700, and each of the three attack events spawns one projectile at shootPos with
	/// the prefab's own rotation. Other events are ignored.
	/// </summary>
	private void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		switch(e.ToString())
		{
		case "jump_01":
			// Clearing checkGround first stops Update from re-locking the body as kinematic while
			// it still touches the ground at takeoff.
			checkGround=false;
			rigidbody2D.isKinematic=false;
			rigidbody2D.AddForce(new UnityEngine.Vector2(0,UnityEngine.Random.Range(400f,700f)),UnityEngine.ForceMode2D.Force);
			break;
		case "attack01":
			UnityEngine.Object.Instantiate(knifeObj,shootPos.position,knifeObj.transform.rotation);
			break;
		case "attack02":
			UnityEngine.Object.Instantiate(pingpangObj,shootPos.position,pingpangObj.transform.rotation);
			break;
		case "attack03":
			UnityEngine.Object.Instantiate(pokerObj,shootPos.position,pokerObj.transform.rotation);
			break;
		}
	}
	// Update is called once per frame
	void Update () {
		// Pressing P sets hp to zero, which any form step that checks hp treats as defeat.
		if(UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.P))
		{
			hp=0;
		}
		// Cooldowns advance before any form logic runs, so canUse reflects this frame.
		foreach(CD cd in cds)
		{
			cd.update();
		}
		// Linecast from the body's origin to groundcheck against the Ground layer only. The hit's
		// tag, such as Monster or DownGround, tells the form logic what the boss stands on.
		hit=UnityEngine.Physics2D.Linecast(this.transform.position,groundcheck.position,1<<UnityEngine.LayerMask.NameToLayer("Ground"));
		grounded=hit;
		if (hit)
		{
			groundTag=hit.transform.tag;
		}else
		{
			groundTag=string.Empty;
		}
		if(grounded)
		{
			shadow.enabled = true;
			// Grounded with checkGround set means a finished landing, so the body is frozen as
			// kinematic. Grounded but mid-jump stays dynamic.
			if(checkGround)
			{
				rigidbody2D.isKinematic=true;
			}else
			{
				rigidbody2D.isKinematic=false;
			}
		}else
		{
			// In the air, physics must act, so the shadow is hidden and the body made dynamic
			// whatever checkGround says.
			shadow.enabled=false;
			rigidbody2D.isKinematic=false;
		}
		if(skeletonAnimation)
		{
		// Track 0 must hold an animation here, because its entry is dereferenced directly.
		currentAnimation=skeletonAnimation.state.GetCurrent(0).animation.name;		
		}
		LogicReal();
	}
	
	/// <summary>
	/// Steps toward targetPos at half of speed and returns true once within 0.1 units; callers poll
	/// it every frame until then. With leftright, a target to the right gives a negative x scale,
	/// the same scale the else branch always forces. For speed 4 the boss covers 2 units per
	/// second.
	/// </summary>
	bool movetoTarget(UnityEngine.Vector2 targetPos,bool leftright)
	{
		dir=(targetPos-(UnityEngine.Vector2)this.transform.position).normalized;
		float nowSpeed=speed*0.5f;
		if(leftright)
		{
			if(targetPos.x>this.transform.position.x)
			{
				this.transform.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.transform.localScale.x)*-1, this.transform.localScale.y, 1);
			}else
			{
				this.transform.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.transform.localScale.x), this.transform.localScale.y, 1);
			}
		}else
		{
			this.transform.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.transform.localScale.x)*-1, this.transform.localScale.y, 1);
		}
		// In form 2 the jokerball spins 180 degrees per second, clockwise while heading right.
		if(jokerpath==JokerPath.FORM2&&jokerballInit)
		{
			if(targetPos.x>this.transform.position.x)
			{
				jokerballInit.transform.Rotate(new UnityEngine.Vector3(0,0,-180)*UnityEngine.Time.deltaTime);
			}else
			{
				jokerballInit.transform.Rotate(new UnityEngine.Vector3(0,0,180)*UnityEngine.Time.deltaTime);
			}
		}
		// A call that takes a step returns false, so arrival is only reported on a later call.
		if (UnityEngine.Vector2.Distance(this.transform.position,targetPos) >= 0.1f)
		{
			
			this.transform.position += (UnityEngine.Vector3)dir *nowSpeed* UnityEngine.Time.deltaTime;
			return false;
		}else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Pushes hp to the slider as a fraction, for example 250 of 500 gives 0.5. It also publishes
	/// state to GameManager each frame before dispatching on the form.
	/// </summary>
	void LogicReal () {
		if(monsterHp)
		{
			monsterHp.SetSliderValue((float)hp/(float)maxHp);
		}
		GameManager.bossState=state;
		switch(jokerpath)
		{
		case JokerPath.FORM1:
			form1();
			break;
		case JokerPath.FORM2:
			form2();
			break;
		case JokerPath.FORM3:
			form3();
			break;
		case JokerPath.FORM4:
			form4();
			break;
		case JokerPath.FORMFINAL:
			formfinal();
			break;
		}
	}
	
	/// <summary>
	/// Move1 gathers five wolves at x 0 and stacks them. Move2 waits for the boss to land on the
	/// stack, Move3 patrols and attacks until hp runs out, and FALL then ARRIVE drop the boss to
	/// DownGround and hand over to form 2. JUMP and JUMPWATER scatter the wolves and restart Move1.
	/// </summary>
	void form1()
	{
		switch(path)
		{
		case MovePath.Move1:
			// Landing on plain ground re-locks the body; landing on a wolf does not.
			if(grounded&&groundTag!="Monster")
			{
				checkGround=true;
			}
			// An empty list means a fresh spawn: five wolves at the boss's position, with Initnum
			// 1 to 5.
			if(smallWolfs.Count==0)
			{
				for(int i=0;i<5;i++)
				{
					if(smallwolf)
					{
						UnityEngine.GameObject smallwolfTemp=UnityEngine.Object.Instantiate(smallwolf,this.transform.position,smallwolf.transform.rotation) as UnityEngine.GameObject;
						NormalMonster normalMonster=smallwolfTemp.GetComponent<NormalMonster>();
						normalMonster.LoadAttribute(1);
						normalMonster.Initnum=i+1;
						smallWolfs.Add(normalMonster);
					}
				}
			}else
			{
				// checkReady stays true only if every wolf has reached x 0 and none was launched
				// this frame. The first wolf still walking ends the scan early.
				bool checkReady=true;
				for(int i=0;i<smallWolfs.Count;i++)
				{
					if(!smallWolfs[i].movetoTarget(new UnityEngine.Vector2(0,smallWolfs[i].transform.position.y)))
					{
						checkReady=false;
						break;
					}else
					{
						// Wolf 0 stays as the base. Wolves 1 to 4 are each launched once they
						// stand still on non-wolf ground and are not yet parented, with forces
						// rising from 250 to 540 by index.
						if(i!=0)
						{
							if(smallWolfs[i].checkGround&&smallWolfs[i].groundTag!="Monster")
							{
								
								UnityEngine.Vector2 velocity=smallWolfs[i].rigidbody2D.velocity;
								if(velocity.y<=0&&smallWolfs[i].grounded&&smallWolfs[i].transform.parent==null)
								{
									float force=0;
									switch(i)
									{
									case 1:
										
										force=250;
										break;
									case 2:
										
										force=350;
										break;
									case 3:
										
										force=440;
										break;
									case 4:
										force=540;
										break;
									}
									smallWolfs[i].checkGround=false;
									smallWolfs[i].rigidbody2D.isKinematic=false;
									// Zeroing velocity first makes each launch start from rest, so
									// a given index always gets the same jump.
									smallWolfs[i].rigidbody2D.velocity=UnityEngine.Vector2.zero;
									
									smallWolfs[i].rigidbody2D.AddForce(new UnityEngine.Vector2(0,force),UnityEngine.ForceMode2D.Force);
									checkReady=false;
								}
							}
						}
					}
				}
				// Once the stack is ready, the boss walks to x 0 and jumps with force 600. The
				// space door at (8, 0) is created only if none exists.
				if(checkReady)
				{
					if(movetoTarget(new UnityEngine.Vector2(0,this.transform.position.y),true))
					{
						checkGround=false;
						rigidbody2D.isKinematic=false;
						rigidbody2D.AddForce(new UnityEngine.Vector2(0,600),UnityEngine.ForceMode2D.Force);
						path=MovePath.Move2;
						GameManager.gameproduce=GameProduce.GAMING;
						if(spacedoorInit==null)
						{
							spacedoorInit=UnityEngine.Object.Instantiate(spacedoorObj,new UnityEngine.Vector3(8f,0),spacedoorObj.transform.rotation) as UnityEngine.GameObject;
						}
						SetAnimation("idle_01",true);
					}else
					{
						SetAnimation("run",true);
					}
				}
			}
			break;
		case MovePath.Move2:
			// Falling onto a wolf shows as ground tag Monster with downward velocity.
			if(groundTag=="Monster")
			{
				if(rigidbody2D.velocity.y<0)
				{
					checkGround=true;
					if (hit&&hit.transform.GetComponent<MonsterFather>())
					{
						
						// Climbs the parent chain from the wolf that was hit to the top of the
						// stack and parents that to the boss, so the whole tower follows the
						// boss's movement.
						UnityEngine.Transform stackRoot=hit.transform;
						while(stackRoot.transform.parent)
						{
							stackRoot=stackRoot.transform.parent;
						}
						stackRoot.parent=this.transform;
						path=MovePath.Move3;
						direction=MoveDirection.RIGHT;
						for(int i=0;i<smallWolfs.Count;i++)
						{
							smallWolfs[i].path=MovePath.Move2;
							smallWolfs[i].transform.localScale=new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.transform.localScale.x), this.transform.localScale.y, 1);
						}
					}
				}
			}
			break;
		case MovePath.Move3:
			state=RoleState.IDLE;
			switch(direction)
			{
			// Patrols between x 0 and 3. The far targets 10 and -1 only set the heading, since the
			// bounds flip direction before either is reached.
			case MoveDirection.RIGHT:
				if(this.transform.position.x<3)
				{
					movetoTarget(new UnityEngine.Vector2(10,this.transform.position.y),true);
				}else
				{
					direction=MoveDirection.LEFT;
				}
				break;
			case MoveDirection.LEFT:
				if(this.transform.position.x>0)
				{
					movetoTarget(new UnityEngine.Vector2(-1,this.transform.position.y),true);
				}else
				{
					direction=MoveDirection.RIGHT;
				}
				break;
			}
			if(hp>0)
			{
				// The bomb skill drops one bomb at a fixed point. The pingpang skill only plays
				// att_01, so any projectile it yields comes from the Spine events in HandleEvent.
				CD cd=getSkillCD("bomb");
				if(cd.canUse())
				{
					UnityEngine.Object.Instantiate(bombObj,new UnityEngine.Vector3(-0.5f,-3),bombObj.transform.rotation);
					cd.UseSkill();
				}
				cd=getSkillCD("pingpang");
				if(cd.canUse())
				{
					SetAnimation("att_01",false);
					AddAnimation("idle_01",true);
					cd.UseSkill();
				}
			}else
			{
				// At zero hp every wolf is killed and moved to layer 0, and the boss starts
				// falling.
				for(int i=0;i<smallWolfs.Count;i++)
				{
					smallWolfs[i].hp=0;
					smallWolfs[i].gameObject.layer=0;
				}
				SetAnimation("dead_01",false);
				AddAnimation("dead_fall",true);
				path=MovePath.FALL;
			}
			break;
		// After JUMP, the first landing returns to Move1, which respawns wolves because JUMP
		// emptied the list.
		case MovePath.JUMPWATER:
			if(grounded)
			{
				SetAnimation("dead_jump",false);
				AddAnimation("idle_01",true);
				path=MovePath.Move1;
			}
			break;
		case MovePath.FALL:
			// Reaching DownGround revives the boss with a small hop, removes the space door and
			// spawns the jokerball tied to this transform.
			if(grounded&&groundTag=="DownGround")
			{
				checkGround=false;
				rigidbody2D.isKinematic=false;
				rigidbody2D.AddForce(new UnityEngine.Vector2(0,300),UnityEngine.ForceMode2D.Force);
				SetAnimation("idle_01",true);
				EffectManager.initPref(EffectEnum.E_Relive,this.transform.position);
				absorbweapon.SetActive(false);
				if(spacedoorInit)
				{
					UnityEngine.Object.Destroy(spacedoorInit);
				}
				jokerballInit=UnityEngine.Object.Instantiate(jokerballObj,this.transform.position,jokerballObj.transform.rotation)as UnityEngine.GameObject;
				jokerballInit.GetComponent<JokerBall>().transformFather=this.transform;
				path=MovePath.ARRIVE;
			}
			break;
		case MovePath.JUMP:
			// Kills every wolf and scatters it with a random sideways push of 50 to 200. Then
			// JumpFar moves the boss and JUMPWATER waits for the landing.
			for(int i=0;i<smallWolfs.Count;i++)
			{
				smallWolfs[i].hp=0;
				smallWolfs[i].gameObject.layer=0;
				smallWolfs[i].checkGround=false;
				smallWolfs[i].rigidbody2D.isKinematic=false;
				smallWolfs[i].rigidbody2D.AddForce(new UnityEngine.Vector2(UnityEngine.Random.Range(50f,200f),0f));
			}
			JumpFar();
			SetAnimation("dead_01",false);
			AddAnimation("dead_fall",true);
			smallWolfs.Clear();
			path=MovePath.JUMPWATER;
			break;
		case MovePath.ARRIVE:
			// Handover happens on the first falling frame on DownGround. maxHp halves and hp
			// refills, so a boss with maxHp 1000 starts form 2 at 500.
			if(groundTag=="DownGround")
			{
				if(rigidbody2D.velocity.y<0)
				{
					checkGround=true;
					if(hit)
					{
						path=MovePath.ARRIVE;
						direction=MoveDirection.RIGHT;
						jokerpath=JokerPath.FORM2;
						maxHp=maxHp/2;
						this.hp=maxHp;
						path=MovePath.Move1;
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Patrols between x 0 and 3 facing right. When the pingpang cooldown is ready it jumps and
	/// fires att_02 on the way down if level with the player. At zero hp it falls and moves to form
	/// 3.
	/// </summary>
	void form2()
	{
		switch(path)
		{
		case MovePath.Move1:
			this.transform.localScale=new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.transform.localScale.x)*-1, this.transform.localScale.y, 1);
			// Landing from a jump locks the body on the ground again, ready for the next jump.
			if(grounded&&rigidbody2D.velocity.y<0)
			{
				checkGround=true;
			}
			if(hp>0)
			{
				CD cd=getSkillCD("pingpang");
				if(cd.canUse())
				{
					// The launch itself comes from HandleEvent's jump_01 event. The kinematic
					// check keeps the animation from restarting while airborne.
					if(rigidbody2D.isKinematic)
					{
					if(grounded)
					{
						SetAnimation("jump_01",false);
						AddAnimation("run_02",true);
						}
					}
					if(!grounded)
					{
						UnityEngine.Vector2 velocity=rigidbody2D.velocity;
						// Fires only while clearly falling, downward speed over 0.5, and within
						// 1.5 units of the player's height. Otherwise the cooldown stays ready for
						// the next jump.
						if(velocity.y<-0.5f)
						{
							
							if(UnityEngine.Mathf.Abs(GameManager.playerObj.transform.position.y-this.transform.position.y)<1.5f)
							{
								SetAnimation("att_02",false);
								AddAnimation("run_02",true);
								cd.UseSkill();
							}
						}
					}
				}
				switch(direction)
				{
				case MoveDirection.RIGHT:
					if(this.transform.position.x<3)
					{
						movetoTarget(new UnityEngine.Vector2(10f,this.transform.position.y),false);
					}else
					{
						direction=MoveDirection.LEFT;
					}
					break;
				case MoveDirection.LEFT:
					if(this.transform.position.x>0)
					{
						movetoTarget(new UnityEngine.Vector2(-1,this.transform.position.y),false);
					}else
					{
						direction=MoveDirection.RIGHT;
					}
					break;
				}
			}else
			{
				
				path=MovePath.FALL;
				// The jokerball stops its own behaviour and drops under gravity along with the
				// boss.
				if(jokerballInit)
				{
					jokerballInit.GetComponent<JokerBall>().enabled=false;
					jokerballInit.rigidbody2D.gravityScale=1;
					SetAnimation("dead_01",false);
					AddAnimation("dead_fall",true);
				}
			}
			break;
		case MovePath.FALL:
			if(grounded&&groundTag=="DownGround")
			{
				// Removes each leftover pingpang projectile by clone name. DestroyImmediate is
				// needed because Destroy waits until the end of the frame, so Find would keep
				// returning the same object and the loop would never end.
				while(UnityEngine.GameObject.Find("pingpang01(Clone)"))
				{
					UnityEngine.Object.DestroyImmediate(UnityEngine.GameObject.Find("pingpang01(Clone)"));
				}
				EffectManager.initPref(EffectEnum.E_Relive,this.transform.position);
				
				// Halves maxHp again and refills hp: 500 in form 2 becomes 250 for form 3.
				hp=maxHp=maxHp/2;
				jokerpath=JokerPath.FORM3;
				path=MovePath.Move1;
				SetAnimation("idle_01",true);
			}
			break;
		}
	}
	
	/// <summary>
	/// Brings a rope to (3.85, -3), walks the boss to the same x and jumps onto it. While grounded
	/// the boss patrols between x 2.5 and 5 in state GOD using the bomb and balloon skills. At zero
	/// hp the rope withdraws to x -7 and form 4 begins.
	/// </summary>
	void form3()
	{
		switch(path)
		{
		case MovePath.Move1:
			if(jokerropeObj)
			{
				// The rope is spawned once and given a reference back to this boss.
				if(jokerropeinit==null)
				{
					UnityEngine.GameObject tempJokerRope=UnityEngine.Object.Instantiate(jokerropeObj,new UnityEngine.Vector3(-6.75f,-3),jokerropeObj.transform.rotation) as UnityEngine.GameObject;
					jokerropeinit=tempJokerRope.GetComponent<JokerRope>();
					jokerropeinit.boss=this;
				}
			}
			if(jokerropeinit)
			{
				if(jokerropeinit.movetoTarget(new UnityEngine.Vector2(3.85f,-3f)))
				{
					if(movetoTarget(new UnityEngine.Vector2(3.85f,this.transform.position.y),false))
					{
						checkGround=false;
						rigidbody2D.isKinematic=false;
						rigidbody2D.AddForce(new UnityEngine.Vector2(0,400f));
						path=MovePath.Move2;
						SetAnimation("idle_03",true);
						direction=MoveDirection.RIGHT;
					}else
					{
						SetAnimation("run",true);
					}
				}
			}
			break;
		case MovePath.Move2:
			if(grounded)
			{
				if(rigidbody2D.velocity.y<0)
				{
					checkGround=true;
				}
			}
			// The boss patrols, attacks or dies only while grounded. In the air it is set IDLE and
			// the absorb weapon is hidden.
			if(grounded)
			{
				state=RoleState.GOD;
				switch(direction)
				{
				case MoveDirection.RIGHT:
					if(this.transform.position.x<5)
					{
						movetoTarget(new UnityEngine.Vector2(10,this.transform.position.y),false);
					}else
					{
						direction=MoveDirection.LEFT;
					}
					break;
				case MoveDirection.LEFT:
					if(this.transform.position.x>2.5f)
					{
						movetoTarget(new UnityEngine.Vector2(-1,this.transform.position.y),false);
					}else
					{
						direction=MoveDirection.RIGHT;
					}
					break;
				}
				if(hp<=0)
				{
					SetAnimation("dead_01",false);
					AddAnimation("dead_fall",true);
					if(jokerropeinit)
					{
						// Death waits for the rope to reach x -7, and the dead animations are set
						// again every frame until then.
						if(jokerropeinit.movetoTarget(new UnityEngine.Vector2(-7,jokerropeinit.transform.position.y)))
						{
							EffectManager.initPref(EffectEnum.E_Relive,this.transform.position);
							// hp refills to maxHp without halving, so form 4 keeps form 3's 250.
							this.hp=maxHp;
							jokerpath=JokerPath.FORM4;
							path=MovePath.Move1;
							SetAnimation("idle_01",true);
							JumpHigh();
							absorbweapon.SetActive(true);
						}
					}
				}else
				{
					CD cd=getSkillCD("bomb");
					if(cd.canUse())
					{
						SetAnimation("att_01",false);
						AddAnimation("idle_03",true);
						cd.UseSkill();
					}
					cd=getSkillCD("balloon");
					if(cd.canUse())
					{
						UnityEngine.Object.Instantiate(fourballoonsObj,new UnityEngine.Vector3(3.25f,-5),fourballoonsObj.transform.rotation);
						cd.UseSkill();
					}
				}
			}else
			{
				absorbweapon.SetActive(false);
				state=RoleState.IDLE;
			}
			break;
		}
	}
	
	/// <summary>
	/// Clears checkGround before adding the force so Update leaves the body dynamic. jump_02 plays
	/// only if jokerpath is still FORM3 when called.
	/// </summary>
	public void JumpHigh()
	{
		if(jokerpath==JokerPath.FORM3)
		{
			SetAnimation("jump_02",true);
		}
		checkGround=false;
		rigidbody2D.isKinematic=false;
		rigidbody2D.AddForce(new UnityEngine.Vector2(0,400f));
	}
	
	/// <summary>
	/// Sideways push of force 200, unlocking the body the same way as JumpHigh.
	/// </summary>
	public void JumpFar()
	{
		checkGround=false;
		rigidbody2D.isKinematic=false;
		rigidbody2D.AddForce(new UnityEngine.Vector2(200f,0f));
	}
	
	/// <summary>
	/// Hangs the boss from a rope anchor and swings it like a pendulum while it drifts up and down
	/// and uses the poker and fire skills. At zero hp the anchor is destroyed and the boss falls to
	/// its death.
	/// </summary>
	void form4()
	{
		switch(path)
		{
		case MovePath.Move1:
			// Waits for the JumpHigh arc to turn downward, then spawns the Root anchor at (3,
			// 3.34) and connects its DistanceJoint2D to this body.
			if(rigidbody2D.velocity.y<0)
			{
				
				SetAnimation("idle_04",true);
				checkGround=true;
				path=MovePath.Move2;	
				root=UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Root")as UnityEngine.GameObject,new UnityEngine.Vector3(3,3.34f),new UnityEngine.Quaternion()) as UnityEngine.GameObject;
				if(root)
				{
					joint2D=root.GetComponent<UnityEngine.DistanceJoint2D>();
					joint2D.connectedBody=rigidbody2D;
					rootDir=MoveDirection.RIGHT;
					state=RoleState.IDLE;
					direction=MoveDirection.UP;
				}
			}
			break;
		case MovePath.Move2:
			if(hp<=0)
			{
				SetAnimation("dead_01",false);
				AddAnimation("dead_fall",true);
				rigidbody2D.isKinematic=false;
				rigidbody2D.gravityScale=1;
				path=MovePath.Move3;	
				if(root)
				{
					UnityEngine.Object.Destroy(root);
				}
				absorbweapon.SetActive(false);
			}else
			{
				
				
				// rotation is the signed angle between straight down and the anchor-to-boss
				// direction. It is positive when the boss hangs right of the anchor, for example
				// 45 for (0.71, -0.71).
				UnityEngine.Vector2 targetDir = ((UnityEngine.Vector2)(transform.position - root.transform.position).normalized);
				
				float rotation=VectorAngle(targetDir,-UnityEngine.Vector2.up);
				// Pushing right until the swing passes 30 degrees, then left until it passes -30,
				// keeps the pendulum moving between those limits.
				if(rootDir==MoveDirection.RIGHT)
				{
					rigidbody2D.AddForce(new UnityEngine.Vector2(2,2));
					if(rotation>30)
					{
						rootDir=MoveDirection.LEFT;	
					}
					
				}else
				{
					rigidbody2D.AddForce(new UnityEngine.Vector2(-2,2));
					
					if(rotation<-30)
					{
						rootDir=MoveDirection.RIGHT;	
					}
				}
				CD cd=getSkillCD("poker");
				if(cd.canUse())
				{
					SetAnimation("att_03",false);
					AddAnimation("idle_04",true);
					cd.UseSkill();
				}
				cd=getSkillCD("fire");
				if(cd.canUse())
				{
					UnityEngine.Object.Instantiate(balloonfireObj,new UnityEngine.Vector3(9,-6),balloonfireObj.transform.rotation);
					cd.UseSkill();
				}
				// Vertical drift of one unit per second between y -2 and 1, added on top of the
				// swing.
				switch(direction)
				{
				case MoveDirection.UP:
					if(transform.position.y>1f)
					{
						direction=MoveDirection.DOWN;
					}else
					{
						transform.Translate(UnityEngine.Vector2.up * UnityEngine.Time.deltaTime);
					}
					break;
				case MoveDirection.DOWN:
					if(transform.position.y<-2)
					{
						direction=MoveDirection.UP;
					}else
					{
						transform.Translate(UnityEngine.Vector3.down * UnityEngine.Time.deltaTime);
					}
					break;
				}
				// Redraws the rope from the anchor to just above the boss and sets the joint
				// length to the current distance, so the drift changes the rope length instead of
				// being pulled back.
				UnityEngine.LineRenderer line=root.GetComponent<UnityEngine.LineRenderer>();
				line.SetPosition(0,line.transform.position);
				line.SetPosition(1,transform.position+new UnityEngine.Vector3(0,0.2f));
				this.joint2D.distance = UnityEngine.Vector2.Distance(line.transform.position,transform.position);
			}
			break;
		case MovePath.Move3:
			// On the first grounded frame the boss stops, is marked DEAD, and GameManager is told
			// the death effect is over.
			if(grounded)
			{
				path=MovePath.STOP;
				state=RoleState.DEAD;
				GameManager.bossdeadeffectover=true;
				if(spacedoorInit!=null)
				UnityEngine.Object.Destroy(spacedoorInit.gameObject);
			}
			break;
		}
	}
	
	/// <summary>
	/// Drifts vertically toward a random height, re-rolling it on arrival, and triggers fourballs
	/// on its cooldown. At zero hp it falls and finishes the way form 4 does.
	/// </summary>
	void formfinal()
	{
		switch(path)
		{
		case MovePath.Move1:
			if(hp<=0)
			{
				rigidbody2D.isKinematic=false;
				path=MovePath.Move2;
				rigidbody2D.gravityScale=1;	
				SetAnimation("dead_01",false);
				AddAnimation("dead_fall",true);
				fourballs.gameObject.SetActive(false);
			}else
			{
				
				if(movetoTarget(new UnityEngine.Vector2(this.transform.position.x,RandomY),false))
				{
					RandomY=UnityEngine.Random.Range(-2.5f,2.5f);
				}
				CD cd=getSkillCD("fourballs");
				if(cd.canUse())
				{
					fourballs.AttackMode();
					cd.UseSkill();
				}
			}
			break;
		case MovePath.Move2:
			if(grounded)
			{
				path=MovePath.STOP;
				state=RoleState.DEAD;
				GameManager.bossdeadeffectover=true;
			}
			break;
		case MovePath.Move3:
			break;
		}
	}
	
	bool isAttacking()
	{
		if(skeletonAnimation)
		{
			return false;
		}else
		{
			return false;
		}
	}
	
	void OnTriggerEnter2D(UnityEngine.Collider2D c)
	{
		
	}
	/// <summary>
	/// Vector2.Angle is unsigned, 0 to 180 degrees. The z of the cross product supplies the sign,
	/// negative when to lies counterclockwise of from.
	/// </summary>
	float VectorAngle(UnityEngine.Vector2 from ,UnityEngine.Vector2 to)
	{
		float angle ;
		UnityEngine.Vector3 cross=UnityEngine.Vector3.Cross(from,to) ;
		angle=UnityEngine.Vector2.Angle(from,to);
		return (cross.z>0?-angle:angle);
	}
}
