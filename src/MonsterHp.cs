/*
 * Drives one health bar, either one that follows a character's head on screen or a fixed boss bar
 * with a trailing effect layer. Start works out which object the bar tracks, and for player bars
 * it registers the bar as that PlayerAttribute's hpSlider. SetSliderValue is the per-hit entry
 * point: it stores the new fraction, then either sets the slider or sets the boss overlay fill,
 * shaking the bar on loss. For the joker boss it also swaps the overlay sprite to match the boss's
 * form. Update then moves head bars to their target, or drains the boss effect layer down toward
 * the stored fraction.
 */
using UnityEngine;

public class MonsterHp : MonoBehaviour
{
	#region property
	public bool bossHp = false;
	public bool isBossJoker = false;
	public UISprite headSprite;
	public JoyControl isplayer = JoyControl.NONE;
	public bool isweaponpig = false;

	public Transform Cube;
	private Transform UI;
	public Transform Head;

	public UISprite overlay;
	public UISprite[] overlaysArr;
	public UISprite overlayEffect;
	private int LoseHpSpeed = 1;

	private UISlider slider;
	private TweenPosition tweenPos;
	private float tempHp;
	private BossJoker bossjoker;

	#endregion

	void Start ()
	{
		// The stored fraction starts at full, so the boss effect layer does not drain before the
		// first SetSliderValue call.
		tempHp = 1;
		// Player bars register themselves with the player and start hidden until its first hit
		// (PlayerAttribute.LoseHp) shows them.
		if(isplayer == JoyControl.NONE)
		{
			Cube = GameObject.FindWithTag("Player").transform;
			GameObject.FindWithTag("Player").GetComponent<PlayerAttribute>().hpSlider = this;
			gameObject.SetActive(false);
		}
		else if(isplayer == JoyControl.P2)
		{
			if( GameManager.gamemode != GameMode.INFINITE2P &&
				GameManager.gamemode != GameMode.AIFLGHT &&
				GameManager.gamemode != GameMode.LOCALFLGHT)
			{
				// A second-player bar outside the two-player modes removes itself at once, and the
				// return skips the rest of Start.
				DestroyImmediate(gameObject);
				return;
			}
			Cube = GameObject.FindWithTag("Player2P").transform;
			GameObject.FindWithTag("Player2P").GetComponent<PlayerAttribute>().hpSlider = this;
			gameObject.SetActive(false);
		}
		if(isweaponpig)
		{
			if(isplayer == JoyControl.NONE)
			{
				// The weapon pig overrides only the tracked object, so the bar follows the pig
				// while it stays registered as the player's hpSlider.
				Cube = GameObject.FindWithTag("weaponpig1p").transform;
			}
			else if(isplayer == JoyControl.P2)
			{
				Cube = GameObject.FindWithTag("weaponpig2p").transform;
			}
		}
		// Boss bars stay fixed in the UI and need no head; other bars track the child named "head"
		// of the tracked object.
		if( Head == null && ! bossHp )
		{
			Head = Cube.Find("head");
		}
		UI = transform;
		slider = GetComponent<UISlider>();

		if(bossHp)
		{
			tweenPos = GetComponent<TweenPosition>();

			if(isBossJoker)
			{
				foreach (UISprite item in overlaysArr) 
				{
					item.gameObject.SetActive(true);
				}
				overlayEffect.depth = 8;
				overlayEffect.color = overlay.color;
				overlayEffect.alpha = 0.5f;
				bossjoker = GameObject.Find("boss_joker01(Clone)").GetComponent<BossJoker>();
			}
		}
	}

	void Update()
	{
		if(!bossHp)
		{
			// When the tracked object has been destroyed, the bar destroys itself.
			if(Cube == null)
			{
				Destroy(gameObject);
				return;
			}
			UI.position = GameManager.WorldToUI(Head.position);
			// The head's world position is converted to UI space, then local z is zeroed.
			UI.localPosition = new Vector3(UI.localPosition.x, UI.localPosition.y, 0f);
		}
		else 
		{
			if(overlayEffect.fillAmount > tempHp)
			{
				// With LoseHpSpeed at 1 the layer drains 1/12 of the bar per second, so going from
				// 1.0 to 0.5 takes 6 seconds. Any gain in health snaps the layer up at once
				// through the else branch.
				overlayEffect.fillAmount -= Time.deltaTime * LoseHpSpeed / 12f;
			}
			else
			{
				overlayEffect.fillAmount = tempHp;
			}
		}
	}

	public void SetSliderValue(float v)
	{
		tempHp = v;
		if(!bossHp)
		{
			if(slider)
			{
				slider.value = v;
			}
		}
		else
		{
			if(isBossJoker)
			{
				SetBossJokerHpValue();
			}

			// A non-joker boss triggers the death animation here; the joker triggers it from its
			// own DEAD state check in SetBossJokerHpValue.
			if(!isBossJoker && v <= 0)
			{
				PlayHpBarSpineAnimation();
			}

			if(!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			if(overlay)
			{
				// The old fill is compared before it is overwritten, so only a loss shakes the
				// bar.
				if(overlay.fillAmount > v)
				{
					DoShake();
				}
				overlay.fillAmount = v;
			}
		}
	}

	public void SetHeadSprite(string n)
	{
		headSprite.spriteName = n;
	}

	void DoShake()
	{
		tweenPos.enabled = false;
		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();
	}

	#region BOSSJOKER
	void SetBossJokerHpValue()
	{
		if(bossjoker == null)
		{
			bossjoker = GameObject.Find("boss_joker01(Clone)").GetComponent<BossJoker>();
		}

		// FORM1 keeps the current overlay, while later forms pick entries 0 to 2, so overlaysArr
		// needs at least three sprites.
		switch (bossjoker.jokerpath) 
		{
		case JokerPath.FORM1: break;
		case JokerPath.FORM2:
			SetBarSprite(0);
			break;
		case JokerPath.FORM3:
			SetBarSprite(1);
			break;
		case JokerPath.FORM4:
			SetBarSprite(2);
			break;
		case JokerPath.FORMFINAL:
			SetBarSprite(2);
			break;
		default:
			SetBarSprite(2);
			break;
		}
		if (bossjoker.state == RoleState.DEAD)
		{
			PlayHpBarSpineAnimation();
		}
	}
	void SetBarSprite(int index)
	{
		// Colours and depths are reapplied only when the sprite actually changes, not on every
		// hit.
		if(overlay != overlaysArr[index])
		{
			overlay = overlaysArr[index];
			overlayEffect.color = overlay.color;
			overlayEffect.alpha = 0.5f;
			overlay.depth = 8;
			// The overlay sits above the effect layer, so only the trailing part of the effect
			// shows past the overlay's fill.
			overlayEffect.depth = 7;
		}
	}
	#endregion

	void PlayHpBarSpineAnimation()
	{
	}
}
