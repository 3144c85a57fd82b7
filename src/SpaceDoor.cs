using UnityEngine;

public class SpaceDoor : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Wraps a player weapon to the other screen side on first contact and flips its direction. On
	/// second contact a returning boomerang is handed back to its owner, and the weapon is then
	/// destroyed. Monster weapons are always destroyed.
	/// </summary>
	void OnTriggerEnter2D(Collider2D c){

		if(c.CompareTag("Weapon")){
			WeaponInit wi = c.GetComponent<WeaponInit>();
			
			if(!wi.haveChangeDir){	
				// A door right of x 4 sends the weapon to x -1, otherwise to x 11, keeping its
				// height.
				if(transform.position.x > 4f)
					wi.transform.position = new Vector2 (-1,c.transform.position.y);	
				else
					wi.transform.position = new Vector2 (11,c.transform.position.y);
				wi.ChangeDirecition();
				// Marking the weapon makes its next door contact end it instead of wrapping again.
				wi.haveChangeDir = true;
			}else{
				
				if(wi.wt == WeaponType.BOOMERANGRETURN){
					
					Shoot shoot = null;
					switch(wi.controller){
					case JoyControl.P1:
						shoot = GameManager.playerObj.GetComponent <Shoot>();
						break;
					case JoyControl.P2:
						shoot = GameManager.playerObj2p.GetComponent <Shoot>();
						break;
					}
					
					// A dead owner still regains the bullet but plays no catch animation or sound.
					if(shoot.GetComponent <PlayerAttribute>().hp > 0) {
						PlayerAnimation playeranimation = shoot.GetComponent<PlayerAnimation>();
						playeranimation.SetAnimation ("takeweapon",false);
						playeranimation.AddAnimation ("idle",true,0.2f);
						
						AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.monkey_getweapon01),transform.position);
					}
					if (shoot)
						shoot.bulletCount ++;
					
				}
				Destroy (wi.gameObject);					
			}
		}

		if(c.CompareTag("MonsterWeapon")){
			Destroy (c.gameObject);
		}
	}
}
