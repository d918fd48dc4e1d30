using UnityEngine;

/// <summary>
/// Holds a boulder prefab; it has no behaviour of its own.
/// </summary>
public class ObstacleBoulderSpawn : MonoBehaviour
{
    public GameObject boulderPrefab;

    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
