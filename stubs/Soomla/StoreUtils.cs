// Stand-in for Soomla's StoreUtils (Soomla Unity store, not available here): its tagged log lines.
using UnityEngine;

namespace Soomla
{
    public static class StoreUtils
    {
        public static void LogDebug(string tag, string message)
        {
            Debug.Log(tag + " " + message);
        }

        public static void LogError(string tag, string message)
        {
            Debug.LogError(tag + " " + message);
        }
    }
}
