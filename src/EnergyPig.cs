/*
 * An animated pig that walks between an idle spot at x 15.5 and an energy spot at x 11.5 in
 * bursts, pulling a rope for 1.5 s and resting for 0.3 s. At its target it plays victory and
 * parents any unparented held energy under root.
 */
using UnityEngine;
using Spine;

public class EnergyPig : MonoBehaviour {
	private string currentAnimation = string.Empty;
	public SkeletonAnimation skeltonanimation;

	public Transform root;

	private Vector2 idlePos = new Vector2(15.5f,-4f);
	private Vector2 energyPos = new Vector2(11.5f,-4f);

	private Vector3 targetpos;

	private bool move;

	private float timecounting;

	void Awake()
	{
		targetpos = idlePos;
	}

	public Energy energy;

	void Update()
	{
		// The J and K keys also trigger the two moves.
		if(Input.GetKeyDown(KeyCode.J))
		{
			MoveToEnergy();
		}

		if(Input.GetKeyDown(KeyCode.K))
		{
			GetBack();
		}

		timecounting += Time.deltaTime;

		if(move)
		{
			if(timecounting > 1.5f)
			{
				timecounting = 0;
				move = !move;
			}
		}else
		{
			if(timecounting > 0.3f)
			{
				timecounting = 0;
				move = !move;
			}
		}

		// At 2 units/s, the 4-unit walk takes 2 s of pulling: 1.5 s, then a 0.3 s rest, then 0.5 s
		// more.
		if(Vector3.Distance(transform.position,targetpos) > 0.2f)
		{
			if(move)
			{
				setAnim("pull_rope",true);

				Vector3 c = (targetpos - transform.position).normalized;
				transform.position += c * 2 * Time.deltaTime;

			}else
			{
				setAnim("idle",true);
			}
			
		}else
		{
			if(energy)
				if(energy.transform.parent == null)
					energy.transform.parent = root;

			setAnim("victory",true);
		}
	}

	private void setAnim(string animname, bool loop)
	{
		// Setting the same animation every frame would restart it, so only a change of name is
		// passed on.
		if (currentAnimation != animname)
		{
			skeltonanimation.state.SetAnimation(0, animname, loop);
			currentAnimation = animname;
		}
	}

	public void MoveToEnergy()
	{
		targetpos = energyPos;
		timecounting = 0;
	}

	public void GetBack()
	{
		targetpos = idlePos;
		timecounting = 0;
	}
}
