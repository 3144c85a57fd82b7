/*
 * Base class for game behaviours: every Unity message is an empty virtual method that subclasses
 * override, and releaseTime holds one shared timer.
 */
using UnityEngine;

public class BaseMono : MonoBehaviour 
{
	[HideInInspector]
	public float releaseTime;

	/// <summary>
	/// Starts the timer. true stamps the real time since startup, and false zeroes the accumulator.
	/// </summary>
	public void IsTimeGetTime(bool _isTimeScale)
	{
		if(_isTimeScale)
		{
			releaseTime = Time.realtimeSinceStartup;
		}
		else
		{
			releaseTime = 0;
		}
	}

	/// <summary>
	/// With true, this compares against unscaled real time. With false, it adds the scaled
	/// deltaTime on each call, so it must be called exactly once per frame. E.g. if the stamp is
	/// 10.0 and time is 2, it returns true from 12.0 on.
	/// </summary>
	public bool IsTimeTrigger(bool _isTimeScale,float time)
	{
		if(_isTimeScale)
		{
			if(Time.realtimeSinceStartup - releaseTime >= time)
			{
				return true;
			}
			else
			{
				return false;
			}
			
		}
		else
		{
			releaseTime += Time.deltaTime;
			if(releaseTime >= time)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public virtual void Awake()
	{
		
	}

	public virtual void OnEnable () {
	}

	public virtual void OnDisable () {
	}

	public virtual void FixedUpdate()
	{

	}

	public virtual void Start()
	{

	}

	public virtual void OnDestroy()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void LateUpdate()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		
	}

	public virtual void OnCollisionEnter(Collision collisionInfo)
	{
		
	}

	public virtual void OnTriggerEnter2D(Collider2D c)
	{
		
	}

	public virtual void OnBecameInvisible()
	{
	}
	
}
