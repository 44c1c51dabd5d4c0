// Stand-in for UnityEngine.SystemInfo (Unity engine, not available here): device facts; the unique
// identifier is derived from this machine (MD5 of machine and user name), so it is stable across runs.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
