/*
 * Drives a flame particle effect over spawn points taken from the root object's hierarchy. While
 * emitFlames is true, Update keeps a PlayMaker FSM enabled and turns it off otherwise. On the
 * first active frame it copies the flame type's colour, emission rate and emit-all flag into the
 * particle system and the FSM. EmitRandom and EmitAll each emit one particle per chosen spawn
 * point.
 */
using UnityEngine;

public class FX_FlameScript : MonoBehaviour
{
    public GameObject rootObject;
    [SerializeField]
    private Transform[] flamePositions;
    public bool emitFlames;
    bool activated;
    public PlayMakerFSM emitFSM;
    public FlameType flameType;

    public ParticleSystem pSystem;

    // Start is called before the first frame update
    void Start()
    {
        // GetComponentsInChildren also returns the root's own transform, so the root itself counts
        // as a spawn point.
        flamePositions = rootObject.GetComponentsInChildren<Transform>();

        if (!pSystem)
        {
            pSystem = GetComponentInChildren<ParticleSystem>();
        }

        // Moves the particle system's parent object, not the system itself, under the root, so the
        // system must have a parent.
        pSystem.transform.parent.SetParent(rootObject.transform);
    }

    // Update is called once per frame
    void Update()
    {
        if (emitFlames)
        {
            // activated is never cleared, so flame type settings are applied only once per
            // component lifetime.
            if (!activated)
            {
                activated = true;
                var ch = pSystem.colorOverLifetime;
                ch.color = flameType.FlameColor;

                emitFSM.FsmVariables.FindFsmFloat("emitRate").Value = flameType.EmissionRate;
                emitFSM.FsmVariables.FindFsmBool("emitAll").Value = flameType.EmitAll;
            }
            emitFSM.enabled = true;
        }
        else
        {
            emitFSM.enabled = false;
        }
        
    }

    public void EmitRandom()
    {
        // The int overload of Random.Range excludes its maximum, so any index from 0 to Length-1
        // can be picked.
        int rand = Random.Range(0, flamePositions.Length);
        // Spawn positions are converted into the root's local space before emitting.
        Vector3 position = rootObject.transform.InverseTransformPoint( flamePositions[rand].position);
        pSystem.Emit(new ParticleSystem.EmitParams { position = position }, 1);
    }

    public void EmitAll()
    {
        foreach(Transform t in flamePositions)
        {
            Vector3 position = rootObject.transform.InverseTransformPoint(t.position);
            pSystem.Emit(new ParticleSystem.EmitParams { position = position }, 1);
        }
    }
}
