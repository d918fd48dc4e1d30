/*
 * Passes its assigned style to PlayerManager.SwapCharacter when SwapCharacter is called.
 */
using UnityEngine;

public class CharacterSwap : MonoBehaviour
{
    private GameManager gm;
    public PlayerStyleData characterStyle;

    private void Start()
    {
        gm = GameManager.Instance;
    }

    public void SwapCharacter()
    {
        gm.playerManager.SwapCharacter(characterStyle);
    }
}
