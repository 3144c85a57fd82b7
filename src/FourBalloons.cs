/*
 * Places the four balloons at the four poses in random order, using each pose once, each with a
 * random y offset between -1 and 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class FourBalloons : MonoBehaviour {

	public GameObject[] balloons;
	public Transform[] poses;
	private List<int> randpos = new List<int>();

	// Use this for initialization
	void Start () {
		for(int i = 0; i < 4; i++)
		{
			randpos.Add(i);
		}

		for(int i = 0; i < 4; i++)
		{
			// E.g. with randpos [0,1,2,3], r = 2 picks pose 2 and leaves [0,1,3].
			int r = Random.Range(0,randpos.Count);
			balloons[i].transform.position = new Vector2(poses[randpos[r]].position.x,poses[randpos[r]].position.y + Random.Range(-1,1f));
			randpos.RemoveAt(r);
		}
	}
}
