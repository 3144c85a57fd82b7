/*
 * A door that is hidden in local and AI fight modes. Monsters that reach it die with
 * DeadType.GOINSIDE, and it can switch to a golden sprite with a sparkle effect.
 */
using UnityEngine;

public class FrontDoor : MonoBehaviour {
	private SpriteRenderer spriterenderer;

	public Sprite goldendoor;

	public GameObject fxPika;

	void Start () {
		spriterenderer = GetComponent<SpriteRenderer>();

		if(GameManager.gamemode == GameMode.LOCALFLGHT || GameManager.gamemode == GameMode.AIFLGHT)
		{
			transform.gameObject.SetActive(false);
		}else
		{
			transform.gameObject.SetActive(true);
		}
	}

	public void changeGoldendoor()
	{
		// The renderer is fetched here as well, in case this runs before Start.
		if(spriterenderer == null)
			spriterenderer = GetComponent<SpriteRenderer>();

		spriterenderer.sprite = goldendoor;

		fxPika.SetActive(true);
	}

	void OnTriggerEnter2D (Collider2D c) {
		if(c.tag == Tag.Monster.ToString())
		{
			if(c.GetComponent<MonsterFather>())
				c.GetComponent<MonsterFather>().Dead(DeadType.GOINSIDE);
		}
	}
}
