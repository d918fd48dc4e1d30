/*
 * Switches between two object sets by difficulty. In Practice the practice objects are active and
 * the normal ones inactive, and every other difficulty does the reverse. Update copies the game
 * manager's difficulty each frame and reapplies the sets only when it differs from the previous
 * frame's value.
 */
using UnityEngine;

public class EnableOnDifficulty : MonoBehaviour
{
    GameManager gm;

    public GameObject[] practiceObjects;
    public GameObject[] normalObjects;

    [SerializeField]
    GameManager.Difficulty currentDifficulty;
    [SerializeField]
    GameManager.Difficulty lastDifficulty;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        SetDifficulty();
    }

    private void OnEnable()
    {
        // SetDifficulty reads the stored currentDifficulty, not the game manager. On first enable,
        // which runs before Start, it therefore applies the enum's zero value, and on later
        // enables it applies the last value seen. The next Update that sees a different difficulty
        // corrects the sets.
        SetDifficulty();
    }


    // Update is called once per frame
    void Update()
    {
        currentDifficulty = gm.difficulty;

        if (currentDifficulty != lastDifficulty)
        {
            SetDifficulty();
        }

        lastDifficulty = currentDifficulty;
    }

    void SetDifficulty()
    {
        if (currentDifficulty == GameManager.Difficulty.Practice)
        {

            foreach (GameObject p in practiceObjects)
            {
                p.SetActive(true);
            }
            foreach(GameObject n in normalObjects)
            {
                n.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject n in practiceObjects)
            {
                n.SetActive(false);
            }
            foreach(GameObject p in normalObjects)
            {
                p.SetActive(true);
            }
        }
    }
}
