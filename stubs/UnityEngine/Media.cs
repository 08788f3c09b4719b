// Stand-in for the Unity engine: sprites, textures, materials, meshes, renderers, audio, WWW and
// animation. Nothing is drawn or heard: each keeps what is set on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] protected int m_Width, m_Height;
        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public float pixelsPerUnit = 100;
        /// <summary>
        /// Bounds are always centred on the origin here, because the pivot given to Create is
        /// dropped; Unity offsets the centre by the pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        [SerializeField] Vector2 mainTextureScale = Vector2.one;
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// The copy leaves the texture scale at one, while Unity copies every property of the
        /// source.
        /// </summary>
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
        /// <summary>
        /// The property name is ignored, so every texture shares one scale, unlike Unity, which
        /// keeps a scale for each texture property.
        /// </summary>
        public void SetTextureScale(string name, Vector2 scale) { mainTextureScale = scale; }
        public Vector2 GetTextureScale(string name) { return mainTextureScale; }
    }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Bounds bounds;
        public void RecalculateNormals() { }
        public void RecalculateTangents() { }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        /// <summary>
        /// Unlike Unity, reading material gives back the shared material itself and makes no copy
        /// for this renderer.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder;
        /// <summary>
        /// This is a zero-size box at the position, whatever is drawn; Unity's bounds cover the
        /// rendered geometry.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public override Bounds bounds
        {
            get
            {
                Vector3 size = sprite != null ? sprite.bounds.size : Vector3.zero;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public float widthMultiplier = 1;
        public bool useWorldSpace = true;
        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
        public void SetPositions(Vector3[] values) { positions = (Vector3[])values.Clone(); }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes the screen as a PNG; with no renderer, the picture is blank (white).</summary>
        public static void CaptureScreenshot(string filename)
        {
            int w = Screen.width, h = Screen.height;
            byte[] raw = new byte[(w * 3 + 1) * h];
            for (int y = 0; y < h; y++) for (int x = 0; x < w * 3; x++) raw[y * (w * 3 + 1) + 1 + x] = 255;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            chunk(png, "IHDR", be(w).Concat(be(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
            chunk(png, "IDAT", z.ToArray());
            chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(filename, png.ToArray());
            Debug.Log("[screen] captured " + filename);
        }
        static byte[] be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
        static void chunk(Stream s, string type, byte[] data)
        {
            byte[] head = Encoding.ASCII.GetBytes(type);
            s.Write(be(data.Length), 0, 4);
            s.Write(head, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(be((int)~crc), 0, 4);
        }
    }

    public class AudioClip : Object
    {
        public int samples, channels, frequency;
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop, playOnAwake;
        /// <summary>The stand-in's record of the clips played as one-shots, for a reader of the run.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unlike Unity, isPlaying stays true until Stop, since no time passes for the clip.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        /// <summary>
        /// volumeScale is ignored, and the clip is only recorded.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
    }

    /// <summary>Reads local files (file URLs); nothing is fetched from the network.</summary>
    public class WWW : IDisposable
    {
        public readonly string url;
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public WWW(string url)
        {
            this.url = url;
            try
            {
                Uri uri = new Uri(url);
                // Other URLs only set error, unlike Unity, which fetches them; the read happens in
                // the constructor, so isDone is true at once.
                if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath); else error = "no network";
            }
            catch (Exception ex) { error = ex.Message; }
        }
        /// <summary>Decodes the header of PCM WAV data into a clip of the right length.</summary>
        public AudioClip GetAudioClip()
        {
            byte[] b = bytes;
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
                throw new InvalidDataException("not a WAV file");
            int channels = 0, rate = 0, bits = 0, dataSize = 0;
            for (int pos = 12; pos + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ") { channels = BitConverter.ToInt16(b, pos + 10); rate = BitConverter.ToInt32(b, pos + 12); bits = BitConverter.ToInt16(b, pos + 22); }
                else if (id == "data") dataSize = Math.Min(size, b.Length - pos - 8);
                pos += 8 + size + (size & 1);
            }
            int frame = channels * bits / 8;
            return AudioClip.Create(Path.GetFileNameWithoutExtension(url), frame == 0 ? 0 : dataSize / frame, channels, rate, false);
        }
        public void Dispose() { }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;
    }
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public WrapMode wrapMode;
        public int layer;
        public float normalizedTime, speed = 1;
        public float length { get { return clip != null ? clip.length : 0; } }
    }
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing { get; private set; }
        public bool isPlaying { get { return playing != null; } }
        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode }; }
        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
        /// <summary>
        /// Play only records the name, and time never advances, so, unlike Unity, play does not end
        /// when the clip does.
        /// </summary>
        public bool Play(string name) { if (!states.ContainsKey(name)) return false; playing = name; return true; }
        public void Stop() { playing = null; }
        public void Sample() { }
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        /// <summary>
        /// No state machine runs here, so, unlike Unity, a trigger stays set until ResetTrigger.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        /// <summary>The host's call: whether a trigger is set and not yet taken by a state change.</summary>
        public bool IsTriggerSet(string name) { return triggers.Contains(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
    }
}
