/*
 * Turns steering input into glider rotation every unpaused frame while glideScript reports
 * gliding. Pitch goes on this transform and yaw and roll go on playerTrans. Lift and the two
 * handling modifiers come from glideScript each frame, and input comes from the GameManager's
 * character actions. The angles are kept in fields and clamped, so they carry over from frame to
 * frame. When not gliding, the stored angles are reset and the local rotation captured in Start is
 * restored. Start must run before Update because gm is only set there.
 */
using UnityEngine;

public class GliderRotate : MonoBehaviour
{
    public float liftSpeed = 25f;
    public float liftMultiplier = 0.4f;
    public float vertSpeedMultiplier = 0.3f;
    public Transform playerTrans;
    public bool invertGliderVert;
    public bool invertGliderHoriz;
    private float _handlingModifierVert;
    private float _handlingModifierHoriz;
    public float rotSpeed;
    private float liftValue;
    public TFP_Glide glideScript;

    /// <summary>
    /// Limits for currentVertAngle. Because the angle is accumulated in its own float and clamped,
    /// Unity's 0–360 Euler readback never feeds back into it.
    /// </summary>
    public float minAngle = -85, maxAngle = 85;
    /// <summary>
    /// x is the lowest roll and y the highest roll allowed for currentZTilt.
    /// </summary>
    public Vector2 ZTiltClamp = new Vector2(-25, 25);

    [SerializeField]
    private float currentVertAngle, currentHorizAngle, currentZTilt;
    private Vector3 originalRot;

    private float lastInput;
    private GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        originalRot = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // When paused, neither branch runs, so the stored angles and transforms stay frozen.
        if (glideScript.gliding)
        {
            if(!gm.playerManager._isPaused)
            {
                liftValue = glideScript.currentLiftMultiplier;
                _handlingModifierVert = glideScript.handlingModifierVert;
                _handlingModifierHoriz = glideScript.handlingModifierHoriz;

                float inputVert = gm.characterActions.GliderTilt.Value;
                float inputHoriz = gm.characterActions.GliderHoriz.Value;

                float dampenMultiplier = 1f;


                lastInput = inputVert;

                //Track Original Horizontal Angle
                currentHorizAngle = playerTrans.localEulerAngles.y;




                // == INVERSION CHECK ==

                if (invertGliderVert)
                {
                    inputVert = -inputVert;
                }

                if (invertGliderHoriz)
                {
                    inputHoriz = -inputHoriz;
                }


                // == UP / DOWN CALC ==

                if (inputVert > 0)
                {
                    // Only upward input is damped. With vertSpeedMultiplier 0.3, a full input of 1
                    // becomes 0.3, while an input of -1 stays -1.
                    dampenMultiplier = vertSpeedMultiplier;
                }

                inputVert = inputVert * dampenMultiplier;

                // Clamping keeps the scaled input within -1..1 even if vertSpeedMultiplier is
                // above 1.
                inputVert = Mathf.Clamp(inputVert, -1, 1);
                inputHoriz = Mathf.Clamp(inputHoriz, -1, 1);

                
                float newInput = NormalizeValue.Normalize(inputVert, -1, 1);
                float newInputZ = NormalizeValue.Normalize(inputHoriz, -1, 1, true);
                // Scaled by the frame's deltaTime, so the turn rate per second does not change with
                // frame rate.
                currentVertAngle -= inputVert * (rotSpeed * 10 * _handlingModifierVert) * Time.deltaTime;

                //Lease the vertical rotation based on speed
                if (inputVert > 0)
                {
                    // With positive input, the lift pull grows with newInput. With liftSpeed 25
                    // and liftMultiplier 0.4, the pull is about 25^1.4 ≈ 90.6 × newInput degrees
                    // per second, times liftValue.
                    currentVertAngle -= liftValue * (Mathf.Pow(liftSpeed, 1 + liftMultiplier) * newInput) * Time.deltaTime;
                }
                else
                {
                    // Otherwise the pull is constant. With the defaults this is 25 × 10 × 0.4 =
                    // 100 degrees per second, times liftValue.
                    currentVertAngle -= liftValue * liftSpeed * 10 * liftMultiplier * Time.deltaTime;
                }

                currentVertAngle = Mathf.Clamp(currentVertAngle, minAngle, maxAngle);


                //Turn the horizontal
                currentHorizAngle += inputHoriz * (rotSpeed * 10 * _handlingModifierHoriz) * Time.deltaTime;


                //Set new tilt
				if(Mathf.Abs(inputHoriz) > 0.35f)
				{
					// Roll only builds while the turn input is beyond 0.35, and it leans against
					// the turn direction. Below that, it eases back toward 0 at a rate of 2 ×
					// handling per second.
					currentZTilt -= inputHoriz * (rotSpeed * 5 * _handlingModifierHoriz) * Time.deltaTime;
				}
				else
				{
					currentZTilt = Mathf.Lerp(currentZTilt, 0, 2 * _handlingModifierHoriz * Time.deltaTime);
				}

                currentZTilt = Mathf.Clamp(currentZTilt, ZTiltClamp.x, ZTiltClamp.y);



                // Only the x angle of this transform is replaced, and its y and z are kept.
                transform.localEulerAngles = new Vector3(currentVertAngle, transform.localEulerAngles.y, transform.localEulerAngles.z);
                // Yaw and roll go on playerTrans, and its x is kept.
                playerTrans.localEulerAngles = new Vector3(playerTrans.localEulerAngles.x, currentHorizAngle, currentZTilt);
            }
        }
        else
        {
            if(!gm.playerManager._isPaused)
            {
                // Resetting to minAngle means the next glide starts from the lowest pitch value.
                currentVertAngle = minAngle;
                currentHorizAngle = 0;
                currentZTilt = 0;

                // Restores the local rotation recorded in Start.
                transform.localEulerAngles = originalRot;
            }
        }
    }
}
