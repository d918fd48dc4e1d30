/*
 * Passes player entry to this object's PlayMakerFSM as "EXT_Trigger". It exposes public methods to
 * start the game, fade the screen and toggle player control through the game manager.
 */
using UnityEngine;

public class Trigger_StartGame : MonoBehaviour
{
    GameManager gm;
    PlayMakerFSM fsm;
    public GameManager.Difficulty difficulty;
    public Transform spawnInGame;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        fsm = GetComponent<PlayMakerFSM>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            fsm.SendEvent("EXT_Trigger");
        }
    }

    public void StartTrigger()
    {
        gm.StartGame();
    }

    public void FadeIn()
    {
        gm._fadeAnimator.SendEvent("Fade_In");
    }

    public void FadeOut()
    {
        gm._fadeAnimator.SendEvent("Fade_Out");
    }

    /// <summary>
    /// Passing true restores movement and input. Passing false blocks both and also switches to the
    /// death camera.
    /// </summary>
    public void PlayerEnable(bool enabled)
    {
        if(enabled)
        {
            gm.playerManager.PlayerMovementEnable();
            gm.canInput = true;
        }
        else
        {
            gm.playerManager.PlayerMovementDisable();
            gm.DeathCam();
            gm.canInput = false;
        }
    }
}
