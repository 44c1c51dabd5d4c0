using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace DORVARA
{
    public static class DORVARAUtils
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Unix seconds of the given time; a local time is converted to UTC first.
        /// </summary>
        public static long ConvertToTimestamp(DateTime time)
        {
            return (long)(time.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// The local time of the given Unix seconds.
        /// </summary>
        public static DateTime ConvertTimestamp(long timestamp)
        {
            return UnixEpoch.AddSeconds(timestamp).ToLocalTime();
        }

        /// <summary>
        /// The screen diagonal in inches. Screen.dpi is 0 when the device does not report it, and
        /// then this gives 0 too.
        /// </summary>
        public static float ScreenSizeWithInch()
        {
            float dpi = Screen.dpi;
            if (dpi <= 0)
            {
                return 0;
            }
            float width = Screen.width;
            float height = Screen.height;
            return Mathf.Sqrt(width * width + height * height) / dpi;
        }

        /// <summary>
        /// 32 lower-case hex digits of the MD5 of the UTF-8 bytes.
        /// </summary>
        public static string GetMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// AES with the SHA-256 of the key string as its key (so an empty key works too). A random
        /// IV is written before the cipher text, and the whole is given as Base64.
        /// </summary>
        public static string EncryptToBase64(string text, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] result = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        /// <summary>
        /// Reverses EncryptToBase64 with the same key. Text that is not Base64, or not made with
        /// that key, throws.
        /// </summary>
        public static string DecryptFromBase64(string text, string key)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        private const string ScreenShotFileName = "screenshot.png";
        private const float ScreenShotTimeout = 5f;

        private static ScreenShotHelper screenShotHelper;

        /// <summary>
        /// Hidden object that runs the wait for the screenshot file.
        /// </summary>
        private class ScreenShotHelper : MonoBehaviour
        {
        }

        /// <summary>
        /// Captures the screen to persistentDataPath (where Unity writes a bare file name on the
        /// phone) and hands the file's full path on once it has been written, a frame or more
        /// later. Each shot overwrites the last one.
        /// </summary>
        public static void ScreenShot(Action<string> callback)
        {
            string path = Path.Combine(Application.persistentDataPath, ScreenShotFileName);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            Application.CaptureScreenshot(ScreenShotFileName);

            if (screenShotHelper == null)
            {
                GameObject go = new GameObject("_DORVARAScreenShot");
                UnityEngine.Object.DontDestroyOnLoad(go);
                screenShotHelper = go.AddComponent<ScreenShotHelper>();
            }
            screenShotHelper.StartCoroutine(WaitForScreenShot(path, callback));
        }

        private static IEnumerator WaitForScreenShot(string path, Action<string> callback)
        {
            float startTime = Time.realtimeSinceStartup;
            while (!File.Exists(path) || new FileInfo(path).Length == 0)
            {
                if (Time.realtimeSinceStartup - startTime > ScreenShotTimeout)
                {
                    Debug.LogWarning("screenshot not written:" + path);
                    yield break;
                }
                yield return null;
            }
            if (callback != null)
            {
                callback(path);
            }
        }

        /// <summary>
        /// host?k1=v1&k2=v2 with each value escaped (a null value as empty), in the dictionary's
        /// order.
        /// </summary>
        public static string MakeURLByParams(string host, Dictionary<string, string> parameters)
        {
            StringBuilder sb = new StringBuilder(host);
            string separator = "?";
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                sb.Append(separator);
                sb.Append(pair.Key);
                sb.Append("=");
                sb.Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
                separator = "&";
            }
            return sb.ToString();
        }
    }
}
