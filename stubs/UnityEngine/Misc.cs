// Stand-in for the Unity engine (UnityEngine): rendering, particles, animation, audio, assets, enums and attributes (kept, not drawn or played).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
    public enum FilterMode { Bilinear = 1 }
    public enum TextureFormat { RGB24 = 3 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    [Flags]
    public enum HideFlags { DontSave = 52, HideAndDontSave = 61 }
    public enum KeyCode
    {
        Escape = 27
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
    }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }

    // ---------- rendering ----------
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Any non-null name gets a shader here, created on first request and then reused,
            // whereas Unity's Shader.Find returns null for a shader it cannot find.
            if (!sShaders.TryGetValue(name, out var s) || s == null) sShaders[name] = s = new Shader { name = name };
            return s;
        }
        /// <summary>
        /// This is fixed to true here, whereas Unity reports whether the current graphics hardware
        /// can run the shader.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if ((object)source == null) return;
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (var k in source.floats) floats[k.Key] = k.Value;
            foreach (var k in source.colors) colors[k.Key] = k.Value;
            foreach (var k in source.vectors) vectors[k.Key] = k.Value;
            foreach (var k in source.textures) textures[k.Key] = k.Value;
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out var v) ? v : Color.white; }
    }

    public class Renderer : Component
    {
        Material mShared, mInstance;
        public bool enabled { get; set; } = true;
        public Material material
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = mShared != null ? new Material(mShared) { name = mShared.name + " (Instance)" } : new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse (Instance)" };
                    mShared = mInstance;
                }
                return mInstance;
            }
            set { mShared = mInstance = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = Math.Max(0, width); this.height = Math.Max(0, height); this.format = format;
            pixels = new Color[this.width * this.height];
        }
        /// <summary>
        /// This does nothing here, whereas Unity copies pixels from the active render target into
        /// the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// This gives an empty array here, whereas Unity returns the texture encoded as PNG bytes.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public int depth { get; set; }
        /// <summary>
        /// Each call makes a new texture here, and ReleaseTemporary does nothing, whereas Unity
        /// hands out textures from a pool and takes them back on release.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Camera : Behaviour
    {
        Matrix4x4? mProjection;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (mProjection.HasValue) return mProjection.Value;
                if (orthographic) { float h = orthographicSize, w = h * aspect; return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane); }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { mProjection = value; }
        }
        public void ResetProjectionMatrix() { mProjection = null; }
        /// <summary>
        /// This does nothing here because the stub keeps no world-to-camera matrix.
        /// </summary>
        public void ResetWorldToCameraMatrix() { }
    }

    public static class GL
    {
        public static bool invertCulling { get; set; }
        public static void SetRevertBackfacing(bool revertBackFaces) { invertCulling = revertBackFaces; }
    }

    public static class Graphics
    {
        /// <summary>
        /// No overload copies anything here, whereas Unity draws the source into the destination,
        /// through the material when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn here, whereas Unity draws on screen during OnGUI.
        /// </summary>
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// This does nothing here, whereas Unity combines the static meshes under the root.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Both values are fixed to true here, whereas Unity reports what the running platform
        /// supports.
        /// </summary>
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
    }

    // ---------- particles ----------
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }
        Particle[] particles = new Particle[0];
        bool playing, paused;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public int maxParticles { get; set; } = 1000;
        public bool isPlaying { get { return playing && !paused; } }
        public bool isStopped { get { return !playing && !paused; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        public void Play() { Play(true); }
        /// <summary>
        /// Only the flags change here and no particles are emitted, so GetParticles returns only
        /// what SetParticles stored.
        /// </summary>
        public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playing = true; p.paused = false; } }
        public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playing = false; p.paused = false; } }
        public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.particles = new Particle[0]; }
        public int GetParticles(Particle[] output)
        {
            if (output == null) return 0;
            int n = Math.Min(output.Length, particles.Length); Array.Copy(particles, output, n); return n;
        }
        public void SetParticles(Particle[] input, int size)
        {
            int n = input == null ? 0 : Math.Max(0, Math.Min(Math.Min(size, input.Length), maxParticles));
            particles = new Particle[n]; if (n > 0) Array.Copy(input, particles, n);
        }
    }

    // ---------- animation ----------
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return name != null && state != null && (name == state || name.EndsWith("." + state, StringComparison.Ordinal)); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        string mState = "";
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        /// <summary>
        /// Only the state name is recorded here and no transitions run.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { mState = stateName ?? ""; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = mState }; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        /// <summary>
        /// A trigger is kept as a bool that stays true until ResetTrigger, whereas Unity clears a
        /// trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
    }

    // ---------- audio and assets ----------
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        bool mPlaying; float mStart;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        // Plays in real time: a non-looping clip ends after clip.length / |pitch| seconds.
        public bool isPlaying
        {
            get
            {
                if (!mPlaying || clip == null) return false;
                if (loop) return true;
                float p = Math.Abs(pitch); if (p < 1e-4f) return true;
                return Time.unscaledTime - mStart < clip.length / p;
            }
        }
        public void Play() { if (clip == null) return; mPlaying = true; mStart = Time.unscaledTime; }
        public void Stop() { mPlaying = false; }
    }

    public class TextAsset : Object
    {
        public TextAsset() { text = ""; }
        public TextAsset(string text) { this.text = text ?? ""; }
        public string text { get; private set; }
        public override string ToString() { return text; }
    }
}
