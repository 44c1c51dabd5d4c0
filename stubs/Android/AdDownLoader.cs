// Stand-in for the Java class com.renlaro.adsdk.AdDownLoader (hands a download to the phone's download manager;
// Android device not available here): fetches the url with HttpClient (which honours http_proxy) into
// PersistentDataPath/<name> in the background. The device sends no answer to the scripts.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.adsdk.AdDownLoader")]
    public class AdDownLoader
    {
        static readonly HttpClient client = new HttpClient();

        public void startDownload(string url, string title, string name)
        {
            string path = Path.Combine(Host.PersistentDataPath, name);
            Debug.Log("[AdDownLoader] startDownload " + url + " (" + title + ") -> " + path);
            Host.BeginWork();
            Task.Run(async () => {
                Action log;
                try {
                    byte[] data = await client.GetByteArrayAsync(url);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, data);
                    log = () => Debug.Log("[AdDownLoader] downloaded " + data.Length + " bytes to " + path);
                } catch (Exception ex) {
                    log = () => Debug.LogWarning("[AdDownLoader] download failed " + url + ": " + ex.Message);
                }
                Host.RunOnMainThread(log);
                Host.EndWork();
            });
        }
    }
}
