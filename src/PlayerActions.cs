/*
 * Reads the GameManager's input actions each frame and drives player actions from them. While
 * unpaused and input is allowed, it handles the first-person toggle, emotes, pause, ascending
 * while gliding, reset start and cancel, and the stop camera. It shares playerManager flags such
 * as _isFirstPerson and _isBusy with other code. Which Cinemachine camera is live is chosen by
 * priority. Entering first person runs a coroutine that shows a pre-look camera for 0.4 s and then
 * switches to the first-person camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class PlayerActions : MonoBehaviour
{
    private GameManager gm;
    [Header("References")]
    public GameObject _vc_FPCam;
    public GameObject _vc_FPCam_PreLook;
    public TFP_Glide glideScript;
    public Transform playerPivot;
    public CinemachineVirtualCamera _vc_Stop;
    private CinemachineVirtualCamera _vcScriptFP, _vcScriptPre;
    [Header("Sounds")]
    public AudioClip fpInClip;
    public float fpInVol = 0.5f, fpInPitch = 1;
    public AudioClip fpOutClip;
    public float fpOutVol = 0.5f, fpOutPitch = 1;
    public AudioClip stopInClip;
    public float stopInVol = 0.5f, stopInPitch = 1;
    public AudioClip stopOutClip;
    public float stopOutVol = 0.5f, stopOutPitch = 1;
    [Header("Flight")]
    public float flightAcceleration = 1;
    public AudioClip onClip;
    public float onVol = 1, onPitch = 1;
    public AudioClip offClip;
    public float offVol = 1, offPitch = 1;
    /// <summary>
    /// Records that a jump press has been added to glideScript.externalActors and has not yet been
    /// taken off.
    /// </summary>
    private bool jumpCounted;


    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        _vcScriptFP = _vc_FPCam.GetComponent<CinemachineVirtualCamera>();
        _vcScriptPre = _vc_FPCam_PreLook.GetComponent<CinemachineVirtualCamera>();
        // PlayerIdentifier registers glideScript on playerManager in its own Start, which may run
        // later. Update therefore fetches it again while it is still missing.
        glideScript = gm.playerManager.glideScript;
    }

    // Update is called once per frame
    void Update()
    {
        if (!glideScript)
        {
            glideScript = gm.playerManager.glideScript;
        }
        if(!gm.playerManager._isPaused && gm.canInput)
        {
            if (gm.characterActions.FirstPersonToggle.WasPressed)
            {
                // The toggle needs the player grounded and not busy. EnableFPCams sets busy for
                // its 0.4 s, so presses during the transition are ignored.
                if (gm.playerManager._isGrounded && !gm.playerManager._isBusy)
                {
                    if (gm.playerManager._isFirstPerson)
                    {
                        FirstPersonOff();
                    }
                    else
                    {
                        FirstPersonOn();
                    }


                }
            }
            if(gm.characterActions.Emote.WasPressed)
            {
                if(gm.playerManager._isGrounded && !gm.playerManager._isBusy)
                {
                    gm.playerManager.Emote();
                }
            }
            if (gm.characterActions.Pause.WasPressed && gm.canPause)
            {
                gm.pauseMenu.MenuOpen();
            }
            if(glideScript && gm.playerManager.ascendUnlocked && gm.playerManager._isGliding)
            {
                if(gm.characterActions.Jump.IsPressed)
                {
                    // Set every frame the button is held, giving an upward acceleration of
                    // flightAcceleration, and cleared to zero otherwise.
                    glideScript.targetAcceleration = Vector3.up * flightAcceleration;
                }
                else
                {
                    glideScript.targetAcceleration = Vector3.zero;
                }
				// Each press adds one to externalActors, and only a counted press takes it away again
				// once the button is up, even if it went up while paused.
				if(gm.characterActions.Jump.WasPressed)
				{
					gm.audioManager.PlayLocal(onClip, onVol, onPitch, true);
                    glideScript.externalActors++;
                    jumpCounted = true;
				}

				if(jumpCounted && !gm.characterActions.Jump.IsPressed)
				{
					gm.audioManager.PlayLocal(offClip, offVol, offPitch, true);
                    glideScript.externalActors--;
                    jumpCounted = false;
				}
            }
            if (gm.characterActions.ResetTry.WasPressed)
            {
                gm.playerManager.StartReset();
            }

            // A reset is cancelled when the button is released, and also on any frame in first
            // person.
            if (gm.characterActions.ResetTry.WasReleased || gm.playerManager._isFirstPerson)
            {
                gm.playerManager.CancelReset();
            }

            if (gm.characterActions.StopCam.WasPressed && !gm.playerManager._isFirstPerson)
            {
                // 50 is above the first-person priorities of 19 and 20, so the stop camera takes
                // over.
                _vc_Stop.Priority = 50;
                gm.audioManager.PlayLocal(stopInClip, stopInVol, stopInPitch, true);
            }
        }

        // This check sits outside the pause test, so releasing the button while paused still drops
        // the stop camera. The out sound is skipped while paused. Entering first person or dying
        // also drops it.
        if(gm.canInput)
        {
            if (gm.characterActions.StopCam.WasReleased || gm.playerManager._isFirstPerson || gm.playerManager._isDead)
            {
                _vc_Stop.Priority = 0;
                if(gm.characterActions.StopCam.WasReleased && !gm.playerManager._isPaused)
                {gm.audioManager.PlayLocal(stopOutClip, stopOutVol, stopOutPitch, true);}
            }
        }


    }

    private void FixedUpdate() 
    {

    }

    /// <summary>
    /// _isFirstPerson is set at once, but the first-person camera only activates after the
    /// coroutine's wait.
    /// </summary>
    private void FirstPersonOn()
    {
        StartCoroutine(EnableFPCams());
        gm.playerManager.PlayerMovementDisable();
        gm.audioManager.PlayLocal(fpInClip, fpInVol, fpInPitch);
        gm.playerManager._isFirstPerson = true;
        gm.uiManager.CloseToolTip();
    }

    private void FirstPersonOff()
    {
        _vc_FPCam.SetActive(false);
        _vcScriptFP.Priority = 0;
        gm.playerManager._isFirstPerson = false;
        gm.playerManager.PlayerMovementEnable();
        gm.playerManager.PlayerToggleVisibility(true);
        Vector3 lastRot = gm.playerManager.playerObject.transform.localEulerAngles;
        // Turns the player to the first-person camera's yaw before recentering, so third person
        // faces where the player was looking.
        gm.playerManager.playerObject.transform.localEulerAngles = new Vector3(lastRot.x, _vc_FPCam.transform.localEulerAngles.y, lastRot.z);
        gm.playerManager.cameraController.RecenterCameraQuiet();
        gm.audioManager.PlayLocal(fpOutClip, fpOutVol, fpOutPitch);
        gm.playerManager._isFirstPerson = false;
    }

    /// <summary>
    /// Only switches the first-person camera off and clears the flag. Movement, visibility and
    /// sound are left unchanged.
    /// </summary>
    public void FirstPersonOffQuiet()
    {
        _vc_FPCam.SetActive(false);
        _vcScriptFP.Priority = 0;
        gm.playerManager._isFirstPerson = false;
    }

    IEnumerator EnableFPCams()
    {
        gm.playerManager._isBusy = true;
        _vc_FPCam_PreLook.SetActive(true);
        // The pre-look camera at 20 outranks the first-person camera at 19, so it is live during
        // the wait.
        _vcScriptPre.Priority = 20;

        _vcScriptFP.Priority = 19;
        yield return new WaitForSeconds(0.4f);

        gm.playerManager.PlayerToggleVisibility(false);
        // The player is hidden, then the pre-look camera is dropped to 0 and disabled, which
        // leaves the first-person camera live.
        _vcScriptPre.Priority = 0;
        _vc_FPCam_PreLook.SetActive(false);
        _vc_FPCam.SetActive(true);
        gm.playerManager._isFirstPerson = true;
        gm.playerManager._isBusy = false;
        yield return null;
    }
}
