// Stand-in for Unity's rendering, audio, animation and particles (not Unity): inert, values set are read back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's texture, material, renderer, camera, GL, animation, particle and audio
    /// types with no drawing or sound. Values set are kept and read back. Timed states (movie,
    /// animation, audio) end by comparing Engine.Now with the time they started.
    /// </summary>
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public class Texture : Object
    {
        internal int w = 64, h = 64;

        public FilterMode filterMode = FilterMode.Bilinear;

        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    /// <summary>A texture that keeps its pixels (clear until set).</summary>
    public sealed class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }

        /// <summary>The pixel at (x, y), coordinates wrapping around as with Unity's default Repeat mode.</summary>
        public Color GetPixel(int x, int y)
        {
            if (_pixels == null || w <= 0 || h <= 0) return Color.clear;
            return _pixels[Wrap(y, h) * w + Wrap(x, w)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (w <= 0 || h <= 0) return;
            if (_pixels == null) _pixels = new Color[w * h];
            _pixels[Wrap(y, h) * w + Wrap(x, w)] = color;
        }

        /// <summary>
        /// Apply sends nothing anywhere and the pixels stay in the managed array, while Unity
        /// uploads them to the GPU.
        /// </summary>
        public void Apply() { }

        private static int Wrap(int v, int n) { return ((v % n) + n) % n; }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTextureFormat format;

        public RenderTexture(int width, int height, int depth)
        {
            w = width;
            h = height;
        }

        public bool isPowerOfTwo { get; set; }

        /// <summary>
        /// Create allocates nothing and always returns true, while Unity creates the texture on the
        /// GPU.
        /// </summary>
        public bool Create() { return true; }

        public void Release() { }
    }

    /// <summary>A movie: Play starts it and it ends after its duration (5 s, an intro clip's length) of frames; nothing is shown.</summary>
    public sealed class MovieTexture : Texture
    {
        internal float duration = 5f;
        private double _start = -1;
        private bool _playing;

        /// <summary>
        /// The movie ends when duration (5 s unless set) has passed since Play, whatever the clip,
        /// while Unity plays the actual movie.
        /// </summary>
        public bool isPlaying { get { return _playing && Engine.Now < _start + duration; } }

        public void Play()
        {
            if (!_playing) _start = Engine.Now;
            _playing = true;
        }

        public void Stop() { _playing = false; }
    }

    public sealed class Shader : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        public Color color = Color.white;

        /// <summary>
        /// The shader source is ignored here, while Unity builds the material from it; the Shader
        /// overload below likewise keeps nothing.
        /// </summary>
        public Material(string contents) { }
        public Material(Shader shader) { }
        public Material(Material source)
        {
            color = source.color;
            _textures = new Dictionary<string, Texture>(source._textures);
        }

        public Texture mainTexture { get { return GetTex("_MainTex"); } set { _textures["_MainTex"] = value; } }

        public void SetTexture(string propertyName, Texture texture) { _textures[propertyName] = texture; }

        private Texture GetTex(string propertyName)
        {
            Texture t;
            return _textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public bool SetPass(int pass) { return true; }
    }

    public class Renderer : Component
    {
        private Material _material;
        private bool _enabled = true;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        /// <summary>This renderer's own material (created on first use).</summary>
        public Material material
        {
            get
            {
                if (_material == null) _material = new Material((Shader)null) { name = name + " material" };
                return _material;
            }
            set { _material = value; }
        }

        /// <summary>World box: the object's position and scale (a unit cube).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override void OnCloned() { if (_material != null) _material = new Material(_material) { name = _material.name }; }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>A camera: a perspective view (60 degrees) from its transform, used for WorldToScreenPoint and ScreenPointToRay.</summary>
    public sealed class Camera : Behaviour
    {
        internal float fieldOfView = 60f;

        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The first live camera tagged MainCamera, else the first live camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                // When no enabled camera is tagged MainCamera, this falls back to the first
                // enabled camera, while Unity's Camera.main returns null.
                return all.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        public static Camera[] allCameras
        {
            get { return Engine.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray(); }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        private float Focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        /// <summary>Screen pixels (y up) of a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(Screen.width / 2f + local.x / z * Focal, Screen.height / 2f + local.y / z * Focal, local.z);
        }

        /// <summary>The ray from the camera through a screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 dir = new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    /// <summary>Immediate drawing: inert.</summary>
    public sealed class GL
    {
        public const int QUADS = 7;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void LoadOrtho() { }
        public static void LoadPixelMatrix() { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    /// <summary>Editor drawing: inert.</summary>
    public sealed class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public class TrackedReference
    {
    }

    public sealed class AnimationState : TrackedReference
    {
        public string name;
        public WrapMode wrapMode;
    }

    public sealed class AnimationClip : Object
    {
        internal float length = 1f;
    }

    /// <summary>Animations: none unless added; Play of an unknown one returns false, as Unity does. A prefab's clone plays its clip at once, for the clip's length (1 s for placeholders).</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> _states = new List<AnimationState>();
        private string _playing;
        private double _start = double.NegativeInfinity;

        public AnimationClip clip;

        public bool isPlaying { get { return _playing != null || clip != null && Engine.Now < _start + clip.length; } }

        /// <summary>
        /// Only the name is recorded: mode is ignored and nothing animates.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            if (!_states.Any(s => s.name == animation)) return false;
            _playing = animation;
            return true;
        }

        public IEnumerator GetEnumerator() { return _states.ToList().GetEnumerator(); }

        internal override void OnCloned()
        {
            _states = _states.Select(s => new AnimationState { name = s.name, wrapMode = s.wrapMode }).ToList();
            _start = Engine.Now;
        }
    }

    /// <summary>Particles: none are simulated; the settings are kept.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEnergy = 1f;
        public float maxEnergy = 1f;
    }

    public sealed class AudioClip : Object
    {
        internal float length = 1f;
    }

    public class AudioBehaviour : Behaviour
    {
    }

    /// <summary>Audio: nothing is heard; a clip plays for its length (1 s for placeholders) unless it loops.</summary>
    public sealed class AudioSource : AudioBehaviour
    {
        private bool _playing;
        private double _start;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || Engine.Now < _start + clip.length); }
        }

        public void Play()
        {
            _playing = true;
            _start = Engine.Now;
        }

        public void Stop() { _playing = false; }

        public void Pause() { _playing = false; }

        /// <summary>
        /// The clip and volumeScale are ignored here, while Unity plays the clip once over what is
        /// already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class Font : Object
    {
    }

    public class GUIElement : Behaviour
    {
    }

    public sealed class GUIText : GUIElement
    {
        private Material _material;

        public string text = "";
        public Font font;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public Vector2 pixelOffset;

        public Material material
        {
            get
            {
                if (_material == null) _material = new Material((Shader)null);
                return _material;
            }
            set { _material = value; }
        }
    }

    public sealed class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public Texture texture;
    }
}
