// Part of the engine stand-in: writes a blank (black) PNG of a given size, as the screenshot of a
// screen that nothing renders to.
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    internal static class BlankPng
    {
        internal static void Write(string path, int width, int height)
        {
            MemoryStream pixels = new MemoryStream();
            byte[] row = new byte[1 + width * 3];

            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }

            using (FileStream file = File.Create(path))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                Chunk(file, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
                Chunk(file, "IDAT", pixels.ToArray());
                Chunk(file, "IEND", new byte[0]);
            }
        }

        private static void Chunk(Stream stream, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();

            stream.Write(BigEndian(data.Length));
            stream.Write(typed);
            stream.Write(BigEndian((int)Crc32.HashToUInt32(typed)));
        }

        private static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}
