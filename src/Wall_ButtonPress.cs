/*
 * Moves a wall between set points with DOTween and plays a positioned sound. Awake places the wall
 * at positions[0], MoveWall tweens it to a chosen point, and ResetWall puts it back at the first
 * point after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Wall_ButtonPress : MonoBehaviour
{
    public Transform wall;
    public Transform[] positions;
    /// <summary>
    /// Used as the tween's duration in seconds, not as a speed.
    /// </summary>
    public float moveSpeed = 0.25f;
    GameManager gm;

    public float volume = 1;
    public float pitch = 1;
    [Header("Audio")]
    public AudioClip clip;

    private void Awake()
    {
        gm = GameManager.Instance;

        wall.position = positions[0].position;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void MoveWall(int index)
    {
        // Indexes past the array end are ignored; negative indexes are not checked.
        if(index < positions.Length)
        {
            if(positions[0])
            {
                // Kills any tween still running on the wall so the new move replaces it instead of
                // fighting it.
                DG.Tweening.DOTween.Kill(wall);
                wall.DOMove(positions[index].position, moveSpeed);
            }
        }
    }

    public void PlayAudio(int index)
    {
        // Sound comes from the target point, not from the wall's current place.
        gm.audioManager.PlayPositioned(clip, positions[index].position, volume, pitch);
    }

    public void ResetWall()
    {
        StartCoroutine(ResetDelay());
    }

    IEnumerator ResetDelay()
    {
        // Waits two end-of-frames before snapping back to the first point.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        wall.position = positions[0].position;
        yield return null;
    }


}
