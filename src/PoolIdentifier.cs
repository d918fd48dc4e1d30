/*
 * Registers this scene's cannonball, boulder and explosion pools on the GameManager in Start. The
 * cannons and cannonballs read the pools from there when they fire or explode.
 */
using UnityEngine;

public class PoolIdentifier : MonoBehaviour
{

    public ObjectPool cannonballPool;
    public ObjectPool boulderPool;
    public ObjectPool explosionPool;
    private GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;

        gm.cannonballPool = cannonballPool;
        gm.boulderPool = boulderPool;
        gm.explosionPool = explosionPool;
    }


}
