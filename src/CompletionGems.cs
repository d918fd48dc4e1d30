/*
 * Mirrors the achievement manager's completion flags onto two gem objects every frame. The normal
 * gem is active only while normal completion is recorded, and the hard gem only while hard
 * completion is.
 */
using UnityEngine;

public class CompletionGems : MonoBehaviour
{
    public GameObject gemNormal;
    public GameObject gemHard;
    GameManager gm;


    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's object-to-bool check is false for an unassigned or destroyed gem, so either slot
        // may be left empty and is then skipped.
        if (gemNormal)
        {
            if (gm.achievementManager.gameCompleteNormal)
            {
                gemNormal.SetActive(true);
            }
            else
            {
                gemNormal.SetActive(false);
            }
        }

        if (gemHard)
        {
            if (gm.achievementManager.gameCompleteHard)
            {
                gemHard.SetActive(true);
            }
            else
            {
                gemHard.SetActive(false);
            }
        }
    }
}
