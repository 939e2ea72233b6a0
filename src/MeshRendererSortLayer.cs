/*
 * Applies the inspector-set sortingOrder to this object's MeshRenderer once, at Start.
 */
using UnityEngine;

public class MeshRendererSortLayer : MonoBehaviour
{
    public int sortingOrder;

    void Start()
    {
        GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }
}
