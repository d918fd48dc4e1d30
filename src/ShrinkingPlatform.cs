/*
 * Shrinking and regrowing are handled by a PlayMaker state machine, which this script drives with
 * events. Stepping on the platform sends a shrink event unless startShrink is set, and a global
 * "Respawn" event sends a grow event.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;

public class ShrinkingPlatform : PlatformBase
{
    public PlayMakerFSM fsm;

    public float shrinkDelay;
    public float respawnDelay;
    public float shrinkTime = 1;

    public Vector3 minScale;

    GameManager gm;

    Vector3 startScale;

    public bool startShrink;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        startScale = platform.localScale;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Listening is tied to the enabled state, so a disabled platform does not regrow on respawn.
    /// </summary>
    private void OnEnable()
    {
        EventManager.StartListening("Respawn", RespawnPlatform);

    }

    private void OnDisable()
    {
        EventManager.StopListening("Respawn", RespawnPlatform);
    }

    void RespawnPlatform()
    {
        fsm.SendEvent("Platform_Grow");
    }

    public override void PlatformEnter()
    {
        if(!startShrink)
            fsm.SendEvent("Platform_Shrink");
    }

    public override void PlatformLeave()
    {

    }
}
