/*
 * Plays the ready-go intro by starting its audio and enabling every scale and alpha tween. Go
 * switches the game to GAMING and removes the object one second later.
 */
using UnityEngine;
using System.Collections;

public class Readygo : MonoBehaviour {

	public TweenScale[] scale;
	public TweenAlpha[] alpha;
	void Start ()
	{
		if(PlayerPrefs.GetInt("FirstBattle",0)==0)
		{
			PlayEffect();//自定义的播放效果
		}
		else
		{
            PlayEffect();
		}
		
	}
	void PlayEffect()
	{
        audio.Play();
		for(int i=0;i<scale.Length;i++)
		{
			// Enabling a tween component is what starts it playing.
			scale[i].enabled=true;
		}
		for(int i=0;i<alpha.Length;i++)
		{
			alpha[i].enabled=true;
		}
	}
	void Update () {
	
	}
    public void Go()
    {
        GameManager.gameproduce = GameProduce.GAMING;
        StartCoroutine(waitDestroy());
    }
    IEnumerator waitDestroy()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}
