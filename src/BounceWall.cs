/*
 * Bounces moving objects off a screen edge. When an object whose tag is listed in checkTag enters
 * the trigger, the velocity component pointing into this wall is flipped. This applies to the
 * speed fields of Energy, AirShipBoss and FishBoss, and to the direction of ping-pong
 * MonsterWeapon objects.
 */
using UnityEngine;

public class BounceWall : MonoBehaviour {

	public WallType type;

	public string[] checkTag;

	void Start () {
	
	}

	 void OnTriggerEnter2D (Collider2D c) {
			bool go = false;

		// A tag missing from checkTag is ignored, even if a branch below would handle it.
		for(int i = 0; i < checkTag.Length;i++)
		{
			if(c.tag == checkTag[i])
			{
				go = true;
				break;
			}
		}

		if(!go)
			return;

		if(c.tag == Tag.Energy.ToString())
		{
			Energy e = c.GetComponent<Energy>();
			switch(type)
			{
			// A wall flips the value only while the object moves toward it (UP needs a positive y
			// speed), so an object still overlapping after a bounce is not flipped back. E.g.
			// speedy 0.4 hits UP and becomes -0.4, and a second entry leaves it at -0.4.
			case WallType.UP:
				if(e.speedy > 0)
				{
					e.speedy *= -1;

				}
				break;
			case WallType.DOWN:
				if(e.speedy < 0)
				{
					e.speedy *= -1;
				}
				break;
			case WallType.LEFT:
				if(e.speedX < 0)
				{
					e.speedX *= -1;
				}
				break;
			case WallType.RIGHT:
				if(e.speedX > 0)
				{
					e.speedX *= -1;
				}
				break;
			}
		}
		if(c.tag == "AirShip")
		{
			AirShipBoss e = c.GetComponent<AirShipBoss>();
			switch(type)
			{
			case WallType.UP:
				if(e.speedy > 0)
				{
					e.speedy *= -1;
				}
				break;
			case WallType.DOWN:
				if(e.speedy < 0)
				{
					e.speedy *= -1;
				}
				break;
			case WallType.LEFT:
				if(e.speedX < 0)
				{
					e.speedX *= -1;
				}
				break;
			case WallType.RIGHT:
				if(e.speedX > 0)
				{
					e.speedX *= -1;
				}
				break;
			}
		}

		if(c.tag == "BossFish")
		{
			FishBoss e = c.GetComponent<FishBoss>();
			switch(type)
			{
			case WallType.UP:
				if(e.speedy > 0)
				{
					e.speedy *= -1;
				}
				break;
			case WallType.DOWN:
				if(e.speedy < 0)
				{
					e.speedy *= -1;
				}
				break;
			case WallType.LEFT:
				if(e.speedX < 0)
				{
					e.speedX *= -1;
				}
				break;
			case WallType.RIGHT:
				if(e.speedX > 0)
				{
					e.speedX *= -1;
				}
				break;
			}
		}

		if(c.CompareTag("MonsterWeapon"))
		{
			MonsterWeapon mw = c.GetComponent<MonsterWeapon>();
			// Only ping-pong weapons bounce; other weapon types pass through.
			if(mw.mwt == MonsterWeaponType.PINGPANG)
			{
				switch(type)
				{
				case WallType.UP:
					if(mw.direction.y > 0)
					{
						// The two-argument Vector3 sets z to 0.
						mw.direction = new Vector3(mw.direction.x,mw.direction.y * -1);
					}
					break;
				case WallType.DOWN:
					if(mw.direction.y < 0)
					{
						mw.direction = new Vector3(mw.direction.x,mw.direction.y * -1);
					}
					break;
				case WallType.LEFT:
					if(mw.direction.x < 0)
					{
						mw.direction = new Vector3(mw.direction.x * -1,mw.direction.y);
					}
					break;
				case WallType.RIGHT:
					if(mw.direction.x > 0)
					{
						mw.direction = new Vector3(mw.direction.x * -1,mw.direction.y);
					}
					break;
				}
			}
		}
	}
		
}
