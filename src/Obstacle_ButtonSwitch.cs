/*
 * A pressure button. The player entering the trigger squashes the mesh with a DOTween scale, plays
 * a click and fires eventPress. Leaving restores the mesh and fires eventRelease, unless toggle is
 * set; in that case only the global "Respawn" event resets the button. The pressed flag blocks
 * repeat presses until a reset clears it.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Obstacle_ButtonSwitch : MonoBehaviour
{
    //Triggers an event/script at another location from the press of this button
    GameManager gm;

    public Transform buttonMesh;
    public float pressSpeed = 0.25f;
    public bool toggle;

    public UnityEvent eventPress;
    public UnityEvent eventRelease;
    bool pressed;

    [Header("Audio")]
    public AudioClip clip;
    public AudioClip clip2;

    public float volume;
    public float pitch;

    private bool locked = true; //Fixes cases where button having 1 second respawn cooldown doesn't play sound

    private void OnEnable() {
        EventManager.StartListening("Respawn", ResetButton);
    }

    private void OnDisable() {
        EventManager.StopListening("Respawn", ResetButton);
    }

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    void ResetButton() {
        buttonMesh.DOKill();
        // DOKill first stops any unfinished press tween so the two tweens do not fight. The
        // restore goes back to a uniform scale of 100 in a quarter of the press time; with
        // pressSpeed 0.25 that takes 0.0625 s.
        buttonMesh.DOScale(Vector3.one * 100f, pressSpeed * 0.25f).SetEase(Ease.Linear);
        // locked starts true, so the first reset stays silent, such as the one a Respawn fires
        // before any press. Every later reset plays clip2.
        if (!locked) {
            gm.audioManager.PlayPositioned(clip2, buttonMesh.position, volume, pitch);
        }
        eventRelease.Invoke();
        locked = false;
        pressed = false;
    }

    void PressButton() {
        buttonMesh.DOKill();
        // A press flattens only the z axis, down to 1, over the full pressSpeed.
        buttonMesh.DOScale(new Vector3(100f,100f,1f), pressSpeed).SetEase(Ease.Linear);
        gm.audioManager.PlayPositioned(clip, buttonMesh.position, volume, pitch);
        eventPress.Invoke();
        pressed = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !pressed) 
        {
            PressButton();
        }
    }

    /// <summary>
    /// In toggle mode, leaving does nothing, so the button stays down and eventPress cannot fire
    /// again until Respawn.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && !toggle) 
        {
            ResetButton();
        }
    }

}
