// Stand-in for the Java class com.renlaro.service.XinGeService (XinGe push SDK on the phone; Android device and push
// service not available here): keeps the tags set on the device, forgotten on logout. The device sends no answer.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.service.XinGeService")]
    public class XinGeService
    {
        public static readonly List<string> Tags = new List<string>();

        public static void setTag(string tag)
        {
            Debug.Log("[XinGeService] setTag " + tag);
            if (!Tags.Contains(tag)) {
                Tags.Add(tag);
            }
        }

        public static void delTag(string tag)
        {
            Debug.Log("[XinGeService] delTag " + tag);
            Tags.Remove(tag);
        }

        public static void logoutDevice()
        {
            Debug.Log("[XinGeService] logoutDevice");
            Tags.Clear();
        }
    }
}
