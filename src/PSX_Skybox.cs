/*
 * Makes a RawImage act as a stepped skybox. In LateUpdate, the yaw of objRot and the x angle of
 * objRot_vert are turned into UV offsets, snapped to steps of 1/stepMultiplier, and the image is
 * counter-rolled by objRot_Z's z angle. Updates run every frame when there is no player manager,
 * and only while unpaused when there is one. When ScrollBG is called, it moves offset_Rot along a
 * curve over time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PSX_Skybox : MonoBehaviour
{
    public GameManager gm;
    [SerializeField]
    private Vector3 debugVec;
	public float stepMultiplier = 10f, speedMultiplier = 1, speedMultiplier_V= 1, speedMultiplier_Z = 1, bg_Width = 1f, bg_Height = 1f;
	public Transform objRot;
	public float offset_Rot;
	public Transform objRot_vert;
	public float offset_RotV;
	public Transform objRot_Z;
	private RawImage img;
	public Color texCol;

	[Header("Scroll")]
	public float scrollX;
	public AnimationCurve curve;
	private float time;

	// Use this for initialization
	void Start () {
		img = GetComponent<RawImage> ();
		gm = GameManager.Instance;
    }
    private void LateUpdate()
    {
        // Without a player manager there is no pause state to check, so the update always runs.
        if (gm.playerManager)
        {
            if(!gm.playerManager._isPaused)
            {
                RoundRotation(stepMultiplier);
                img.color = texCol;
                debugVec = objRot.eulerAngles;
                
            }
        }
        else
        {
            RoundRotation(stepMultiplier);
            img.color = texCol;
            debugVec = objRot.eulerAngles;
        }
    }



	public void RoundRotation(float multiplier)
	{
        // Get the angle that we need to get into the 0 - 1 range, and round it per the multiplier
        float yAngle = objRot_vert.rotation.eulerAngles.x * speedMultiplier_V;

        float rot = NormalizeValue.Normalize(objRot.rotation.eulerAngles.y * speedMultiplier, 0, 360);
        float rotV = NormalizeValue.Normalize(yAngle, 0, 180, true);

        // Snapping to steps works like this: with multiplier 10, a value of 0.47 becomes
        // floor(4.7) / 10 = 0.4, so the sky jumps in steps of 0.1.
        rot = Mathf.Floor(rot * multiplier) / multiplier;
        rotV = Mathf.Floor(rotV * multiplier) / multiplier;

		img.uvRect = new Rect(rot + offset_Rot, rotV + offset_RotV, bg_Width, bg_Height);
		// The z angle is negated so the image rolls opposite to objRot_Z.
		img.rectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, -objRot_Z.rotation.eulerAngles.z));
	}
	public void ScrollBG()
	{
		// time grows by scrollX per second, and the curve maps it to a horizontal offset.
		time += (Time.deltaTime * scrollX);
		offset_Rot = curve.Evaluate(time);

	}
}
