/*
 * Turns this object every frame relative to a camera, either copying the camera's forward
 * direction or looking at it, and falls back to the main camera when none is assigned.
 */
using UnityEngine;

public class FacePlayer : MonoBehaviour
{
    public Transform MyCameraTransform;
    public bool alignNotLook = true;
    public bool yLock = true;

    Transform MyTransform;

    // Use this for initialization
    void Start()
    {
        MyTransform = transform;
        if (!MyCameraTransform) {
            MyCameraTransform = Camera.main.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (MyCameraTransform != null) {
			if(alignNotLook)
			{
				MyTransform.forward = MyCameraTransform.forward;
			}
			else
			{
				if(yLock){
					MyTransform.LookAt(MyCameraTransform);
					// Keeps only the yaw and adds 180 degrees, so the object stays upright with
					// its forward pointing away from the camera.
					MyTransform.eulerAngles = new Vector3(0,MyTransform.eulerAngles.y + 180,0);
				}
				else
				{
					MyTransform.LookAt(MyCameraTransform, Vector3.up);
				}
			}
        }
    }
}
