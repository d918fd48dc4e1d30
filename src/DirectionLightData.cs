/*
 * Holds one rotation and three color-and-intensity pairs as an editor-created asset, and exposes
 * each through a read-only property so code can read the tuned values but not change them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "lightType", menuName = "Lighting Type", order = 52)]
public class DirectionLightData : ScriptableObject
{
    /// <summary>
    /// Only the rotation has an initializer; the colors and intensities keep their type defaults
    /// until they are set on the asset.
    /// </summary>
    [SerializeField] Vector3 lightRotation = Vector3.zero;
    [SerializeField] Color light1Col;
    [SerializeField] float light1Intensity;
    [SerializeField] Color light2Col;
    [SerializeField] float light2Intensity;
    [SerializeField] Color light3Col;
    [SerializeField] float light3Intensity;

    public Vector3 LightRotation { get { return lightRotation; } }
    public Color Light1Color { get { return light1Col; } }
    public Color Light2Color { get { return light2Col; } }
    public Color Light3Color { get { return light3Col; } }
    public float Light1Intensity { get { return light1Intensity; } }
    public float Light2Intensity { get { return light2Intensity; } }
    public float Light3Intensity { get { return light3Intensity; } }

}
