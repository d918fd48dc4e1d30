/*
 * On Start, hands this player prefab's scene references to the GameManager and its playerManager,
 * so other scripts can reach them through GameManager.Instance. This only happens if no player
 * object is registered yet. Otherwise it logs and destroys its own GameObject. Either way it then
 * applies defaultCharacter through SwapCharacter.
 */
using UnityEngine;
using TMPro;
using Cinemachine;
using UnityEngine.UI;
using HauntedPSX.RenderPipelines.PSX.Runtime;

public class PlayerIdentifier : MonoBehaviour
{
    private GameManager gm;

    public PlayerStyleData defaultCharacter;
    [Header("Player Objects")]
    public GameObject playerObject;
    public GameObject playerRig;
    public Animator playerAnimator;
    public ThirdPersonCameraController cameraController;
    [Header("UI Elements")]
    public TextMeshProUGUI interactText;
    public Animator _tryAnimator;
    public PlayMakerFSM _songTitleAnimator;
    public MenuScript pauseMenu;
    public PlayMakerFSM _fadeAnimator;
    public RawImage skybox;    
    [Header("Cameras")]
    public GameObject _camEmote;
    public CinemachineVirtualCamera _ragdollCam;
    [Header("Misc")]
    public ParticleSystem sparkleFX;
    public TFP_Glide glideScript;

    private void Start()
    {
        gm = GameManager.Instance;
        // The first instance to start registers itself, and any later duplicate removes itself.
        if (gm.playerManager.playerObject == null)
        {
            gm.playerManager.GetPlayerScripts(playerObject);
            gm.playerManager.playerRig = playerRig;
            gm.playerManager.interactText = interactText;
            gm._tryAnimator = _tryAnimator;
            gm._songTitleAnimator = _songTitleAnimator;
            gm.playerManager.playerAnimator = playerAnimator;
            gm.playerManager._camEmote = _camEmote;
            gm.playerManager.cameraController = cameraController;
            gm.pauseMenu = pauseMenu;
            gm.playerManager.ragdollCam = _ragdollCam;
            gm.playerManager.sparkleFX = sparkleFX;
            gm._fadeAnimator = _fadeAnimator;
            gm.skybox = skybox;
            gm.playerManager.glideScript = glideScript;
        }
        else
        {
            Debug.Log("Player Already Exists");
            Destroy(gameObject);
        }
        // Runs in both branches. Unity defers Destroy to the end of the frame, so this still
        // executes for a duplicate.
        gm.playerManager.SwapCharacter(defaultCharacter);
    }
}
