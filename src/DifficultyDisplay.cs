/*
 * Shows one indicator object per game difficulty and reacts only when the game manager's
 * difficulty differs from the value it last handled. On a change it hides every indicator, then
 * shows the one mapped to the new difficulty.
 */
using UnityEngine;

public class DifficultyDisplay : MonoBehaviour
{
    GameManager gm;
    /// <summary>
    /// Starts at the enum's zero value, so if the game begins on that difficulty the indicators
    /// stay as set in the scene until a change happens.
    /// </summary>
    [SerializeField]
     GameManager.Difficulty currentDif;

    public GameObject[] difficultyDisplay;

    // Use this for initialization
    void Start ()
    {
        gm = GameManager.Instance;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (currentDif != gm.difficulty)
        {
            for (int i = 0; i < difficultyDisplay.Length; i++)
            {
                difficultyDisplay[i].SetActive(false);
            }
            
            currentDif = gm.difficulty;
            // Slots are 0 for Normal, 1 for Hard and 2 for Practice. Iron and any other value
            // leave all indicators hidden, so the array needs at least three entries.
            switch (gm.difficulty)
            {
                case GameManager.Difficulty.Iron:
                    break;
                case GameManager.Difficulty.Normal:
                    difficultyDisplay[0].SetActive(true);
                    break;
                case GameManager.Difficulty.Hard:
                    difficultyDisplay[1].SetActive(true);
                    break;
                case GameManager.Difficulty.Practice:
                    difficultyDisplay[2].SetActive(true);
                    break;
                default:
                    break;
            }
        }
		
	}
}
