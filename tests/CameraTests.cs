/*
 * Drives the third-person camera rig and a set of smaller camera components with simulated mouse,
 * key and stick input, then checks angles, positions, tweens and sounds after a counted number of
 * frames. Each test calls Boot first and then changes input, settings or the player's transform in
 * order. Every assertion depends on the state the earlier steps left behind, so sections cannot be
 * reordered freely. The expected numbers assume a 0.02 s frame, as in 5 - 5 × 0.02 below.
 */
using System.Linq;
using Cinemachine;
using DG.Tweening;
using InControl;
using UnityEngine;
using Xunit;

public class CameraTests : Scene
{
    [Fact]
    public void J16_ThirdPersonCamera()
    {
        Boot(3);
        var cc = L.cameraController;
        var rig = cc.transform;
        Input.SetAxis("Mouse X", 0.3f);                           // slow mouse turns too: yaw += delta x camRotSpeed
        Engine.RunFrames(10);
        // Ten frames of Mouse X at 0.3 must leave the rig's world yaw at 183 to two decimals, so
        // any change to mouse scaling moves this value.
        Assert.Equal(183f, rig.eulerAngles.y, 2);
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 100f);                           // pitch clamps
        Engine.RunFrames(1);
        // One frame of 100 must land pitch exactly on the clamp limit, with no overshoot.
        Assert.Equal(cc.clampAngles.y, cc.currentAngles.y);
        gm.invertY = true;
        Input.SetAxis("Mouse Y", 10f);
        Engine.RunFrames(1);
        // With invertY on, Y 10 lowers pitch from the clamp by exactly 10, so one mouse unit is
        // one degree of pitch here.
        Assert.Equal(cc.clampAngles.y - 10f, cc.currentAngles.y, 3);
        Input.SetAxis("Mouse Y", 0f);
        gm.lookSensitivity = 2f;                                  // the stick scales by sensitivity, per second
        InputManager.ActiveDevice.SetControl(InputControlType.RightStickRight, 1f);
        RunSecondsAt(0.01f, 0.02f);                               // 0.02 s in two frames
        InputManager.ActiveDevice.SetControl(InputControlType.RightStickRight, 0f);
        // The stick term is scaled by elapsed time: 1 × 100 × 0.02 s × sensitivity 2 = 4 degrees,
        // so yaw goes from 183 to 187 whatever the frame size.
        Assert.Equal(183f + 1f * 100f * 0.02f * 2f, cc.currentAngles.x, 2);

        // Yaw is sampled before the player moves, so the check needs only an increase and not a
        // given drift rate.
        float yaw = cc.currentAngles.x;                           // no input: drift toward the player's screen side
        L.player.transform.position = new Vector3(4, 0, 0);       // right of the camera's view
        Engine.RunFrames(5);
        Assert.True(cc.currentAngles.x > yaw);

        // The yaw captured after input is blocked must survive three frames of Mouse X 5. The flag
        // is set back before later sections need movement.
        gm.canInput = false;                                      // nothing moves without input
        yaw = cc.currentAngles.x;
        Input.SetAxis("Mouse X", 5f);
        Engine.RunFrames(3);
        Input.SetAxis("Mouse X", 0f);
        Assert.Equal(yaw, cc.currentAngles.x);
        gm.canInput = true;

        // The rig's position is sampled after the teleport and must gain more than half a unit on
        // x within five frames.
        L.player.transform.position = new Vector3(12, 0, 0);      // beyond maxCamDistance: follows
        Vector3 before = rig.position;
        Engine.RunFrames(5);
        Assert.True(rig.position.x > before.x + 0.5f);

        // The player's rotation is set before the press, so the recentre aims at 30 + 180 = 210.
        L.player.transform.rotation = Quaternion.Euler(0, 30, 0);
        Press(KeyCode.LeftShift);                                  // recentre behind the player, with a sound
        Assert.True(DOTween.IsTweening(rig));
        Assert.Single(Played("Recenter"));
        Engine.RunSeconds(0.2f);
        // The tween is still running 0.2 s in, so a Recenter count still at one shows the second
        // press neither restarted it nor played the sound.
        Press(KeyCode.LeftShift);                                  // mid-recentre: ignored
        Assert.Single(Played("Recenter"));
        // Polls one frame at a time for at most 30 frames, so a tween that never ends fails the
        // next assertion instead of looping forever.
        for (int i = 0; i < 30 && DOTween.IsTweening(rig); i++) Engine.RunFrames(1);
        Assert.False(DOTween.IsTweening(rig));
        Assert.Equal(210f, rig.eulerAngles.y, 1);                 // the player's yaw + 180
        // At the end of the recentre the rig must also sit on the player, within 0.01.
        Near(cc.player.position, rig.position, 0.01f);
        // With movement disabled the press must start no tween. Movement is turned back on before
        // the quiet recentre.
        pm.PlayerMovementDisable();                                // movement off: no recentre
        Press(KeyCode.LeftShift);
        Assert.False(DOTween.IsTweening(rig));
        pm.PlayerMovementEnable();
        // The quiet variant must finish within 0.26 s and leave the Recenter count at one.
        cc.RecenterCameraQuiet();                                  // quiet, at half the time
        Engine.RunSeconds(0.26f);
        Assert.False(DOTween.IsTweening(rig));
        Assert.Single(Played("Recenter"));

        // One frame lets the camera settle before the clear-line check.
        Engine.RunFrames(1);
        Near(cc.camTarget.position, L.camera.transform.position);  // clear: the camera sits on its target
        Vector3 dir = (cc.camTarget.position - cc.transform.position).normalized;
        // The box is 6 deep along dir and centred 1.5 past the target, so it spans from 1.5 before
        // the target to 4.5 beyond it. Its near face is 1.5 closer to the rig than the target.
        var hill = Level.Box("Hill", cc.camTarget.position + dir * 1.5f, new Vector3(10, 10, 6));   // the target sits inside it
        hill.transform.rotation = Quaternion.LookRotation(dir);
        Engine.RunFrames(1);
        float pulled = Vector3.Distance(cc.transform.position, L.camera.transform.position);
        // A pull-in of more than 1 unit shows the camera stopped at or before that near face
        // rather than at its target.
        Assert.True(pulled < Vector3.Distance(cc.transform.position, cc.camTarget.position) - 1f);   // pulled in to the wall
    }
}

public class CameraHelperTests : Scene
{
    [Fact]
    public void J18_CameraHelpers()
    {
        Boot(3);
        var oot = new GameObject("OOT Cam");
        oot.AddComponent<Rigidbody>().isKinematic = true;
        var c = oot.AddComponent<OOTCamera>();
        c.player = L.player; c.distance = 4; c.speed = 5; c.yOffset = 2;
        // Starts 5 from the point (0, 2, 0) the test measures against, inside the band from
        // distance 4 to 1.5 × 4 = 6. Speed 5 over one 0.02 s frame leaves 5 - 0.1 = 4.9.
        oot.transform.position = new Vector3(0, 2, -5);           // between distance and 1.5x: normal speed
        Engine.RunFrames(1);
        Assert.Equal(5f - 5f * 0.02f, Vector3.Distance(oot.transform.position, new Vector3(0, 2, 0)), 2);
        // At 3, closer than distance 4, the camera must not move at all.
        oot.transform.position = new Vector3(0, 2, -3);           // inside distance: holds
        Engine.RunFrames(1);
        Near(new Vector3(0, 2, -3), oot.transform.position);
        Press(KeyCode.LeftShift);                                  // AimCamera snaps behind the player
        Engine.RunFrames(1);
        Near(new Vector3(0, 2, -4), oot.transform.position);
        // At 20, well past 6, the camera must jump straight to the spot 4 behind rather than move
        // at speed.
        oot.transform.position = new Vector3(0, 2, -20);          // far: jumps behind
        Engine.RunFrames(1);
        Near(new Vector3(0, 2, -4), oot.transform.position);
        InputManager.ActiveDevice.SetControl(InputControlType.RightStickRight, 0.4f); // the stick orbits, partly tilted too
        Engine.RunFrames(10);
        InputManager.ActiveDevice.SetControl(InputControlType.RightStickRight, 0f);
        Assert.True(oot.transform.position.x < -0.4f);
        // After the orbit the camera must be past x -0.4 and still 4 from the player's transform,
        // to one decimal.
        Assert.Equal(4f, Vector3.Distance(oot.transform.position, L.player.transform.position), 1);

        var mgr = new GameObject("Camera Manager").AddComponent<CameraManager>();
        mgr.controller = L.controller;
        mgr.gliderCam = new GameObject("Glider Cam");
        mgr.gliderCam.AddComponent<CinemachineMixingCamera>();
        Engine.RunFrames(1);
        // W is held so the movement axes are non-zero when the direction is locked.
        Input.SetKey(KeyCode.W, true);
        mgr.LockInputDirection();                                  // the input direction holds a copy of the camera
        Assert.Equal("TempCam", L.controller.cam.name);
        Engine.RunFrames(3);
        Assert.Equal("TempCam", L.controller.cam.name);
        Input.SetKey(KeyCode.W, false);
        // Releasing W zeroes both axes. Two frames must then restore the real camera transform and
        // destroy the copy, so GameObject.Find returns null.
        Engine.RunFrames(2);                                       // both axes zero: back to the camera
        Assert.Same(L.camera.transform, L.controller.cam);
        Assert.Null(GameObject.Find("TempCam"));

        var camCtl = new GameObject("Cam Control").AddComponent<CameraControllerScript>();
        camCtl.moveCam = new GameObject("Move Cam").AddComponent<CinemachineVirtualCamera>();
        Engine.RunFrames(1);
        // The move camera must read priority 0 with no key held and 10 while D is down. D is
        // released with a frame run so later sections start with no key held.
        Assert.Equal(0, camCtl.moveCam.Priority);                 // RushController at rest
        Input.SetKey(KeyCode.D, true);
        Engine.RunFrames(1);
        Assert.Equal(10, camCtl.moveCam.Priority);
        Input.SetKey(KeyCode.D, false);
        Engine.RunFrames(1);

        var vcam = new GameObject("Dolly Cam");
        vcam.AddComponent<CinemachineVirtualCamera>();
        var dolly = vcam.AddComponent<CinemachineTrackedDolly>();
        dolly.m_AutoDolly.m_Enabled = true;
        vcam.AddComponent<Cinemachine_LineFollow>();
        Engine.RunFrames(1);
        // Respawn must reset m_PathPosition from 7 to 0 and leave auto dolly enabled.
        dolly.m_PathPosition = 7;
        pm.Respawn();                                              // the dolly goes back to 0
        Assert.Equal(0f, dolly.m_PathPosition);
        Assert.True(dolly.m_AutoDolly.m_Enabled);

        var fly = new GameObject("Flycam").AddComponent<ExtendedFlycam>();
        Engine.RunFrames(1);
        // W is held through five frames with no movement, then three more seconds pass before
        // shift is added, so the 6-unit check starts after the delay.
        Input.SetKey(KeyCode.W, true);                             // nothing for the first 3 s
        Engine.RunFrames(5);
        Assert.Equal(Vector3.zero, fly.transform.position);
        Engine.RunSeconds(3f);
        Input.SetKey(KeyCode.LeftShift, true);
        Vector3 at = fly.transform.position;
        // Ten frames × 0.02 s = 0.2 s, and 0.2 s at 30 units a second is 6 units.
        Engine.RunFrames(10);                                      // shift: 10 x 3 units a second
        Assert.Equal(6f, Vector3.Distance(at, fly.transform.position), 2);
        Input.SetKey(KeyCode.W, false); Input.SetKey(KeyCode.LeftShift, false);
        // Five frames of Q must lift the flycam above y 0.3.
        Input.SetKey(KeyCode.Q, true);
        Engine.RunFrames(5);
        Input.SetKey(KeyCode.Q, false);
        Assert.True(fly.transform.position.y > 0.3f);
        // End must release a confined cursor to CursorLockMode.None.
        Cursor.lockState = CursorLockMode.Confined;
        Press(KeyCode.End);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        fly.ResetPosition();
        Near(new Vector3(0, 1.3f, -13), fly.transform.position);
        // Quit is checked through Application.quitCalls, which must read exactly 1.
        fly.Quit();
        Assert.Equal(1, Application.quitCalls);

        // SetPos must copy the target's position and leave the preset yaw of 45 untouched.
        var setPos = new GameObject("Set Pos").AddComponent<CameraSetPos>();
        setPos.target = L.introSpawn.transform;
        setPos.transform.rotation = Quaternion.Euler(0, 45, 0);
        setPos.SetPos();
        Near(L.introSpawn.transform.position, setPos.transform.position);
        Assert.Equal(45f, setPos.transform.eulerAngles.y, 2);
        var follow = new GameObject("Follow").AddComponent<FollowObject>();
        follow.targetObject = L.player.transform;
        follow.offset = new Vector3(0, 5, 0);
        var face = new GameObject("Billboard").AddComponent<FacePlayer>();
        var look = new GameObject("Looker").AddComponent<FacePlayer>();
        // With alignNotLook false the looker turns toward its target by yaw only, so its x euler
        // angle stays 0.
        look.alignNotLook = false;
        look.transform.position = new Vector3(0, 0, 20);
        // The parent is tilted 30 degrees on x, yet Transform_WorldUp must keep the child's up
        // axis on world up.
        var up = new GameObject("Upright").AddComponent<Transform_WorldUp>();
        up.transform.SetParent(L.rig.transform);
        L.rig.transform.localRotation = Quaternion.Euler(30, 0, 0);
        // A single frame updates follow, face, look and up together before the four checks.
        Engine.RunFrames(1);
        Near(L.player.transform.position + new Vector3(0, 5, 0), follow.transform.position);
        Near(L.camera.transform.forward, face.transform.forward);                  // aligned with the camera
        Assert.Equal(0f, look.transform.eulerAngles.x, 2);                          // yaw only, facing away
        Near(Vector3.up, up.transform.up);
    }
}
