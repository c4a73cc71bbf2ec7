// Stand-in for Unity's asset types Texture, Texture2D, Sprite, AudioClip, TextAsset, ScriptableObject, Material and Shader (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public float mipMapBias { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        // RGBA, 4 bytes a pixel, the bottom row first as Unity keeps them.
        byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>
        /// Decodes a PNG or JPG and takes its size; false, and the texture unchanged, when it can't.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            width = image.Width;
            height = image.Height;
            pixels = new byte[width * height * 4];
            int row = width * 4;
            for (int y = 0; y < height; y++)
            {
                Buffer.BlockCopy(image.Data, y * row, pixels, (height - 1 - y) * row, row);
            }
            return true;
        }

        /// <summary>
        /// (0, 0) is the bottom-left pixel; outside the texture the wrap mode repeats or clamps.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            int i = (Wrap(y, height) * width + Wrap(x, width)) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        /// <summary>
        /// u and v from 0 to 1 across the texture, blending the four nearest pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f;
            float y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x);
            int y0 = Mathf.FloorToInt(y);
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), x - x0);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), x - x0);
            return Color.Lerp(bottom, top, y - y0);
        }

        int Wrap(int i, int size)
        {
            return wrapMode == TextureWrapMode.Repeat ? (i % size + size) % size : Mathf.Clamp(i, 0, size - 1);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// In pixels from the rect's bottom-left corner, as Unity gives it.
        /// </summary>
        public Vector2 pivot { get; private set; }

        /// <summary>
        /// pivot is normalized: (0.5, 0.5) is the centre of rect.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Seconds.
        /// </summary>
        public float length { get; internal set; }
        public static AudioClip Create(string name, int samples, int channels, int frequency, bool stream) { return new AudioClip { name = name, length = (float)samples / frequency }; }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public string text
        {
            get { return new StreamReader(new MemoryStream(bytes)).ReadToEnd(); }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    /// <summary>
    /// Holds the properties set on it; nothing is drawn.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { object value; return properties.TryGetValue(name, out value) ? value as Texture : null; }
        public void SetInt(string name, int value) { properties[name] = value; }
        public int GetInt(string name) { object value; return properties.TryGetValue(name, out value) && value is int i ? i : 0; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }
}
