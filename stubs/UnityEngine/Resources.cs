// Stand-in for UnityEngine.Resources and TextAsset (Unity engine, not available here): Load returns a
// prefab the host registered under that path, else a TextAsset read from
// <Host.DataPath>/Resources/<path> with the extension .json, .txt, .bytes or none, else null.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }

        public string text
        {
            get
            {
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] extensions = { ".json", ".txt", ".bytes", "" };

        public static Object Load(string path)
        {
            if (path == null) return null;
            GameObject prefab = Host.Prefab(path);
            if (prefab != null) return prefab;
            string dir = Path.Combine(Host.DataPath, "Resources");
            foreach (string ext in extensions)
            {
                string file = Path.Combine(dir, path + ext);
                if (File.Exists(file))
                {
                    var asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileName(path);
                    return asset;
                }
            }
            return null;
        }
    }
}
