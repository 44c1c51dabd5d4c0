// Stand-in for the Java class com.renlaro.service.WeixinService (WeChat share on the phone; Android device and WeChat
// not available here). Every share answers WeixinShareSuccess on the next frame to NativeCodeExternalObject's object,
// where WeiXinCallbackManager receives it. The last share is kept for a look.
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.service.WeixinService")]
    public class WeixinService
    {
        public const string ObjectName = "NativeCodeExternalObject";

        // "friend" or "circle", then the title/url of a message or the image of a screenshot share
        public static string LastTarget { get; private set; }
        public static string LastTitle { get; private set; }
        public static string LastUrl { get; private set; }
        public static string LastImage { get; private set; }

        public static void sendMessage(string title, string imageName, string text, string level, string url, string target)
        {
            Debug.Log("[WeixinService] sendMessage " + target + " \"" + title + "\" " + imageName + " \"" + text + "\" " + level + " " + url);
            Keep(target, title, url, imageName);
            Host.UnitySendMessage(ObjectName, "WeixinShareSuccess", "");
        }

        public static void sendImage(string image, string thumb, string target)
        {
            Debug.Log("[WeixinService] sendImage " + target + " " + image + " " + thumb);
            Keep(target, null, null, image);
            Host.UnitySendMessage(ObjectName, "WeixinShareSuccess", "");
        }

        static void Keep(string target, string title, string url, string image)
        {
            LastTarget = target;
            LastTitle = title;
            LastUrl = url;
            LastImage = image;
        }
    }
}
