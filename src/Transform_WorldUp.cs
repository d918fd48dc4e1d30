using UnityEngine;

public class Transform_WorldUp : MonoBehaviour
{
    public Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Re-aimed every frame so parent rotation never tilts it; only offset does.
        transform.up = Vector3.up + offset;
    }
}
