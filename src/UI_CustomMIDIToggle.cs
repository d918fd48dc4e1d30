/*
 * Lets the custom-MIDI toggle be used only when the loader has found at least one file.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CustomMIDIToggle : MonoBehaviour
{
    Toggle toggle;
    GameManager gm;
    MidiLoadFromGameFolder loader;

    void Start()
    {
        toggle = GetComponent<Toggle>();
        gm = GameManager.Instance;
        loader = gm.audioManager.externalPlayer.GetComponent<MidiLoadFromGameFolder>();
    }

    // Update is called once per frame
    void Update()
    {
        if (loader.fileNames.Count > 0 && loader.fileNames[0] != "")
        {
            toggle.interactable = true;
        }
        else
        {
            // While no file is found, custom MIDI is forced off on every frame, even if it was
            // turned on before.
            toggle.interactable = false;
            gm.customMIDI = false;
        }
    }
}
