/*
 * Makes a rock shake while dangerous monsters are present and one has arrived, and stops it
 * otherwise. The field d both tracks shake direction and flags running: NONE means not shaking.
 * BreakDoor starts the game-over flow for the current mode, then slides the rock to targetPos and
 * destroys it.
 */
using UnityEngine;
using System.Collections;
//石头的管理
public class Rock : MonoBehaviour {
	//主逻辑
	private GameControl gamecontrol;
	private UIControl uicontrol;

	//障碍物的位置
	public Transform targetPos;
	/// <summary>
	/// Starts as LEFT, so shaking can begin only after Update has once reset it to NONE.
	/// </summary>
	private Dir d = Dir.LEFT;
	

	// Use this for initialization
	void Start () {
		gamecontrol = GameObject.FindWithTag("GameControl").GetComponent<GameControl>();
		uicontrol = GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
	}
	
	// Update is called once per frame
	void Update () {
			if(gamecontrol.getDangerMonsterCount() > 0&&GameManager.gameproduce != GameProduce.OVER){
				if(d==Dir.NONE&&gamecontrol.oneMonsterarrived()){
					d = Dir.LEFT;							
					StartCoroutine(shake());
				}		
			}else{
				// Resets d to NONE once, so the coroutine can restart next time the condition
				// holds.
				if(d!=Dir.NONE){
					d = Dir.NONE;
					StopAllCoroutines();
				}
			}	
	}	
		
	/// <summary>
	/// After one second, steps 0.05 units left or right alternately every 0.15 seconds until
	/// stopped.
	/// </summary>
	IEnumerator shake(){	
		yield return new WaitForSeconds(1f);
		while(true){
			if(d==Dir.LEFT){
				transform.Translate(-0.05f,0,0);
				d = Dir.RIGHT;
			}else{
				transform.Translate (0.05f,0,0);
				d = Dir.LEFT;
					
			}
			yield return new WaitForSeconds(0.15f);
		}
		

	}
	public IEnumerator BreakDoor(){

		//游戏结束
		if(GameManager.gamemode == GameMode.ADVENTURE){

			GameControl gc = GameObject.FindGameObjectWithTag ("GameControl").GetComponent<GameControl>();
			if(gc!=null){				
				uicontrol.StartCoroutine(uicontrol.LoseGame(gc.totalPoint,gc.mission2Name,gc.ok2,gc.mission3Name,gc.ok3));
			}		
		}else if(GameManager.gamemode == GameMode.INFINITE || GameManager.gamemode == GameMode.INFINITE2P){

			int coin = gamecontrol.totalPoint/10;

			RoleUpdate roleupdate = Global.foodielocation.getRoleUpdateInfo(Global.savedata.account.role,Global.savedata.getRole(Global.savedata.account.role).level);
			float newcoin = coin * (roleupdate.addcoin+100)/100f;
			coin = GameManager.Round(newcoin);

			if(uicontrol.isNeedShowTryRole()){
				uicontrol.tryrole();
			}else{
				uicontrol.StartCoroutine(uicontrol.infiniteGameOver());
			}
		}else if(GameManager.gamemode == GameMode.LOCALFLGHT || GameManager.gamemode == GameMode.AIFLGHT){
			if(uicontrol.timeEndLabel){
				uicontrol.timeEndLabel.SetActive(true);
			}
			uicontrol.StartCoroutine(uicontrol.FlghtGameOver());
		}else{
			uicontrol.StartCoroutine(uicontrol.tryroleover());
		}

		// Moves at 3 units per second toward the target and stops within 0.2 units.
		while(Vector2.Distance(transform.position,targetPos.position)>0.2f ){
					transform.position += 3f * ( targetPos.position - transform.position).normalized*Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}

				
		// Destroy is deferred to the end of the frame, so the effect and DangerMonsterLeave below
		// still run.
		Destroy (gameObject);
					
		EffectManager.initPref(EffectEnum.E_Firehit,transform.position);
		
		gamecontrol.DangerMonsterLeave();
		
		yield return new WaitForSeconds(1f);
	}

}
