// The start's level, built in code with the game's own classes and the references a scene would hold.
// Components are created in an order whose Start calls work, as the scene's script execution order
// would have them. Tests build on it.
using System;
using System.IO;
using System.Reflection;
using Cinemachine;
using EvnoTra;
using HauntedPSX.RenderPipelines.PSX.Runtime;
using InControl;
using MidiPlayerTK;
using TheFirstPerson;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Holds every object and component that Build creates, as public fields that Host and tests read
/// directly; a Level made with new Level() alone has all of them null except the empty four-slot
/// areas array.
/// </summary>
public class Level
{
    public GameManager gm;
    public Player_Manager pm;
    public GameObject player, rig, ground, introSpawn, gameSpawn, startTrigger, checkpoint, killTrigger, ragdollPrefab, camera;
    /// <summary>
    /// Build fills all four slots and hands this same array to GameManager; slot 3 also carries the
    /// intro AreaTriggerInterface.
    /// </summary>
    public GameObject[] areas = new GameObject[4];
    public FPSController controller;
    public CharacterController characterController;
    public Animator playerAnimator, tryAnimator, checkpointAnimator, tooltipAnimator;
    /// <summary>
    /// These FSMs run no graphs; Host reads startFsm.events and menuFsm.events each frame and
    /// performs the start and menu-close steps itself.
    /// </summary>
    public PlayMakerFSM startFsm, fadeFsm, songTitleFsm, menuFsm;
    public CheckPointScript checkpointScript;
    public Trigger_StartGame startScript;
    public PlayerIdentifier identifier;
    public PlayerStyleData defaultStyle;
    public AudioManager audio;
    public SFX_Manager sfx;
    public AchievementManager achievements;
    public UIManager ui;
    public MenuScript menu;
    public AreaTriggerInterface introArea;
    public PSX_Skybox sky;
    public UnityEngine.EventSystems.EventSystem eventSystem;
    public MidiLoadFromGameFolder midiLoader;
    public MidiExternalPlayer externalPlayer;
    public MidiFilePlayer builtInPlayer;
    public ThirdPersonCameraController cameraController;
    public PlayerActions actions;
    public TFP_Glide glide;
    public TFP_AirLift airLift;
    public TFP_LedgeClimb ledgeClimb;
    public CinemachineVirtualCamera ragdollCam, stopCam, fpCam, fpPreCam;
    public ObjectPool cannonballPool, boulderPool, explosionPool;
    public TextMeshProUGUI interactText, tooltip1, tooltip2;
    public CanvasGroup canvasGroup;
    public GameObject[] gameUI;
    public GameObject emoteCam, resetObject;
    public AudioMixer mixer;

    /// <summary>The player's own layer, which the camera's collision rays leave out.</summary>
    public const int PlayerLayer = 8;

    public static GameObject Make(string name, Transform parent = null, Vector3? pos = null)
    {
        var g = new GameObject(name);
        // Parenting with worldPositionStays false leaves the new object at zero local offset under
        // its parent.
        if (parent != null) g.transform.SetParent(parent, false);
        // pos is applied as a world position after parenting. For example, Camera Focus at (0,
        // 1.5, 0) under a player at the origin also ends at local (0, 1.5, 0).
        if (pos.HasValue) g.transform.position = pos.Value;
        return g;
    }
    /// <summary>A box collider object; the ground and walls of the level.</summary>
    public static GameObject Box(string name, Vector3 pos, Vector3 size, bool trigger = false, Transform parent = null)
    {
        var g = Make(name, parent, pos);
        var b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.isTrigger = trigger;
        // Any collider made here, whether trigger or solid, stays on the default layer unless
        // trigger is true.
        if (trigger) g.layer = 2;           // "Ignore Raycast": probes and casts pass through trigger volumes
        return g;
    }
    /// <summary>
    /// Builds a silent mono clip at 44100 Hz, with the sample count truncated to an int: the
    /// default 0.5 s gives 22050 samples and 30 s gives 1,323,000.
    /// </summary>
    public static AudioClip Clip(string name, float length = 0.5f) => AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);
    /// <summary>Sets a private serialized field, as the inspector would.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    /// <summary>
    /// Makes n children named after the parent plus an index, such as "Local Sources 0" to "Local
    /// Sources 3", each with an AudioSource that does not play on awake.
    /// </summary>
    static AudioSource[] Sources(GameObject g, int n)
    {
        var a = new AudioSource[n];
        for (int i = 0; i < n; i++) { a[i] = Make(g.name + " " + i, g.transform).AddComponent<AudioSource>(); a[i].playOnAwake = false; }
        return a;
    }
    /// <summary>
    /// Each virtual camera gets its own root object; every caller in Build leaves priority at 0.
    /// </summary>
    static CinemachineVirtualCamera Vcam(string name, int priority = 0) { var c = Make(name).AddComponent<CinemachineVirtualCamera>(); c.Priority = priority; return c; }
    /// <summary>
    /// Fills objectPool with make(0) to make(n-1) and deactivates each one, so every pool starts
    /// with all of its objects inactive.
    /// </summary>
    static ObjectPool Pool(string name, int n, Func<int, GameObject> make)
    {
        var p = Make(name).AddComponent<ObjectPool>();
        p.objectPool = new GameObject[n];
        for (int i = 0; i < n; i++) { p.objectPool[i] = make(i); p.objectPool[i].SetActive(false); }
        return p;
    }

    /// <summary>Builds the level. midiFolder is the path below the working folder that the MIDI loader scans.</summary>
    public static Level Build(string midiFolder = "/Midi")
    {
        var L = new Level();
        // Handed over first: its Start registers the player before the managers start.
        var idObj = Make("Player Identifier");
        L.identifier = idObj.AddComponent<PlayerIdentifier>();

        Make("InControl").AddComponent<InControlManager>();

        // Game Manager and its managers
        var gmObj = Make("Game Manager");
        L.gm = gmObj.AddComponent<GameManager>();
        // Set on the component before any Start runs, in place of the values a scene would hold.
        L.gm.canInput = true;
        L.gm.canPause = true;
        L.achievements = gmObj.AddComponent<AchievementManager>();
        L.gm.achievementManager = L.achievements;
        L.audio = gmObj.AddComponent<AudioManager>();
        L.gm.audioManager = L.audio;
        // Four local sources, four positioned sources and one ambience source, each on its own
        // child of the Game Manager.
        L.audio.sources = Sources(Make("Local Sources", gmObj.transform), 4);
        L.audio.positionedSources = Sources(Make("Positioned Sources", gmObj.transform), 4);
        L.audio.ambienceSource = Sources(Make("Ambience", gmObj.transform), 1)[0];
        L.mixer = new AudioMixer { name = "Ambience Mixer" };
        // The mixer exposes AmbienceVolume at 0; the snapshots array keeps the order Default at
        // index 0 and Cave at index 1.
        L.mixer.Expose("AmbienceVolume", 0f);
        L.audio.snapshots = new[] { L.mixer.FindSnapshot("Default"), L.mixer.FindSnapshot("Cave") };
        L.sfx = gmObj.AddComponent<SFX_Manager>();
        L.gm.sfxManager = L.sfx;
        L.sfx.musicSource = Sources(Make("Music", gmObj.transform), 1)[0];
        // SFX_Manager and AudioManager share one ambience AudioSource and one mixer, so a change
        // made by either is heard through both.
        L.sfx.ambienceSource = L.audio.ambienceSource;
        L.sfx.ambienceMixer = L.mixer;
        // Each list has two 30-second silent clips, so valid indices are 0 and 1.
        L.sfx.musicClips = new[] { Clip("Music 0", 30), Clip("Music 1", 30) };
        L.sfx.ambienceClips = new[] { Clip("Ambience 0", 30), Clip("Ambience 1", 30) };

        var midi = Make("MIDI");
        L.externalPlayer = midi.AddComponent<MidiExternalPlayer>();
        // Both players sit on one object; Host's report names the built-in player's MIDI first and
        // falls back to the external player's song.
        L.builtInPlayer = midi.AddComponent<MidiFilePlayer>();
        L.midiLoader = midi.AddComponent<MidiLoadFromGameFolder>();
        // The loader, and below it AudioManager, refer to the same two player instances.
        L.midiLoader.externalPlayer = L.externalPlayer;
        L.midiLoader.builtInPlayer = L.builtInPlayer;
        L.midiLoader.filePath = midiFolder;
        L.audio.externalPlayer = L.externalPlayer;
        L.audio.internalPlayer = L.builtInPlayer;

        var volume = gmObj.AddComponent<Volume>();
        // The profile gains camera, CRT and tonemapper overrides, all at their defaults.
        volume.profile.Add<CameraVolume>();
        volume.profile.Add<CathodeRayTubeVolume>();
        volume.profile.Add<TonemapperVolume>();
        L.gm.defaultVolume = volume;

        // Areas
        for (int i = 0; i < 4; i++) L.areas[i] = Make("Area " + i);
        // GameManager gets the same array instance, not a copy.
        L.gm.areas = L.areas;

        // Lights
        var lights = Make("Directional Lights");
        var dl = lights.AddComponent<DirectionalLights>();
        dl.lights = new Light[3];
        // Three directional lights, each its own child of Directional Lights.
        for (int i = 0; i < 3; i++) { dl.lights[i] = Make("Light " + i, lights.transform).AddComponent<Light>(); dl.lights[i].type = LightType.Directional; }

        // Camera
        L.camera = Make("Main Camera", null, new Vector3(0, 3, -6));
        // The camera starts at (0, 3, -6) pitched 15 degrees down; the MainCamera tag lets
        // Camera.main find it.
        L.camera.transform.rotation = Quaternion.Euler(15, 0, 0);
        L.camera.tag = "MainCamera";
        L.camera.AddComponent<Camera>();
        var camRig = Make("Camera Rig");
        // The controller's references are filled in further down, once the player and its focus
        // point exist.
        L.cameraController = camRig.AddComponent<ThirdPersonCameraController>();

        // Player
        L.player = Make("Player", Make("Player Root").transform);   // the scene's parent, which leaving a platform returns to
        L.player.tag = "Player";
        // Layer 8 is the layer that camCollisionLayers clears below, so the camera's rays pass
        // through the player.
        L.player.layer = PlayerLayer;
        L.characterController = L.player.AddComponent<CharacterController>();
        // Raising the center to y = 1 puts the bottom of the default two-unit capsule at the
        // player's origin, which is where the feet stand.
        L.characterController.center = new Vector3(0, 1, 0);
        L.controller = L.player.AddComponent<FPSController>();
        L.controller.cam = L.camera.transform;
        L.controller.customInputSystem = ScriptableObject.CreateInstance<TFPInputInControl>();
        L.rig = Make("Rig", L.player.transform);
        L.playerAnimator = L.rig.AddComponent<Animator>();
        Make("Body", L.rig.transform).AddComponent<SkinnedMeshRenderer>();
        // Half a unit above the player's origin.
        var rayOrigin = Make("Ray Origin", L.player.transform); rayOrigin.transform.localPosition = new Vector3(0, 0.5f, 0);
        var jump = L.player.AddComponent<TFP_AutoJump>();
        jump.rayOrigin = rayOrigin.transform;
        // DefaultRaycastLayers leaves out the Ignore Raycast layer, so the jump rays miss every
        // trigger box made by Box.
        jump.mask = Physics.DefaultRaycastLayers;
        jump.sound = Clip("Jump");
        jump.landSound = Clip("Land");
        L.player.AddComponent<TFP_Momentum>();
        L.airLift = L.player.AddComponent<TFP_AirLift>();
        var slope = L.player.AddComponent<TFP_SlopeSpeed>();
        // A linear response from (0, 0) to (1, 1).
        slope.slopeResponseCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // The moving-platform script gets the same TFP_Momentum instance that was added just
        // above.
        L.player.AddComponent<TFP_MovingPlatform>().momentumScript = L.player.GetComponent<TFP_Momentum>();
        L.ledgeClimb = L.player.AddComponent<TFP_LedgeClimb>();
        L.ledgeClimb.playerAnim = L.playerAnimator;
        L.ledgeClimb.mask = Physics.DefaultRaycastLayers;
        // Local heights rise from min hop 0.3, through max hop 1.0, standing 1.5 and hang 2.0, to
        // climb 2.5; climbPos is 2.5 up and 0.8 forward.
        L.ledgeClimb.minHopHeight = Make("Min Hop", L.player.transform).transform; L.ledgeClimb.minHopHeight.localPosition = new Vector3(0, 0.3f, 0);
        L.ledgeClimb.maxHopHeight = Make("Max Hop", L.player.transform).transform; L.ledgeClimb.maxHopHeight.localPosition = new Vector3(0, 1.0f, 0);
        L.ledgeClimb.climbHeight = Make("Climb Height", L.player.transform).transform; L.ledgeClimb.climbHeight.localPosition = new Vector3(0, 2.5f, 0);
        L.ledgeClimb.hangClimbHeight = Make("Hang Climb Height", L.player.transform).transform; L.ledgeClimb.hangClimbHeight.localPosition = new Vector3(0, 2.0f, 0);
        L.ledgeClimb.standingClimbHeight = Make("Standing Climb Height", L.player.transform).transform; L.ledgeClimb.standingClimbHeight.localPosition = new Vector3(0, 1.5f, 0);
        L.ledgeClimb.climbPos = Make("Climb Pos", L.player.transform).transform; L.ledgeClimb.climbPos.localPosition = new Vector3(0, 2.5f, 0.8f);
        L.ledgeClimb.camClimb = Make("Climb Cam", L.player.transform);
        L.ledgeClimb.hopStrength = 1.2f;
        L.ledgeClimb.autoClimb = true;
        L.ledgeClimb.rayDistance = 0.8f;
        L.glide = L.player.AddComponent<TFP_Glide>();
        L.glide.gliderDirection = Make("Glider Direction", L.player.transform).transform;
        L.glide.charModelPivot = Make("Model Pivot", L.player.transform).transform;
        // These glide objects are roots, not children of the player, and start inactive.
        L.glide.gliderCam = Make("Glider Cam"); L.glide.gliderCam.SetActive(false);
        L.glide.glideSparkle = Make("Glide Sparkle"); L.glide.glideSparkle.SetActive(false);
        L.glide.killScript = Make("Glide Kill"); L.glide.killScript.SetActive(false);
        L.actions = L.player.AddComponent<PlayerActions>();
        // Both first-person cameras start inactive and the still camera starts active; all three
        // keep priority 0.
        L.fpCam = Vcam("FP Cam"); L.fpCam.gameObject.SetActive(false);
        L.fpPreCam = Vcam("FP PreLook Cam"); L.fpPreCam.gameObject.SetActive(false);
        L.stopCam = Vcam("Still Cam");
        L.actions._vc_FPCam = L.fpCam.gameObject;
        L.actions._vc_FPCam_PreLook = L.fpPreCam.gameObject;
        L.actions._vc_Stop = L.stopCam;
        L.actions.playerPivot = L.rig.transform;
        L.actions.fpInClip = Clip("FP In"); L.actions.fpOutClip = Clip("FP Out");
        L.actions.stopInClip = Clip("Stop In"); L.actions.stopOutClip = Clip("Stop Out");
        L.actions.onClip = Clip("Ascend On"); L.actions.offClip = Clip("Ascend Off");
        var anim = L.player.AddComponent<CharacterAnimationController>();
        anim.animator = L.playerAnimator;
        anim.controller = L.controller;
        anim.jumpExtension = jump;
        // One AudioSource on the player serves both the jump voice and the footsteps.
        var voice = L.player.AddComponent<AudioSource>();
        voice.playOnAwake = false;
        var jumpSound = L.player.AddComponent<JumpSound>();
        jumpSound.src = voice;
        jumpSound.sound = Clip("Jump Voice");
        var footsteps = L.player.AddComponent<PlayerFootsteps>();
        footsteps.source = voice;
        footsteps.jumpScript = jump;
        footsteps.stepClips0 = new[] { Clip("Step Stone") };
        footsteps.stepClips1 = new[] { Clip("Step Grass") };
        footsteps.stepClips2 = new[] { Clip("Step Wood") };
        footsteps.pSys = Make("Dust", L.player.transform).AddComponent<ParticleSystem>();
        footsteps.footL = Make("Foot L", L.player.transform).transform;
        footsteps.footR = Make("Foot R", L.player.transform).transform;
        // RushController's Awake makes this instance RushController.current, the one whose
        // position its step sounds use.
        L.player.AddComponent<RushController>();

        // The focus sits at world (0, 1.5, 0) as a child of the player, so it follows the player.
        L.cameraController.player = Make("Camera Focus", L.player.transform, new Vector3(0, 1.5f, 0)).transform;
        camRig.transform.position = L.cameraController.player.position;
        // currentAngles of (180, 0) matches the rig's 180-degree yaw set on the next line.
        L.cameraController.currentAngles = new Vector2(180, 0);
        camRig.transform.rotation = Quaternion.Euler(0, 180, 0);       // the pivot faces the camera, behind the player
        L.cameraController.camTarget = Make("Cam Target", camRig.transform).transform;
        // Under a rig at (0, 1.5, 0) turned 180 degrees, local (0, 1.5, 6) lands at world (0, 3,
        // -6), the camera's starting position.
        L.cameraController.camTarget.localPosition = new Vector3(0, 1.5f, 6);
        // SetParent keeps world position by default, so the camera ends at zero local offset from
        // camTarget.
        L.camera.transform.SetParent(L.cameraController.camTarget);     // turns with the rig, as the scene's aimed camera does
        // Clears bit 8 (value 256) from the default mask, which already lacks the Ignore Raycast
        // layer.
        L.cameraController.camCollisionLayers = Physics.DefaultRaycastLayers & ~(1 << PlayerLayer);
        L.cameraController.cam = L.camera.transform;
        L.cameraController.fpsController = L.controller;
        L.cameraController.maxCamDistance = 1f;
        L.cameraController.camRotSpeed = 1f;
        L.cameraController.camCenterSpeed = 0.5f;
        L.cameraController.followSpeed = 5f;
        // Pitch is clamped to the range -30 to 60.
        L.cameraController.clampAngles = new Vector2(-30, 60);
        L.cameraController.recenterClip = Clip("Recenter");

        // Player manager after the identifier, so the player is registered when it starts
        L.pm = gmObj.AddComponent<Player_Manager>();
        L.gm.playerManager = L.pm;
        L.pm.triggerSound = Clip("Checkpoint");
        // The reset prompt starts inactive and has no parent.
        L.resetObject = Make("Reset Prompt"); L.resetObject.SetActive(false);
        L.pm.resetObject = L.resetObject;
        // A single emote, "Sit".
        L.pm.emoteList = new[] { "Sit" };

        // Ragdoll prefab
        L.ragdollPrefab = GameObject.CreatePrefab("Player Ragdoll");
        // The ragdoll's root Rigidbody is this one, on the prefab root itself.
        var rb = L.ragdollPrefab.AddComponent<Rigidbody>();
        var rbCol = L.ragdollPrefab.AddComponent<SphereCollider>(); rbCol.center = new Vector3(0, 0.5f, 0);
        var ragdoll = L.ragdollPrefab.AddComponent<RagdollScript>();
        ragdoll.rootRB = rb;
        ragdoll.target = Make("Ragdoll Target", L.ragdollPrefab.transform).transform;
        var body = Make("Ragdoll Body", L.ragdollPrefab.transform);
        body.AddComponent<SkinnedMeshRenderer>();
        var flames = L.ragdollPrefab.AddComponent<FX_FlameScript>();
        flames.rootObject = body;
        // The flame particles sit two levels down, at Flame FX/Flames, while emitFSM is on the
        // prefab root.
        flames.pSystem = Make("Flames", Make("Flame FX", L.ragdollPrefab.transform).transform).AddComponent<ParticleSystem>();
        flames.emitFSM = L.ragdollPrefab.AddComponent<PlayMakerFSM>();
        L.pm.ragdollPrefab = L.ragdollPrefab;

        // UI handed over by the identifier
        var canvas = Make("Canvas");
        // Every UI object below is a child of this canvas.
        L.canvasGroup = canvas.AddComponent<CanvasGroup>();
        L.interactText = Make("Interact Text", canvas.transform).AddComponent<TextMeshProUGUI>();
        L.tryAnimator = Make("Tries", canvas.transform).AddComponent<Animator>();
        L.songTitleFsm = Make("Song Title", canvas.transform).AddComponent<PlayMakerFSM>();
        L.fadeFsm = Make("Fade", canvas.transform).AddComponent<PlayMakerFSM>();
        var skybox = Make("Skybox", canvas.transform).AddComponent<RawImage>();
        L.sky = skybox.gameObject.AddComponent<PSX_Skybox>();
        // All three skybox rotation sources follow the camera transform.
        L.sky.objRot = L.sky.objRot_vert = L.sky.objRot_Z = L.camera.transform;
        L.sky.texCol = Color.white;
        L.gameUI = new[] { Make("Clock UI", canvas.transform), Make("Tries UI", canvas.transform) };
        // Clock and tries UI start inactive.
        foreach (var g in L.gameUI) g.SetActive(false);
        var tooltip = Make("Tooltip", canvas.transform);
        L.tooltipAnimator = tooltip.AddComponent<Animator>();
        L.tooltip1 = Make("Tooltip Text 1", tooltip.transform).AddComponent<TextMeshProUGUI>();
        L.tooltip2 = Make("Tooltip Text 2", tooltip.transform).AddComponent<TextMeshProUGUI>();
        // UIManager sits on the Game Manager object beside the other managers.
        L.ui = gmObj.AddComponent<UIManager>();
        L.ui.gameUI = L.gameUI;
        L.ui.tooltipUI = L.tooltipAnimator;
        L.ui.tooltipText1 = L.tooltip1;
        L.ui.tooltipText2 = L.tooltip2;
        L.ui.canvasGroup = L.canvasGroup;

        var menuObj = Make("Pause Menu", canvas.transform);
        L.menu = menuObj.AddComponent<MenuScript>();
        L.menuFsm = menuObj.AddComponent<PlayMakerFSM>();
        // This is the same menuFsm whose event count Host uses to tell whether the menu opened
        // during a frame.
        L.menu.menuSwapFSM = L.menuFsm;
        L.menu.defaultMenu = Make("Main Menu", menuObj.transform);
        // Index 0 of menuList is the default menu.
        L.menu.menuList = new[] { L.menu.defaultMenu, Make("Settings Menu", menuObj.transform) };
        // Clips, volumes and pitches pair by index: 0 open, 1 swap, 2 close.
        L.menu.audioClips = new[] { Clip("Menu Open"), Clip("Menu Swap"), Clip("Menu Close") };
        L.menu.audioVolume = new[] { 1f, 1f, 1f };
        L.menu.audioPitch = new[] { 1f, 1f, 1f };
        // If MenuScript has no field by this name, GetField returns null and Build throws a
        // NullReferenceException here.
        Set(L.menu, "retroResolution", new Vector2(320.9f, 240f));
        // The EventSystem lives on the canvas object.
        L.eventSystem = canvas.AddComponent<UnityEngine.EventSystems.EventSystem>();

        // The emote camera starts inactive; the ragdoll camera keeps priority 0.
        L.emoteCam = Make("Emote Cam"); L.emoteCam.SetActive(false);
        L.ragdollCam = Vcam("Ragdoll Cam");
        // The sparkle particles are a child of the player.
        var sparkle = Make("Sparkle", L.player.transform).AddComponent<ParticleSystem>();

        L.defaultStyle = ScriptableObject.CreateInstance<PlayerStyleData>();
        L.defaultStyle.name = "Default Style";
        // The identifier receives the player, UI and camera references built above; its Start runs
        // later, on the first frame.
        L.identifier.defaultCharacter = L.defaultStyle;
        L.identifier.playerObject = L.player;
        L.identifier.playerRig = L.rig;
        L.identifier.playerAnimator = L.playerAnimator;
        L.identifier.cameraController = L.cameraController;
        L.identifier.interactText = L.interactText;
        L.identifier._tryAnimator = L.tryAnimator;
        // The song-title and fade slots take PlayMakerFSM components, not Animators.
        L.identifier._songTitleAnimator = L.songTitleFsm;
        L.identifier.pauseMenu = L.menu;
        L.identifier._fadeAnimator = L.fadeFsm;
        L.identifier.skybox = skybox;
        L.identifier._camEmote = L.emoteCam;
        L.identifier._ragdollCam = L.ragdollCam;
        L.identifier.sparkleFX = sparkle;
        L.identifier.glideScript = L.glide;

        // Pools
        var poolsObj = Make("Pools");
        var pools = poolsObj.AddComponent<PoolIdentifier>();
        // Each chained assignment stores the same pool in PoolIdentifier and in Level. Sizes are
        // three cannonballs, two boulders and three plain explosion objects.
        L.cannonballPool = pools.cannonballPool = Pool("Cannonball Pool", 3, i => PoolBall("Cannonball " + i, true));
        L.boulderPool = pools.boulderPool = Pool("Boulder Pool", 2, i => PoolBall("Boulder " + i, false));
        L.explosionPool = pools.explosionPool = Pool("Explosion Pool", 3, i => Make("Explosion " + i));

        // Ground, start trigger, checkpoint, kill trigger
        L.ground = Box("Ground", new Vector3(0, -0.5f, 20), new Vector3(40, 1, 80));
        // The ground's top is at y = 0 and it spans x from -20 to 20 and z from -20 to 60. The
        // trigger boxes run along z: start 5 to 7, checkpoint 25 to 27, kill 33 to 35.
        L.startTrigger = Box("Start Trigger", new Vector3(0, 1, 6), new Vector3(4, 2, 2), true);
        L.startFsm = L.startTrigger.AddComponent<PlayMakerFSM>();
        L.startScript = L.startTrigger.AddComponent<Trigger_StartGame>();
        L.checkpoint = Box("Checkpoint 1", new Vector3(0, 1, 26), new Vector3(4, 2, 2), true);
        L.checkpointAnimator = L.checkpoint.AddComponent<Animator>();
        L.checkpointScript = L.checkpoint.AddComponent<CheckPointScript>();
        // This checkpoint's index is 1.
        L.checkpointScript.checkpointIndex = 1;
        // World (0, 0, 28) is just past the checkpoint box; under the checkpoint at (0, 1, 26)
        // that is local (0, -1, 2).
        L.checkpointScript.spawnPoint = Make("Checkpoint Spawn", L.checkpoint.transform, new Vector3(0, 0, 28)).transform;
        L.checkpointScript.particles = Make("Checkpoint Particles", L.checkpoint.transform).AddComponent<ParticleSystem>();
        L.checkpointScript.flames = new[] { Make("Flame 1", L.checkpoint.transform), Make("Flame 2", L.checkpoint.transform), Make("Flame 3", L.checkpoint.transform) };
        L.killTrigger = Box("Kill Trigger", new Vector3(0, 1, 34), new Vector3(4, 2, 2), true);
        L.killTrigger.AddComponent<ObstacleKillTrigger>().deathSound = Clip("Death");

        // Host calls LoadData on this component during the first frame it steps.
        L.introArea = L.areas[3].AddComponent<AreaTriggerInterface>();

        // Spawns last: StartSpawnPoint respawns the player once everything has started
        L.introSpawn = Make("Intro Spawn", null, new Vector3(0, 0, 0));
        // The intro spawn sits at the origin, before the start trigger, and the game spawn sits at
        // z = 12, past it.
        L.gameSpawn = Make("Game Spawn", null, new Vector3(0, 0, 12));
        L.pm.startSpawn = L.introSpawn.transform;
        // StartSpawnPoint gets the game spawn, while Player_Manager's startSpawn is the intro
        // spawn.
        L.introSpawn.AddComponent<StartSpawnPoint>().startSpawnGame = L.gameSpawn.transform;
        return L;
    }

    /// <summary>
    /// Builds one pooled ball tagged Obstacle, with a 0.25-radius sphere collider and a Rigidbody:
    /// a cannonball with a Boom clip, or a boulder with a Bounce clip.
    /// </summary>
    static GameObject PoolBall(string name, bool cannonball)
    {
        var g = Make(name);
        g.AddComponent<SphereCollider>().radius = 0.25f;
        var rb = g.AddComponent<Rigidbody>();
        g.tag = "Obstacle";
        if (cannonball)
        {
            var ball = g.AddComponent<Obstacle_CannonBall>();
            ball.explosionClip = Clip("Boom");
            // Volume and pitch are both 1.
            ball.volume = ball.pitch = 1f;
        }
        else
        {
            var boulder = g.AddComponent<ObstacleBoulderScript>();
            boulder.bounceClip = Clip("Bounce");
            // The boulder's rb and source fields are set through Set; its AudioSource does not
            // play on awake.
            Set(boulder, "rb", rb);
            var source = g.AddComponent<AudioSource>();
            source.playOnAwake = false;
            Set(boulder, "source", source);
        }
        return g;
    }
}
