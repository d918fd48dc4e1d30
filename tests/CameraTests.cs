using System.Linq;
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
        Input.SetAxis("Mouse X", 2f);                             // mouse turns: yaw += delta x camRotSpeed
        Engine.RunFrames(1);
        Assert.Equal(182f, rig.eulerAngles.y, 2);
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 100f);                           // pitch clamps
        Engine.RunFrames(1);
        Assert.Equal(cc.clampAngles.y, cc.currentAngles.y);
        gm.invertY = true;
        Input.SetAxis("Mouse Y", 10f);
        Engine.RunFrames(1);
        Assert.Equal(cc.clampAngles.y - 10f, cc.currentAngles.y, 3);
        Input.SetAxis("Mouse Y", 0f);
        gm.lookSensitivity = 2f;                                  // the stick scales by sensitivity
        InputManager.ActiveDevice.SetControl(InputControlType.RightStickRight, 1f);
        Engine.RunFrames(1);
        InputManager.ActiveDevice.SetControl(InputControlType.RightStickRight, 0f);
        Assert.Equal(182f + 1f * 100f * 0.02f * 2f, cc.currentAngles.x, 2);

        float yaw = cc.currentAngles.x;                           // no input: drift toward the player's screen side
        L.player.transform.position = new Vector3(4, 0, 0);       // right of the camera's view
        Engine.RunFrames(5);
        Assert.True(cc.currentAngles.x > yaw);

        gm.canInput = false;                                      // nothing moves without input
        yaw = cc.currentAngles.x;
        Input.SetAxis("Mouse X", 5f);
        Engine.RunFrames(3);
        Input.SetAxis("Mouse X", 0f);
        Assert.Equal(yaw, cc.currentAngles.x);
        gm.canInput = true;

        L.player.transform.position = new Vector3(12, 0, 0);      // beyond maxCamDistance: follows
        Vector3 before = rig.position;
        Engine.RunFrames(5);
        Assert.True(rig.position.x > before.x + 0.5f);

        L.player.transform.rotation = Quaternion.Euler(0, 30, 0);
        Press(KeyCode.LeftShift);                                  // recentre behind the player, with a sound
        Assert.True(DOTween.IsTweening(rig));
        Assert.Single(Played("Recenter"));
        Engine.RunSeconds(0.2f);
        Press(KeyCode.LeftShift);                                  // mid-recentre: ignored
        Assert.Single(Played("Recenter"));
        for (int i = 0; i < 30 && DOTween.IsTweening(rig); i++) Engine.RunFrames(1);
        Assert.False(DOTween.IsTweening(rig));
        Assert.Equal(210f, rig.eulerAngles.y, 1);                 // the player's yaw + 180
        Near(cc.player.position, rig.position, 0.01f);
        pm.PlayerMovementDisable();                                // movement off: no recentre
        Press(KeyCode.LeftShift);
        Assert.False(DOTween.IsTweening(rig));
        pm.PlayerMovementEnable();
        cc.RecenterCameraQuiet();                                  // quiet, at half the time
        Engine.RunSeconds(0.26f);
        Assert.False(DOTween.IsTweening(rig));
        Assert.Single(Played("Recenter"));

        Engine.RunFrames(1);
        Near(cc.camTarget.position, L.camera.transform.position);  // clear: the camera sits on its target
        Vector3 dir = (cc.camTarget.position - cc.transform.position).normalized;
        var hill = Level.Box("Hill", cc.camTarget.position + dir * 1.5f, new Vector3(10, 10, 6));   // the target sits inside it
        hill.transform.rotation = Quaternion.LookRotation(dir);
        Engine.RunFrames(1);
        float pulled = Vector3.Distance(cc.transform.position, L.camera.transform.position);
        Assert.True(pulled < Vector3.Distance(cc.transform.position, cc.camTarget.position) - 1f);   // pulled in to the wall
    }
}
