using UnityEngine;

public class KnightSelect : MonoBehaviour
{
    GameManager gm;
    public Collider[] colliders;
    public Collider[] colliders2;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // Colliders stay enabled until the matching completion flag is set; needs three entries in
        // colliders and one in colliders2.
        colliders[0].enabled = !gm.achievementManager.gameCompleteNormal;
        colliders[1].enabled = !gm.achievementManager.gameCompleteNormal;
        colliders[2].enabled = !gm.achievementManager.gameCompleteNormal;
        colliders2[0].enabled = !gm.achievementManager.gameCompleteHard;
    }
}
