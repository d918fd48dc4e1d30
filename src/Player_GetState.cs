/*
 * Ticking checkState in the Inspector logs the FSM's active state once, then clears the tick.
 */
using UnityEngine;

public class Player_GetState : MonoBehaviour
{
    public PlayMakerFSM stateFSM;
    public bool checkState;

    public string GetPlayerState()
    {
        return(stateFSM.ActiveStateName);
    }

    public void Update()
    {
        if(checkState)
        {
            checkState = false;
            Debug.Log("Current Player State: " + GetPlayerState());
        }
    }

}
