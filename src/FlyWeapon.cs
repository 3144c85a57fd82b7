using UnityEngine;

/// <summary>
/// The thunder hero's flying helper (Prefabs/Bullet/Bullet05, made by Shoot.JudgeFlyWeapon). It
/// stays at rotatePoint beside the hero; Ready() sends it straight ahead at speed, and the first
/// target it touches is struck by a lightning bullet of weaponAtt (as the STAR bullet does).
/// It then flies back to rotatePoint.
/// </summary>
public class FlyWeapon : MonoBehaviour {
	public float speed;
	public int weaponAtt;
	public Transform rotatePoint;
	public JoyControl controller;

	private bool flying;
	private Vector3 direction = Vector3.left;
	private int attID;

	void Update () {
		if(flying)
		{
			transform.position += direction * speed * Time.deltaTime;
			// Past the screen edge it turns home.
			if(Mathf.Abs(transform.position.x) > 12f)
			{
				flying = false;
			}
		}
		else if(rotatePoint)
		{
			transform.position = Vector3.Lerp(transform.position, rotatePoint.position, 5 * Time.deltaTime);
		}
	}

	public void Ready()
	{
		if(flying)
			return;
		// Bullets fly left; P2 shoots right, and in AIFLGHT with pvpChangeStance the sides swap.
		bool right = controller == JoyControl.P2;
		if(GameManager.gamemode == GameMode.AIFLGHT && GameManager.pvpChangeStance)
			right = !right;
		direction = right ? Vector3.right : Vector3.left;
		flying = true;
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if(!flying)
			return;
		switch(c.tag)
		{
		case "Monster":
		case "Balloon":
		case "BossBody":
		case "MonsterWeapon":
		case "Obstacle":
		case "Reward":
			GameObject prefab = Resources.Load("Prefabs/Bullet/ThunderBullet") as GameObject;
			GameObject bullet = Instantiate(prefab, transform.position, prefab.transform.rotation) as GameObject;
			WeaponInit thunder = bullet.GetComponent<WeaponInit>();
			thunder.att = weaponAtt;
			thunder.attID = attID++;
			thunder.controller = controller;
			flying = false;
			break;
		}
	}
}
