// Stand-in for the Unity engine's Texture2D (no engine on this machine).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // Pixels are kept on the CPU, row 0 at the bottom as in Unity; Apply has no GPU to upload to.
    public class Texture2D : Texture
    {
        private Color[] m_pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
        /// <summary>
        /// mipmap and linear are ignored, so no mip chain exists; Unity builds mip levels when
        /// mipmap is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            m_pixels = new Color[width * height];
        }

        private bool HasAlpha { get { return format != TextureFormat.RGB24; } }

        // Clamped to the edges.
        private Color Pixel(int x, int y)
        {
            return m_pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            // Out-of-range coordinates are dropped here; Unity instead wraps or clamps them by the
            // texture's wrap mode.
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            if (!HasAlpha) color.a = 1f;
            m_pixels[y * width + x] = color;
        }

        /// <summary>
        /// miplevel is ignored and the full-size pixels come back; in Unity a higher level of a
        /// mipmapped texture gives a smaller array.
        /// </summary>
        public Color[] GetPixels(int miplevel) { return (Color[])m_pixels.Clone(); }
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors.Length != m_pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: array size does not match the texture");
            for (int i = 0; i < colors.Length; i++) SetPixel(i % width, i / width, colors[i]);
        }

        // u, v in 0..1 over the whole texture, pixel centres at (i + 0.5) / size, clamped at the edges.
        public Color GetPixelBilinear(float u, float v)
        {
            // Unity samples by the wrap mode, which is Repeat for a new Texture2D, so its edges
            // wrap where these clamp.
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bottom = Color.LerpUnclamped(Pixel(x0, y0), Pixel(x0 + 1, y0), tx);
            Color top = Color.LerpUnclamped(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), tx);
            return Color.LerpUnclamped(bottom, top, ty);
        }

        // Copies the source rectangle of the screen to (destX, destY). Nothing renders here, so the
        // screen is opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        public void Apply() { }

        // PNG, 8 bits per channel: RGB for RGB24, RGBA otherwise.
        public byte[] EncodeToPNG()
        {
            int channels = HasAlpha ? 4 : 3;
            byte[] raw = new byte[(width * channels + 1) * height];
            int k = 0;
            for (int row = height - 1; row >= 0; row--)
            {
                raw[k++] = 0; // filter: none
                for (int x = 0; x < width; x++)
                {
                    Color32 c = m_pixels[row * width + x];
                    raw[k++] = c.r; raw[k++] = c.g; raw[k++] = c.b;
                    if (channels == 4) raw[k++] = c.a;
                }
            }
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, width);
            WriteInt(ihdr, 4, height);
            ihdr[8] = 8;                              // bit depth
            ihdr[9] = (byte)(channels == 4 ? 6 : 2);  // colour type: RGBA or RGB
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24); buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8); buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, 8 + data.Length, (int)Crc32(chunk, 4, data.Length + 4));
            stream.Write(chunk, 0, chunk.Length);
        }

        private static uint[] s_crcTable;

        private static uint Crc32(byte[] data, int offset, int count)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int b = 0; b < 8; b++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++) crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
