/*
 * Holds the player at a start view until Submit is pressed. WaitForInput blocks input and pausing,
 * turns on the start cameras and makes the player emote. Pressing Submit turns the cameras off and
 * gives control back. The activated flag makes Update call WaitForInput once per enable.
 */
using UnityEngine;
using Cinemachine;
using InControl;

public class StartCamScript : MonoBehaviour
{
    GameManager gm;

    public CinemachineVirtualCamera[] startCams;

    public GameObject startSequence;

    private bool activated;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (gm.characterActions.Submit.WasPressed)
        {
            foreach (CinemachineVirtualCamera c in startCams)
            {
                c.gameObject.SetActive(false);
            }

            gm.canInput = true;
            gm.canPause = true;
            gm.playerManager.PlayerMovementEnable();
            gm.playerManager.PlayerEnableInput();
        }

        if (!activated)
            WaitForInput();
    }

    public void WaitForInput()
    {
        gm.canInput = false;
        gm.canPause = false;

        foreach (CinemachineVirtualCamera c in startCams)
        {
            c.gameObject.SetActive(true);
        }

        gm.playerManager.PlayerDisableInput();
        gm.playerManager.PlayerMovementDisable();
        gm.playerManager.Emote();
        activated = true;
    }

    private void OnEnable()
    {
        // gm is still unset at the first enable, because OnEnable runs before Start. On later
        // enables, activated is cleared so that Update calls WaitForInput again on the next frame.
        if (gm)
        {
            WaitForInput();
            activated = false;
        }
            
    }

    private void OnDisable()
    {
        activated = false;
    }
}
