/*
 * Binds the UI input module's submit, cancel and move actions to the game manager's character
 * action set once, at Start. It logs a message instead if no input module is assigned.
 */
using UnityEngine;

using InControl;

public class InControlMenuInput : MonoBehaviour
{
    public GameManager gm;
    public InControlInputModule inputModule;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        SetControls();
    }

    void SetControls()
    {
        if (inputModule != null)
        {
            inputModule.SubmitAction = gm.characterActions.Submit;
            inputModule.CancelAction = gm.characterActions.Cancel;
            inputModule.MoveAction = gm.characterActions.MoveMenu;
        }
        else
        {
            Debug.Log("It didn't do the thing");
        }
    }

    private void OnEnable()
    {
    }

}
