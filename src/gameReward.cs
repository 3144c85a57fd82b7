/*
 * Plain struct of a reward's id, name, point, Unity Vector2 pos and sound.
 */
using UnityEngine;

public struct gameReward
{
	public int id;
	public string name;
	public int point;
	public Vector2 pos;
	public string sound;
}
