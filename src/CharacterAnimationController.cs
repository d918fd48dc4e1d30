using System;
using InControl;
using TheFirstPerson;
using UnityEngine;

// Token: 0x02000075 RID: 117
public class CharacterAnimationController : MonoBehaviour
{
    // Token: 0x060002D3 RID: 723 RVA: 0x0000E4B2 File Offset: 0x0000C6B2
    private void Start()
    {
        this.gm = GameManager.Instance;
    }

    // Token: 0x060002D4 RID: 724 RVA: 0x0000E4C0 File Offset: 0x0000C6C0
    private void Update()
    {
        if (this.gm.canInput)
        {
            bool playerGrounded = this.gm.playerManager._localGrounded;
            bool isGrounded = this.gm.playerManager._isGrounded;
            // The combined effect is that Grounded is true if either the local check or the player
            // manager reports grounded.
            this.animator.SetBool("Grounded", playerGrounded);
            if (!playerGrounded && isGrounded)
            {
                this.animator.SetBool("Grounded", isGrounded);
            }
            if (this.gm.playerManager._isMovementEnabled)
            {
                // Speed is clamped to 0–6.5 before normalising over the same range, so anything
                // faster saturates.
                this.animator.SetFloat("MoveInput", NormalizeValue.Normalize(Mathf.Clamp(this.jumpExtension.currentSpeed, 0f, 6.5f), 0f, 6.5f));
                this.animator.SetBool("Walking", this.controller.moving);
            }
            else
            {
                // With movement disabled, both parameters reset whatever the actual speed.
                this.animator.SetFloat("MoveInput", 0f);
                this.animator.SetBool("Walking", false);
            }
            // Sum of absolute axes, so a diagonal can exceed 1: (0.7, 0.7) gives 1.4.
            this.animator.SetFloat("RawInput", Mathf.Abs(this.gm.characterActions.MoveX.Value) + Mathf.Abs(this.gm.characterActions.MoveY.Value));
        }
    }

    // Token: 0x060002D5 RID: 725 RVA: 0x0000E645 File Offset: 0x0000C845
    public void CrossfadeTo(string stateName, float time)
    {
        // The second argument of Animator.CrossFade is a fraction of the current state's length,
        // not seconds.
        this.animator.CrossFade(stateName, time);
    }

    // Token: 0x0400026C RID: 620
    public Animator animator;

    // Token: 0x0400026D RID: 621
    public Animator animatorGlider;

    // Token: 0x0400026E RID: 622
    public FPSController controller;

    // Token: 0x0400026F RID: 623
    public TFP_AutoJump jumpExtension;

    // Token: 0x04000270 RID: 624
    private GameManager gm;
}
