/*
 * In the Ending state, pressing jump tweens X and Z scale toward targetScale.x and Y toward
 * targetScale.y, and releasing it tweens to (5, 0, 5), which flattens the object on Y. In any
 * other state its scale is forced to zero every frame.
 */
using DG.Tweening;
using UnityEngine;

public class AscendFXScript : MonoBehaviour
{
    private GameManager gm;
    public float scaleSpeed;
    public Vector3 targetScale;

    private void Start()
    {
        gm = GameManager.Instance;
    }

    void Update()
    {
        if (gm.gameState == GameManager.GameState.Ending)
        {
            if (gm.characterActions.Jump.WasPressed)
            {
                transform.DOScaleX(targetScale.x, scaleSpeed);
                transform.DOScaleY(targetScale.y, scaleSpeed);
                transform.DOScaleZ(targetScale.x, scaleSpeed);
            }
            if (gm.characterActions.Jump.WasReleased)
            {
                transform.DOScaleX(5, scaleSpeed);
                transform.DOScaleY(0, scaleSpeed);
                transform.DOScaleZ(5, scaleSpeed);
            }
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
    }
}
