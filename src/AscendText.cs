/*
 * Hides its own object on the first jump release; once inactive, Update stops running, so it stays
 * hidden.
 */
using UnityEngine;

public class AscendText : MonoBehaviour
{
    private GameManager gm;

    private void Start()
    {
        gm = GameManager.Instance;
    }
    void Update()
    {
        if (gm.characterActions.Jump.WasReleased)
        {
            this.gameObject.SetActive(false);
        }
    }
}
