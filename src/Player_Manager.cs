/*
 * Handles the player's death and respawn. KillPlayerRagdoll hides and freezes the player, spawns a
 * pushed ragdoll and switches to the ragdoll camera. Once RespawnTimer allows it, Update waits for
 * a Submit press and then calls Respawn. Respawn uses up or resets the checkpoint attempt budget,
 * reloads an area, moves the player to spawnPoint, and restores control, visibility and animation.
 * SetNewCheckpoint sets spawnPoint and the budget from the game difficulty, while ResetCheckpoints
 * and ResetToStartArea fall back to fixed spawn transforms.
 */
using System.Collections;
using UnityEngine;
using Cinemachine;
using TMPro;
using TheFirstPerson;
using DG.Tweening;
public class Player_Manager : MonoBehaviour
{
    public GameObject playerObject;
    public GameObject playerRig;
    public Animator playerAnimator;
    public FPSController playerController;
    [HideInInspector] public GameObject _camEmote;

    public bool ascendUnlocked = true;
    public ThirdPersonCameraController cameraController;
    public TFP_Glide glideScript;

    [Header("Ragdoll")]
    public GameObject ragdollPrefab;
    public float ragdollForce = 50f;
    /// <summary>
    /// Cinemachine shows the virtual camera with the highest priority, so setting this to 100 on
    /// death and back to 0 on respawn switches the view to the ragdoll and back.
    /// </summary>
    public CinemachineVirtualCamera ragdollCam;
    public float shadowDefaultRot;
    public float shadowDefaultLength = 1f;
    [HideInInspector] public GameObject _ragdollInstance;
    public Transform _ragdollLookTarget;

    [HideInInspector] public TFP_LedgeClimb playerClimbScript;

    [Header("Checkpoints")]
    public Transform introSpawn;
    public Transform gameSpawn;
    public Transform startSpawn;
    /// <summary>
    /// World position the player is moved to on respawn; set by SetNewCheckpoint, by
    /// ResetCheckpoints from startSpawn and by ResetToStartArea from introSpawn.
    /// </summary>
    public Vector3 spawnPoint;
    [HideInInspector] public CheckPointScript currentCheckpoint;
    public int checkpointIndex;

    public CheckPointScript[] checkpointList;

    /// <summary>
    /// Respawn resets the checkpoints when this is exactly 0 and otherwise decrements it. The -1
    /// given for Practice and Normal counts down to -2, -3 and so on, never reaching 0. Hard's 3
    /// allows three respawns at the checkpoint and resets on the fourth.
    /// </summary>
    public int checkPointAttempts;
    public AudioClip triggerSound;

    public float volume = 0.8f;
    public float pitch = 0.7f;

    [Header("Physics")]
    public float baseGroundForce;
    public float platformGroundForce;
    public TFP_AirLift airLiftScript;

    [Header("Player State")]

    public bool _isBusy = false;
    public bool _isMoving;
    public bool _isGrounded;
    public bool _isMovementEnabled;
    public bool _isFirstPerson;
    public bool _isGliding;
    public bool _isClimbing;
    public bool _isDead;
    public bool _isPaused;
    public bool _localGrounded;

    [Header("Emotes")]
    public string[] emoteList;

    [Header("Misc")]
    public int currentSurfaceIndex = 0;
    public Transform currentLightSource;
    public TextMeshProUGUI interactText;

    public float respawnTimer = 1f;
    bool canRespawn = false;
    public bool respawnEnabled = true;

    float _lastGroundForce;

    GameManager gm;

    /// <summary>
    /// Parent the player had when Update first saw it; KillPlayerRagdoll puts the player back under
    /// it before hiding the player.
    /// </summary>
    Transform playerDefaultParent;

    public float playerSpeedNormalized;

    public TFP_Momentum momentumScript;

    public GameObject resetObject;

    public ParticleSystem sparkleFX;

    public PlayerStyleData currentCharacter;

    /// <summary>
    /// Takes the momentum and air-lift components from playerObject, so playerObject must already
    /// be assigned when Start runs.
    /// </summary>
    void Start()
    {
        momentumScript = playerObject.GetComponent<TFP_Momentum>();
        airLiftScript = playerObject.GetComponent<TFP_AirLift>();
        gm = GameManager.Instance;
    }

    void Update()
    {
        if (playerObject != null)
        {
            GetVariables();
        }
        // Respawn needs all three: the player is dead, RespawnTimer has finished, and Submit was
        // pressed this frame.
        if (_isDead && gm.characterActions.Submit.WasPressed && canRespawn)
        {
            Respawn();
        }

        // Captured only while no default parent is known, so later reparenting never overwrites
        // it.
        if (!playerDefaultParent)
        {
            playerDefaultParent = playerObject.transform.parent;
        }
    }

    /// <summary>
    /// Copies the controller and climb flags into this manager's state fields each frame; in this
    /// file playerClimbScript is assigned only by GetPlayerScripts, so that must run first.
    /// </summary>
    void GetVariables()
    {
        _isMoving = playerController.moving;
        _isGrounded = playerController.grounded;
        _isClimbing = playerClimbScript.climbing;
    }

    public void GetPlayerScripts(GameObject playerObj)
    {
        playerObject = playerObj;
        playerController = playerObj.GetComponent<FPSController>();
        playerClimbScript = playerObj.GetComponent<TFP_LedgeClimb>();
    }

    /// <summary>
    /// Clears pending movement and then switches off the whole FPSController, unlike
    /// PlayerDisableInput, which only clears the controller's movementEnabled flag.
    /// </summary>
    public void PlayerMovementDisable()
    {
        _isMovementEnabled = false;
        playerController.ClearMovement();
        playerController.enabled = false;
    }

    public void PlayerMovementEnable()
    {
        _isMovementEnabled = true;
        playerController.enabled = true;
    }

    public void PlayerDisableInput()
    {
        _isMovementEnabled = false;
        playerController.movementEnabled = false;
    }

    public void PlayerEnableInput()
    {
        _isMovementEnabled = true;
        playerController.movementEnabled = true;
    }

    public void PlayerToggleVisibility(bool value)
    {
        playerRig.SetActive(value);
    }

    public void SetInteractText(string text)
    {
        interactText.text = text;
    }

    public void SetInventory()
    {

    }

    /// <summary>
    /// ResetCheckpoints runs before the player is positioned because it can replace spawnPoint with
    /// startSpawn; in the Ending state the attempt count is left unchanged.
    /// </summary>
    public void Respawn()
    {
        if (respawnEnabled == true)
        {
            // Raised first so listeners such as TFP_Glide.ResetActors clear their state before the
            // player reappears.
            EventManager.TriggerEvent("Respawn");
            if (checkPointAttempts == 0)
            {
                ResetCheckpoints();
            }
            else if (gm.gameState != GameManager.GameState.Ending)
            {
                checkPointAttempts--;
            }

            gm.LoadArea(gm.lastCheckpointArea);
            ragdollCam.Priority = 0;
            playerObject.transform.position = spawnPoint;
            playerObject.SetActive(true);
            PlayerMovementEnable();
            PlayerToggleVisibility(true);
            ResetAnimation();
            playerObject.GetComponent<TFP_AirLift>().ResetForce();
            playerObject.GetComponent<PlayerActions>().FirstPersonOffQuiet();
            // Counts each respawn and plays the try counter animation.
            gm.tries++;
            gm._tryAnimator.Play("IncrementTry");
            airLiftScript.ResetForce();
            // Cleared last; this stops Update from calling Respawn again until the next death.
            _isDead = false;
        }
    }

    /// <summary>
    /// Same steps as Respawn(), except the given area index is loaded through LoadAreaHard instead
    /// of gm.lastCheckpointArea.
    /// </summary>
    public void Respawn(int checkpointArea)
    {
        if (respawnEnabled == true)
        {
            EventManager.TriggerEvent("Respawn");
            if (checkPointAttempts == 0)
            {
                ResetCheckpoints();
            }
            else if (gm.gameState != GameManager.GameState.Ending)
            {
                checkPointAttempts--;
            }

            gm.LoadAreaHard(checkpointArea);
            ragdollCam.Priority = 0;
            playerObject.transform.position = spawnPoint;
            playerObject.SetActive(true);
            PlayerMovementEnable();
            PlayerToggleVisibility(true);
            ResetAnimation();
            playerObject.GetComponent<TFP_AirLift>().ResetForce();
            playerObject.GetComponent<PlayerActions>().FirstPersonOffQuiet();
            gm.tries++;
            gm._tryAnimator.Play("IncrementTry");
            airLiftScript.ResetForce();
            _isDead = false;
        }
    }

    /// <summary>
    /// RespawnTimer starts first, so canRespawn is already false when _isDead is set and an early
    /// Submit press is ignored.
    /// </summary>
    public void KillPlayerRagdoll()
    {
        StartCoroutine(RespawnTimer());
        playerObject.transform.parent = playerDefaultParent;
        PlayerMovementDisable();
        PlayerToggleVisibility(false);
        playerObject.SetActive(false);
        // The ragdoll takes the player's last position and rotation, which the transform still
        // reports after SetActive(false).
        _ragdollInstance = Instantiate(ragdollPrefab, playerObject.transform.position, playerObject.transform.rotation);
        // VelocityChange ignores mass. With the default ragdollForce of 50, a momentumVector of
        // (0.1, 0, 0) gives the root body a 5 unit per second push.
        _ragdollInstance.GetComponent<RagdollScript>().rootRB.AddForce(gm.playerManager.momentumScript.momentumVector * ragdollForce, ForceMode.VelocityChange);
        ragdollCam.Priority = 100;
        ragdollCam.LookAt = _ragdollLookTarget;
        // Hides the emote camera and clears _isBusy in case the player died while sitting.
        StopEmote();
        _isDead = true;
        // Deaths are counted and saved here, separately from gm.tries, which counts respawns.
        gm.achievementManager.triesTotal++;
        gm.achievementManager.SaveData();
    }

    /// <summary>
    /// Same as KillPlayerRagdoll(), and also sets the spawned ragdoll's flame effect to the given
    /// type and turns it on.
    /// </summary>
    public void KillPlayerRagdoll(FlameType flameType)
    {
        StartCoroutine(RespawnTimer());
        playerObject.transform.parent = playerDefaultParent;
        PlayerMovementDisable();
        PlayerToggleVisibility(false);
        playerObject.SetActive(false);
        _ragdollInstance = Instantiate(ragdollPrefab, playerObject.transform.position, playerObject.transform.rotation);
        _ragdollInstance.GetComponent<RagdollScript>().rootRB.AddForce(gm.playerManager.momentumScript.momentumVector * ragdollForce, ForceMode.VelocityChange);
        FX_FlameScript flameScript = _ragdollInstance.GetComponent<FX_FlameScript>();
        flameScript.flameType = flameType;
        flameScript.emitFlames = true;
        ragdollCam.Priority = 100;
        ragdollCam.LookAt = _ragdollLookTarget;
        StopEmote();
        _isDead = true;
        gm.achievementManager.triesTotal++;
        gm.achievementManager.SaveData();
    }

    /// <summary>
    /// The volume and pitch parameters hide the fields of the same name, so the Inspector values
    /// are not used. The sound plays at the player's position before the player is removed.
    /// </summary>
    public void KillPlayerSound(AudioClip clip, float volume, float pitch)
    {
        gm.audioManager.PlayPositioned(clip, playerObject.transform.position, volume, pitch);
        KillPlayerRagdoll();
    }

    public void RidePlatform()
    {
    }

    public void LeavePlatform(bool applyMomentum)
    {
        if (applyMomentum == true)
        {
            ApplyMomentum();
        }
    }

    public void ApplyMomentum()
    {
        momentumScript.applyMomentum = true;
    }

    /// <summary>
    /// Touching the current checkpoint returns at once, so repeated triggers neither replay the
    /// sound nor refill checkPointAttempts.
    /// </summary>
    public void SetNewCheckpoint(CheckPointScript point)
    {
        if (point == currentCheckpoint)
        {
            return;
        }
        if (currentCheckpoint)
        {
            currentCheckpoint.animator.Play("Off_Idle");
            currentCheckpoint.active = false;
        }
        currentCheckpoint = point;

        spawnPoint = point.spawnPoint.position;
        checkpointIndex = point.checkpointIndex;
        gm.audioManager.PlayPositioned(triggerSound, spawnPoint, volume, pitch);

        // The attempt budget is refilled whenever a new checkpoint is taken; a difficulty not
        // listed here keeps the previous value.
        switch (gm.difficulty)
        {
            case GameManager.Difficulty.Practice:
                checkPointAttempts = -1
                ;
                break;
            case GameManager.Difficulty.Normal:
                checkPointAttempts = -1;
                break;
            case GameManager.Difficulty.Hard:
                checkPointAttempts = 3;
                break;
            case GameManager.Difficulty.Iron:
                checkPointAttempts = 0;
                break;
        }

        point.animator.Play("On_Start");
        point.active = true;

                // Only indices 1 to 9 set an achievement flag; any other index saves the data
                // unchanged.
                switch (point.checkpointIndex)
        {
            case 1:
                gm.achievementManager.checkpoint1 = true;
                    break;
            case 2:
                gm.achievementManager.checkpoint2 = true;
                    break;
            case 3:
                gm.achievementManager.checkpoint3 = true;
                    break;
            case 4:
                gm.achievementManager.checkpoint4 = true;
                    break;
            case 5:
                gm.achievementManager.checkpoint5 = true;
                    break;
            case 6:
                gm.achievementManager.checkpoint6 = true;
                    break;
            case 7:
                gm.achievementManager.checkpoint7 = true;
                    break;
            case 8:
                gm.achievementManager.checkpoint8 = true;
                    break;
            case 9:
                gm.achievementManager.checkpoint9 = true;
                    break;
        }
        gm.achievementManager.SaveData();
    }

    /// <summary>
    /// Uses the same spawn, sound and difficulty steps as the other overload but sets no
    /// achievement flags and does not save. index must lie inside checkpointList or the lookup
    /// throws.
    /// </summary>
    public void SetNewCheckpoint(int index)
    {
        CheckPointScript point = checkpointList[index];
        if (point == currentCheckpoint)
        {
            return;
        }
        if (currentCheckpoint)
        {
            currentCheckpoint.animator.Play("Off_Idle");
            currentCheckpoint.active = false;
        }

        currentCheckpoint = point;
        spawnPoint = point.spawnPoint.position;
        checkpointIndex = point.checkpointIndex;
        gm.audioManager.PlayPositioned(triggerSound, spawnPoint, volume, pitch);

        switch (gm.difficulty)
        {
            case GameManager.Difficulty.Practice:
                checkPointAttempts = -1
                ;
                break;
            case GameManager.Difficulty.Normal:
                checkPointAttempts = -1;
                break;
            case GameManager.Difficulty.Hard:
                checkPointAttempts = 3;
                break;
            case GameManager.Difficulty.Iron:
                checkPointAttempts = 0;
                break;
        }

        point.animator.Play("On_Start");
        point.active = true;
    }


    /// <summary>
    /// gm.currentArea returns to 0 only when a checkpoint was active, and spawnPoint keeps its old
    /// value if startSpawn is not assigned.
    /// </summary>
    public void ResetCheckpoints()
    {
        if (currentCheckpoint)
        {
            currentCheckpoint.animator.Play("Off_Idle");
            currentCheckpoint.active = false;
            gm.currentArea = 0;
        }

        checkpointIndex = 0;
        currentCheckpoint = null;

        if (startSpawn)
        {
            spawnPoint = startSpawn.position;
        }
    }

    /// <summary>
    /// Like ResetCheckpoints, but spawns at introSpawn, which has no null check, and leaves
    /// gm.currentArea alone.
    /// </summary>
    public void ResetToStartArea()
    {
        if (currentCheckpoint)
        {
            currentCheckpoint.animator.Play("Off_Idle");
            currentCheckpoint.active = false;
        }

        spawnPoint = introSpawn.position;
        checkpointIndex = 0;
        currentCheckpoint = null;
    }

    public void Emote()
    {
        playerAnimator.CrossFadeInFixedTime("Sit", 0.1f);
        _camEmote.SetActive(true);
    }

    public void StopEmote()
    {
        _camEmote.SetActive(false);
        _isBusy = false;
    }

    /// <summary>
    /// Picks the base state from _isGliding, which TFP_Glide rewrites every frame.
    /// </summary>
    public void ResetAnimation()
    {
        if (gm.playerManager._isGliding == true)
        {
            playerAnimator.Play("Flying");
        }
        else
        {
            playerAnimator.Play("Grounded");
        }
    }

    /// <summary>
    /// WaitForSecondsRealtime keeps counting while Time.timeScale is 0, so the delay also runs out
    /// in a paused or slowed game.
    /// </summary>
    IEnumerator RespawnTimer()
    {
        canRespawn = false;
        yield return new WaitForSecondsRealtime(respawnTimer);
        canRespawn = true;
        yield return null;
    }

    public void TeleportPlayer(Transform targetPos)
    {
        playerObject.transform.position = targetPos.position;
    }

    public void StartReset()
    {
        resetObject.SetActive(true);
    }

    public void CancelReset()
    {
        resetObject.SetActive(false);
    }

    /// <summary>
    /// The mesh and material go onto the first SkinnedMeshRenderer found under playerRig, and the
    /// style's movement stats overwrite the controller's values.
    /// </summary>
    public void SwapCharacter(PlayerStyleData characterStyle)
    {
        var mesh = playerRig.GetComponentInChildren<SkinnedMeshRenderer>();
        mesh.sharedMesh = characterStyle.PlayerModel;
        mesh.material = characterStyle.PlayerMaterial;
        playerController.jumpSpeed = characterStyle.JumpPower;
        playerController.acceleration = characterStyle.Acceleration;
        playerController.deceleration = characterStyle.Deceleration;
        playerController.moveSpeed = characterStyle.Speed;
        playerController.airMoveSpeed = characterStyle.AirSpeed;

        // The sparkle follows the style flag, so switching to a style without it stops a running
        // effect.
        if (characterStyle.UseSparkle == true)
        {
            sparkleFX.Play();
        }
        else
        {
            sparkleFX.Stop();
        }

        currentCharacter = characterStyle;
    }
}
