/*
 * A speech bubble that destroys itself after waittime seconds. If startgame is set, it spawns
 * readyObj under the same parent, at unit scale and the local origin.
 */
using UnityEngine;
using System.Collections;

public class talkpaopao : MonoBehaviour {
    public UILabel textLabel;
    public bool startgame;
    public GameObject readyObj;
    public float waittime=2;
    
	// Use this for initialization
	void Start () {
        StartCoroutine(waitDestroy());
	}

    public void setText(string t,bool s)
    {
        textLabel.text = t;
        // startgame is read only after the wait, so it must be set before waittime runs out.
        startgame = s;
    }

    IEnumerator waitDestroy()
    {
        yield return new WaitForSeconds(waittime);
        Destroy(gameObject);
        if (startgame)
        {
            GameObject init = Instantiate(readyObj) as GameObject;
            init.transform.parent = transform.parent;
            init.transform.localScale = Vector3.one;
            init.transform.localPosition =Vector3.zero;
        }

    }
    //使气泡抖动
    public void shakePostion()
    {
        // Shakes the bubble by up to 0.03 units on x and y for one second using iTween.
        iTween.ShakePosition(gameObject,new Vector3(0.03f,0.03f),1f);
    }
}
