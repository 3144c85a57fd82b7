/*
 * Shows a short text in a label for a given number of seconds, then clears it; the label starts
 * empty.
 */
using UnityEngine;
using System.Collections;

public class InfiniteTip : MonoBehaviour
{
    public UILabel note;
    // Use this for initialization
    void Start()
    {
        note.text = string.Empty;
    }

    public void SetNote(float sec, string t)
    {
        // A newer note replaces the last one, and with it the last one's timer.
        StopAllCoroutines();
        StartCoroutine(waitNote(sec, t));
    }

    /// <summary>
    /// The text appears at once and is cleared after sec seconds, unless a newer SetNote stops this
    /// coroutine first.
    /// </summary>
    IEnumerator waitNote(float sec, string t)
    {
        note.text = t;
        yield return new WaitForSeconds(sec);
        note.text = string.Empty;
    }
}
