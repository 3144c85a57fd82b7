/// <summary>
/// Moves the pig sideways toward x 0 at 2 units per second. On arrival it releases the monsters
/// riding it and sets the fish boss's path to Move1. The flytoboss flag makes this arrival happen
/// once, after which Update does nothing.
/// </summary>
public class DeadPig : UnityEngine.MonoBehaviour
{
	public SkeletonAnimation[] monsterBrothers;
	SkeletonAnimation pig;
	float speed;
	bool flytoboss;
	FishBoss fishboss;
	// Use this for initialization
	void Start ()
	{
		pig = GetComponent<SkeletonAnimation>();
		speed = 4;
		fishboss = (UnityEngine.GameObject.FindWithTag("BossFish").transform).GetComponent<FishBoss>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!flytoboss)
		{
			// Keeps the current height, so only x changes.
			UnityEngine.Vector3 target = new UnityEngine.Vector3(0,transform.position.y);
			UnityEngine.Vector3 dir = (target - transform.position).normalized;
			if(UnityEngine.Vector3.Distance(transform.position, target) < 0.2f)
			{
				DropMe();
				flytoboss = true;
				fishboss.path = MovePath.Move1;
			}else
			{
				transform.position += dir * 2 * UnityEngine.Time.deltaTime;
			}
		}
	}
	
	void SetAnim(string a, bool l)
	{
		for(int i=0; i<monsterBrothers.Length;i++)
		{
			monsterBrothers[i].state.SetAnimation(0,a,l);
		}
	}
	
	void AddAnim(string a, bool l)
	{
		for(int i=0; i<monsterBrothers.Length;i++)
		{
			monsterBrothers[i].state.AddAnimation(0,a,l,0);
		}
	}
	
	void DropMe()
	{
		flytoboss = true;
		for(int i=0; i<monsterBrothers.Length; i++)
		{
			// Each skeleton's parent carries the MonsterFather. That parent is detached from
			// whatever holds it and switched to Move2.
			monsterBrothers[i].transform.parent.parent = null;
			monsterBrothers[i].transform.parent.GetComponent<MonsterFather>().path = MovePath.Move2;
		}
		pig.renderer.sortingOrder = 2;
		SetAnim("drop_01",false); AddAnim("run_03",true);
		rigidbody2D.isKinematic =false;
		// Turning on physics with an upward impulse of 2 starts the pig's drop. The bubble effect
		// is parented to the pig so it follows.
		rigidbody2D.AddForce(new UnityEngine.Vector3(0,2), UnityEngine.ForceMode2D.Impulse);
		UnityEngine.GameObject temp =  EffectManager.initPref(EffectEnum.E_Qipao,transform.position);
		temp.transform.parent = transform;
	}
}
