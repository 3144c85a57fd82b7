/*
 * At Start, gives every MeshRenderer on this object and its children the same sorting order.
 */
using UnityEngine;

public class meshrenderOrder : MonoBehaviour
{
    public int order;
    void Start()
    {
        MeshRenderer[] ren = GetComponentsInChildren<MeshRenderer>();
        for(int i=0;i<ren.Length;i++){
            ren[i].sortingOrder = order;
        }
    }
}
