/*
 * A pre-move extension for TheFirstPerson's controller that works while grounded and not sliding.
 * It scales the planned move down when the player faces up a slope, by an amount read from
 * slopeResponseCurve at the ground angle.
 */
using TheFirstPerson;
using UnityEngine;

//Handles down hill "sliding" momentum

public class TFP_SlopeSpeed : TFPExtension
{
    public AnimationCurve slopeResponseCurve;
    public float maxSlope = 70.0f;
    public float speedReduction = 1.0f;
    //various values for testing
    public float slopeFacingAngle;
    public Vector3 currentMove;
    public Vector3 currentNormal;
    public Vector3 slopeVector;
    public Vector3 adjustedMove;
    public float normalizedSlopeAngle;

    void Start()
    {
        
    }

    public override void ExPreMove(ref TFPData data, TFPInfo info)
    {
        if (data.grounded && !data.slide)
        {
            //Get Information
            currentMove = data.currentMove;
            currentNormal = data.hitNormal;

            //Slope Vector
            Vector3 axis = Vector3.Cross(currentNormal, Vector3.up);
            // For a normal tilted toward +x, the two cross products yield a vector pointing up the
            // slope toward -x, so slopeVector is uphill; on flat ground it is zero.
            slopeVector = Vector3.Cross(axis, currentNormal);

            Vector3 playerVector = Vector3.ProjectOnPlane(transform.forward, currentNormal);

            // Ceil of the dot is 1 when facing even slightly uphill and 0 when facing across or
            // downhill. It is -1 only when facing exactly straight downhill.
            slopeFacingAngle = Mathf.Ceil(Vector3.Dot(playerVector.normalized, slopeVector.normalized));


            //Normalize the slope factor          
            normalizedSlopeAngle = NormalizeValue.Normalize(data.groundAngle, 0.0f, maxSlope);

            //Put the normalized value through a curve 
            normalizedSlopeAngle = slopeResponseCurve.Evaluate(normalizedSlopeAngle);

            //Final Speed Calculations
            adjustedMove = (currentMove * (speedReduction * normalizedSlopeAngle * slopeFacingAngle));
            // For example, with a curve output of 0.5, speedReduction 1 and an uphill facing, the
            // move is halved; a facing factor of 0 leaves it unchanged.
            data.currentMove = currentMove - adjustedMove;
            Debug.DrawRay(data.hitPoint, slopeVector * 2, Color.red);
            Debug.DrawRay(data.hitPoint, playerVector * 5, Color.blue);

        }
    }
}
