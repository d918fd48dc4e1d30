/*
 * Handles death and respawn of a machine-gun enemy. Entering a KillLayer-tagged trigger, or a
 * direct Die call, stops the rotation FSM, spawns ragdolls for the gun and the gunner at their
 * current places, and hides the live models. The "Respawn" event, listened to only while enabled,
 * re-enables the FSM and models. The dead flag makes a repeated Die or Respawn do nothing.
 */
using UnityEngine;

public class MachineGunnerDeath : MonoBehaviour
{
    public PlayMakerFSM rotateFSM;
    public GameObject gunRagdoll;
    public GameObject gunBehaviour;
    public GameObject ragDoll;
    public GameObject gunnerModel;
    GameManager gm;

    public AudioClip clip;
    public float volume;
    public float pitch;

    bool dead;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "KillLayer")
        {
            Die();
        }
    }

    public void Die()
    {
        if (!dead)
        {
            rotateFSM.enabled = false;
            // The gun ragdoll takes its position from the live gun but its rotation from the
            // prefab. The body ragdoll copies both position and rotation from the gunner model.
            Instantiate(gunRagdoll, gunBehaviour.transform.position,gunRagdoll.transform.rotation);
            gunBehaviour.SetActive(false);
            Instantiate(ragDoll, gunnerModel.transform.position, gunnerModel.transform.rotation);
            gunnerModel.SetActive(false);
            dead = true;
        }
    }

    private void OnEnable()
    {
        EventManager.StartListening("Respawn", Respawn);
    }

    void OnDisable()
    {
        EventManager.StopListening("Respawn", Respawn);
    }

    public void Respawn()
    {
        if (dead)
        {
            rotateFSM.enabled = true;
            gunBehaviour.SetActive(true);
            gunnerModel.SetActive(true);
            dead = false;
        }
    }
}
