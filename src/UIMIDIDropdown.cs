/*
 * Fills a dropdown with the MIDI names found by the loader and plays the chosen entry through the
 * audio manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMIDIDropdown : MonoBehaviour
{
    GameManager gm;
    MidiLoadFromGameFolder midiLoader;
    public TMP_Dropdown dropDown;
    void Start()
    {
        dropDown = GetComponent<TMP_Dropdown>();
        gm = GameManager.Instance;
        midiLoader = gm.audioManager.externalPlayer.GetComponent<MidiLoadFromGameFolder>();
        LoadMidiFiles();
    }

    void LoadMidiFiles()
    {
        dropDown.ClearOptions();
        // Options keep the order of cleanNames, so the index passed to PlayMIDI points at the same
        // entry.
        dropDown.AddOptions(midiLoader.cleanNames);
    }

    public void PlayMIDI(int index)
    {
        gm.audioManager.PlayMIDIExternal(index);
    }
}
