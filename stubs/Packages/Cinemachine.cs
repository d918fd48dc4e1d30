// Plain stand-in for Cinemachine: virtual cameras with a priority and a look-at target, and the
// pipeline components found by stage on the same object. No camera is blended or driven.
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public static class CinemachineCore { public enum Stage { Body, Aim, Noise, Finalize } }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;
        public int Priority { get => m_Priority; set => m_Priority = value; }
        public Transform m_LookAt, m_Follow;
        public Transform LookAt { get => m_LookAt; set => m_LookAt = value; }
        public Transform Follow { get => m_Follow; set => m_Follow = value; }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        /// <summary>The component of that stage on this camera's object.</summary>
        public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage) =>
            GetComponents<CinemachineComponentBase>().FirstOrDefault(c => c.Stage == stage);
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
    }

    public class CinemachineMixingCamera : CinemachineVirtualCameraBase
    {
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
        public abstract CinemachineCore.Stage Stage { get; }
    }

    public class CinemachineTrackedDolly : CinemachineComponentBase
    {
        [System.Serializable]
        public struct AutoDolly { public bool m_Enabled; }
        public float m_PathPosition;
        public AutoDolly m_AutoDolly;
        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Body;
    }

}
