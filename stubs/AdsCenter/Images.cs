// Plain stand-in for the game's server (Config.ServerName, http://ads-center.example), not the real server:
// the placeholder image it serves for the icon and ad picture paths its answers name
// (a 1x1 blank PNG built with zlib and CRC-32).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace AdsCenter
{
    internal static class Images
    {
        public static readonly byte[] Png = MakePng();

        // 1x1 RGBA, fully transparent.
        static byte[] MakePng()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            byte[] ihdr = {
                0, 0, 0, 1,     // width
                0, 0, 0, 1,     // height
                8,              // bit depth
                6,              // colour type RGBA
                0, 0, 0         // compression, filter, interlace
            };
            WriteChunk(png, "IHDR", ihdr);

            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
                z.Write(new byte[] { 0, 0, 0, 0, 0 }, 0, 5);  // filter byte + one pixel
            }
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            WriteBigEndian(s, (uint)data.Length);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(typeBytes, 0xFFFFFFFFu);
            crc = Crc32(data, crc) ^ 0xFFFFFFFFu;
            WriteBigEndian(s, crc);
        }

        static void WriteBigEndian(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        static uint Crc32(byte[] data, uint crc)
        {
            foreach (byte b in data) {
                crc ^= b;
                for (int k = 0; k < 8; k++) {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return crc;
        }
    }
}
