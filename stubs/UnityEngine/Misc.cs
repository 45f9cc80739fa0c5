// Stand-in for the Unity engine (UnityEngine): rendering, particles, animation, audio, assets, enums and attributes (kept, not drawn or played).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319, Mouse0 = 323, Mouse1 = 324
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
        public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }

    // ---------- rendering ----------
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!sShaders.TryGetValue(name, out var s) || s == null) sShaders[name] = s = new Shader { name = name };
            return s;
        }
        public bool isSupported { get { return true; } }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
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
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public bool HasProperty(string name) { return true; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetInt(string name, int value) { floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out var v) ? v : Color.white; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out var v) ? v : Vector4.zero; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out var v) ? v : null; }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var k in m.floats) floats[k.Key] = k.Value; foreach (var k in m.colors) colors[k.Key] = k.Value; foreach (var k in m.vectors) vectors[k.Key] = k.Value; foreach (var k in m.textures) textures[k.Key] = k.Value; }
    }

    public class Renderer : Component
    {
        Material mShared, mInstance;
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material sharedMaterial { get { return mShared; } set { mShared = value; mInstance = null; } }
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
        public Material[] sharedMaterials { get { return mShared != null ? new[] { mShared } : new Material[0]; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool autodestruct { get; set; }
        public void Clear() { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = Math.Max(0, width); this.height = Math.Max(0, height); this.format = format;
            pixels = new Color[this.width * this.height];
        }
        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0) return Color.clear;
            x = Math.Max(0, Math.Min(width - 1, x)); y = Math.Max(0, Math.Min(height - 1, y)); return pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == pixels.Length) Array.Copy(colors, pixels, pixels.Length); }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
        public byte[] EncodeToPNG() { return new byte[0]; }
        public bool LoadImage(byte[] data) { return false; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        public void DiscardContents() { }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Camera : Behaviour
    {
        Matrix4x4? mProjection, mWorldToCamera;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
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
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (mWorldToCamera.HasValue) return mWorldToCamera.Value;
                var m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                return Matrix4x4.Scale(new Vector3(1, 1, -1)) * m;
            }
            set { mWorldToCamera = value; }
        }
        public void ResetProjectionMatrix() { mProjection = null; }
        public void ResetWorldToCameraMatrix() { mWorldToCamera = null; }
        public void Render() { }
        public static Camera main
        {
            get { return (Camera)Engine.FindAll(typeof(Camera), false).FirstOrDefault(c => ((Camera)c).CompareTag("MainCamera")); }
        }
        public static Camera[] allCameras { get { return Engine.FindAll(typeof(Camera), false).Cast<Camera>().ToArray(); } }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = worldToCameraMatrix.MultiplyPoint3x4(p);
            var c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
            float w = c.w != 0f ? c.w : 1f;
            return new Vector3((c.x / w + 1f) * 0.5f, (c.y / w + 1f) * 0.5f, -v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float h = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            var local = new Vector3((p.x * 2f - 1f) * h * aspect, (p.y * 2f - 1f) * h, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
        public Ray ViewportPointToRay(Vector3 p)
        {
            if (orthographic) { var o = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)); return new Ray(o, transform.forward); }
            var far = ViewportToWorldPoint(new Vector3(p.x, p.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
    }

    public static class GL
    {
        public static bool invertCulling { get; set; }
        public static void SetRevertBackfacing(bool revertBackFaces) { invertCulling = revertBackFaces; }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void Blit(Texture source, Material mat, int pass) { }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsGyroscope { get { return true; } }
        public static bool supportsVibration { get { return true; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string deviceModel { get { return "Stand-in phone"; } }
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static string operatingSystem { get { return "Android OS 4.4"; } }
    }

    // ---------- particles ----------
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float lifetime { get; set; }
            public float startLifetime { get; set; }
            public float size { get; set; }
            public float rotation { get; set; }
            public float angularVelocity { get; set; }
            public Color32 color { get; set; }
            public uint randomSeed { get; set; }
        }
        Particle[] particles = new Particle[0];
        bool playing, paused;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startRotation { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float startDelay { get; set; }
        public float gravityModifier { get; set; }
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public float time { get; set; }
        public int maxParticles { get; set; } = 1000;
        public int particleCount { get { return particles.Length; } }
        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing && !paused; } }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return playing || particles.Length > 0; }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playing = true; p.paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playing = false; p.paused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (var p in Systems(withChildren)) if (p.playing) p.paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.particles = new Particle[0]; }
        public void Simulate(float t) { }
        public void Emit(int count)
        {
            int n = Math.Max(0, Math.Min(maxParticles, particles.Length + count));
            var arr = new Particle[n]; Array.Copy(particles, arr, Math.Min(particles.Length, n));
            for (int i = particles.Length; i < n; i++)
                arr[i] = new Particle { position = transform.position, lifetime = startLifetime, startLifetime = startLifetime, size = startSize, color = startColor };
            particles = arr;
        }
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
        public bool IsTag(string tag) { return false; }
        public float normalizedTime { get; internal set; }
        public float length { get { return 1f; } }
        public int nameHash { get { return Animator.StringToHash(state ?? ""); } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        string mState = "";
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { mState = stateName ?? ""; }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = mState }; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (var c in name) h = h * 31 + c; return h; } }
    }

    // ---------- audio and assets ----------
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int frequency { get { return 44100; } }
        public int channels { get { return 1; } }
        public int samples { get { return (int)(length * 44100); } }
    }

    public class AudioSource : Behaviour
    {
        bool mPlaying; float mStart;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get { return mPlaying ? Time.unscaledTime - mStart : 0f; } set { mStart = Time.unscaledTime - value; } }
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
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { mPlaying = false; }
        public void Pause() { mPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class TextAsset : Object
    {
        public TextAsset() { text = ""; }
        public TextAsset(string text) { this.text = text ?? ""; }
        public string text { get; private set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
        public override string ToString() { return text; }
    }
}
