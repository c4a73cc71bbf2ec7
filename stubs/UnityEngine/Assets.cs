// Stand-in for Unity's asset types Texture, Texture2D, Sprite, AudioClip, TextAsset, ScriptableObject, Material and Shader (headless engine stand-in).
using System;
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

        int Wrap(int i, int size)
        {
            return wrapMode == TextureWrapMode.Repeat ? (i % size + size) % size : Mathf.Clamp(i, 0, size - 1);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The whole texture: nothing reads the rect or the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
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
    /// Nothing is drawn, so the shader and the properties set on it are not kept.
    /// </summary>
    public class Material : Object
    {
        public Material(Shader shader)
        {
        }

        public void SetTexture(string name, Texture value) { }
        public void SetInt(string name, int value) { }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }
}
