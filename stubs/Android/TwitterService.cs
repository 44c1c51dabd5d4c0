// Stand-in for the Java class com.renlaro.service.TwitterService (Twitter sign-in and posting on the phone; Android
// device and Twitter not available here). Answers on the next frame to NativeCodeExternalObject's object, where
// TwitterCallbackManager hands them to DORVARA.TwitterService: sign-in answers LoginSuccessed(Device.TwitterUser) and
// marks the device signed in; a post answers OnPostFinished, or OnPostFailed when not signed in or the image file
// is missing.
using System.IO;
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.service.TwitterService")]
    public class TwitterService
    {
        public const string ObjectName = "NativeCodeExternalObject";

        public static bool Unity_isTwitterLogined()
        {
            Debug.Log("[TwitterService] Unity_isTwitterLogined -> " + Device.TwitterSignedIn);
            return Device.TwitterSignedIn;
        }

        public static void Unity_twitterLogin()
        {
            Debug.Log("[TwitterService] Unity_twitterLogin");
            Device.TwitterSignedIn = true;
            Host.UnitySendMessage(ObjectName, "LoginSuccessed", Device.TwitterUser);
        }

        public static void Unity_postImage(string title, string imagePath)
        {
            Debug.Log("[TwitterService] Unity_postImage \"" + title + "\" " + imagePath);
            if (!Device.TwitterSignedIn) {
                Host.UnitySendMessage(ObjectName, "OnPostFailed", "not logged in");
            } else if (Path.IsPathRooted(imagePath) && !File.Exists(imagePath)) {
                Host.UnitySendMessage(ObjectName, "OnPostFailed", "image not found: " + imagePath);
            } else {
                Host.UnitySendMessage(ObjectName, "OnPostFinished", title);
            }
        }
    }
}
