/*
 * Pushes the player while they are inside the trigger. It sets a target external force on the
 * player's air-lift component, and on the glide component when one is present. The force points
 * along the vent's up axis, or along dirOverride when directionOverride is set, and is scaled by
 * windForce. Leaving clears the force and starts the air-lift decay. At start, the renderer's UV
 * animation vector gets -windAnimSpeed as its Y component.
 */
using UnityEngine;

public class WindVent : MonoBehaviour
{
    private TFP_Glide glideScript;
    private TFP_AirLift airLift;
    public float windForce = 1f;
    public bool directionOverride;
    public Vector3 dirOverride;

    public float windAnimSpeed;

    public MeshRenderer rend;
    private MaterialPropertyBlock block;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
        block = new MaterialPropertyBlock();

        // Reading the existing block first keeps the other three components of
        // _UVAnimationParameters unchanged.
        rend.GetPropertyBlock(block);

        Vector4 iv = block.GetVector("_UVAnimationParameters");

        block.SetVector("_UVAnimationParameters", new Vector4(iv.x, -windAnimSpeed, iv.z, iv.w));

        rend.SetPropertyBlock(block);

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            glideScript = other.GetComponent<TFP_Glide>();
            airLift = other.GetComponent<TFP_AirLift>();
            if (!directionOverride)
            {
                if (glideScript)
                    glideScript.targetExternalForce = (transform.up * windForce);
                
                airLift.targetExternalForce = (transform.up * windForce);
            }
            else
            {
                if (glideScript)
                    glideScript.targetExternalForce = (dirOverride * windForce);

                airLift.targetExternalForce = (dirOverride * windForce);
            }

            // Enter adds one to externalActors and exit subtracts one, so the two stay paired.
            if(glideScript)
                glideScript.externalActors += 1;

            airLift.startExternalForceDecay = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            // The components stored on enter are reused here rather than fetched again from the
            // exiting collider.
            if (glideScript)
            {
                glideScript.targetExternalForce = Vector3.zero;
                glideScript.externalActors -= 1;
            }

            airLift.targetExternalForce = Vector3.zero;

            airLift.startExternalForceDecay = true;
            
        }
    }
}
