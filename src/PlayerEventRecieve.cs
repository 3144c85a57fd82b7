/*
 * Turns player input into vertical movement on each physics step. FixedUpdate expires the
 * confusion effect, then runs the routine for this player's controller slot, read from
 * PlayerAnimation. That routine turns keys, the gamepad axis, on-screen buttons or GameManager
 * flags into the static press flags, then moves the player between LimitUp and LimitDown while hp
 * is above zero, setting the wheel direction on GameControl and looping the rope sound. Confusion
 * swaps up and down for five seconds, and the UI-facing methods set the P1 flags or forward role
 * changes to PlayerAnimation.
 */
using UnityEngine;

public class PlayerEventRecieve : MonoBehaviour {
	public bool autoShoot=false;
	public Transform LimitUp;
	public Transform LimitDown;
	/// <summary>
	/// Static, so each flag is shared by every instance; MoveUp and MoveDown write the P1 pair
	/// directly.
	/// </summary>
	public static bool PressUp1P = false;
	public static bool PressDown1P = false;
	public static bool PressUp2P = false;
	public static bool PressDown2P = false;
	/// <summary>
	/// Keep an on-screen button counted as held on every step until its release method runs.
	/// </summary>
	private bool hasPressUpBtn=false;
	private bool hasPressDownBtn=false;
	/// <summary>
	/// World units per second; Time.deltaTime inside FixedUpdate gives the fixed step, so with 0.02
	/// s each step moves 0.032.
	/// </summary>
	public float upDownSpeed=1.6f;
	
	
	string log = "";
	private GameControl gamecontrol;
	private PlayerAnimation animationcontrol;
	private PlayerAttribute playeratrribute;
	//是否被复仇女神的魔法击中 引起的按钮倒置的效果
	public bool confused=false;
	private float confusedtime;
	public GameObject confusedEffect;
	// Use this for initialization
	void Start () {
		gamecontrol = GameObject.FindWithTag ("GameControl").GetComponent<GameControl> ();
		animationcontrol = GetComponent<PlayerAnimation>();
		playeratrribute = GetComponent<PlayerAttribute>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Confusion ends 5 s after the last Confused call; all four flags are cleared so a swapped
		// flag does not stay set.
		if(Time.time - confusedtime > 5 && confused == true){
			confused = false;
			PressUp1P = false;
			PressDown1P = false;
			PressUp2P = false;
			PressDown2P = false;
			if(confusedEffect){
				confusedEffect.SetActive(false);
			}
		}

		switch(animationcontrol.controller){
			case JoyControl.P1:
				P1Control();
			break;
			case JoyControl.P2:
				P2Control();
			break;
		}
		

	}
	private void P1Control(){
		if (GameManager.gameproduce == GameProduce.GAMING ||GameManager.gameproduce==GameProduce.NONE) {
			bool axisUp=false;
			bool axisDown=false;
				
			// The gamepad axis drives P1 only outside the two local two-player modes, with a 0.1
			// dead zone.
			if( GameManager.gamemode!=GameMode.INFINITE2P && GameManager.gamemode!=GameMode.LOCALFLGHT){
				if(Input.GetAxisRaw ("Axis 2") > 0.1f)
				{
					axisUp=true;
				}
				if(Input.GetAxisRaw ("Axis 2") < -0.1f)
				{
					axisDown=true;
				}
			}
				// Up wins when both are held, since down is only checked when up is not; confused
				// input sets the opposite flag.
				if (Input.GetKey (KeyCode.UpArrow) || hasPressUpBtn || axisUp) {
					//按键被魔法影响
					if(confused == true){
						PressDown1P = true;	
						PressUp1P = false;
					}else{
						PressUp1P = true;	
					}
					log = "uparrow";
				} else {
					if(confused == true){
						PressDown1P = false;
					}else{
						PressUp1P = false;
					}
					if (Input.GetKey (KeyCode.DownArrow) || hasPressDownBtn || axisDown) {
						if(confused == true){
							PressUp1P = true;
						}else{
							PressDown1P = true;
						}
						log = "downarrow";
					} else {
						if(confused==true){
							PressUp1P = false;
						}else{
							PressDown1P = false;
						}
						log = "";
					}
				
				}
				// Moves until the limit and snaps any overshoot: at y 2.99 with limit 3, a 0.032
				// step ends at 3.022 and is set back to 3. At the limit the wheel stops and the
				// sound pauses.
				if(PressUp1P && playeratrribute.hp>0){
					
					if(transform.position.y<LimitUp.position.y){
						transform.Translate(0,1*Time.deltaTime*upDownSpeed,0);
						if(transform.position.y>LimitUp.position.y){
							transform.position=new Vector2(transform.position.x,LimitUp.position.y);
						}
						gamecontrol.SetwheelDir(Dir.RIGHT);
					
						// The rope clip is started only when nothing plays, so a held key keeps
						// one looped playback.
						if(!audio.isPlaying ){
							audio.clip=SoundsManager.getByName("rope");
							audio.loop=true;
							audio.Play();
						}
						}else{
							gamecontrol.SetwheelDir(Dir.NONE);
							if(audio.isPlaying){
								audio.Pause();
							}
						}
					
				}else if(PressDown1P && playeratrribute.hp>0){
					if(transform.position.y>LimitDown.position.y){
						transform.Translate(0,-1*Time.deltaTime*upDownSpeed,0);
						if(transform.position.y<LimitDown.position.y){
							transform.position=new Vector2(transform.position.x,LimitDown.position.y);
						}
						gamecontrol.SetwheelDir(Dir.LEFT);
						if(!audio.isPlaying ){
							audio.clip=SoundsManager.getByName("rope");
							audio.loop=true;
							audio.Play();
						}
						}else{
							gamecontrol.SetwheelDir(Dir.NONE);
							if(audio.isPlaying){
								audio.Pause();
							}
						}
					
				}else{
					gamecontrol.SetwheelDir(Dir.NONE);
					if(audio.isPlaying){
						audio.Pause();
					}
				}
			
			
		}else{
			// Outside GAMING and NONE the wheel stops and the sound pauses.
			gamecontrol.SetwheelDir(Dir.NONE);
			if(audio.isPlaying){
				audio.Pause();
			}
		}
	}
	private void P2Control(){
		if (GameManager.gameproduce == GameProduce.GAMING ||GameManager.gameproduce==GameProduce.NONE) {
			// In AI fight P2 follows only the GameManager up/down flags; otherwise the axis and
			// W/S count too.
			if(GameManager.gamemode!=GameMode.AIFLGHT){
				if(GameManager.up || Input.GetAxisRaw("Axis 2")>0.1f || Input.GetKey(KeyCode.W)){
					//按键被魔法影响
					if(confused == true){
						PressDown2P = true;	
					}else{
						PressUp2P = true;	
					}
				}else{
					
					if(confused == true){
						PressDown2P = false;
					}else{
						PressUp2P = false;
					}
					
				}
				// Up and down are checked separately here, and the movement below tries up first
				// when both flags are set.
				if(GameManager.down || Input.GetAxisRaw("Axis 2")<-0.1f || Input.GetKey(KeyCode.S)){
					if(confused == true){
						PressUp2P = true;
					}else{
						PressDown2P = true;
					}
				}else{
					if(confused==true){
						PressUp2P = false;
					}else{
						PressDown2P = false;
					}
					
				}
			}else{
				if(GameManager.up){
					//按键被魔法影响
					if(confused == true){
						PressDown2P = true;	
					}else{
						PressUp2P = true;	
					}
				}else{
					
					if(confused == true){
						PressDown2P = false;
					}else{
						PressUp2P = false;
					}
					
				}
				if(GameManager.down){
					if(confused == true){
						PressUp2P = true;
					}else{
						PressDown2P = true;
					}
				}else{
					if(confused==true){
						PressUp2P = false;
					}else{
						PressDown2P = false;
					}
					
				}
			}
			
			// Same movement and clamping as P1Control, driven by the P2 flags.
			if(PressUp2P && playeratrribute.hp>0){
				if(transform.position.y<LimitUp.position.y){
					transform.Translate(0,1*Time.deltaTime*upDownSpeed,0);
					if(transform.position.y>LimitUp.position.y){
						transform.position=new Vector2(transform.position.x,LimitUp.position.y);
					}
					gamecontrol.SetwheelDir(Dir.RIGHT);
					if(!audio.isPlaying ){
						audio.clip=SoundsManager.getByName("rope");
						audio.loop=true;
						audio.Play();
					}
					}else{
						gamecontrol.SetwheelDir(Dir.NONE);
						if(audio.isPlaying){
							audio.Pause();
						}
					}
				
			}else if(PressDown2P && playeratrribute.hp>0){
				if(transform.position.y>LimitDown.position.y){
					transform.Translate(0,-1*Time.deltaTime*upDownSpeed,0);
					if(transform.position.y<LimitDown.position.y){
						transform.position=new Vector2(transform.position.x,LimitDown.position.y);
					}
					gamecontrol.SetwheelDir(Dir.LEFT);
					if(!audio.isPlaying ){
						audio.clip=SoundsManager.getByName("rope");
						audio.loop=true;
						audio.Play();
					}
					}else{
						gamecontrol.SetwheelDir(Dir.NONE);
						if(audio.isPlaying){
							audio.Pause();
						}
					}
				
			}else{
				gamecontrol.SetwheelDir(Dir.NONE);
				if(audio.isPlaying){
					audio.Pause();
				}
			}
			
		}else{
			gamecontrol.SetwheelDir(Dir.NONE);
			if(audio.isPlaying){
				audio.Pause();
			}
		}
	}
	
	public void MoveUp() {
		// The click sound plays only when the flag turns on, not on repeated calls while held.
		if (!PressUp1P) {
			hasPressUpBtn=true;
			PressUp1P=true;
			AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.towerselect),transform.position);
			}
	}
	
	/// <summary>
	/// Clears both the held marker and the flag, so movement stops on the next step.
	/// </summary>
	public void ReleaseUp() {
		hasPressUpBtn=false;
		PressUp1P = false;
	}
	
	public void MoveDown() {
		if (!PressDown1P) {
			hasPressDownBtn = true;
			PressDown1P = true;
			AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.towerselect),transform.position);
			}
		
	}
	
	public void ReleaseDown() {
		hasPressDownBtn = false;
		PressDown1P = false;
	}
	public void ChooserightRole(){
		animationcontrol.chooserightRole();
		
	}
	public void ChooseLeftRole(){
		
		animationcontrol.chooseleftRole();
	}
	//被魔女攻击后的按键影响
	public void Confused() {
		// Each hit restarts the 5 s window from now.
		confusedtime = Time.time;
		confused = true;
		if(confusedEffect){
			confusedEffect.SetActive(true);
		}
	}
	
	
	
	void OnGUI () {
	}
	
}
