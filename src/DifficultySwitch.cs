/*
 * Cycles the game manager's difficulty each time SwitchDifficulty is called, writing the chosen
 * value to the game manager.
 */
using UnityEngine;

public class DifficultySwitch : MonoBehaviour
{
    GameManager gm;
    GameManager.Difficulty currentDif = GameManager.Difficulty.Normal;
    public int difIndex=0;

    // Use this for initialization
    void Start ()
    {
        gm = GameManager.Instance;
    }


    public void SwitchDifficulty()
    {
        // The index is increased before the switch. From the initial 0, calls select Hard (1),
        // then Practice (2), then Normal (3), and case 3 resets the index to 0. Case 0 is reached
        // only if difIndex was -1, and values above 3 match nothing.
        difIndex++;
        switch (difIndex)
        {
            case 0:
                currentDif = GameManager.Difficulty.Normal;
                gm.difficulty = currentDif;
                break;
            case 1:
                currentDif = GameManager.Difficulty.Hard;
                gm.difficulty = currentDif;
                break;
            case 2:
                currentDif = GameManager.Difficulty.Practice;
                gm.difficulty = currentDif;
                break;

            case 3:
                currentDif = GameManager.Difficulty.Normal;
                gm.difficulty = currentDif;
                difIndex = 0;
                break;
            default:
                break;
        }
    }
}
