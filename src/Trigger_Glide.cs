/*
 * When the player enters, sets the game state to Ending and switches the sibling trigger's objects
 * off. Once the state leaves Ending, the objects are switched back on.
 */
using UnityEngine;

public class Trigger_Glide : MonoBehaviour
{
    GameManager gm;
    GameObjectTriggerExternal trigger;
    /// <summary>
    /// objectsOff makes ObjectsOn run only once after each ending.
    /// </summary>
    bool objectsOff;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        trigger = GetComponent<GameObjectTriggerExternal>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            gm.gameState = GameManager.GameState.Ending;
            trigger.ObjectsOff();
            objectsOff = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gm.gameState != GameManager.GameState.Ending)
        {
            if (objectsOff)
            {
                trigger.ObjectsOn();
                objectsOff = false;
            }
        }
    }
}
