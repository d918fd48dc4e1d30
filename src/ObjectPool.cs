/*
 * Hands out the first inactive GameObject from a fixed array filled in the inspector, and the
 * caller activates it. A null pool, an empty pool, or a pool with every object active logs a
 * warning and returns null.
 */
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject[] objectPool;

    GameManager gm;

    void Start()
    {
        gm = GameManager.Instance;
    }


    public GameObject GetFreeObject()
    {
        if (objectPool == null)
        {
            Debug.LogWarning(name + " has no pool!");
            return null;
        }
        if (objectPool.Length == 0)
        {
            Debug.LogWarning(name + " : pool is empty!");
            return null;
        }


        // The scan runs in array order, so the inactive object with the lowest index is reused
        // first.
        for (int i = 0; i < objectPool.Length; i++)
        {
            if (!objectPool[i].activeSelf)
            {
                return objectPool[i];
            }
        }

        Debug.LogWarning(name + " has not enough objects in pool!");
        return null;

    }
}
