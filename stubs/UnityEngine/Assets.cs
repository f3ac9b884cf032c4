// Stand-in for Unity's assets: Resources (reads src/Resources as copied next to the game),
// TextAsset, Sprite, Texture/Texture2D (PNG encode is real; ReadPixels gives blank pixels),
// RenderTexture and AudioClip.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }
        internal TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    public enum TextureFormat { RGB24 = 3, ATC_RGBA8 = 36 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipChain arguments are ignored here, while Unity uses them to choose the
        /// pixel layout and whether mipmaps are made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Takes the size from the PNG's IHDR chunk; the stand-in keeps no pixels.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage also accepts JPG data, but here anything that is not a PNG returns
            // false and leaves the size as it was.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }
        private static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

        /// <summary>
        /// This does nothing in the stub, whereas Unity copies pixels from the active render target
        /// into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        /// <summary>
        /// Here the texture is left as it is, whereas Unity compresses it.
        /// </summary>
        public void Compress(bool highQuality) { }

        /// <summary>A real PNG of the texture's size (blank white pixels: the stand-in renders nothing).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            byte[] row = new byte[1 + width * 3];
            for (int i = 1; i < row.Length; i++) row[i] = 255;
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            Put(ihdr, 0, width); Put(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        private static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        private static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[4]; Put(head, 0, data.Length); s.Write(head, 0, 4);
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            Put(head, 0, (int)Crc(body)); s.Write(head, 0, 4);
        }
        private static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In world units, at 100 pixels per unit.</summary>
        public Bounds bounds { get { return new Bounds { size = new Vector3(rect.width / 100f, rect.height / 100f, 0) }; } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored, whereas in Unity it sets the sprite's pivot.
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
        internal static Sprite Blank(string name)
        {
            return new Sprite { texture = new Texture2D(1, 1) { name = name }, rect = new Rect(0, 0, 1, 1), name = name };
        }
    }

    public partial class AudioClip : Object
    {
        private float[] samples = new float[0];
        private int channels = 1, frequency = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, bool threeD)
        {
            var clip = new AudioClip(name, channels <= 0 || frequency <= 0 ? 0 : (float)lengthSamples / frequency);
            clip.samples = new float[lengthSamples * channels];
            clip.channels = channels; clip.frequency = frequency;
            return clip;
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, samples, offsetSamples, Math.Min(data.Length, samples.Length - offsetSamples));
            return true;
        }
    }

    public static class Resources
    {
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            string file = Path.Combine(Root, path);
            string name = Path.GetFileName(path);
            foreach (string ext in new[] { ".csv", ".txt" })
                if (File.Exists(file + ext)) return new TextAsset(name, File.ReadAllText(file + ext));
            if (File.Exists(file + ".png"))
            {
                var tex = new Texture2D(1, 1) { name = name };
                tex.LoadImage(File.ReadAllBytes(file + ".png"));
                return tex;
            }
            if (File.Exists(file + ".wav")) return Wav(name, File.ReadAllBytes(file + ".wav"));
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            if (typeof(T) == typeof(Sprite) && o is Texture2D tex)
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero) as T;
            return o as T;
        }

        private static AudioClip Wav(string name, byte[] b)
        {
            int channels = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34);
            int dataSize = BitConverter.ToInt32(b, 40);
            return new AudioClip(name, rate <= 0 || channels <= 0 || bits <= 0 ? 0 : (float)dataSize / (rate * channels * bits / 8));
        }

        /// <summary>
        /// Unity returns an AsyncOperation and frees unused assets, but this stub returns nothing
        /// and frees nothing.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
