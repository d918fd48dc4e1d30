/*
 * Backs the pause and options menus. It opens, swaps and closes menu screens by setting variables
 * on a PlayMaker FSM and sending it events, pauses and resumes player input around them, and plays
 * an indexed menu sound for each action. It also applies settings: music volume on both MIDI
 * players, master volume, custom or built-in MIDI playback, control options, and graphics options
 * written into the game manager's default volume profile. Start caches the MIDI loader and the
 * volume, then sets the render resolution to the screen size.
 */
using UnityEngine;
using UnityEngine.UI;
using MidiPlayerTK;
using UnityEngine.Rendering;
using HauntedPSX.RenderPipelines.PSX.Runtime;

public class MenuScript : MonoBehaviour
{
    public PlayMakerFSM menuSwapFSM;
    public GameObject defaultMenu;
    GameManager gm;

    public GameObject[] menuList;

    [Header("Audio")]
    public AudioClip[] audioClips;
    public float[] audioVolume;
    public float[] audioPitch;

    MidiLoadFromGameFolder loader;
    /// <summary>
    /// Start replaces this with the game manager's default volume, so any value assigned in the
    /// inspector is not kept.
    /// </summary>
    public Volume v;
    CathodeRayTubeVolume crtVolume;
    CameraVolume camVolume;
    TonemapperVolume toneVolume;
    /// <summary>
    /// Target render size for the retro resolution mode, with width in x and height in y.
    /// </summary>
    [SerializeField]
    Vector2 retroResolution;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        loader = gm.audioManager.externalPlayer.GetComponent<MidiLoadFromGameFolder>();
        v = gm.defaultVolume;

        ResolutionToggle(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MenuSwapTo(GameObject targetMenu)
    {
        // A swap request is dropped while the FSM's swapping flag is set, so a new transition
        // cannot start mid-swap. Sound 1 plays only when the swap is accepted.
        if (!menuSwapFSM.FsmVariables.FindFsmBool("swapping").Value)
        {
            menuSwapFSM.FsmVariables.FindFsmGameObject("menuTarget").Value = targetMenu;
            menuSwapFSM.SendEvent("Menu_Swap");
            PlayMenuSound(1);
        }
    }

    public void MenuOpen()
    {
        // Opening pauses the player, blocks input on both managers and closes any tooltip, with
        // the default menu as the FSM target. MenuClose does not restore input; only Unpause does.
        gm.playerManager._isPaused = true;
        menuSwapFSM.FsmVariables.FindFsmGameObject("menuTarget").Value = defaultMenu;
        menuSwapFSM.SendEvent("Menu_Open");
        gm.playerManager.PlayerDisableInput();
        gm.canInput = false;
        gm.uiManager.CloseToolTip();
        PlayMenuSound(0);
    }

    public void MenuClose()
    {
        menuSwapFSM.SendEvent("Menu_Close");
        PlayMenuSound(2);
    }

    public void DeactivateMenus()
    {
        foreach(GameObject g in menuList)
        {
            g.SetActive(false);
        }
    }

    public void Unpause()
    {
        gm.playerManager._isPaused = false;
        gm.playerManager.PlayerEnableInput();
        gm.canInput = true;
    }

    public void SetMusicVolume(float volume)
    {
        Debug.Log(volume);
        gm.audioManager.externalPlayer.MPTK_Volume = volume;
        gm.audioManager.internalPlayer.MPTK_Volume = volume;
    }

    /// <summary>
    /// Does the same as the float overload, without logging, reading the value from the slider.
    /// </summary>
    public void SetMusicVolume(Slider slider)
    {
        float value = slider.value;
        gm.audioManager.externalPlayer.MPTK_Volume = value;
        gm.audioManager.internalPlayer.MPTK_Volume = value;
    }

    public void SetMainVolume(float volume)
    {
        AudioListener.volume = volume;
    }

    public void PlayMenuSound(int index)
    {
        // The index is checked only against audioClips, so audioVolume and audioPitch need at
        // least as many entries.
        if (index < audioClips.Length)
        {
            gm.audioManager.PlayLocal(audioClips[index], audioVolume[index], audioPitch[index]);
        }
    }

    public void UpdateMidiFolder()
    {
        loader.UpdateMidiFolder();
    }

    public void OpenMIDIDirectory()
    {
        // Opens Windows Explorer with the loader's directory selected, using the /select switch
        // and a quoted path.
        System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + loader.dir + "\"");
    }

    public void CustomMIDIToggle(bool toggle)
    {
        // The toggle state chooses the first custom MIDI file or the first built-in track, and the
        // choice is stored on the game manager.
        if (toggle)
        {
            loader.PlayMidi(0);
        }
        else
        {
            loader.PlayBuiltIn(0);
        }
        gm.customMIDI = toggle;
    }

    public void ResolutionToggle(bool toggle)
    {
        // Nothing changes if the profile has no CameraVolume override. False uses the current
        // screen size, and true uses the retro resolution truncated to whole pixels.
        if (v.profile.TryGet<CameraVolume>(out camVolume))
        {
            if (!toggle)
            {
                camVolume.targetRasterizationResolutionHeight.value = Screen.height;
                camVolume.targetRasterizationResolutionWidth.value = Screen.width;
                    
            }
            else
            {
                camVolume.targetRasterizationResolutionHeight.value = (int)retroResolution.y;
                camVolume.targetRasterizationResolutionWidth.value = (int)retroResolution.x;
            }
        }
    }

    public void CRTToggle(bool toggle)
    {
        if (v.profile.TryGet<CathodeRayTubeVolume>(out crtVolume))
        {
            crtVolume.isEnabled.value = toggle;
            Debug.Log("CRT: " + toggle);
        }
        else
        {
            Debug.Log("CRT Volume not found");
        }
    }

    public void SetGamma(float gamma)
    {
        // The gamma value is written to the tonemapper's gray point output. SetGraphicsDefaults
        // uses 1.8.
        if (v.profile.TryGet<TonemapperVolume>(out toneVolume))
        {
            toneVolume.graypointOut.value = gamma;
        }
    }

    public void SetGraphicsDefaults()
    {
        // Restores the defaults through the same setters the options menu uses: gamma 1.8, CRT off
        // and screen-size resolution.
        SetGamma(1.8f);
        CRTToggle(false);
        ResolutionToggle(false);
    }

    

    public void ControlsInvertX(bool toggle)
    {

    }

    public void ControlsInvertY(bool toggle)
    {
        // Inversion and sensitivity are only stored on the game manager for other code to read.
        gm.invertY = toggle;
    }

    public void ControlsSetSensitivity(float value)
    {
        gm.lookSensitivity = value;
    }

    public void FullScreenToggle(bool toggle)
    {
        // Fullscreen uses the display's current resolution, while windowed mode is fixed at 1280
        // by 720.
        if (toggle)
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else
        {
            Screen.SetResolution(1280, 720, false);
        }
    }
}
