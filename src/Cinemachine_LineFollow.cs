/*
 * Returns a dolly-tracked virtual camera to the start of its path whenever the "Respawn" event
 * fires. Start caches the camera's Body-stage component. The listener is registered while the
 * object is enabled and removed when it is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

using Cinemachine;

public class Cinemachine_LineFollow : MonoBehaviour
{
    GameManager gm;
    public CinemachineVirtualCamera cam;
    public CinemachineComponentBase componentBase;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        cam = GetComponent<CinemachineVirtualCamera>();

        componentBase = cam.GetCinemachineComponent(CinemachineCore.Stage.Body);
        
    }


    private void OnEnable()
    {
        EventManager.StartListening("Respawn", ResetPos);
    }

    void OnDisable()
    {
        EventManager.StopListening("Respawn", ResetPos);
    }

    void ResetPos()
    {
        // If Respawn fires before Start has cached the component, componentBase is null, so the
        // type test fails and nothing happens. Any non-dolly body is left alone. For a dolly,
        // auto-dolly is switched off, the path position is set to 0, and auto-dolly is switched
        // back on.
        if (componentBase is CinemachineTrackedDolly)
        {
            Debug.Log("Reset Cinemachine Dolly Pos");
            (componentBase as CinemachineTrackedDolly).m_AutoDolly.m_Enabled = false;
            (componentBase as CinemachineTrackedDolly).m_PathPosition = 0;
            (componentBase as CinemachineTrackedDolly).m_AutoDolly.m_Enabled = true;
        }
    }
}
