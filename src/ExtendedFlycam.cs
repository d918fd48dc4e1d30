/*
 * A free-flying camera that mouse and keyboard steer each frame, but only once three seconds of
 * real time have passed since startup. Mouse motion builds up yaw and pitch angles, and each frame
 * the rotation is rebuilt from them. The movement axes and the Q and E keys move the camera along
 * its own axes. Unscaled delta time keeps it working while the game is paused.
 */
using UnityEngine;

public class ExtendedFlycam : MonoBehaviour
{
    public float cameraSensitivity = 90;
    public float climbSpeed = 4;
    public float normalMoveSpeed = 10;
    public float slowMoveFactor = 0.25f;
    public float fastMoveFactor = 3;

    private float rotationX = 0.0f;
    private float rotationY = 0.0f;

    void Start()
    {

    }

    public void ResetPosition()
    {
        Debug.Log("Reset");
        transform.position = new Vector3(0, 1.3f, -13);
        // Zeroing the stored angles is needed, or the next Update would rebuild the old rotation.
        rotationX = rotationY = 0;
        transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
        transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
    }

    public void Quit()
    {
        Application.Quit();
    }

    void Update()
    {
        if (Time.realtimeSinceStartup > 3)
        {

            // Shift scales both look and movement speed, e.g. a fastMoveFactor of 3 triples both;
            // Shift wins when Control is also held.
            float moveSpeed = 1;
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                moveSpeed = fastMoveFactor;
            }
            else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                moveSpeed = slowMoveFactor;
            }

            rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * moveSpeed * Time.unscaledDeltaTime;
            rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * moveSpeed * Time.unscaledDeltaTime;
            rotationY = Mathf.Clamp(rotationY, -90, 90);

            transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
            // Yaw turns first and pitch is applied after it in the turned frame, so the horizon
            // never rolls.
            transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

            transform.position += transform.forward * normalMoveSpeed * moveSpeed * Input.GetAxis("Vertical") * Time.unscaledDeltaTime;
            transform.position += transform.right * normalMoveSpeed * moveSpeed * Input.GetAxis("Horizontal") * Time.unscaledDeltaTime;

            if (Input.GetKey(KeyCode.Q)) { transform.position += transform.up * climbSpeed * moveSpeed * Time.unscaledDeltaTime; }
            if (Input.GetKey(KeyCode.E)) { transform.position -= transform.up * climbSpeed * moveSpeed * Time.unscaledDeltaTime; }

            if (Input.GetKeyDown(KeyCode.End))
            {
                Debug.Log(string.Format("End {0}", Cursor.lockState));
                // Any state other than Confined, Locked included, becomes Confined.
                Cursor.lockState = Cursor.lockState == CursorLockMode.Confined ? CursorLockMode.None : CursorLockMode.Confined;
            }
        }
    }
}
