/*
 * A ScriptableObject asset, made from the Create menu as "Glider Data", that stores one glider's
 * tuning values set in the Inspector. The private serialized fields are exposed only through
 * read-only properties, so code that reads the asset cannot change it at runtime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New GliderData", menuName = "Glider Data", order = 61)]
public class GliderData : ScriptableObject
{
    [SerializeField]
    private string gliderName = "Default";
	[SerializeField]
	private Vector2 gliderSpeed = new Vector2(0, 20);

    [SerializeField]
    private float glideAcceleration = 10f;

    [SerializeField]
    private float glideDampen = 12f;

    [SerializeField]
    private float minimumDrag;

    [SerializeField]
    private float glideStartSpeed = 5f;

	[SerializeField]
    private float handlingModifierVert = 1f;

	[SerializeField]
    private float handlingModifierHoriz = 1f;

    [SerializeField]
    private float liftStrength = 0.2f;

    [SerializeField]
    private float liftOffset = -0.1f;

	[SerializeField]
    private float externalForceDecay = 0.5f;

	[SerializeField]
    private float externalForceMultiplier = 1f;


    /// <summary>
    /// Each property only returns its backing field unchanged, so whatever the Inspector holds is
    /// the value read.
    /// </summary>
    public string GliderName {get{return (gliderName);}}
	public Vector2 GliderSpeed {get{return (gliderSpeed);}}
    public float GlideAcceleration {get{return (glideAcceleration);}}
    public float GlideDampen {get{return (glideDampen);}}
    public float MinimumDrag {get{return (minimumDrag);}}
    public float GlideStartSpeed {get{return (glideStartSpeed);}}
	public float HandlingModifierVert {get{return (handlingModifierVert);}}
	public float HandlingModifierHoriz {get{return (handlingModifierHoriz);}}
    public float LiftStrength {get{return (liftStrength);}}
    public float LiftOffset {get{return (liftOffset);}}
	public float ExternalForceDecay {get{return (externalForceDecay);}}
	public float ExternalForceMultiplier {get{return (externalForceMultiplier);}}
}
