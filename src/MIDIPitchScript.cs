using UnityEngine;
using MidiPlayerTK;

public class MIDIPitchScript : MonoBehaviour
{
    public MidiFilePlayer player;
    public int pitch;
    public float volume;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pushed every frame, so these fields override any other script setting the player.
        player.MPTK_Volume = volume;
        player.MPTK_Transpose = pitch;
        player.MPTK_Speed = speed;
    }
}
