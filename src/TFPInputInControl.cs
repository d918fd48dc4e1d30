/*
 * Feeds movement and look axes to the first-person controller from the game manager's InControl
 * character actions. It is an asset created from the TFP editor menu. Every button query returns
 * false, so crouch, run, jump and mouse unlock never fire through this input; TFP_AutoJump raises
 * jumps itself.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CustomInputInControl", menuName = "TFP/CustomInputInControl", order = 1)]
public class TFPInputInControl : TFPInput
{

    public override float XAxis()
    {
        return GameManager.Instance.characterActions.MoveX.Value;
    }

    public override float YAxis()
    {
        // Unlike the other three axes, forward movement reads RawValue instead of Value.
        return GameManager.Instance.characterActions.MoveY.RawValue;
    }

    public override float XMouse()
    {
        return GameManager.Instance.characterActions.MouseX.Value;
    }

    public override float YMouse()
    {
        return GameManager.Instance.characterActions.MouseY.Value;
    }

    public override bool CrouchPressed()
    {
        return false;
    }

    public override bool CrouchHeld()
    {
        return false;
    }

    public override bool RunPressed()
    {
        return false;
    }

    public override bool RunHeld()
    {
        return false;
    }

    public override bool JumpHeld()
    {
        return false;
    }

    public override bool JumpPressed()
    {
        return false;
    }

    public override bool UnlockMouseButton()
    {
        return false;
    }
}
