/*
 * Forwards calls to the shared GameManager: it switches player movement together with the
 * PlayerManager busy flag, and plays one of two clips at this object's position with the caller's
 * pitch. gm is set in Start, so these methods need Start to have run first.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
    private GameManager gm;
    [Header("Sounds")]
    public AudioClip sound1;
    public float sound1Vol = 0.5f;
    public AudioClip sound2;
    public float sound2Vol = 0.5f;

    private void Start()
    {
        gm = GameManager.Instance;
    }

    public void DisablePlayerMovement()
    {
        gm.playerManager.PlayerMovementDisable();
        gm.playerManager._isBusy = true;
    }

    public void EnablePlayerMovement()
    {
        gm.playerManager.PlayerMovementEnable();
        gm.playerManager._isBusy = false;
        gm.playerManager.StopEmote();
    }

    public void PlaySound1(float pitch)
    {
        gm.audioManager.PlayPositioned(sound1, transform.position, sound1Vol, pitch);
    }

    public void PlaySound2(float pitch)
    {
        gm.audioManager.PlayPositioned(sound2, transform.position, sound2Vol, pitch);
    }
}
