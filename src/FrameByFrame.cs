/*
 * Loops a sprite animation, showing the next entry of pics every framepertime seconds and wrapping
 * back to the first.
 */
using UnityEngine;

public class FrameByFrame : MonoBehaviour {

	private SpriteRenderer renderer;

	private float timeCounting;

	private int curFrame = 0;

	public Sprite[] pics;

	public float framepertime = 0.1f;

	void Start () {
		renderer = GetComponent<SpriteRenderer>();
	}
	
	void Update () {
		timeCounting += Time.deltaTime;

		if(timeCounting >= framepertime)
		{
			curFrame++;
			if(curFrame >= pics.Length)
				curFrame = 0;

			renderer.sprite = pics[curFrame];

			// Resetting to 0 drops any overshoot, so each frame lasts at least framepertime.
			timeCounting = 0;
		}
	}
}
