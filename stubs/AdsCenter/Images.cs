// Plain stand-in for the game's server (Config.ServerName, http://ads-center.example), not the real server:
// the placeholder images it serves for the icon and ad picture paths its answers name
// (a 1x1 blank PNG built with zlib and CRC-32, and a 1x1 grey baseline JPEG written out by hand).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace AdsCenter
{
    internal static class Images
    {
        public static readonly byte[] Png = MakePng();
        public static readonly byte[] Jpeg = MakeJpeg();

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

        // 1x1 greyscale baseline JPEG: one 8x8 block whose DC difference is 0 (mid grey) followed by
        // end-of-block. Each Huffman table holds a single 1-bit code "0", so the scan is the bits 0,0
        // padded with ones.
        static byte[] MakeJpeg()
        {
            var j = new MemoryStream();
            j.Write(new byte[] { 0xFF, 0xD8 }, 0, 2);                                   // SOI
            j.Write(new byte[] { 0xFF, 0xE0, 0x00, 0x10, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0x00,
                                 0x01, 0x01, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00 }, 0, 18);  // APP0 JFIF
            j.Write(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 }, 0, 5);                 // DQT, table 0
            for (int i = 0; i < 64; i++) {
                j.WriteByte(1);
            }
            j.Write(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x01, 0x00, 0x01,   // SOF0: 8 bit, 1x1
                                 0x01, 0x01, 0x11, 0x00 }, 0, 13);                       // 1 component, 1x1 sampling, table 0
            WriteOneCodeTable(j, 0x00);                                                  // DHT DC table 0
            WriteOneCodeTable(j, 0x10);                                                  // DHT AC table 0
            j.Write(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 }, 0, 10);  // SOS
            j.WriteByte(0x3F);                                                           // DC cat 0 "0", EOB "0", pad 1s
            j.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);                                    // EOI
            return j.ToArray();
        }

        static void WriteOneCodeTable(Stream j, byte classAndId)
        {
            j.Write(new byte[] { 0xFF, 0xC4, 0x00, 0x14, classAndId, 0x01 }, 0, 6);    // one code of length 1
            j.Write(new byte[15], 0, 15);
            j.WriteByte(0x00);                                                           // symbol 0 (DC cat 0 / AC EOB)
        }
    }
}
