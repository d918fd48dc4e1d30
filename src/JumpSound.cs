/*
 * Plays the clip once when a jump starts, which it detects as jumping within one frame of last
 * being grounded.
 */
using UnityEngine;
using ConditionalExpression;
using TheFirstPerson;

public class JumpSound : TFPExtension
{

    public AudioSource src;
    public AudioClip sound;

    public override void ExPostUpdate(ref TFPData data, TFPInfo info)
    {
        if(data.timeSinceGrounded <= Time.deltaTime && data.jumping)
        {
            src.PlayOneShot(sound);
        }
    }
}
