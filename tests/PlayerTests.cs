/*
 * Tests the player's input bindings, walking and jumping, momentum, slope slowing, wind vents,
 * ledge climbing and camera modes in booted scenes. Keys and mouse axes are set through Input and
 * gamepad controls through InputManager.ActiveDevice. Engine then runs frames or seconds so
 * components react, and results are read from gm, pm, L and the player's components. Several tests
 * move the player by setting its position directly and then run frames, so triggers, probes and
 * ground checks see the new place.
 */
using System.Linq;
using InControl;
using TheFirstPerson;
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
    [Fact]
    public void J02_Controls()
    {
        Boot();
        // Every binding check reads characterActions. WasPressed and WasReleased hold for a single
        // frame, while IsPressed lasts as long as the key is down.
        var a = gm.characterActions;
        Input.SetKey(KeyCode.W, true);
        Engine.RunFrames(1);
        Assert.Equal(1f, a.MoveY.Value);
        Assert.True(a.YUp.WasPressed);
        Engine.RunFrames(1);
        Assert.False(a.YUp.WasPressed);                 // one frame only
        Assert.True(a.YUp.IsPressed);
        Input.SetKey(KeyCode.W, false);
        Engine.RunFrames(1);
        Assert.True(a.YUp.WasReleased);
        Engine.RunFrames(1);
        Assert.False(a.YUp.WasReleased);

        // Check holds one key for a frame and asserts the bound action, then releases it and runs
        // another frame so the next key starts from a clean state.
        void Check(KeyCode k, System.Func<bool> pressed) { Input.SetKey(k, true); Engine.RunFrames(1); Assert.True(pressed(), k.ToString()); Input.SetKey(k, false); Engine.RunFrames(1); }
        Check(KeyCode.DownArrow, () => a.MoveY.Value == -1f);
        Check(KeyCode.A, () => a.MoveX.Value == -1f);
        Check(KeyCode.D, () => a.MoveX.Value == 1f);
        // Some keys drive two actions: Space drives Jump and Submit, Escape drives Cancel and
        // Pause, and Backspace drives Cancel and ResetTry.
        Check(KeyCode.Space, () => a.Jump.WasPressed && a.Submit.WasPressed);
        Check(KeyCode.Escape, () => a.Cancel.IsPressed && a.Pause.IsPressed);
        Check(KeyCode.Backspace, () => a.Cancel.IsPressed && a.ResetTry.IsPressed);
        Check(KeyCode.Tab, () => a.Emote.IsPressed);
        Check(KeyCode.LeftShift, () => a.AimCamera.IsPressed);
        Check(KeyCode.Mouse1, () => a.FirstPersonToggle.IsPressed);
        Check(KeyCode.Mouse0, () => a.StopCam.IsPressed);
        Check(KeyCode.LeftAlt, () => a.UIToggle.IsPressed);
        Check(KeyCode.Plus, () => a.SongNext.IsPressed);
        Check(KeyCode.Minus, () => a.SongPrev.IsPressed);
        // Each pad control is released before the next, so one item button is down per check and
        // ItemButton1 must stay up throughout.
        foreach (var (pad, item) in new[] { (InputControlType.Action3, a.ItemButton2), (InputControlType.Action2, a.ItemButton3), (InputControlType.RightBumper, a.ItemButton4) })
        {                                                       // each gamepad item button is its own item
            InputManager.ActiveDevice.SetControl(pad, 1f);
            Engine.RunFrames(1);
            Assert.True(item.IsPressed && !a.ItemButton1.IsPressed, pad.ToString());
            InputManager.ActiveDevice.SetControl(pad, 0f);
        }

        // Pad and mouse inputs feed the same actions. D-pad up gives MoveY 1, the stick's 0.6 to
        // the left gives MoveX -0.6, and the mouse axes pass through unchanged.
        InputManager.ActiveDevice.SetControl(InputControlType.DPadUp, 1f);
        InputManager.ActiveDevice.SetControl(InputControlType.LeftStickLeft, 0.6f);
        Input.SetAxis("Mouse X", 0.4f);
        Input.SetAxis("Mouse Y", -0.3f);
        Engine.RunFrames(1);
        Assert.Equal(1f, a.MoveY.Value);
        Assert.Equal(-0.6f, a.MoveX.Value, 4);
        Assert.Equal(0.4f, a.MouseX.Value, 4);
        Assert.Equal(-0.3f, a.MouseY.Value, 4);

        // The controller's custom input system reports the same four axes. The jump, crouch, run
        // and unlock queries stay false with nothing pressed.
        var input = L.controller.customInputSystem;
        Assert.Equal((-0.6f, 1f, 0.4f, -0.3f), (input.XAxis(), input.YAxis(), input.XMouse(), input.YMouse()), new Tol());
        Assert.False(input.JumpPressed() || input.JumpHeld() || input.CrouchPressed() || input.CrouchHeld() || input.RunPressed() || input.RunHeld() || input.UnlockMouseButton());

        // A menu input given a module copies the submit, cancel and move actions into it. The
        // second one, with no module, logs the checked message exactly once.
        var menu = new GameObject("Menu Input");
        var module = menu.AddComponent<InControlInputModule>();
        menu.AddComponent<InControlMenuInput>().inputModule = module;
        new GameObject("No Module").AddComponent<InControlMenuInput>();
        Engine.RunFrames(1);
        Assert.Same(a.Submit, module.SubmitAction);
        Assert.Same(a.Cancel, module.CancelAction);
        Assert.Same(a.MoveMenu, module.MoveAction);
        Assert.Single(Debug.logs, l => l.message == "It didn't do the thing");
    }

    /// <summary>
    /// Compares four-float tuples by the sum of their absolute differences, within 1e-4. The
    /// constant hash code keeps any hash-based grouping from separating tuples that Equals treats
    /// as equal.
    /// </summary>
    class Tol : System.Collections.Generic.IEqualityComparer<(float, float, float, float)>
    {
        public bool Equals((float, float, float, float) x, (float, float, float, float) y) =>
            Mathf.Abs(x.Item1 - y.Item1) + Mathf.Abs(x.Item2 - y.Item2) + Mathf.Abs(x.Item3 - y.Item3) + Mathf.Abs(x.Item4 - y.Item4) < 1e-4f;
        public int GetHashCode((float, float, float, float) o) => 0;
    }

    [Fact]
    public void J03_WalkAndJump()
    {
        Boot(5);
        Assert.True(pm._isGrounded);
        Press(KeyCode.W, 30);
        Vector3 p = L.player.transform.position;
        Assert.True(p.z > 2f && Mathf.Abs(p.x) < 0.01f, p.ToString());   // forward: the camera looks along +z
        Assert.True(pm._isMoving);
        Assert.Equal(1f, pm.playerSpeedNormalized);                         // 6.5 and up saturate
        Assert.True(L.playerAnimator.GetBool("Walking"));
        Assert.Equal(1f, L.playerAnimator.GetFloat("MoveInput"));

        Input.SetAxis("Mouse X", 9f);                                       // the rig turns 90°, and the camera with it
        Engine.RunFrames(10);
        Input.SetAxis("Mouse X", 0f);
        // After the turn, forward is along +x, so walking moves x up by more than 1.
        Press(KeyCode.W, 20);
        Assert.True(L.player.transform.position.x > p.x + 1f);
        Assert.Equal(1f, L.playerAnimator.GetFloat("RawInput"));
        // Forty idle frames let the speed fall back to zero.
        Engine.RunFrames(40);
        Assert.False(pm._isMoving);
        Assert.Equal(0f, pm.playerSpeedNormalized);

        float y0 = L.player.transform.position.y;
        // A one-frame jump leaves the player airborne twenty frames later and more than 1 above
        // the starting height.
        Press(KeyCode.Space, 1);
        Engine.RunFrames(20);
        Assert.False(pm._isGrounded);
        Assert.True(L.player.transform.position.y > y0 + 1f);
        Assert.Single(Played("Jump"));                                      // TFP_AutoJump, at the player
        Assert.Single(Played("Jump Voice"));                                // JumpSound on take-off
        Assert.False(L.playerAnimator.GetBool("Grounded"));
        Press(KeyCode.Space, 1);                                            // no jump in the air
        Engine.RunFrames(80);
        Assert.True(pm._isGrounded);
        Assert.Single(Played("Jump"));
        Assert.Single(Played("Land"));                                      // landing plays once
        Assert.True(L.playerAnimator.GetBool("Grounded"));

        // the probe below picks the footstep surface; 0 without one
        L.ground.AddComponent<FootstepSurface>().surfaceIndex = 2;
        // One frame lets the probe read the new surface. Removing the component returns the index
        // to 0.
        Engine.RunFrames(1);
        Assert.Equal(2, pm.currentSurfaceIndex);
        Object.DestroyImmediate(L.ground.GetComponent<FootstepSurface>());
        Engine.RunFrames(1);
        Assert.Equal(0, pm.currentSurfaceIndex);

        // movement and input switches
        pm.PlayerDisableInput();
        // With input disabled, W moves nothing and MoveInput stays 0. Disabling movement instead
        // turns the controller itself off, so the position holds.
        Press(KeyCode.W, 20);
        Assert.False(pm._isMoving);
        Assert.Equal(0f, L.playerAnimator.GetFloat("MoveInput"));
        pm.PlayerEnableInput();
        pm.PlayerMovementDisable();
        Vector3 before = L.player.transform.position;
        Press(KeyCode.W, 20);
        Near(before, L.player.transform.position);
        Assert.False(L.controller.enabled);
        pm.PlayerMovementEnable();
        Press(KeyCode.W, 20);
        Assert.True(Vector3.Distance(before, L.player.transform.position) > 1f);
    }

    [Fact]
    public void Momentum_keeps_the_last_displacement_and_applies_it_once()
    {
        Boot(5);
        var m = L.player.GetComponent<TFP_Momentum>();
        Press(KeyCode.W, 30);
        // After thirty frames of walking, momentumVector holds the last per-frame displacement,
        // between 0.1 and 0.2 on z.
        Vector3 step = m.momentumVector;
        Assert.True(step.z > 0.1f && step.z < 0.2f, step.ToString());       // per-frame displacement
        m.momentumVector = new Vector3(0.05f, 0, 0);
        var data = new TFPData();
        m.applyMomentum = true;
        // With applyMomentum set, ExPreMove puts ten times the vector into currentMove, so 0.05 on
        // x becomes 0.5. It also clears the flag, so a second call leaves the move as it was.
        m.ExPreMove(ref data, new TFPInfo());
        Near(new Vector3(0.5f, 0, 0), data.currentMove);
        m.ExPreMove(ref data, new TFPInfo());
        Near(new Vector3(0.5f, 0, 0), data.currentMove);                    // once only
        Assert.False(m.applyMomentum);
    }

    [Fact]
    public void SlopeSpeed_slows_uphill_moves_only()
    {
        Boot();
        var slope = L.player.GetComponent<TFP_SlopeSpeed>();
        Vector3 normal = Quaternion.Euler(-35, 0, 0) * Vector3.up;          // rises toward +z
        // Run turns the player before calling ExPreMove, and the move is always (0, 0, 6). Because
        // the forward and downhill cases differ only in facing, the uphill test follows the
        // player's facing, not the move's direction.
        TFPData Run(Vector3 facing, float angle, bool grounded = true)
        {
            L.player.transform.rotation = Quaternion.LookRotation(facing);
            var d = new TFPData { grounded = grounded, currentMove = new Vector3(0, 0, 6), hitNormal = normal, groundAngle = angle };
            slope.ExPreMove(ref d, new TFPInfo());
            return d;
        }
        Near(new Vector3(0, 0, 3), Run(Vector3.forward, 35).currentMove);   // 35 of 70 through a linear curve halves it
        Near(new Vector3(0, 0, 6), Run(new Vector3(0.3f, 0, -1), 35).currentMove);   // downhill: unchanged
        // An airborne move keeps its full length even on the slope.
        Near(new Vector3(0, 0, 6), Run(Vector3.forward, 35, false).currentMove);
        normal = Vector3.up;
        Near(new Vector3(0, 0, 6), Run(Vector3.forward, 0).currentMove);    // flat: unchanged
    }
}

public class WindTests : Scene
{
    [Fact]
    public void J13_WindVentsAndAirLift()
    {
        Boot(5);
        var vent = Level.Box("Vent", new Vector3(0, 2, 0), new Vector3(3, 4, 3), true);
        var rend = vent.AddComponent<MeshRenderer>();
        var wind = vent.AddComponent<WindVent>();
        wind.windForce = 5f;
        wind.windAnimSpeed = 2f;
        // Two frames let the player, standing inside the vent, register with glide and air lift.
        Engine.RunFrames(2);
        var block = new MaterialPropertyBlock();
        rend.GetPropertyBlock(block);
        // The windAnimSpeed of 2 shows up negated as the y of _UVAnimationParameters in the
        // renderer's property block.
        Assert.Equal(-2f, block.GetVector("_UVAnimationParameters").y);
        Near(Vector3.up * 5f, L.glide.targetExternalForce);
        Near(Vector3.up * 5f, L.airLift.targetExternalForce);
        Assert.Equal(1, L.glide.externalActors);
        Assert.False(L.airLift.startExternalForceDecay);
        Assert.Equal(-5f, L.controller.gravity);                // lift: gravity is -target.y
        Press(KeyCode.Space);
        float top = 0;
        for (int i = 0; i < 60; i++) { Engine.RunFrames(1); top = Mathf.Max(top, L.player.transform.position.y); }
        Assert.True(top > 3f, "top " + top);                   // gravity -5: a jump rises past a normal jump's 2
        Assert.True(L.airLift.currentExternalForce.y > 0 && L.airLift.currentExternalForce.y < 5f);  // eases toward the target

        L.player.transform.position = new Vector3(10, 0, 10);  // leave the vent
        Engine.RunFrames(2);
        Assert.Equal(Vector3.zero, L.airLift.targetExternalForce);
        Assert.Equal(0, L.glide.externalActors);
        Assert.True(L.airLift.startExternalForceDecay);
        // Outside the vent, gravity is back at 16.
        Assert.Equal(16f, L.controller.gravity);

        wind.directionOverride = true;
        // Overriding the direction to +x turns the same force of 5 into a horizontal target of (5,
        // 0, 0).
        wind.dirOverride = new Vector3(1, 0, 0);
        L.player.transform.position = new Vector3(0, 0.5f, 0);
        Engine.RunFrames(2);
        Near(new Vector3(5, 0, 0), L.airLift.targetExternalForce);
        Assert.Equal(16f, L.controller.gravity);                // a flat push leaves gravity alone
        Engine.RunFrames(10);
        Assert.True(L.controller.Data.externalForce.x > 0);     // x/z pass on as the data's external force
        // ResetForce zeroes the current force at once and sets the decay flag.
        L.airLift.ResetForce();
        Assert.Equal(Vector3.zero, L.airLift.currentExternalForce);
        Assert.True(L.airLift.startExternalForceDecay);
    }
}

public class ClimbTests : Scene
{
    /// <summary>
    /// Set by WalkInto when any frame's maxJumpHeight equals hopStrength, meaning a hop was used.
    /// </summary>
    bool hopped;
    /// <summary>
    /// WalkInto holds W for the given number of frames, tracking the highest y reached and whether
    /// a hop happened, then releases W.
    /// </summary>
    float WalkInto(float frames)
    {
        float top = 0;
        hopped = false;
        Input.SetKey(KeyCode.W, true);
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrames(1);
            top = Mathf.Max(top, L.player.transform.position.y);
            hopped |= L.controller.maxJumpHeight == L.ledgeClimb.hopStrength;
        }
        Input.SetKey(KeyCode.W, false);
        return top;
    }

    [Fact]
    public void J15_LedgeClimbAndHop()
    {
        Boot(5);
        var climb = L.ledgeClimb;

        // a wall under maxHopHeight: hop over it with hopStrength
        var low = Level.Box("Low Wall", new Vector3(0, 0.3f, 3), new Vector3(4, 0.6f, 1));
        float top = WalkInto(60);
        Assert.True(hopped);
        Assert.True(top > 0.6f, "top " + top);
        Assert.True(L.player.transform.position.z > 3f);              // over the wall
        Assert.False(climb.climbing);
        Object.DestroyImmediate(low);

        // a ledge in reach: climb
        pm.Respawn();
        Engine.RunFrames(2);
        var ledge = Level.Box("Ledge", new Vector3(0, 0.6f, 3), new Vector3(4, 1.2f, 1));
        WalkInto(40);
        Assert.True(climb.climbing);
        Assert.True(L.playerAnimator.IsTriggerSet("Climb"));
        Assert.Equal(0f, L.playerAnimator.GetFloat("ClimbState"));
        // The recorded hit point is the ledge top, 1.2, less 1.5, giving -0.3. Once the climb
        // animation state starts, the player drops to that height.
        Assert.Equal(1.2f - 1.5f, climb.lastDownHitPoint.y, 3);
        Assert.True(climb.stayGrounded);
        L.playerAnimator.SetState("Climbing");                        // the host plays the climb animation
        Engine.RunFrames(2);
        Assert.Equal(-0.3f, L.player.transform.position.y, 3);        // dropped to the ledge height
        L.rig.transform.position = new Vector3(0, 1.2f, 3f);          // where the animation leaves the rig
        L.playerAnimator.SetState("Grounded");
        Engine.RunFrames(2);
        Assert.False(climb.climbing);
        // Leaving the Climbing state moves the player root to where the rig was and returns the
        // rig to local zero.
        Near(new Vector3(0, 1.2f, 3f), L.player.transform.position, 0.05f);
        Near(Vector3.zero, L.rig.transform.localPosition);
        Engine.RunFrames(20);
        Assert.False(climb.stayGrounded);                             // held for groundTime only
        Object.DestroyImmediate(ledge);

        pm.Respawn();                                                 // the ledge goes mid-jump: the jump lands, the attempt ends
        Engine.RunFrames(2);
        var gone = Level.Box("Gone Ledge", new Vector3(0, 1.0f, 3), new Vector3(4, 2.0f, 1));
        Input.SetKey(KeyCode.W, true);
        // W is held only until a jump to the ledge begins, so the ledge can be removed while the
        // jump is under way.
        for (int i = 0; i < 60 && !climb.jumpingToLedge; i++) Engine.RunFrames(1);
        Input.SetKey(KeyCode.W, false);
        Assert.True(climb.jumpingToLedge);
        Object.DestroyImmediate(gone);
        Engine.RunFrames(60);
        Assert.False(climb.jumpingToLedge || climb.climbing || L.controller.disableTurning);

        // a higher ledge: jump to it, then climb as hanging
        pm.Respawn();
        Engine.RunFrames(2);
        Level.Box("High Ledge", new Vector3(0, 1.0f, 3), new Vector3(4, 2.0f, 1));
        WalkInto(30);
        Assert.True(climb.climbing || climb.jumpingToLedge);
        Engine.RunFrames(20);
        Assert.True(climb.climbing);
        Assert.Equal(1f, L.playerAnimator.GetFloat("ClimbState"));
        // Hanging sets ClimbState to 1. Here the recorded height is the 2.0 top less 2, where the
        // low ledge used 1.5.
        Assert.Equal(2f - 2f, climb.lastDownHitPoint.y, 3);
    }

    [Fact]
    public void Walls_too_high_or_not_vertical_are_not_climbed()
    {
        Boot(5);
        // A 4-high wall is out of reach. Nothing climbs it, and the player stops short of its face
        // at z 2.5.
        var wall = Level.Box("Tall Wall", new Vector3(0, 2f, 3), new Vector3(4, 4f, 1));
        WalkInto(40);
        Assert.False(L.ledgeClimb.climbing || L.ledgeClimb.jumpingToLedge);
        Assert.True(L.player.transform.position.z < 2.6f);
        Object.DestroyImmediate(wall);
        pm.Respawn();
        Engine.RunFrames(2);
        var slope = Level.Box("Slanted", new Vector3(0, 0.6f, 3), new Vector3(4, 1.2f, 1));
        // Tilting the box 10° from vertical makes the climb check log "Climb: Wall not vertical"
        // and refuse.
        slope.transform.rotation = Quaternion.Euler(-10, 0, 0);
        WalkInto(40);
        Assert.False(L.ledgeClimb.climbing || L.ledgeClimb.jumpingToLedge);
        Assert.Contains(Debug.logs, l => l.message == "Climb: Wall not vertical");
    }
}

public class CameraModeTests : Scene
{
    [Fact]
    public void J17_FirstPersonStillCameraEmotePause()
    {
        Boot(5);
        var look = L.fpCam.gameObject.AddComponent<FirstPersonCameraController>();
        look.firstPersonLookPos = new GameObject("Look Pose").transform;
        // A pitch of -5° reads back as 355 in eulerAngles. The 30° clamp limits upward look to
        // -30, read back as 330.
        look.firstPersonLookPos.eulerAngles = new Vector3(-5f, 0f, 0f);   // pitched slightly up
        look.angleClamp = 30f;

        Press(KeyCode.Mouse1);                                   // first person on
        Assert.True(pm._isBusy);
        // During the switch the pre-camera takes priority 20 and the first-person camera 19. After
        // 0.42 s the pre-camera is off at priority 0, the rig is hidden and first person is set.
        Assert.Equal((20, 19), (L.fpPreCam.Priority, L.fpCam.Priority));
        Assert.False(L.controller.enabled);
        Assert.Single(Played("FP In"));
        Engine.RunSeconds(0.42f);
        Assert.True(L.fpCam.gameObject.activeSelf);
        Assert.False(L.fpPreCam.gameObject.activeSelf);
        Assert.Equal(0, L.fpPreCam.Priority);
        Assert.False(L.rig.activeSelf);
        Assert.True(pm._isFirstPerson && !pm._isBusy);
        Assert.Equal(355f, L.fpCam.transform.eulerAngles.x, 2);     // the view keeps the pose's pitch

        // Mouse Y of 50 would pitch far past the clamp, so the pitch stops at 330. Mouse X of 10
        // turns the yaw to 10.
        Input.SetAxis("Mouse Y", 50f);                            // looks, with the pitch clamped
        Input.SetAxis("Mouse X", 10f);
        Engine.RunFrames(1);
        Input.SetAxis("Mouse Y", 0f); Input.SetAxis("Mouse X", 0f);
        Assert.Equal(330f, L.fpCam.transform.eulerAngles.x, 2);
        Assert.Equal(10f, L.fpCam.transform.eulerAngles.y, 2);

        Press(KeyCode.Mouse1);                                   // off again
        Assert.False(pm._isFirstPerson);
        Assert.False(L.fpCam.gameObject.activeSelf);
        Assert.True(L.rig.activeSelf && L.controller.enabled);
        Assert.Equal(10f, L.player.transform.localEulerAngles.y, 2);   // the body takes the camera's yaw
        Assert.Single(Played("FP Out"));
        Assert.True(DG.Tweening.DOTween.IsTweening(L.cameraController.transform));   // quiet recentre

        Input.SetKey(KeyCode.Mouse0, true);                      // still camera
        Engine.RunFrames(2);
        // While the button is held the still camera has priority 50, and it drops to 0 on release.
        // The in and out sounds each play once.
        Assert.Equal(50, L.stopCam.Priority);
        Assert.Single(Played("Stop In"));
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.RunFrames(1);
        Assert.Equal(0, L.stopCam.Priority);
        Assert.Single(Played("Stop Out"));

        Press(KeyCode.Tab);                                      // emote
        Assert.Equal("Sit", L.playerAnimator.currentState);
        Assert.True(L.emoteCam.activeSelf);

        // AnimationEvents drives the busy state. DisablePlayerMovement marks the player busy and
        // turns the controller off, which also blocks first person. EnablePlayerMovement clears
        // busy, hides the emote camera and turns the controller back on.
        var events = new GameObject("Anim Events").AddComponent<AnimationEvents>();
        events.sound1 = Level.Clip("Sit Down");
        Engine.RunFrames(1);
        events.DisablePlayerMovement();
        Assert.True(pm._isBusy);
        Assert.False(L.controller.enabled);
        Press(KeyCode.Mouse1);                                   // busy: no first person
        Assert.False(pm._isFirstPerson);
        // PlaySound1 plays sound1 at the given pitch.
        events.PlaySound1(1.5f);
        Assert.Equal(1.5f, Played("Sit Down").Single().pitch);
        events.EnablePlayerMovement();
        Assert.False(pm._isBusy || L.emoteCam.activeSelf);
        Assert.True(L.controller.enabled);

        Press(KeyCode.Escape);                                   // pause menu
        Assert.True(pm._isPaused);
        Assert.Equal("Menu_Open", L.menuFsm.events.Last());
        L.menu.Unpause();
        // With canPause false, Escape no longer opens the pause menu.
        gm.canPause = false;
        Press(KeyCode.Escape);
        Assert.False(pm._isPaused);
    }
}
