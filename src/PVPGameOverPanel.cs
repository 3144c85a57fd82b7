/*
 * Fills the two-player result screen with both scores and the outcome read from
 * GameManager.flghtGameResult. A win sets the winner's win object and the loser's lose object, and
 * loops Spine animations on track 0. A draw shows only the draw object. NONE leaves every object
 * as it was.
 */
using UnityEngine;

public class PVPGameOverPanel : MonoBehaviour {

    public UILabel p1SocreLabel;
    public UILabel P2ScoreLabel;

    public GameObject p1win;
    public GameObject p1lose;
    public GameObject p2win;
    public GameObject p2lose;
    public GameObject draw;

    public SkeletonAnimation p1anima;
    public SkeletonAnimation p2anima;

	void Start ()
    { 
    }
	void Update ()
    {
	
	}
    public void SetValue(int p1score, int p2socre)
    {
			p1SocreLabel.text = p1score.ToString();
			P2ScoreLabel.text = p2socre.ToString();
			switch (GameManager.flghtGameResult)
			{
			case FlghtGameResult.NONE:
				break;
			case FlghtGameResult.P1WIN:
				p1win.SetActive(true);
				p2win.SetActive(false);
				p1lose.SetActive(false);
				p2lose.SetActive(true);
				// Either Spine reference may be left empty, so each animation call is guarded.
				if (p1anima != null)
				p1anima.state.SetAnimation(0,"victory",true);
				if (p2anima)
				p2anima.state.SetAnimation(0,"fail",true);
				if (draw.activeSelf)
				draw.SetActive(false);
				break;
			case FlghtGameResult.P2WIN:
				p1win.SetActive(false);
				p2win.SetActive(true);
				p1lose.SetActive(true);
				p2lose.SetActive(false);
				if (p2anima)
				p2anima.state.SetAnimation(0,"victory",true);
				if (p1anima)
				p1anima.state.SetAnimation(0,"fail",true);
				if (draw.activeSelf)
				draw.SetActive(false);
				break;
			// All four win and lose objects are switched off, so only the draw object remains
			// visible.
			case FlghtGameResult.DRAW:
				if (!draw.activeSelf)
				{
					draw.SetActive(true);
				}
				p1win.SetActive(false);
				p2win.SetActive(false);
				p1lose.SetActive(false);
				p2lose.SetActive(false);
				break;
			default:
				break;
			}
				switch (GameManager.gamemode)
				{
				case GameMode.LOCALFLGHT:
			
					break;
				case GameMode.AIFLGHT:
					
					break;
				default:
					break;
				}
    }
	
}
