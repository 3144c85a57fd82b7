using UnityEngine;

public class BlackEffect : MonoBehaviour 
{
	public BoxCollider c;
	public TweenScale tweenscale;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The collider is active only while the scale tween runs.
		if(tweenscale.enabled)
		{
			c.enabled=true;
		}
		else
		{
			c.enabled=false;
		}
	}
}
