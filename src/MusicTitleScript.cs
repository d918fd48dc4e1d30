/*
 * Shows the current song on a TextMeshPro label by adding the GameManager's song name to a fixed
 * prefix, or shows only the prefix when the name is cleared.
 */
using UnityEngine;
using MidiPlayerTK;
using TMPro;

public class MusicTitleScript : MonoBehaviour
{
    MidiPlayerGlobal midiGlobal;
    public TextMeshProUGUI musicText;
    public string text = "Now Playing: ";
    GameManager gm;

    // Start is called before the first frame update
    private void Start() {
        gm = GameManager.Instance;
    }

    public void DisplayName() {
        musicText.text = text + gm.currentSongName;
    }

    public void ClearName() {
        musicText.text = text;
    }
}
