using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using MPTK.NAudio.Midi;
using MidiPlayerTK;
using TMPro;
using InControl;



/// <summary>
/// Plays either MIDI files from a folder under the working directory or the built-in song list.
/// fileNames and cleanNames are parallel lists, and currentIndex indexes both.
/// </summary>
public class MidiLoadFromGameFolder : MonoBehaviour
{

    public int currentIndex;
    public MidiExternalPlayer externalPlayer;
    public MidiFilePlayer builtInPlayer;

    // Location of Midi string
    public string filePath;

    private FileInfo[] fileInfo;
    public List<string> fileNames;
    public List<string> cleanNames;

    [HideInInspector]
    public DirectoryInfo dir;

    private GameManager gm;

    void Start()
    {
        gm = GameManager.Instance;
        // filePath is appended directly, so it must start with a separator, e.g. "\\Midi" gives
        // "<cwd>\\Midi".
        dir = new DirectoryInfo(Directory.GetCurrentDirectory() + filePath);
        Debug.Log(dir.ToString());
        UpdateMidiFolder();
    }

    void Update()
    {
        if (gm.characterActions.SongNext.WasPressed)
        {
            Debug.Log("Play Next");

            // customMIDI picks the folder songs; otherwise the built-in player's own list is
            // stepped.
            if (gm.customMIDI)
            {
                PlayNext();
            }
            else
            {
                PlayNextBuiltIn();
            }

        }

        if (gm.characterActions.SongPrev.WasPressed)
        {
            Debug.Log("Play Prev");

            if (gm.customMIDI)
            {
                PlayPrevious();
            }
            else
            {
                PlayPreviousBuiltIn();
            }
        }
    }

    //Function: Grabs all the Midi Files in the Midi Folder and removes the file directory from their names
    public void UpdateMidiFolder()
    {
        currentIndex = 0;
        fileNames = new List<string>();
        cleanNames = new List<string>();

        fileInfo = dir.GetFiles("*.mid");
        if (fileInfo.Length == 0)
        {
            Debug.Log("No Midi Files Found");
            // The placeholder keeps both lists non-empty so index 0 stays valid; playing it sends
            // "" to PlayFromData, whose catch logs the error.
            fileNames.Add("");
            cleanNames.Add("MIDI Folder Empty!");
            return;
        }

        //Turn all file names into a string and add to a list
        foreach (var file in fileInfo)
        {
            fileNames.Add(file.ToString());
        }

        //Remove filepath and only leave name of file
        foreach (string file in fileNames)
        {
            // Both '\\' and '/' are separators, e.g. "C:\\Game\\Midi\\song.mid" and
            // "/game/Midi/song.mid" give "song.mid".
            string[] split = file.Split('\\', '/');
            string filename = split[split.Length - 1];
            cleanNames.Add(filename);
        }

    }

    // Play selected Midi song from the list
    public void PlayMidi(int index)
    {
        // An out-of-range index falls back to the first song.
        if (index > -1 && index < fileNames.Count)
        {
            currentIndex = index;
            PlayFromData(fileNames[currentIndex]);
        }
        else
        {
            currentIndex = 0;
            PlayFromData(fileNames[currentIndex]);
        }

        gm.currentSongName = cleanNames[currentIndex];
        gm.DisplaySongName();
    }

    // Play next available midi in folder
    public void PlayNext()
    {
        //Increment count
        int newIndex = currentIndex + 1;

        //If there is still files play midi based on new index
        if (newIndex < fileNames.Count)
        {
            currentIndex = newIndex;
            PlayFromData(fileNames[currentIndex]);
        }
        else
        {
            // Stepping past the last song wraps to the first.
            currentIndex = 0;
            PlayFromData(fileNames[currentIndex]);
        }
        gm.currentSongName = cleanNames[currentIndex];
        gm.DisplaySongName();
    }

    //Play previous midi in the folder
    public void PlayPrevious()
    {
        int newIndex = currentIndex - 1;
        if (newIndex > -1 && newIndex < fileNames.Count)
        {
            currentIndex = newIndex;
            PlayFromData(fileNames[currentIndex]);
        }
        else
        {
            // Stepping before the first song, or from past the list (a built-in index), goes to the
            // last, e.g. with 5 files index 0 goes to 4.
            currentIndex = fileNames.Count - 1;
            PlayFromData(fileNames[currentIndex]);
        }

        gm.currentSongName = cleanNames[currentIndex];
        gm.DisplaySongName();
    }

    // Function: Reads the bytes from the midi file and passes it to the external midi player
    public void PlayFromData(string filepath)
    {
        // Stop the built-in player so both players never sound at once.
        builtInPlayer.MPTK_Stop();
        try
        {
            using (Stream midiFileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                // Create a new byte array and read midi into the array
                byte[] bytes = new byte[midiFileStream.Length];
                midiFileStream.Read(bytes, 0, (int)midiFileStream.Length);

                //Stop Playback, very important to avoid playing sound (without track) songs
                externalPlayer.MPTK_Stop();

                externalPlayer.MPTK_Play(bytes);
            }

        }
        catch (Exception ex)
        {
            // Failures are only logged, so callers still update the shown song name.
            Debug.LogError(ex);
        }

    }

    // Function: Plays selected built in midi
    public void PlayBuiltIn(int index)
    {

        // Stop the folder player so both players never sound at once.
        externalPlayer.MPTK_Stop();

        builtInPlayer.MPTK_Play(index);

        // currentIndex is shared with the folder list, so a later PlayNext steps from this index.
        currentIndex = index;
    }

    // Function: Plays next built in midi
    public void PlayNextBuiltIn()
    {
        // Stepping is left to the built-in player; currentIndex and the shown name are not changed
        // here.
        builtInPlayer.MPTK_Next();
    }
    // Function: Plays previous built in midi
    public void PlayPreviousBuiltIn()
    {
        builtInPlayer.MPTK_Previous();

    }
}
