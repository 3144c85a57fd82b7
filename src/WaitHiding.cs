/*
 * Hides its object at Start; each time it is enabled, restarts its audio from the beginning and
 * deactivates the object again after time seconds.
 */
using UnityEngine;
using System.Collections;

public class WaitHiding : MonoBehaviour {
    public float time = 3f;
    public int lastInitCount = -1;
    void Start() {
        this.gameObject.SetActive(false);
    }
    void OnEnable() {
        StartCoroutine(waitHide());
    }
    IEnumerator waitHide() {             //*****Coroutine:waitHide
        audio.Stop();
        audio.Play();
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }
}
