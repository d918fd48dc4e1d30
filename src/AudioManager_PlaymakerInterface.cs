/*
 * Forwards calls to the GameManager's audio and UI managers for callers that hold only this
 * component. The three PlayPositioned overloads differ only in where the position comes from: this
 * object, another GameObject, or a given vector. All of them use the AudioManager overload that
 * follows its singleClipInstance setting.
 */
using UnityEngine;

public class AudioManager_PlaymakerInterface : MonoBehaviour
{
    private GameManager gm;

    void Start()
    {
        gm = GameManager.Instance;
    }

    public void PlayPositioned(AudioClip clip, float volume, float pitch)
    {
        gm.audioManager.PlayPositioned(clip, transform.position, volume, pitch);
    }

    public void PlayPositioned(AudioClip clip, GameObject positionObj, float volume, float pitch)
    {
        Vector3 pos = positionObj.transform.position;
        gm.audioManager.PlayPositioned(clip, pos, volume, pitch);
    }

    public void PlayPositioned(AudioClip clip, Vector3 position, float volume, float pitch)
    {
        gm.audioManager.PlayPositioned(clip, position, volume, pitch);
    }

    public void PlayLocal(AudioClip clip, float volume, float pitch)
    {
        gm.audioManager.PlayLocal(clip, volume, pitch);
    }

    public void SendToolTip(string text)
    {
        gm.uiManager.OpenToolTip(text);
    }

    public void CloseToolTip()
    {
        gm.uiManager.CloseToolTip();
    }

    public void StopMusic()
    {
        gm.audioManager.StopMusic();
    }
}
