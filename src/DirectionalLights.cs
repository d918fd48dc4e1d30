/*
 * Registers itself with the game manager as its directional light. It tweens three lights' colours
 * and intensities, plus its own rotation, toward a lighting preset with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class DirectionalLights : MonoBehaviour
{

    public int lightIndex = 0;
    public Light[] lights;
    GameManager gm;

    // Use this for initialization
    void Start()
    {
        gm = GameManager.Instance;
        gm.directionalLight = this;
    }

    public void BlendToLighting(DirectionLightData lightData, float time)
    {
        // A running rotation tween on this transform marks a blend in progress, so a request made
        // during a blend is ignored rather than restarted. The lights array needs at least three
        // entries.
        if (!DOTween.IsTweening(this.transform))
        {
            lights[0].DOColor(lightData.Light1Color, time);
            lights[0].DOIntensity(lightData.Light1Intensity, time);
            lights[1].DOColor(lightData.Light2Color, time);
            lights[1].DOIntensity(lightData.Light2Intensity, time);
            lights[2].DOColor(lightData.Light3Color, time);
            lights[2].DOIntensity(lightData.Light3Intensity, time);
            this.transform.DORotate(lightData.LightRotation, time);
        }
    }
}
