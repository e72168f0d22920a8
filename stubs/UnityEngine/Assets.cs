// Stand-in for Unity's assets and rendering: textures (PNG and JPEG through StbImageSharp), the screen
// picture, asset bundles in this stand-in's own text format, audio, renderers, materials and cameras.
// Nothing is drawn: the screen is black unless the host puts a picture on it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>RGBA, four bytes a pixel, row after row.</summary>
        internal byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        internal static Texture2D Decode(byte[] bytes)
        {
            try
            {
                var image = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                return new Texture2D(image.Width, image.Height, TextureFormat.RGB24, false) { pixels = image.Data };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Copies a rect of the screen picture (scaled to the screen) into this texture at (x, y).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture2D screen = Engine.screen;
            for (int j = 0; j < (int)source.height && destY + j < height; j++)
            {
                for (int i = 0; i < (int)source.width && destX + i < width; i++)
                {
                    int to = ((destY + j) * width + destX + i) * 4;
                    if (screen == null)
                    {
                        pixels[to + 3] = 255;
                        continue;
                    }
                    int sx = ((int)source.x + i) * screen.width / Screen.width;
                    int sy = ((int)source.y + j) * screen.height / Screen.height;
                    Array.Copy(screen.pixels, (sy * screen.width + sx) * 4, pixels, to, 4);
                }
            }
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public byte[] EncodeToJPG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from the host's resources folder, or null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(Engine.resourcesFolder, path + ".txt");
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }

        public static void UnloadUnusedAssets() { }
    }

    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        /// <summary>A bundle whose text starts with `GameObject` holds a blank model; `AudioClip SECONDS` a clip.</summary>
        internal static AssetBundle Read(string name, byte[] bytes)
        {
            string[] words = System.Text.Encoding.UTF8.GetString(bytes).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && words[0] == "GameObject")
            {
                var model = new GameObject(name, false);
                model.AddComponent<MeshRenderer>();
                return new AssetBundle { name = name, mainAsset = model };
            }
            if (words.Length > 1 && words[0] == "AudioClip")
            {
                var clip = new AudioClip { name = name, length = float.Parse(words[1], CultureInfo.InvariantCulture) };
                return new AssetBundle { name = name, mainAsset = clip };
            }
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects) { mainAsset = null; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        float startTime;
        bool played;

        public AudioClip clip { get; set; }

        public void Play()
        {
            played = true;
            startTime = Time.time;
        }

        /// <summary>True until the clip's length has passed since Play.</summary>
        public bool isPlaying { get { return played && clip != null && Time.time < startTime + clip.length; } }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
    }

    public class Renderer : Component
    {
        Material instance;

        /// <summary>This renderer's own material.</summary>
        public Material material { get { return instance ?? (instance = new Material()); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }

        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
        public float GetBlendShapeWeight(int index) { return weights.TryGetValue(index, out float w) ? w : 0; }

        /// <summary>For hosts: the weights that were set, by blend shape index.</summary>
        public IReadOnlyDictionary<int, float> blendShapeWeights { get { return weights; } }
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> made = new List<Camera>();

        public Camera() { made.Add(this); }

        /// <summary>The first camera made that still lives.</summary>
        public static Camera main { get { return made.FirstOrDefault(c => c); } }

        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float orthographicSize { get; set; } = 5;

        /// <summary>A plain orthographic projection: the camera's position is the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + d.x * pixelsPerUnit, Screen.height / 2f + d.y * pixelsPerUnit, d.z);
        }
    }
}
