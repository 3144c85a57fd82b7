/*
 * Holds a label whose text setNote replaces.
 */
using UnityEngine;

public class Notice : MonoBehaviour {

    public UILabel note;
    private void Start ()
    {
		
    }
    public void setNote(string t)
    {
        note.text = t;
    }

	
}
