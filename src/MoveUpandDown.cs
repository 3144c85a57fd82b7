/*
 * Bounces the object vertically between world heights down and up at a fixed speed. Only UP and
 * DOWN move it, so any other direction leaves it still.
 */
using UnityEngine;

public enum MoveDirection
{
	UP,
	DOWN,
	LEFT,
	RIGHT,
	NULL
}

public class MoveUpandDown : MonoBehaviour
{

	public float up;
	public float down;

	public MoveDirection direction;

	public float speed;

	void Start ()
	{
	
	}
	
	void Update ()
	{
		switch (direction) 
		{
		case MoveDirection.UP:
			transform.position += Time.deltaTime * speed * Vector3.up;

			// The direction flips only after the bound is crossed, so y can overshoot by up to one
			// frame's step.
			if(transform.position.y > up)
			{
				direction = MoveDirection.DOWN;
			}
			break;

		case MoveDirection.DOWN:
			transform.position += Time.deltaTime * speed * Vector3.down;
			
			if(transform.position.y < down)
			{
				direction = MoveDirection.UP;
			}
			break;

		default:break;
		}
	}
}
