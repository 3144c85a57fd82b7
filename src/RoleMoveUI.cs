/*
 * Runs the role shop carousel: it creates one Spine role per configured role, moves the row by
 * offSetX when the player steps left or right, and shows the selected role's stats, text and
 * price. Keys, gamepad axes, on-screen buttons and touch swipes all go through MoveToLeft or
 * MoveToRight, which shift the grid, change currentRoleIndex and call UpdateRoleProperty.
 * PlayAnimation sets canMove to false for one second after each step. Buy spends diamonds or opens
 * the recharge selection, and Try stores the role in GameManager and loads the trial scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//角色滑动的时候的属性变化
//self:TweenPosition  2014/7/8
public class RoleMoveUI: MonoBehaviour {

	/// <summary>
	/// Indexed by currentRoleIndex, so it needs at least one entry per role.
	/// </summary>
	public SkeletonDataAsset[] dataassets;//骨骼数据资源
	public SkeletonAnimation currentRoleSkeletonAnimation;//点击购买界面的时候的角色

	private List<GameObject> rolesObj = new List<GameObject>();//人物组信息
	private Role currentRole;//当前选中的角色信息
	private TweenPosition tweenPos;
	public bool canMove;//是否可以左右划动，控制界面正在播放属相动画的时候不能左右滑动

	public MainMenu mainmenu;	//主菜单界面

	public Animator properAnima;//角色属性区域的角色动画处理

	/// <summary>
	/// Local y that the selected role rises to; the other roles sit at 0.
	/// </summary>
	private float offSetY = 80f;
	
	public UILabel jewelLabel;//货币数量
	public UILabel skillLabel;
	public UILabel priceLabel;//价格
	public UILabel roleTalkLabel;

	public UISprite rolenameSprite;
	public UISprite skillSprite;

	public UISprite attack;	//攻击力
	public UISprite shoot;	//射击
	public UISprite crit;	//暴击

	private float critNumber;
	private float shootNumber;
	private float attackNumber;
	/// <summary>
	/// Denominator for the stat bars: a value of 4 fills 0.4.
	/// </summary>
	private float maxNumber=10;

	public GameObject rolePrefab;
	public GameObject roleShopPanel;
	public GameObject enterBuyRolePanel;
	public GameObject shuangYiBaBtn;//双益霸的按钮，因为双益霸不能购买，所以在开始没有角色的时候不能显示不存在

	private GameObject buysuccessSprite;//购买成功的图片
	public GameObject showDontHaveRoleBtn;
	public GameObject showHaveRoleBtn;

	/// <summary>
	/// Zero-based; the role id used with savedata and foodielocation is this index plus 1.
	/// </summary>
	public int currentRoleIndex;
	/// <summary>
	/// Spacing between roles; each step moves the whole grid by this amount.
	/// </summary>
	public float offSetX;

	private bool endTouch;
	private Vector3 startFingerPos;
	private Vector3 endFingerPos;

	private bool hasCurrentRole;//用于判断当前的角色是否已拥有，已经拥有只显示试玩按钮
	public UILabel buy_nameLabel;
	public UILabel buy_currentPriceLabel;

	public TweenScale talkTweenscale;

	void Awake()
	{
		// Needed before IinitRole, which uses tweenPos when returning to the shop.
		tweenPos = GetComponent<TweenPosition>();

		//购买角色成功的界面
		buysuccessSprite = Resources.Load("Prefabs/UI/buySuccess") as GameObject;

		IinitRole();

		canMove=true;

		GetComponent<UIGrid>().enabled=true;
	}

	void OnDisable()
	{
		for(int i=0;i<rolesObj.Count;i++)
		{
			// Returns every role to the grey used for the selected one.
			rolesObj[i].renderer.sharedMaterial.color=new Color(128f/255f,128f/255f,128f/255f);
		}
	}
	
	// Use this for initialization
	void Start () {
		UpdateRoleProperty();

	}

	// Update is called once per frame
	void Update () {

		// The diamond balance is refreshed every frame.
		jewelLabel.text=Global.savedata.account.rmb.ToString();

		//当角色属性动画播放完成后，关闭动画
		if(properAnima.GetCurrentAnimatorStateInfo(0).IsName("rolePropertyAnimation"))
		{
			// Clears the flag once the animator is in the property state, so the animation starts
			// only once for each step.
			properAnima.SetBool("move",false);
		}

		// A held key or tilted axis would step every frame; the one-second canMove lock set by
		// PlayAnimation limits it to one step per second.
		if(Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Axis 5") < -0.2f || Input.GetAxisRaw("Axis 1") < -0.1)
		{
			if(canMove)
			{
				//当界面没有打开购买界面的时候才可以左右滑动，否则可以
				if(!enterBuyRolePanel.activeSelf)
				{
					MoveToLeft();
				}
			}

		}
		if(Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Axis 5") >0.2f || Input.GetAxisRaw("Axis 1") > 0.1)
		{
			if(canMove)
			{
				//当界面没有打开购买界面的时候才可以左右滑动，否则可以
				if(!enterBuyRolePanel.activeSelf)
				{
					MoveToRight();
				}
			}
		}

		// Swipe input is read only when touch buttons are enabled.
		if(GameManager.showFightTouchButtons){
			TouchChangeRole();
		}
	}

	public void TryMoveToLeft(){
		if(canMove)
		{
			//当界面没有打开购买界面的时候才可以左右滑动，否则可以
			if(!enterBuyRolePanel.activeSelf)
			{
				MoveToLeft();
			}
		}
	}

	public void TryMoveToRight(){
		if(canMove)
		{
			//当界面没有打开购买界面的时候才可以左右滑动，否则可以
			if(!enterBuyRolePanel.activeSelf)
			{
				MoveToRight();
			}
		}
	}

	//初始化role
	void IinitRole()
	{
		// The object name is its index. The role list and dataassets must match in order and
		// length.
		for(int i=0;i<Global.foodielocation.roles.Count;i++)
		{
			//将角色按组复制出来
			GameObject obj=Instantiate(rolePrefab,transform.position,Quaternion.identity) as GameObject;
			obj.name=i.ToString();
			obj.transform.parent=transform;
			obj.transform.localScale=rolePrefab.transform.localScale;
			SkeletonAnimation tempskeletonanimation=obj.GetComponent<SkeletonAnimation>();
			NGUITools.AddMissingComponent<TweenPosition>(obj).duration=0.4f;

			tempskeletonanimation.skeletonDataAsset=dataassets[i];
			tempskeletonanimation.Reset();

			rolesObj.Add(obj);
		}

		//设置当前角色
		if(GameManager.backtoshop)
		{
			tweenPos.enabled=false;

			// When returning from a trial, the grid is placed on the tried role with no visible
			// slide, since from and to are equal. For example, tryroleid 3 gives index 2, and the
			// grid sits at to.x minus twice offSetX.
			currentRoleIndex=GameManager.tryroleid-1;

			if(tweenPos)
			{
				tweenPos.from= new Vector3(tweenPos.to.x-offSetX*(currentRoleIndex),tweenPos.to.y);
				tweenPos.to=new Vector3(tweenPos.to.x-offSetX*(currentRoleIndex),tweenPos.to.y);
			}

			tweenPos.PlayForward();
			GameManager.backtoshop=false;

			//失效，TV控制器
			mainmenu.gameObject.GetComponent<ControlUITV>().enabled=false;
		}
	}

	public void Buy()
	{
		// A role id of 0 means the role is not owned yet.
		if(Global.savedata.getRole(currentRoleIndex+1).id == 0)//判断当前角色是否可以购买
		{
			//判断钻石数量是否足够
			if(Global.savedata.account.rmb >= currentRole.rPrice)
			{
				Global.savedata.updateMoney(0,-currentRole.rPrice);
				Global.savedata.buyRole(currentRoleIndex+1);

				AudioSource.PlayClipAtPoint(SoundsManager.getByName (SoundsEnum.propblood), transform.position);
				//显示购买成功
				if(buysuccessSprite != null)
				{

					GameObject buysuccessobj=Instantiate(buysuccessSprite) as GameObject;
					buysuccessobj.transform.SetParent(transform.parent);
					buysuccessobj.transform.localPosition=Vector3.zero;
					buysuccessobj.transform.localScale=Vector3.one;
					buysuccessobj.SetActive(true);
				}

				//显示试玩界面,并关闭进入购买角色界面
				ShowBuyBtns(false);
				mainmenu.CloseEnterBuyRolePanel();
			}
			else//钻石不足
			{
				// When there are not enough diamonds, the recharge selection opens with the role
				// price. The callback runs later, so it checks the balance again before spending.
				if(GameManager.showDailyLogin) {
					mainmenu.Notice("钻石不足！");
				} else {
					mainmenu.OpenSelectRechargePanel(currentRole.rPrice, () => {
						if(Global.savedata.account.rmb >= currentRole.rPrice)
						{
							Global.savedata.updateMoney(0,-currentRole.rPrice);
							Global.savedata.buyRole(currentRoleIndex+1);

							AudioSource.PlayClipAtPoint(SoundsManager.getByName (SoundsEnum.propblood), transform.position);
							//显示购买成功
							if(buysuccessSprite != null)
							{
								GameObject buysuccessobj=Instantiate(buysuccessSprite) as GameObject;
								buysuccessobj.transform.SetParent(transform.parent);
								buysuccessobj.transform.localPosition=Vector3.zero;
								buysuccessobj.transform.localScale=Vector3.one;
								buysuccessobj.SetActive(true);
							}

							//显示试玩界面,并关闭进入购买角色界面
							ShowBuyBtns(false);
							mainmenu.CloseSelectRechargePanel();
							mainmenu.CloseEnterBuyRolePanel();
						}
					});
				}
			}
		}
		else//已拥有
		{
			mainmenu.Notice("已拥有！");
		}
	}


	public void Try()
	{
		if(canMove)
		{
			//战斗关卡
			GameManager.Sceneindex = 1;
			// Stored so that IinitRole can select this role again when the player returns to the
			// shop.
			GameManager.tryroleid=currentRoleIndex+1;
			GameManager.gamemode = GameMode.TRY;
			//进入载入界面，载入场景tryrole 
			Global.LoadName="tryrole0"+currentRoleIndex;
			Application.LoadLevel("Loading");
		}
	}

	//更新数据
	public void UpdateRoleProperty()
	{
		for(int i=0;i<rolesObj.Count;i++)
		{
			TweenScale rightRoleTween=rolesObj[i].GetComponent<TweenScale>();

			TweenPosition roleyTweenPos=rolesObj[i].GetComponent<TweenPosition>();
			// Each tween starts from where the role is now, so a role that has not finished moving
			// continues from its current point.
			roleyTweenPos.from=rolesObj[i].transform.localPosition;

			roleyTweenPos.ResetToBeginning();

			if(currentRoleIndex==i)
			{
				//角色的上移状态role.to.y = offSetY

				//当前角色亮度
				rolesObj[i].renderer.sharedMaterial.color=new Color(128f/255f,128f/255f,128f/255f);

				//右侧区域做图摆动一下
				rightRoleTween.ResetToBeginning();
				rightRoleTween.PlayForward();
				
				roleyTweenPos.to=new Vector3(roleyTweenPos.from.x,offSetY);
				roleyTweenPos.PlayForward();
			}
			else
			{
				//角色的下移状态role.to.y = 0

				rolesObj[i].renderer.sharedMaterial.color=new Color(32f/255f,32f/255f,32f/255f);

				// Unselected roles drop their scale tween and go back to its starting scale.
				rolesObj[i].transform.localScale=rightRoleTween.from;
				rightRoleTween.enabled=false;


				roleyTweenPos.to=new Vector3(roleyTweenPos.from.x,0);
				//当有坐标的时候表示需要移动播放播放物体的下移
				if(roleyTweenPos.from.y!=roleyTweenPos.to.y)
				{
					roleyTweenPos.PlayForward();
				}
			}

			// Depends only on the current role, so every pass of the loop sets the same buttons.
			if(Global.savedata.getRole(currentRoleIndex+1).id == 0)//未拥有，变成购买界面
			{
				ShowBuyBtns(true);

			}
			else//已拥有，变成试玩界面
			{
				ShowBuyBtns(false);

			}
		}
		// currentRole must be set before Buy, ShowBuyRoleInfo or the labels below are used.
		currentRole=Global.foodielocation.getRoleInfo(currentRoleIndex+1);

		//心卡的三个属性
		switch(currentRoleIndex) {
		case 0:
			//猪小弟
			SetValue(2,1,2);
			break;
		case 1:
			//猴赛雷
			SetValue(3,1,2);
			break;
		case 2:
			//熊太猫
			SetValue(4,2,1);
			break;
		case 3:
			//奥巴牛
			SetValue(3,4,1);
			break;
		case 4:
			SetValue(5,3,1);
			break;
		default:
			break;
		}

		rolenameSprite.spriteName=currentRole.name;
		skillSprite.spriteName = currentRole.image;
		skillLabel.text=currentRole.note;

		priceLabel.text=currentRole.rPrice.ToString();
		roleTalkLabel.text=currentRole.note2;


		buy_currentPriceLabel.text="X"+currentRole.rPrice.ToString();

		// Example: SetValue(4,2,1) gives fills of 0.4, 0.1 and 0.2 for attack, crit and shoot.
		attack.fillAmount=attackNumber/maxNumber;
		crit.fillAmount=critNumber/maxNumber;
		shoot.fillAmount=shootNumber/maxNumber;

		// The first role cannot be bought, so this button is hidden there.
		if(currentRoleIndex==0)
		{
			shuangYiBaBtn.SetActive(false);
		}
		else
		{
			shuangYiBaBtn.SetActive(true);
		}
	}

	void SetValue(float att,float shoo,float cri)
	{
		attackNumber = att;
		shootNumber=shoo;
		critNumber=cri;
	}

	void ShowBuyBtns(bool show)
	{
		showDontHaveRoleBtn.SetActive(show);
		showHaveRoleBtn.SetActive(!show);

		// Only the buy state moves TV focus to the shop panel.
		if(show)
		{
			//调整操作优先级，第一级
			mainmenu.ChangeTVControl(roleShopPanel);
		}
	}

	//进入购买界面的角色的更改
	public void ShowBuyRoleInfo()
	{
		//当前角色改变，骨骼数据
		currentRoleSkeletonAnimation.skeletonDataAsset=dataassets[currentRoleIndex];
		currentRoleSkeletonAnimation.Reset();

		//角色名称变成汉字
		switch(currentRole.name)
		{
		case "pig":
			buy_nameLabel.text="猪小弟";
			break;
		case "monkey":
			buy_nameLabel.text="猴赛雷";
			break;
		case "panda":
			buy_nameLabel.text="熊太猫";
			break;
		case "bull":
			buy_nameLabel.text="奥巴牛";
			break;
		case "sheep":
			buy_nameLabel.text="羊咩咩";
			break;
		default:
			// An unknown role name leaves the name label empty.
			buy_nameLabel.text=null;
			break;
		}
	}
	
	//手动滑动操作，会改变角色属性数据
	void MoveToLeft()
	{
		// Stops at the first role; moving the grid right by offSetX brings the previous role to
		// the centre.
		if(currentRoleIndex > 0)
		{
			tweenPos.from=tweenPos.to;
			tweenPos.to=new Vector3(tweenPos.to.x+offSetX,tweenPos.to.y);
			tweenPos.ResetToBeginning();
			tweenPos.PlayForward();

			StartCoroutine(PlayAnimation());
			currentRoleIndex--;
			UpdateRoleProperty();

			talkTweenscale.enabled=false;
			talkTweenscale.ResetToBeginning();
			talkTweenscale.PlayForward();
		}
	}

	void MoveToRight()
	{
		// Stops at the last role.
		if(currentRoleIndex < Global.foodielocation.roles.Count-1)
		{
			tweenPos.from=tweenPos.to;
			tweenPos.to=new Vector3(tweenPos.to.x-offSetX,tweenPos.to.y);
			tweenPos.ResetToBeginning();
			tweenPos.PlayForward();

			StartCoroutine(PlayAnimation());
			currentRoleIndex++;
			UpdateRoleProperty();

			talkTweenscale.enabled=false;
			talkTweenscale.ResetToBeginning();
			talkTweenscale.PlayForward();
		}
	}
	
	/// <summary>
	/// Locks movement for one second while the property animation plays.
	/// </summary>
	IEnumerator PlayAnimation()
	{
		canMove=false;
		properAnima.SetBool("move",true);

		yield return new WaitForSeconds(1f);
		canMove=true;
	}

	void TouchChangeRole(){
		
		// Records the start position on Began and the latest position every frame, then compares
		// them on Ended. A swipe right of more than 50 pixels moves to the previous role; a swipe
		// left of more than 50 pixels moves to the next. For example, start x 100 and end 180
		// gives +80, which calls MoveToLeft, and an end of 40 gives −60, which calls MoveToRight.
		// A move of 50 pixels or less is ignored.
		if (Input.touchCount > 0) {
			//开始触摸
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				startFingerPos = Input.GetTouch (0).position;
			}
			//结束触摸
			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				endTouch = true;
			}
			//结束触摸的位置
			endFingerPos = Input.GetTouch (0).position;
			//结束触摸后比较两点值
			if (endTouch == true) {
				//重置endTouch
				endTouch = false;
				//计算开始和结束触摸的位置偏移量
				//x偏移量
				float offSet_x = Mathf.Abs (endFingerPos.x - startFingerPos.x);
				if (offSet_x > 50f) {
					
					if (endFingerPos.x - startFingerPos.x > 50f) {
						MoveToLeft();
					} else {
						MoveToRight();
					}
				}
			}
		}
	}

}
