/*
 * Switches an enemy between an animated navmesh agent and a loose ragdoll made of its bone
 * rigidbodies. Start records each bone's local position, rotation and parent in three lists kept
 * in the same order as the bones array. Die detaches and flings the bones, and RespawnSkele uses
 * the lists to put them back. Start must run before RespawnSkele is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkeletonScript : MonoBehaviour
{
    public Animator anim;
    public UnityEngine.AI.NavMeshAgent agent;
    public PlayMakerFSM fsm;
    public Collider col;
    public Collider col2;
    public GameObject shadow;

    public Rigidbody[] bones;
    [HideInInspector]
    public List<Vector3> bonePos;
    [HideInInspector]
    public List<Quaternion> boneRot;
    [HideInInspector]
    public List<Transform> boneParent;


    // Start is called before the first frame update
    void Start()
    {
        foreach (Rigidbody r in bones)
        {
            bonePos.Add(r.transform.localPosition);
            boneRot.Add(r.transform.localRotation);
            boneParent.Add(r.transform.parent);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Die(float explosionForce)
    {
        fsm.enabled = false;
        anim.enabled = false;
        agent.enabled = false;
        col.enabled = false;
        col2.enabled = false;
        shadow.SetActive(false);

        foreach(Rigidbody r in bones)
        {
            // Unparenting lets each bone move freely in world space. The explosion is centred on
            // the skeleton root and has a radius of 10.
            r.transform.parent = null;
            r.isKinematic = false;
            r.AddExplosionForce(explosionForce, transform.position, 10);

            r.GetComponent<PlayMakerFSM>().enabled = true;
        }
    }

    public void RespawnSkele()
    {
        fsm.enabled = true;
        anim.enabled = true;
        agent.enabled = true;
        col.enabled = true;
        col2.enabled = true;
        shadow.SetActive(true);

        int i = 0;
        foreach (Rigidbody r in bones)
        {
            r.GetComponent<PlayMakerFSM>().enabled = false;
            r.isKinematic = true;

            // The parent is restored before local position and rotation, so those stored values
            // apply relative to the original parent.
            r.transform.parent = boneParent[i];
            r.transform.localPosition = bonePos[i];
            r.transform.localRotation = boneRot[i];
            r.transform.localScale = Vector3.one;
            r.gameObject.SetActive(true);

            i++;
        }
    }
}
