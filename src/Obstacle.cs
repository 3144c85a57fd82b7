/*
 * Runs a destructible obstacle: Start loads its stats by id and scales hp with the level, LoseHp
 * takes damage, and Update shows hp on the slider and handles death. With a skeleton, death plays
 * the dead animation and its dead event destroys the object; without one it is destroyed at once.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Obstacle : MonoBehaviour {

	/// <summary>
	/// 障碍的属性
	/// </summary>
	/// 
	public SkeletonAnimation skeletonAnimation;
	public int id;
	private obstacleInfo info;
	private int hp;
	private int maxhp;
	//血槽
	public MonsterHp hpSlider;

	private string animationName = string.Empty;
	public GameControl gamecontrol;
	
	//血槽的位置
	public Transform pointPos;

	// Use this for initialization
	void Start () {
		LoadAttribute ();
		if(skeletonAnimation)
			skeletonAnimation.state.Event += new Spine.AnimationState.EventDelegate(HandleEvent);
	}
	
	/// <summary>
	/// Reached only when the dead animation fires its dead event, so removal waits for the
	/// animation to finish.
	/// </summary>
	private void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e) {
		switch (e.Data.name) {
		case "dead":
			Destroy(this.gameObject);
			if (hpSlider)
				Destroy(hpSlider.gameObject);
			AudioSource.PlayClipAtPoint (SoundsManager.getByName(info.sound),transform.position);
			EffectManager.initPref (EffectEnum.E_Firehit,transform.position);
			
			break;
		default:
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		//血槽上显示血量
		if (hpSlider)
			hpSlider.SetSliderValue((float)hp / (float)maxhp);
				
		// Setting animationName to dead keeps this block from repeating on later frames, so the
		// obstacle is removed from the list and its points awarded only once.
		if (hp <= 0 &&animationName != "dead") {
			if(skeletonAnimation){
				skeletonAnimation.state.SetAnimation (0,"dead",false);		
				animationName = "dead";
			}else{
				Destroy(this.gameObject);
				if (hpSlider)
					Destroy(hpSlider.gameObject);
				AudioSource.PlayClipAtPoint (SoundsManager.getByName(info.sound),transform.position);
				EffectManager.initPref (EffectEnum.E_Firehit,transform.position);
			}
			GameControl.obstacles.Remove(this);
			Debug.Log ("----Obstacle------");
			gamecontrol.InitPoint(GameManager.WorldToUI (pointPos.position),GameManager.WorldToUI (transform.position),Color.green,info.point,false , JoyControl.NONE);
		}
	}

	/// <summary>
	/// Plays hurt, then queues looping idle after it; hp is clamped at zero, so the slider never
	/// goes negative.
	/// </summary>
	public void LoseHp(int value){
		hp -= value;
		if(skeletonAnimation){
			skeletonAnimation.state.SetAnimation (0,"hurt",false);		
			skeletonAnimation.state.AddAnimation (0,"idle",true,0f);
		}
		if (hp < 0)
			hp = 0;
		EffectManager.initPref(EffectEnum.E_Pickitem,GameManager.WorldToUI(transform.position));
		AudioSource.PlayClipAtPoint (SoundsManager.getByName(SoundsEnum.combo1), transform.position);

	}

	private void LoadAttribute () {
				info = Global.foodielocation.getObstacleInfo (id);	
				hp = info.hp;
				
				SetupDiff ();
	}

	void SetupDiff () {

		// Multiplies base hp by a factor that grows with the level; at level 1 the factor is 1, so
		// hp stays the table value.
		hp = maxhp = Mathf.FloorToInt(hp * (1 + (GameManager.currentLevel - 1) * (0.20f+(GameManager.currentLevel/5)*0.1f)));
	}
}
