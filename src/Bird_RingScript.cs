/*
 * At start, builds a ring of billboard objects under parentObj, sizes the collider ring to match,
 * and registers with the RingManager on this object or a parent. Collecting a ring is forwarded to
 * that manager.
 */
using UnityEngine;

public class Bird_RingScript : MonoBehaviour
{
    public int numObjects = 10;
    public float radius = 5f;
    public GameObject billboardPrefab;
    public GameObject colliderRing;
    public GameObject parentObj;
    private RingManager ringMan;
    // Start is called before the first frame update
    void Start()
    {
        MakeCircle();
        ringMan = GetComponentInParent<RingManager>();

        ringMan.AddRing();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void MakeCircle()
    {
        for (int i = 0; i < numObjects; i++)
        {
            // Objects are evenly spaced in the parent's local XY plane: with 4 objects and radius
            // 5 they sit at (5,0), (0,5), (-5,0) and (0,-5).
            float angle = i * Mathf.PI * 2 / numObjects;
            float x = Mathf.Cos(angle) * radius;
            float y = Mathf.Sin(angle) * radius;
            GameObject test = Instantiate(billboardPrefab);
            test.transform.parent = parentObj.transform;
            test.transform.localPosition = new Vector3(x, y, 0);
        }
        colliderRing.transform.localScale = new Vector3(radius * 2, 0.25f, radius * 2);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius * 2);
    }

    public void CollectRing()
    {
        ringMan.CollectRing();
    }
}
