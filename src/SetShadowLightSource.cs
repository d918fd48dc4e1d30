/*
 * Publishes this scene's shadow settings to the player manager that ShadowScript_Positioned reads.
 * With no lightSource it rewrites the default shadow length and yaw every frame; otherwise it sets
 * the current light source.
 */
using UnityEngine;

public class SetShadowLightSource : MonoBehaviour
{
    [Tooltip("If left empty, will default to shadow scale and Rot")]
    public Transform lightSource; 
    public float shadowScale = 1.0f;
    public float shadowRot = 0.0f;

    GameManager gm;

    void Start()
    {
        gm = GameManager.Instance;
        gm.playerManager.shadowDefaultLength = shadowScale;
        gm.playerManager.shadowDefaultRot = shadowRot;
    }

    void Update()
    {
        if (!lightSource)
        {
            gm.playerManager.shadowDefaultLength = shadowScale;
            gm.playerManager.shadowDefaultRot = shadowRot;
        }
        else
        {
            gm.playerManager.currentLightSource = lightSource;
        }
    }
}
