// Plain stand-in for the HauntedPSX render pipeline's volume components and Unity's Volume/VolumeProfile:
// parameters with a value, found in a profile by type. Nothing is rendered.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Rendering
{
    public class VolumeParameter<T> { public T value; public VolumeParameter(T v = default) { value = v; } }
    public class BoolParameter : VolumeParameter<bool> { public BoolParameter(bool v = false) : base(v) { } }
    public class IntParameter : VolumeParameter<int> { public IntParameter(int v = 0) : base(v) { } }
    public class FloatParameter : VolumeParameter<float> { public FloatParameter(float v = 0) : base(v) { } }
    public class VolumeComponent : ScriptableObject { public bool active = true; }
    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();
        public bool TryGet<T>(out T component) where T : VolumeComponent { component = components.OfType<T>().FirstOrDefault(); return component != null; }
        public T Add<T>() where T : VolumeComponent { var c = CreateInstance<T>(); components.Add(c); return c; }
    }
    public class Volume : MonoBehaviour
    {
        public float weight = 1f, priority;
        public VolumeProfile sharedProfile;
        /// <summary>
        /// This returns sharedProfile itself, making one if it is null, so edits made through
        /// profile change the shared profile. In Unity, profile returns a copy of the shared
        /// profile that belongs to this Volume alone.
        /// </summary>
        public VolumeProfile profile { get { if (sharedProfile == null) sharedProfile = ScriptableObject.CreateInstance<VolumeProfile>(); return sharedProfile; } set => sharedProfile = value; }
    }
}

namespace HauntedPSX.RenderPipelines.PSX.Runtime
{
    using UnityEngine.Rendering;
    public class CameraVolume : VolumeComponent
    {
        public IntParameter targetRasterizationResolutionWidth = new IntParameter(320);
        public IntParameter targetRasterizationResolutionHeight = new IntParameter(240);
    }
    public class CathodeRayTubeVolume : VolumeComponent { public BoolParameter isEnabled = new BoolParameter(false); }
    public class TonemapperVolume : VolumeComponent { public FloatParameter graypointOut = new FloatParameter(1f); }
}
