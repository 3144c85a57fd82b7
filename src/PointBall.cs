/*
 * Flies a collected energy ball to a score point and credits its energy on arrival. Targets are
 * found by tag once in Start. Movement starts 0.5 s later, when waitFly sets fly.
 */
using UnityEngine;
using System.Collections;

public class PointBall : MonoBehaviour
{
	public float speed=5;
	private Vector2 P1targetPos;
	private Vector2 p2targerPos;
	public int energy;
	public GameControl gamecontrol;
	private bool fly=false;
	public GameMode gamemode;
	public JoyControl joycontrol;
	void Start ()
	{
		P1targetPos=GameObject.FindWithTag("Point").transform.position;
		
		if(GameManager.gamemode==GameMode.LOCALFLGHT||GameManager.gamemode==GameMode.AIFLGHT)
		{
			p2targerPos=GameObject.FindWithTag("Point2").transform.position;
		}
		
		StartCoroutine(waitFly(0.5f));
	}
	
	void Update ()
	{
		if(fly)
		{
			// This branch reads the gamemode field, while Start checks GameManager.gamemode to
			// find Point2.
			if(gamemode==GameMode.LOCALFLGHT||gamemode==GameMode.AIFLGHT)
			{
				if(joycontrol==JoyControl.P1)
				{
					// Moves a fraction speed*deltaTime*2 of the remaining distance each frame, so
					// it eases in. Example: speed 5 at deltaTime 0.02 moves 20% per frame.
					transform.position=Vector2.Lerp(transform.position,P1targetPos,speed*Time.deltaTime*2);
					if(Vector2.Distance(transform.position,P1targetPos)<0.1f)
					{
						// Destroy takes effect at the end of the frame, so the AddPoint call after
						// it still runs.
						Destroy(gameObject);
						gamecontrol.AddPointP1(energy);
					}
				}
				if(joycontrol==JoyControl.P2)
				{
					transform.position=Vector2.Lerp(transform.position,p2targerPos,speed*Time.deltaTime*2);
					if(Vector2.Distance(transform.position,p2targerPos)<0.1f)
					{
						Destroy(gameObject);
						gamecontrol.AddPointP2(energy);
					}
				}
			}
			else
			{
				transform.position=Vector2.Lerp(transform.position,P1targetPos,speed*Time.deltaTime*2);
				if(Vector2.Distance(transform.position,P1targetPos)<0.1f)
				{
					Destroy(gameObject);
					gamecontrol.AddPoint(energy);
				}
			}
		}
	}
	IEnumerator waitFly(float time)
	{
		yield return new WaitForSeconds(time);
		fly=true;
	}
}
