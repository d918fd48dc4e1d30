/*
 * Kills the player once per life. The first frame PlayerManager reports the player grounded, it
 * triggers a death with sound and locks itself; a collision with an object tagged KillLayer
 * triggers a ragdoll death. A "Respawn" event clears the lock, and it listens for that event only
 * while enabled.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bird_KillScript : MonoBehaviour
{
    private GameManager gm;
    [SerializeField] private bool lockBool;
    public AudioClip clip;
    public float volume;
    public float pitch;

    private void Start()
    {
        gm = GameManager.Instance;
    }

    private void OnEnable()
    {
        EventManager.StartListening("Respawn", ResetLock);
    }
    private void OnDisable()
    {
        EventManager.StopListening("Respawn", ResetLock);
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collid");
        if (collision.gameObject.tag == "KillLayer")
        {
            gm.playerManager.KillPlayerRagdoll();
        }
    }

    void Update()
    {
        if (gm.playerManager._isGrounded && !lockBool)
        {
            Debug.Log("Crashed!");
            gm.playerManager.KillPlayerSound(clip, volume, pitch);
            gm.playerManager._isGrounded = false;
            gm.playerManager.playerController.grounded = false;
            lockBool = true;
        }
    }

    /// <summary>
    /// Both grounded flags are cleared before unlocking, so a grounded state left from before the
    /// respawn does not cause an immediate second kill.
    /// </summary>
    void ResetLock()
    {
        Debug.Log("Crash Unlocked");
        gm.playerManager._isGrounded = false;
        gm.playerManager.playerController.grounded = false;
        lockBool = false;
    }

    IEnumerator DelayUnlock()
    {
        yield return new WaitForSeconds(0.1f);
        lockBool = false;
        yield return null;
    }
}
