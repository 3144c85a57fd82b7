/*
 * Refreshes the ControlUITV values on this object whenever the up or down arrow is pressed.
 */
using UnityEngine;

/// <summary>
/// 刷新界面数值类的主要功能是刷新界面上的属性信息
/// 目前用于TV刷新暂停菜单界面上的属性信息
/// </summary>
public class RefreshValueUI : MonoBehaviour {

	private ControlUITV controlTv;	//TV控制UI界面的按键刷新属性值
	

	void Awake(){
		controlTv=GetComponent<ControlUITV>();
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		//按TV手柄上下键刷新属性值
		if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
		{
			controlTv.refresh();
		}
	}

}
