/*
 * At Start, sets the sorting order of this object's own MeshRenderer, if it has one.
 */
using UnityEngine;

public class meshrenderOrderN : MonoBehaviour {
    public int order;
	// Use this for initialization
	void Start () {
        MeshRenderer ren = GetComponent<MeshRenderer>();
        if (ren) {
            ren.sortingOrder = order;
        }
	}
}
