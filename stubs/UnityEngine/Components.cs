// Stand-in for UnityEngine's audio, animator, rendering, particle, light, terrain and UI-data components.
// Nothing is heard or drawn: each keeps its state so the host can read what was played and shown.
// Plain stand-in, not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A named clip with a length; AudioClip.Create makes one.</summary>
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 1;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency, frequency = frequency, channels = channels };
    }

    /// <summary>Keeps clip, volume and pitch; isPlaying from Play until the clip's length has passed (pitch-scaled) or Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, maxDistance = 500f;
        public bool loop, playOnAwake = true;
        public int priority = 128;
        /// <summary>
        /// This is a plain field that playback never moves, unlike Unity, where it reports the
        /// clip's play position.
        /// </summary>
        public float time;
        float startedAt = float.NegativeInfinity;
        bool playing;
        /// <summary>(host) Every Play and PlayOneShot: the clip, volume, pitch and world position at that moment.</summary>
        public readonly List<(AudioClip clip, float volume, float pitch, Vector3 position, bool oneShot)> played = new List<(AudioClip, float, float, Vector3, bool)>();
        void Awake() { if (playOnAwake && clip != null && enabled) Play(); }
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (loop) return true;
                return Time.unscaledTime - startedAt < clip.length / Mathf.Max(Mathf.Abs(pitch), 1e-3f);
            }
        }
        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
            played.Add((clip, volume, pitch, transform.position, false));
        }
        /// <summary>
        /// The delay is ignored and the clip starts at once, unlike Unity, which waits that many
        /// samples before playing.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) => played.Add((c, volume * volumeScale, pitch, transform.position, true));
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause here is the same as Stop, unlike Unity, where a paused source keeps its place and
        /// can carry on from it.
        /// </summary>
        public void Pause() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// Compares the stored string exactly, unlike Unity, which also matches the state's full
        /// path with its layer name.
        /// </summary>
        public bool IsName(string name) => state == name;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Always one second here, unlike Unity, which gives the length of the current state.
        /// </summary>
        public float length => 1f;
    }
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    /// <summary>States change only through Play/CrossFade calls or the host; parameters and IK values are kept.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<AvatarIKGoal, (Vector3 pos, Quaternion rot, float pw)> ik = new Dictionary<AvatarIKGoal, (Vector3, Quaternion, float)>();
        public float speed = 1f;
        /// <summary>(host) The current state of layer 0.</summary>
        public string currentState = "";
        float stateTime;
        /// <summary>(host) Every state asked for, in order.</summary>
        public readonly List<string> stateHistory = new List<string>();
        public Vector3 lookAtPosition { get; private set; }
        public float lookAtWeight { get; private set; }
        public void SetState(string s) { currentState = s; stateTime = 0; stateHistory.Add(s); }
        public void Play(string state, int layer = -1, float normalizedTime = 0f) => SetState(state);
        /// <summary>
        /// The switch is immediate and duration, layer and offset are ignored, unlike Unity, which
        /// blends into the new state over that time.
        /// </summary>
        public void CrossFade(string state, float duration, int layer = -1, float offset = 0f) => SetState(state);
        public void CrossFadeInFixedTime(string state, float duration, int layer = -1, float offset = 0f) => SetState(state);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = currentState, normalizedTime = stateTime };
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public void SetFloat(string n, float v) => parameters[n] = v;
        /// <summary>
        /// Damping is ignored and the value is set at once, unlike Unity, which eases toward it
        /// over the damp time.
        /// </summary>
        public void SetFloat(string n, float v, float damp, float dt) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0f;
        /// <summary>
        /// The trigger stays set until ResetTrigger, since no state machine here consumes it as
        /// Unity's transitions do.
        /// </summary>
        public void SetTrigger(string n) => parameters[n] = "trigger";
        public void ResetTrigger(string n) => parameters.Remove(n);
        /// <summary>(host) Whether a trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string n) => parameters.TryGetValue(n, out var v) && (v as string) == "trigger";
        public void SetIKPosition(AvatarIKGoal g, Vector3 p) { var v = IK(g); ik[g] = (p, v.rot, v.pw); }
        public void SetIKRotation(AvatarIKGoal g, Quaternion r) { var v = IK(g); ik[g] = (v.pos, r, v.pw); }
        public void SetIKPositionWeight(AvatarIKGoal g, float w) { var v = IK(g); ik[g] = (v.pos, v.rot, w); }
        public (Vector3 pos, Quaternion rot, float pw) IK(AvatarIKGoal g) => ik.TryGetValue(g, out var v) ? v : (Vector3.zero, Quaternion.identity, 0f);
        public void SetLookAtPosition(Vector3 p) => lookAtPosition = p;
        public void SetLookAtWeight(float w, float body = 0f, float head = 1f, float eyes = 0f, float clamp = 0.5f) => lookAtWeight = w;
        internal static void Advance()
        {
            foreach (var a in Engine.components.OfType<Animator>().ToList())
            {
                if (!a.isActiveAndEnabled) continue;
                a.stateTime += Time.deltaTime * a.speed;
                // OnAnimatorIK goes to every active, enabled animator's object each frame, unlike
                // Unity, which sends it only for layers with an IK pass.
                Messages.SendTo(a.gameObject, "OnAnimatorIK", 0);
            }
        }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D() { }
    }
    public class Sprite : Object { public Texture2D texture; }

    /// <summary>Named colour, float, vector and texture properties, with offsets and scales per texture.</summary>
    public class Material : Object
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; name = m.name; }
        public Material() { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 o) => props[n + "_ST.offset"] = o;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST.offset", Vector2.zero);
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
        public void Clear() => props.Clear();
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => Get(n, Color.clear);
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        internal MaterialPropertyBlock Copy() { var b = new MaterialPropertyBlock(); foreach (var kv in props) b.props[kv.Key] = kv.Value; return b; }
        internal void CopyFrom(MaterialPropertyBlock o) { props.Clear(); foreach (var kv in o.props) props[kv.Key] = kv.Value; }
    }

    /// <summary>material and materials give this renderer's own copies; property blocks are kept whole and per material index.</summary>
    public class Renderer : Component
    {
        internal bool rendererEnabled = true;
        public bool enabled { get => rendererEnabled; set => rendererEnabled = value; }
        public Material[] sharedMaterials = new Material[0];
        bool instanced;
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        readonly Dictionary<int, MaterialPropertyBlock> indexed = new Dictionary<int, MaterialPropertyBlock>();
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; instanced = false; }
        }
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
        }
        public Material material
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; Instance(); return sharedMaterials[0]; }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])sharedMaterials.Clone(); }
            set { sharedMaterials = (Material[])value.Clone(); instanced = true; }
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.CopyFrom(block);
        public void SetPropertyBlock(MaterialPropertyBlock src) { if (src == null) block.Clear(); else block.CopyFrom(src); }
        public void GetPropertyBlock(MaterialPropertyBlock dest, int index) { if (indexed.TryGetValue(index, out var b)) dest.CopyFrom(b); else dest.Clear(); }
        public void SetPropertyBlock(MaterialPropertyBlock src, int index) => indexed[index] = src.Copy();
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
        internal Mesh Copy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), colors = (Color[])colors.Clone() };
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool own;
        /// <summary>This filter's own copy of the shared mesh, made on first use.</summary>
        public Mesh mesh
        {
            get { if (!own && sharedMesh != null) { sharedMesh = sharedMesh.Copy(); own = true; } return sharedMesh; }
            set { sharedMesh = value; own = true; }
        }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f, range = 10f;
        public LightType type = LightType.Point;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public bool loop;
        public float startWidth = 1f, endWidth = 1f;
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
        /// <summary>
        /// Only two points are held and there is no positionCount, so unlike Unity the line cannot
        /// be given more or fewer points.
        /// </summary>
        public int GetPositions(Vector3[] into) { Array.Copy(points, into, Mathf.Min(points.Length, into.Length)); return points.Length; }
    }

    /// <summary>Particles are counted, not drawn: Play, Stop, isPlaying, every Emit with its parameters, colour over lifetime.</summary>
    public class ParticleSystem : Component
    {
        bool playing;
        public bool playOnAwake = true;
        /// <summary>(host) Every Emit call's parameters and count.</summary>
        public readonly List<(EmitParams p, int count)> emitted = new List<(EmitParams, int)>();
        public int playCount { get; private set; }
        readonly MainModule mainModule = new MainModule();
        readonly ColorOverLifetimeModule colorModule = new ColorOverLifetimeModule();
        readonly EmissionModule emissionModule = new EmissionModule();
        void Awake() { if (playOnAwake) { playing = true; } }
        public bool isPlaying => playing;
        /// <summary>
        /// A paused system reports isStopped here; Unity keeps pause apart, with isPaused.
        /// </summary>
        public bool isStopped => !playing;
        public MainModule main => mainModule;
        public ColorOverLifetimeModule colorOverLifetime => colorModule;
        public EmissionModule emission => emissionModule;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; playCount++; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) { p.playing = true; p.playCount++; } }
        public void Stop() { playing = false; foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.playing = false; }
        /// <summary>
        /// Pause leaves child systems playing, unlike Unity, whose Pause also pauses children by
        /// default.
        /// </summary>
        public void Pause() => playing = false;
        public void Clear() => emitted.Clear();
        public void Emit(int count) => emitted.Add((new EmitParams(), count));
        public void Emit(EmitParams p, int count) => emitted.Add((p, count));

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startSize { get; set; }
            public float startLifetime { get; set; }
        }
        public class MainModule
        {
            public MinMaxCurve startSize = new MinMaxCurve(1f), startLifetime = new MinMaxCurve(5f);
            public float duration = 5f;
            public bool loop = true;
        }
        public class ColorOverLifetimeModule { public bool enabled; public MinMaxGradient color = new MinMaxGradient(new Gradient()); }
        public class EmissionModule { public bool enabled = true; }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;
            public MinMaxGradient(Color c) { color = c; gradient = null; }
            public MinMaxGradient(Gradient g) { gradient = g; color = Color.white; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
            public static implicit operator MinMaxGradient(Gradient g) => new MinMaxGradient(g);
        }
    }

    /// <summary>Heights are flat; size, alphamaps and layers are set by the host.</summary>
    public class TerrainLayer : Object { public Texture2D diffuseTexture; }
    public class TerrainData : Object
    {
        public Vector3 size = new Vector3(100, 10, 100);
        float[,,] maps = new float[1, 1, 1];
        public TerrainLayer[] terrainLayers = new TerrainLayer[0];
        public int alphamapWidth => maps.GetLength(1);
        public int alphamapHeight => maps.GetLength(0);
        public int alphamapLayers => maps.GetLength(2);
        /// <summary>[y, x, layer], as Unity orders alphamaps.</summary>
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            // Writing at (0, 0) replaces the whole map with a copy of the given array, its size
            // and layer count included, unlike Unity, where the alphamap size stays fixed and only
            // that region is written.
            if (x == 0 && y == 0) { maps = (float[,,])map.Clone(); return; }
            for (int j = 0; j < map.GetLength(0); j++) for (int i = 0; i < map.GetLength(1); i++) for (int l = 0; l < map.GetLength(2); l++) maps[y + j, x + i, l] = map[j, i, l];
        }
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || x + width > alphamapWidth || y + height > alphamapHeight) throw new ArgumentException("Trying to access out-of-bounds terrain alphamap information.");
            var r = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++) for (int i = 0; i < width; i++) for (int l = 0; l < alphamapLayers; l++) r[j, i, l] = maps[y + j, x + i, l];
            return r;
        }
    }
    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Exposed float parameters by name; TransitionTo records the snapshot.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
        public AudioMixerSnapshot current { get; internal set; }
        /// <summary>(host) Exposes a parameter with its value.</summary>
        public void Expose(string name, float value) => exposed[name] = value;
        public bool SetFloat(string name, float value) { if (!exposed.ContainsKey(name)) return false; exposed[name] = value; return true; }
        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
        /// <summary>
        /// Any name gives a new snapshot here, unlike Unity, which returns null for a name the
        /// mixer lacks; each call gives a separate object, so lastTransition is kept per object.
        /// </summary>
        public AudioMixerSnapshot FindSnapshot(string name) => new AudioMixerSnapshot { name = name, audioMixer = this };
    }
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        /// <summary>(host) The transition time of the last TransitionTo, or -1.</summary>
        public float lastTransition { get; private set; } = -1f;
        /// <summary>
        /// The transition is recorded at once, with no blend over timeToReach as in Unity.
        /// </summary>
        public void TransitionTo(float timeToReach) { lastTransition = timeToReach; if (audioMixer != null) audioMixer.current = this; }
    }
}
