/*
 * Collects every Renderer on this object and its children at Start; SwapMaterial then assigns
 * swapMat to each one.
 */
using UnityEngine;

public class Player_MaterialSwap : MonoBehaviour
{
    public Material swapMat;
    public Renderer[] childRenders;

    void Start()
    {
        childRenders = gameObject.GetComponentsInChildren<Renderer>();
    }

    public void SwapMaterial()
    {
        foreach (Renderer child in childRenders)
        {
            child.material = swapMat;
        }
    }
}
