/*
 * Moves a teeth sprite along x until it sits above the fish boss's child "t", then drops it. On
 * the drop it releases its monsterBrothers' parents into Move2 and throws itself up with physics.
 * It is destroyed near or below "t", and if the boss still has health, SetupTeeth runs.
 */
using UnityEngine;

public class FakeTeeth : MonoBehaviour {

	public SkeletonAnimation[] monsterBrothers;
	private GameObject target;
	private SpriteRenderer spriterenderer;
	private float speed;
	private bool flytoboss;
	private FishBoss fishboss;

	void Start () {
		spriterenderer = GetComponent<SpriteRenderer> ();
		target = GameObject.FindWithTag ("BossFish").transform.FindChild ("t").gameObject;
		speed = Vector3.Distance (transform.position, target.transform.position) / 5f;
		fishboss = target.transform.parent.GetComponent<FishBoss> ();
	}

	void Update () {
		if (flytoboss) {
			// After the drop, it is removed within 1 unit of "t" or once it falls below it.
			if(Vector3.Distance(transform.position,target.transform.position)<1.0f||transform.position.y<target.transform.position.y){
				// Teeth are reset only while the fish boss is alive; the helper goes either way.
				Destroy(this.gameObject);
				if(fishboss.hp>0){
				fishboss.SetupTeeth();
				}
			}
		}
		else{
		Vector3 targetvector = new Vector3 (target.transform.position.x,transform.position.y);
		Vector3 dir = (targetvector - transform.position).normalized;

		// Before the drop, it slides at 2 units per second along x only, and drops within 0.2
		// units.
		if (Vector3.Distance (transform.position, targetvector) < 0.2f) {
			DropMe ();
		} else {
			transform.position += dir * 2 * Time.deltaTime;
		}
		}
	}

	void SetAnim(string a,bool l){
		for(int i=0;i<monsterBrothers.Length;i++){
			monsterBrothers[i].state.SetAnimation(0,a,l);
		}
	}

	void AddAnim(string a,bool l){
		for(int i=0;i<monsterBrothers.Length;i++){
			monsterBrothers[i].state.AddAnimation(0,a,l,0);
		}
	}

	void DropMe(){
		flytoboss = true;
		for(int i=0;i<monsterBrothers.Length;i++){
			// Unparenting lets each brother's parent stop riding with the teeth and run its own
			// Move2 logic.
			monsterBrothers[i].transform.parent.parent = null;
			monsterBrothers[i].transform.parent.GetComponent<MonsterFather>().path = MovePath.Move2;
		}
		spriterenderer.sortingOrder = 2;
		SetAnim("drop_01",false);
		AddAnim("run_03",true);
		// Turning off kinematic hands the teeth to physics, so the impulse and gravity take over.
		rigidbody2D.isKinematic = false;
		rigidbody2D.AddForce(new Vector3(0,2),ForceMode2D.Impulse);
	}
}
