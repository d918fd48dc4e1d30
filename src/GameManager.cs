/*
 * Holds references to the other managers and sets up the default input bindings once at start.
 * Each frame it advances a run clock and a countdown timer, switches which area objects are
 * active, and moves the game between its start-menu and in-game states. Other code reaches it
 * through the static Instance, which creates a bare object if none has registered yet. Awake keeps
 * the first instance and removes later duplicate components. StartGame, RestartTry and FinishGame
 * all go through LoadArea, the player manager's respawn calls and TimerReset, so they share the
 * tries count and the clock.
 */
using UnityEngine;
using Cinemachine;
using InControl;
using TMPro;
using System;
using UnityEngine.UI;
using UnityEngine.Rendering;
using Steamworks;

public class GameManager : MonoBehaviour
{
    [Header("Time")]
    public bool pauseClock;
    /// <summary>
    /// Elapsed run time in seconds, advanced by AdvanceTime while pauseClock is off and the state
    /// is not StartMenu; currentTimeString holds the same value as formatted by FormatSeconds.
    /// </summary>
    public float currentTime;
    public string currentTimeString;
    /// <summary>
    /// Countdown in seconds set by SetTimer; it only counts down while it is positive and the
    /// player is not paused, and a negative value is pinned to zero on the next frame.
    /// </summary>
    public float currentTimer;
    public string currentTimerString;

    [Header("General Settings")]
    public GameState gameState;
    public bool invertY;
    public bool customMIDI;
    public bool canPause;
    public bool canInput;
    /// <summary>
    /// Read every frame in Update: true locks the cursor, false confines it to the window, and the
    /// cursor is hidden in both cases.
    /// </summary>
    public bool lockCursor;
    public Volume defaultVolume;
    public MyCharacterActions characterActions;

    [Header("Managers")]
    public Player_Manager playerManager;
    public SFX_Manager sfxManager;
    public AudioManager audioManager;
    public DirectionalLights directionalLight;
    public UIManager uiManager;
    public AchievementManager achievementManager;

    /// <summary>
    /// StartGame sets this to 1, while StartIntroArea and RestartTry set it to 0; FinishGame counts
    /// a value of 1 or less as a first-try finish.
    /// </summary>
    [Header("Tries")]
    public int tries;

    /// <summary>
    /// Index of the active area in areas; LoadArea reads its old value to decide which area to
    /// leave on, so it must match what is actually showing.
    /// </summary>
    [Header("Area")]
    public int currentArea;
    public int lastCheckpointArea;
    /// <summary>
    /// The -1 branches in LoadArea and LoadAreaHard index entries 0 to 3 directly, so that path
    /// needs at least four elements.
    /// </summary>
    public GameObject[] areas;

    [Header("UI")]
    public Animator _tryAnimator;
    public PlayMakerFSM _songTitleAnimator;
    public string currentSongName;
    public MenuScript pauseMenu;
    public PlayMakerFSM _fadeAnimator;
    public RawImage skybox;

    [Header("Object Pools")]
    public ObjectPool cannonballPool;
    public ObjectPool boulderPool;
    public ObjectPool explosionPool;

    #region //INSTANCING

    // Instancing
    private static GameManager instance;
    /// <summary>
    /// Creates a new Game Manager object when no instance exists yet; a manager made this way
    /// starts with none of the inspector-assigned references.
    /// </summary>
    public static GameManager Instance
    {
        get 

        {
            if (instance == null)
            {
                GameObject gameManagerObject = new GameObject("Game Manager");
                instance = gameManagerObject.AddComponent<GameManager>();

            }
            return instance;
        }
    }

    // Instancing Checker
    void Awake()
    {
        // A second GameManager destroys only its own component, not its GameObject, so Instance
        // keeps returning the first one that registered.
        if (instance != null)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        
        }
    }
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // Start runs once per component, and each run builds a new action set with its default
        // bindings. Several inputs are bound to more than one action: Space to Submit and Jump,
        // Escape to Cancel and Pause, Backspace and Action2 to Cancel and ResetTry.
        characterActions = new MyCharacterActions();
        characterActions.XLeft.AddDefaultBinding(Key.LeftArrow);
        characterActions.XLeft.AddDefaultBinding(Key.A);
        characterActions.XLeft.AddDefaultBinding(InputControlType.DPadLeft);
        characterActions.XLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

        characterActions.XRight.AddDefaultBinding(Key.RightArrow);
        characterActions.XRight.AddDefaultBinding(Key.D);
        characterActions.XRight.AddDefaultBinding(InputControlType.DPadRight);
        characterActions.XRight.AddDefaultBinding(InputControlType.LeftStickRight);

        characterActions.YDown.AddDefaultBinding(Key.DownArrow);
        characterActions.YDown.AddDefaultBinding(Key.S);
        characterActions.YDown.AddDefaultBinding(InputControlType.DPadDown);
        characterActions.YDown.AddDefaultBinding(InputControlType.LeftStickDown);

        characterActions.YUp.AddDefaultBinding(Key.UpArrow);
        characterActions.YUp.AddDefaultBinding(Key.W);
        characterActions.YUp.AddDefaultBinding(InputControlType.DPadUp);
        characterActions.YUp.AddDefaultBinding(InputControlType.LeftStickUp);

        characterActions.XLeft2.AddDefaultBinding(InputControlType.RightStickLeft);

        characterActions.XRight2.AddDefaultBinding(InputControlType.RightStickRight);

        characterActions.YDown2.AddDefaultBinding(InputControlType.RightStickDown);

        characterActions.YUp2.AddDefaultBinding(InputControlType.RightStickUp);

        characterActions.MouseLeft.AddDefaultBinding(Mouse.NegativeX);

        characterActions.MouseRight.AddDefaultBinding(Mouse.PositiveX);

        characterActions.MouseDown.AddDefaultBinding(Mouse.NegativeY);

        characterActions.MouseUp.AddDefaultBinding(Mouse.PositiveY);

        characterActions.ItemButton1.AddDefaultBinding(Mouse.LeftButton);
        characterActions.ItemButton1.AddDefaultBinding(InputControlType.Action4);

        characterActions.ItemButton2.AddDefaultBinding(Mouse.RightButton);
        characterActions.ItemButton2.AddDefaultBinding(InputControlType.Action3);

        characterActions.ItemButton3.AddDefaultBinding(Key.Q);
        characterActions.ItemButton3.AddDefaultBinding(InputControlType.Action2);

        characterActions.ItemButton4.AddDefaultBinding(Key.F);
        characterActions.ItemButton4.AddDefaultBinding(InputControlType.RightBumper);

        // The glider actions reuse the movement keys, the left stick and the mouse axes, so one
        // physical input feeds both the ordinary and the glider actions.
        characterActions.GliderLeft.AddDefaultBinding(Mouse.NegativeX);
        characterActions.GliderLeft.AddDefaultBinding(Key.A);
        characterActions.GliderLeft.AddDefaultBinding(InputControlType.DPadLeft);
        characterActions.GliderLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

        characterActions.GliderRight.AddDefaultBinding(Mouse.PositiveX);
        characterActions.GliderRight.AddDefaultBinding(Key.D);
        characterActions.GliderRight.AddDefaultBinding(InputControlType.DPadRight);
        characterActions.GliderRight.AddDefaultBinding(InputControlType.LeftStickRight);

        characterActions.GliderUp.AddDefaultBinding(Mouse.PositiveY);
        characterActions.GliderUp.AddDefaultBinding(Key.UpArrow);
        characterActions.GliderUp.AddDefaultBinding(InputControlType.DPadUp);
        characterActions.GliderUp.AddDefaultBinding(InputControlType.LeftStickUp);
        characterActions.GliderUp.AddDefaultBinding(Key.W);

        characterActions.GliderDown.AddDefaultBinding(Mouse.NegativeY);
        characterActions.GliderDown.AddDefaultBinding(Key.DownArrow);
        characterActions.GliderDown.AddDefaultBinding(InputControlType.DPadDown);
        characterActions.GliderDown.AddDefaultBinding(InputControlType.LeftStickDown);
        characterActions.GliderDown.AddDefaultBinding(Key.S);

        characterActions.Submit.AddDefaultBinding(Key.Space);
        characterActions.Submit.AddDefaultBinding(Key.Return);
        characterActions.Submit.AddDefaultBinding(Key.E);
        characterActions.Submit.AddDefaultBinding(InputControlType.Action1);

        characterActions.Cancel.AddDefaultBinding(Key.Backspace);
        characterActions.Cancel.AddDefaultBinding(Key.Escape);
        characterActions.Cancel.AddDefaultBinding(InputControlType.Action2);

        characterActions.Pause.AddDefaultBinding(Key.Escape);
        characterActions.Pause.AddDefaultBinding(InputControlType.Start);
        characterActions.Pause.AddDefaultBinding(InputControlType.Options);
        characterActions.Pause.AddDefaultBinding(InputControlType.Pause);

        characterActions.AimCamera.AddDefaultBinding(Key.Shift);
        characterActions.AimCamera.AddDefaultBinding(InputControlType.RightTrigger);
        characterActions.AimCamera.AddDefaultBinding(InputControlType.LeftStickButton);

        characterActions.FirstPersonToggle.AddDefaultBinding(Mouse.RightButton);
        characterActions.FirstPersonToggle.AddDefaultBinding(InputControlType.RightStickButton);

        characterActions.Jump.AddDefaultBinding(Key.Space);
        characterActions.Jump.AddDefaultBinding(InputControlType.Action1);

        // Song stepping uses both the main and the keypad plus and minus keys plus the shoulder
        // bumpers; RightBumper is also bound to ItemButton4.
        characterActions.SongNext.AddDefaultBinding(Key.Plus);
        characterActions.SongPrev.AddDefaultBinding(Key.Minus);
        characterActions.SongNext.AddDefaultBinding(Key.PadPlus);
        characterActions.SongPrev.AddDefaultBinding(Key.PadMinus);
        characterActions.SongNext.AddDefaultBinding(InputControlType.RightBumper);
        characterActions.SongPrev.AddDefaultBinding(InputControlType.LeftBumper);

        characterActions.Emote.AddDefaultBinding(Key.Tab);
        characterActions.Emote.AddDefaultBinding(InputControlType.Action4);

        characterActions.ResetTry.AddDefaultBinding(Key.Backspace);
        characterActions.ResetTry.AddDefaultBinding(InputControlType.Action2);

        characterActions.StopCam.AddDefaultBinding(InputControlType.LeftTrigger);
        characterActions.StopCam.AddDefaultBinding(Mouse.LeftButton);

        characterActions.UIToggle.AddDefaultBinding(Key.Alt);
        characterActions.UIToggle.AddDefaultBinding(InputControlType.TouchPadButton);
        

        // Field initializers run before Start, so this pushes 8 into the static
        // LightFlicker.GLOB_RATE and replaces that class's own starting value of 24.
        SetGlobalLightSpeed(globalLightSpeed);

    }  

    // Update is called once per frame
    void Update()
    {
        if(lockCursor)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Confined;
        }
        // Set every frame, so the cursor is hidden again on the next Update even if other code
        // shows it.
        Cursor.visible = false;

        // The clock runs in every state except StartMenu, unless pauseClock is set.
        if(!pauseClock && gameState != GameManager.GameState.StartMenu)
        {
            AdvanceTime();
        }
    }


    void FixedUpdate()
    {
        
    }

    /// <summary>
    /// The run clock keeps advancing while the player is paused; only the countdown stops.
    /// </summary>
    void AdvanceTime()
    {
        // Time Advance
        currentTime += Time.deltaTime;
        currentTimeString = FormatSeconds(currentTime);

        //Timer Advance
        if(currentTimer > 0.0f && !playerManager._isPaused)
        {
            // Example: with 0.01 s left and a 0.016 s frame, the timer drops to -0.006, and on the
            // next frame the branch below pins it at 0.
            currentTimer -= Time.deltaTime;
            currentTimerString = FormatSeconds(currentTimer);
        }
        else if(currentTimer < 0.0f)
        {
            currentTimer = 0;
            currentTimerString = FormatSeconds(currentTimer);
        }


    }

    #region //UI UPDATE

    // Called when Player Spawns
    public void DisplaySongName()
    {
        // Sends EXT_Trigger to the song-title PlayMaker state machine; currentSongName is not
        // passed along with it.
        _songTitleAnimator.SendEvent("EXT_Trigger");
    }

    #endregion


    #region //POOLING

    /// <summary>
    /// These wrappers let other code take free pooled objects through Instance without holding its
    /// own references to the pools.
    /// </summary>
    public GameObject PoolGetBoulder()
    {
        return boulderPool.GetFreeObject();
    }

    public GameObject PoolGetCannonball()
    {
        return cannonballPool.GetFreeObject();
    }

    public GameObject PoolGetExplosion()
    {
        return explosionPool.GetFreeObject();
    }

    #endregion

    #region //TIME
    /// <summary>
    /// Zeroes only the run clock; the countdown timer is left as it is, and currentTimeString
    /// catches up on the next AdvanceTime.
    /// </summary>
    public void TimerReset()
    {
        currentTime = 0.0f;
    }

    /// <summary>
    /// Builds hours:minutes:seconds.milliseconds from a TimeSpan; Hours excludes whole days, so it
    /// wraps after 24 hours.
    /// </summary>
    string FormatSeconds(float elapsed)
    {
        TimeSpan t = TimeSpan.FromSeconds(elapsed);
        string answer = string.Format("{0:00}:{1:00}:{2:00}.{3:000}", 
                    t.Hours,
                    t.Minutes, 
                    t.Seconds, 
                    t.Milliseconds);  

        // Drops the last digit to leave two decimals: 3725.5 s formats as 01:02:05.500 and is
        // returned as 01:02:05.50.
        answer = answer.Substring(0, answer.Length - 1);

        return answer;
    }

    #endregion

    #region //AREAS

    /// <summary>
    /// Hides every area except the one currently recorded and then shows the requested one.
    /// Example: with currentArea 1 and index 3, area 1 stays on, area 3 comes on, the rest go off,
    /// and currentArea becomes 3. An out-of-range index other than -1 changes nothing.
    /// </summary>
    public void LoadArea(int index)
    {
        Debug.Log("Load: " + index);
        if(index < areas.Length && index >= 0)
        {
            int c = 0;
            foreach (GameObject _a in areas)
            {
                if(c != currentArea)
                {
                    _a.SetActive(false);
                }

                c++;
            }

            areas[index].SetActive(true);

            currentArea = index;
        }

        // -1 selects a fixed layout with areas 0 and 2 shown and areas 1 and 3 hidden, and records
        // 2 as current; areas past index 3 are not touched.
        if(index == -1)
        {
            areas[0].SetActive(true);
            areas[1].SetActive(false);
            areas[2].SetActive(true);
            areas[3].SetActive(false);
            currentArea = 2;
        }
    }

    /// <summary>
    /// Unlike LoadArea, this hides every area before showing the requested one, so only that area
    /// stays on. An out-of-range index other than -1 changes no objects but is still stored in
    /// currentArea.
    /// </summary>
    public void LoadAreaHard(int index)
    {
        Debug.Log("Hard Load: " + index);
        if(index < areas.Length && index >= 0)
        {
            int c = 0;
            foreach (GameObject _a in areas)
            {

                _a.SetActive(false);

                c++;
            }

            areas[index].SetActive(true);
        }

        if(index == -1)
        {
            areas[0].SetActive(true);
            areas[1].SetActive(false);
            areas[2].SetActive(true);
            areas[3].SetActive(false);
            currentArea = 2;
        }
        else
        {
            currentArea = index;
        }

    }


    #endregion

    #region //LIGHTING

    private float globalLightSpeed = 8.0f;

    /// <summary>
    /// GLOB_RATE is static, so the new speed applies to every LightFlicker at once; each one
    /// multiplies frame time by it to step through its pattern.
    /// </summary>
    public void SetGlobalLightSpeed(float speed)
    {
        LightFlicker.GLOB_RATE = speed;
        globalLightSpeed = speed;
    }

    #endregion
    
    #region //TIMER

    /// <summary>
    /// A positive value starts the countdown on the next frame; zero leaves it stopped, and a
    /// negative value is clamped to zero by AdvanceTime.
    /// </summary>
    public void SetTimer(float time)
    {
        currentTimer = time;
    }

    #endregion
    
    #region //GAMEPLAY
    public enum GameState
    {
        StartMenu,
        InGame,
        Ending,
        Loading
    }
    public enum Difficulty
    {
        Practice,
        Normal,
        Hard,
        Iron
    }

    /// <summary>
    /// Only StartGame(Difficulty) changes this; the parameterless StartGame keeps whatever
    /// difficulty was set before.
    /// </summary>
    public Difficulty difficulty = Difficulty.Normal;

    /// <summary>
    /// Unlike the parameterless overload, this does not call playerManager.ResetCheckpoints.
    /// </summary>
    public void StartGame(Difficulty dif)
    {
        // Set before the Respawn call below, replacing the intro spawn that StartIntroArea sets.
        playerManager.startSpawn = playerManager.gameSpawn;

        difficulty = dif;

        LoadArea(0);
        playerManager.Respawn();
        tries = 1;
        TimerReset();
        // The built-in music track 0 starts only when custom MIDI is off.
        if(!customMIDI)
        {
            audioManager.PlayMIDIInternal(0);
        }
        gameState = GameState.InGame;
    }

    public void StartGame()
    {
        playerManager.startSpawn = playerManager.gameSpawn;
        LoadArea(0);
        playerManager.ResetCheckpoints();
        playerManager.Respawn();
        tries = 1;
        TimerReset();
        if(!customMIDI)
        {
            audioManager.PlayMIDIInternal(0);
        }
        gameState = GameState.InGame;
    }

    /// <summary>
    /// Saves achievement data first, then points spawning at introSpawn, zeroes tries, stops the
    /// music and respawns. Setting StartMenu also freezes the run clock in Update.
    /// </summary>
    public void StartIntroArea()
    {
        // StartMenu State
        achievementManager.SaveData();
        playerManager.startSpawn = playerManager.introSpawn;
        tries = 0;
        playerManager.ResetToStartArea();
        audioManager.StopMusic();
        playerManager.Respawn(3);
        gameState = GameState.StartMenu;
        canInput = true;
        canPause = true;
    }

    /// <summary>
    /// Aims the ragdoll look target at the player object and raises ragdollCam's Priority to 100.
    /// </summary>
    public void DeathCam()
    {
        playerManager._ragdollLookTarget = playerManager.playerObject.transform;
        playerManager.ragdollCam.Priority = 100;
    }
    
    /// <summary>
    /// During play or the ending, this resets the run to area 0, clears checkpoints and zeroes the
    /// clock. In any other state, such as the start menu, it only kills the player ragdoll.
    /// </summary>
    public void RestartTry()
    {
        if (gameState == GameState.InGame || gameState == GameState.Ending)
        {
            gameState = GameState.InGame;
            playerManager.ResetCheckpoints();
            playerManager.startSpawn = playerManager.gameSpawn;
            LoadArea(0);
            playerManager.KillPlayerRagdoll();
            // Tries restart at 0 here, against 1 in StartGame.
            tries = 0;
            TimerReset();
        }
        else
        {
            playerManager.KillPlayerRagdoll();
        }
    }  
    #endregion

    public float lookSensitivity = 1.0f;

    #region//LEVEL COMPLETE

    /// <summary>
    /// Each difficulty also sets the completion flags of the easier ones: a Hard finish sets the
    /// Practice, Normal and Hard flags and unlocks both named achievements. Practice unlocks no
    /// achievement, and Iron matches none of these branches.
    /// </summary>
    public void FinishGame()
    {
        if(difficulty == Difficulty.Practice)
        {
            Debug.Log("Finished Game on Practice");
            achievementManager.gameCompletePractice = true;
        }
        if(difficulty == Difficulty.Normal)
        {
            Debug.Log("Finished Game on Normal");
            achievementManager.gameCompletePractice = true;
            achievementManager.gameCompleteNormal = true;
            achievementManager.UnlockAchievement("GameCompleteNormal");
        }
        if(difficulty == Difficulty.Hard)
        {
            Debug.Log("Finished Game on Hard");
            achievementManager.gameCompletePractice = true;
            achievementManager.gameCompleteNormal = true;
            achievementManager.gameCompleteHard = true;
            achievementManager.UnlockAchievement("GameCompleteNormal");
            achievementManager.UnlockAchievement("GameCompleteHard");
        }

        // Counts as a first-try finish whenever tries is 1 or less, whatever the difficulty.
        if(tries <= 1)
        {
            Debug.Log("Finished Game on First Try");
            achievementManager.gameCompleteNoDeath = true;
            achievementManager.UnlockAchievement("GameCompleteNoDeath");
        }

        // Returning to the intro area saves the achievement data through StartIntroArea, including
        // the flags just set.
        StartIntroArea();
    }

    #endregion


}
