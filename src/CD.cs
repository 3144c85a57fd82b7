/*
 * Tracks a skill's cooldown: update() adds frame time, UseSkill() resets it to zero, and canUse()
 * waits until cdTime is exceeded.
 */
using UnityEngine;

public class CD
{
	/// <summary>
	/// Starts at 100, so the skill is usable at once whenever cdTime is below 100.
	/// </summary>
	private float timeCounting = 100;

	public float att;

	public float cdTime;

	public string skillName;

	public CD(string n,float cdt,float a)
	{
		skillName = n;

		cdTime = cdt;

		att = a;
		
	}

	public void update()
	{
		timeCounting += Time.deltaTime;
	}

	public bool canUse()
	{
		if(timeCounting > cdTime)
			return true;
		else
			return false;
	}

	public void UseSkill()
	{
		timeCounting = 0;
	}

}
