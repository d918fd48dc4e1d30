/*
 * Adds a glide mode to the FPSController movement pipeline, replacing normal walking and gravity.
 * Update turns gliding on in the Ending game state and off in any other, and copies it to the
 * glide camera, effects and the manager's _isGliding flag. While gliding, ExPreUpdate tilts the
 * model and locks turning. ExPreMoveCalc turns the glider's pitch into speed and dampening
 * multipliers, and ExPreMove integrates speed, blends in external forces and writes the move and
 * vertical velocity into the controller data.
 */
using UnityEngine;
using TheFirstPerson;
using DG.Tweening;


public class TFP_Glide : TFPExtension
{
    public bool gliding;
    public Transform gliderDirection;
    public Transform charModelPivot;

    public GliderData gliderData;
    GliderData lastGliderData;

    public GameObject gliderCam;
    public GameObject glideSparkle;

    [Header("Settings")]
    public float glideAcceleration = 1f;
    public float glideStartSpeed = 5f;
    public Vector2 glideClamp = new Vector2(0f, 6f);
    public float glideDampen = 0.5f;
    public float gliderDrag = 1f;
    public float minimumDrag;
    public float handlingModifierVert = 1f;
    public float handlingModifierHoriz = 1f;
    public float minGravity = 1f;
    public float liftOffset;
    public float liftStrength = 1f;
    public float externalForceDecay = 0.1f;
    public float externalForceMult = 1f;


    [Header("Current Stats")]
    public int externalActors;
    public float currentGlideSpeed;
    public float currentGlideSpeedNormalized;
    public float rawGlideMultiplier;
    public float currentGlideMultiplier;
    public float rawDampenMultiplier;
    public float currentDampenMultiplier;
    public float currentLiftMultiplier;
    public Vector3 targetAcceleration;
    public Vector3 targetExternalForce;
    public Vector3 currentExternalForce;
    public bool startExternalForceDecay;

    bool gliderHasClosed;

    /// <summary>
    /// Set on the first gliding frame after SetGliderData runs; cleared when turning is restored,
    /// so the next glide starts again from glideStartSpeed.
    /// </summary>
    bool glideStarted;

    GameManager gm;

    public GameObject killScript;
    /// <summary>
    /// One-shot flag that lets ExPreUpdate restore turning and orientation once after gliding ends.
    /// </summary>
    bool canEnableTurning;

    void Start()
    {
        
        gm = GameManager.Instance;
        
    }

    void Update()
    {
        // These toggles run before the state check below, so the camera and effects follow a
        // change in gliding one frame later.
        if (gliding == true)
        {
            killScript.SetActive(true);
            gliderCam.SetActive(true);
            glideSparkle.SetActive(true);
            gm.playerManager._isGliding = true;
        }
        else
        {
            killScript.SetActive(false);
            gliderCam.SetActive(false);
            glideSparkle.SetActive(false);

            gm.playerManager._isGliding = false;
        }

        
        // Setting gliding from anywhere else lasts only until the next Update, which forces it
        // back to match the game state.
        if (gm.gameState == GameManager.GameState.Ending && gliding == false)
        {
            Debug.Log("Started Gliding");
            gliding = true;
            gm.playerManager.ascendUnlocked = true;
        }

        if (gm.gameState != GameManager.GameState.Ending && gliding == true)
        {
            Debug.Log("Stopped Gliding");
            gliding = false;
            gm.playerManager.playerAnimator.Play("Grounded");
            gm.playerManager.ascendUnlocked = false;
        }
        
    }

    void OnEnable()
    {
        // ResetActors clears external forces whenever Player_Manager raises the Respawn event.
        EventManager.StartListening("Respawn", ResetActors);
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// While gliding and unpaused, keeps the model pitched 90 degrees past the glider direction and
    /// blocks controller turning. On the first unpaused frame after gliding stops, undoes this once
    /// and strips x and z tilt from the player, keeping only its yaw.
    /// </summary>
    public override void ExPreUpdate(ref TFPData data, TFPInfo info)
    {
        if (gliding == true && gm.playerManager._isPaused == false)
        {
            canEnableTurning = true;
            
            if (charModelPivot != null)
            {
                charModelPivot.localEulerAngles = new Vector3(gliderDirection.localEulerAngles.x + 90, gliderDirection.localEulerAngles.y, gliderDirection.localEulerAngles.z);
            }

            GetComponent<FPSController>().disableTurning = true;
        }
        else
        {
            if (canEnableTurning == true && gm.playerManager._isPaused == false)
            {
                canEnableTurning = false;
                glideStarted = false;
                if (charModelPivot != null)
                {
                    charModelPivot.localEulerAngles = Vector3.zero;
                }
                transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
                GetComponent<FPSController>().disableTurning = false;

            }
        }
    }

    


    /// <summary>
    /// The actor count is clamped at 0 before it decides whether the external force decays.
    /// </summary>
    public override void ExPreMove(ref TFPData data, TFPInfo info)
    {
        if (externalActors < 0)
        {
            externalActors = 0;
        }

        if (externalActors == 0)
        {
            startExternalForceDecay = true;
        }
        else
        {
            startExternalForceDecay = false;
        }

        if (gliding == true && gm.playerManager._isPaused == false)
        {
            gm.playerManager._isGliding = true;

            // First gliding frame: load the glider asset values, start at glideStartSpeed and
            // switch to the flying animation.
            if (glideStarted == false)
            {
                SetGliderData();
                currentGlideSpeed = glideStartSpeed;
                gm.playerManager.playerAnimator.Play("Flying");
                glideStarted = true;
            }

            //Engine Control

            currentGlideSpeed += glideAcceleration * currentGlideMultiplier * Time.deltaTime;
            // Example with glideAcceleration 1, multiplier 1, glideDampen 0.5, dampen multiplier 1
            // and a 0.02 s frame: speed changes by +0.02 − 0.01 = +0.01 per frame. The result is
            // then clamped to glideClamp, which is 0–6 by default.
            currentGlideSpeed -= glideDampen * currentDampenMultiplier * Time.deltaTime;
            currentGlideSpeed = Mathf.Clamp(currentGlideSpeed, glideClamp.x, glideClamp.y);

            currentGlideSpeedNormalized = NormalizeValue.Normalize(currentGlideSpeed, glideClamp.x, glideClamp.y);

            gm.playerManager.playerAnimator.SetFloat("FlightSpeed", currentGlideSpeedNormalized);

            currentLiftMultiplier = liftStrength * currentGlideSpeedNormalized + liftOffset;

            // Calculate Velocity Vector
            Vector3 velocityVect = gliderDirection.forward * currentGlideSpeed;
            velocityVect = new Vector3(velocityVect.x, velocityVect.y, velocityVect.z);

            // The external force moves at most 0.1 units per call toward the combined target,
            // regardless of frame time. With no actors left, decay toward targetAcceleration also
            // runs at externalForceDecay per call, so both steps can act in one frame.
            if (targetExternalForce.magnitude + targetAcceleration.magnitude > 0)
            {
                currentExternalForce = Vector3.MoveTowards(currentExternalForce, targetExternalForce + targetAcceleration, 0.1f);
            }

            if (startExternalForceDecay == true)
            {
                currentExternalForce = Vector3.MoveTowards(currentExternalForce, Vector3.zero + targetAcceleration, externalForceDecay);
            }

            if (currentExternalForce.magnitude <= 0)
            {
                currentExternalForce = Vector3.zero;
            }

            velocityVect += currentExternalForce * (externalForceMult);
            // The walking move is replaced entirely by the glide vector.
            data.currentMove = velocityVect;

            //Gravity Control
            float v = (info.gravity * data.gravMult * -currentGlideMultiplier);
            
            // v never drops below -minGravity: with minGravity 1, a result of -4 becomes -1, while
            // larger values pass through unchanged.
            v = Mathf.Clamp(v, -minGravity, float.MaxValue);
            
            // Replaces whatever vertical velocity the controller held this frame.
            data.yVel = v;
        }
    }

    public override void  ExPostMove(ref TFPData data, TFPInfo info)
    {
        
    }

    public override void ExPreMoveCalc(ref TFPData data, TFPInfo info)
    {
        if (gliding == true && gm.playerManager._isPaused == false)
        {
            // Angle between the player's local down and the glider's forward: pointing straight
            // down gives 0 degrees and a multiplier of 1, 45 degrees gives 0.5, and level or
            // upward gives 0 because InverseLerp clamps.
            rawGlideMultiplier = Mathf.InverseLerp(90f, 0f, Vector3.Angle(-transform.up, gliderDirection.forward));

            // Any dive moves the multiplier toward its target at 10 per second; with no dive it
            // falls back at gliderDrag per second.
            if (rawGlideMultiplier > 0)
            {
                currentGlideMultiplier = Mathf.MoveTowards(currentGlideMultiplier, rawGlideMultiplier, 10 * Time.deltaTime);
            }
            else
            {
                currentGlideMultiplier = Mathf.MoveTowards(currentGlideMultiplier, rawGlideMultiplier, gliderDrag * Time.deltaTime);
            }

            // Climbing raises dampening: facing 30 degrees up gives a dot of 0.5 plus minimumDrag.
            // Diving makes it negative, which turns the dampen term in ExPreMove into extra speed.
            rawDampenMultiplier = Vector3.Dot(Vector3.up, gliderDirection.forward) + minimumDrag;

            // Negative targets are approached at 10 per second, all others at gliderDrag per
            // second.
            if (rawDampenMultiplier < 0)
            {
                currentDampenMultiplier = Mathf.MoveTowards(currentDampenMultiplier, rawDampenMultiplier, 10 * Time.deltaTime);
            }
            else
            {
                currentDampenMultiplier = Mathf.MoveTowards(currentDampenMultiplier, rawDampenMultiplier, gliderDrag * Time.deltaTime);
            }
        }
    }

    void ResetActors()
    {
        externalActors = 0;
        targetExternalForce = Vector3.zero;
        currentExternalForce = Vector3.zero;        
    }

    /// <summary>
    /// Copies the tuning values from the assigned GliderData; with none assigned, the Inspector
    /// values stay in use. ExPreMove calls it once at the start of each glide.
    /// </summary>
    public void SetGliderData() 
    {
        if (gliderData != null)
        {
            Debug.Log("Glider Data Set");
            glideClamp = gliderData.GliderSpeed;
            glideAcceleration = gliderData.GlideAcceleration;
            glideDampen = gliderData.GlideDampen;
            minimumDrag = gliderData.MinimumDrag;
            glideStartSpeed = gliderData.GlideStartSpeed;
            handlingModifierVert = gliderData.HandlingModifierVert;
            handlingModifierHoriz = gliderData.HandlingModifierHoriz;
            liftStrength = gliderData.LiftStrength;
            liftOffset = gliderData.LiftOffset;
            externalForceDecay = gliderData.ExternalForceDecay;
            externalForceMult = gliderData.ExternalForceMultiplier;
        }
    }
}
