// Stand-in for Unity's Animator, audio (AudioSource, AudioClip, AudioListener), Camera, Renderer, Material, Shader, Font, GUIStyle, Texture2D and Sprite, plain, for the console host.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    // Records the state Play was asked for and keeps parameter values; nothing is animated.
    public class Animator : Behaviour
    {
        [NonSerialized] string m_State;
        [NonSerialized] Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        // Stand-in only (not Unity API): the state the last Play call recorded, null before any.
        public string playedState { get { return m_State; } }

        // Like Unity, an Animator on an inactive object does not take the state.
        public void Play(string stateName) { Play(stateName, -1); }
        public void Play(string stateName, int layer) { if (gameObject.activeInHierarchy) m_State = stateName; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        /// <summary>
        /// Unlike Unity, where a transition that uses up a trigger resets it, the stored true stays
        /// here until the same name is set again, since no state machine runs.
        /// </summary>
        public void SetTrigger(string name) { m_Parameters[name] = true; }
    }

    public class AudioClip : Object
    {
        readonly float m_Length;
        internal AudioClip(string name, float length) { this.name = name; m_Length = length; }
        public float length { get { return m_Length; } }

        // The length of a PCM .wav from its header; other formats are placeholders of length 0.
        internal static AudioClip Read(string name, byte[] data)
        {
            float length = 0;
            if (data.Length > 44 && data[0] == 'R' && data[8] == 'W')
            {
                int byteRate = BitConverter.ToInt32(data, 28);
                for (int p = 12; p + 8 <= data.Length; p += 8 + BitConverter.ToInt32(data, p + 4))
                    if (data[p] == 'd' && data[p + 1] == 'a' && data[p + 2] == 't' && data[p + 3] == 'a')
                    {
                        if (byteRate > 0) length = (float)BitConverter.ToInt32(data, p + 4) / byteRate;
                        break;
                    }
            }
            return new AudioClip(name, length);
        }
    }

    // Plays by the clock: isPlaying stays true until the clip's length has passed (in real time), or while looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_StartedAt, m_StartPos;

        float Elapsed { get { return Time.unscaledTime - m_StartedAt; } }
        public bool isPlaying
        {
            get { return m_Playing && isActiveAndEnabled && clip != null && (loop || m_StartPos + Elapsed < clip.length); }
        }
        public float time
        {
            get { return !m_Playing || clip == null ? m_StartPos : loop && clip.length > 0 ? (m_StartPos + Elapsed) % clip.length : Math.Min(m_StartPos + Elapsed, clip.length); }
            set { m_StartPos = value; m_StartedAt = Time.unscaledTime; }
        }
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_Playing = true;
            m_StartedAt = Time.unscaledTime;
        }
        public void Stop() { m_Playing = false; m_StartPos = 0; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
        internal static void Reset() { volume = 1f; pause = false; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Renderer : Component { }

    public class Material : Object
    {
        [NonSerialized] Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Shader shader { get; set; }
        public Color color { get { object v; return m_Properties.TryGetValue("_Color", out v) ? (Color)v : Color.white; } set { m_Properties["_Color"] = value; } }
        public void SetFloat(string name, float value) { m_Properties[name] = value; }
        public void SetTextureOffset(string name, Vector2 offset) { m_Properties[name + "_ST"] = offset; }
    }

    // Immediate-mode GUI style: only held in fields, nothing is drawn.
    [Serializable]
    public class GUIStyle { }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null when no shader has the given name; this stub never does, and gives a
        /// new Shader carrying that name for any string.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        readonly int m_Width, m_Height;
        readonly Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            m_Width = width; m_Height = height;
            m_Pixels = new Color[width * height];
        }
        static Texture2D s_White;
        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4) { name = "UnityWhite" };
                    for (int i = 0; i < 16; i++) s_White.m_Pixels[i] = Color.white;
                }
                return s_White;
            }
        }
        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }

        // Coordinates outside the texture wrap around (Unity's default Repeat mode); y = 0 is the bottom row.
        public Color GetPixel(int x, int y)
        {
            return m_Width == 0 || m_Height == 0 ? Color.clear : m_Pixels[((y % m_Height + m_Height) % m_Height) * m_Width + (x % m_Width + m_Width) % m_Width];
        }
        public void SetPixel(int x, int y, Color color)
        {
            // Unity clamps or repeats coordinates outside the texture by its wrap mode, and shows
            // the change only after Apply; here an out-of-range write is dropped and an in-range
            // one is seen by GetPixel at once.
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
        }

        // A non-interlaced 8-bit PNG is decoded; other PNGs and JPEGs give a blank texture of the size their header names.
        internal static Texture2D Decode(byte[] data)
        {
            if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
                for (int p = 2; p + 9 < data.Length; p += 2 + (data[p + 2] << 8 | data[p + 3]))
                    if (data[p + 1] >= 0xC0 && data[p + 1] <= 0xC2)
                        return new Texture2D(data[p + 7] << 8 | data[p + 8], data[p + 5] << 8 | data[p + 6]);
            if (data.Length < 33 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return new Texture2D(2, 2);
            int w = BigEndian(data, 16), h = BigEndian(data, 20), depth = data[24], type = data[25], interlace = data[28];
            var tex = new Texture2D(w, h);
            int channels = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : 4;
            if (depth != 8 || interlace != 0) return tex;
            var idat = new MemoryStream();
            byte[] palette = null, alpha = null;
            for (int p = 8; p + 8 <= data.Length;)
            {
                int len = BigEndian(data, p);
                string chunk = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                if (chunk == "IDAT") idat.Write(data, p + 8, len);
                else if (chunk == "PLTE") palette = data.Skip(p + 8).Take(len).ToArray();
                else if (chunk == "tRNS") alpha = data.Skip(p + 8).Take(len).ToArray();
                p += 12 + len;
            }
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] bytes = raw.ToArray();
            int stride = w * channels;
            var prev = new byte[stride];
            for (int row = 0; row < h; row++)
            {
                int start = row * (stride + 1);
                byte filter = bytes[start];
                var cur = new byte[stride];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0, x = bytes[start + 1 + i];
                    int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                    int pred = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                    cur[i] = (byte)(x + pred);
                }
                for (int col = 0; col < w; col++)
                {
                    int i = col * channels;
                    Color32 px;
                    if (type == 0) px = new Color32(cur[i], cur[i], cur[i], 255);
                    else if (type == 4) px = new Color32(cur[i], cur[i], cur[i], cur[i + 1]);
                    else if (type == 3) px = new Color32(palette[cur[i] * 3], palette[cur[i] * 3 + 1], palette[cur[i] * 3 + 2], alpha != null && cur[i] < alpha.Length ? alpha[cur[i]] : (byte)255);
                    else px = new Color32(cur[i], cur[i + 1], cur[i + 2], type == 6 ? cur[i + 3] : (byte)255);
                    tex.m_Pixels[(h - 1 - row) * w + col] = px;
                }
                prev = cur;
            }
            return tex;
        }

        static int BigEndian(byte[] d, int p) { return d[p] << 24 | d[p + 1] << 16 | d[p + 2] << 8 | d[p + 3]; }
    }

    public class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The pivot and pixelsPerUnit arguments are ignored here, while Unity keeps them on
            // the sprite.
            return new Sprite { m_Texture = texture, m_Rect = rect, name = texture.name };
        }
    }
}
