// Stand-in for the Java class com.renlaro.service.TencentService (QQ sign-in and QZone share on the phone; Android
// device and QQ not available here). Sign-in answers LoginSuccess(Device.QQUser) to the kept "ExternalQQService" object
// on the next frame and marks the device signed in; a QZone share answers ShareToZoneSuccess.
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.service.TencentService")]
    public class TencentService
    {
        public const string ObjectName = "ExternalQQService";

        public static void Unity_QQLogin()
        {
            Debug.Log("[TencentService] Unity_QQLogin");
            Device.QQSignedIn = true;
            Host.UnitySendMessage(ObjectName, "LoginSuccess", Device.QQUser);
        }

        public static bool Unity_isQQLogined()
        {
            Debug.Log("[TencentService] Unity_isQQLogined -> " + Device.QQSignedIn);
            return Device.QQSignedIn;
        }

        public static void Unity_shareToQzone(string image, string title, string description, string url)
        {
            Debug.Log("[TencentService] Unity_shareToQzone " + image + " \"" + title + "\" \"" + description + "\" " + url);
            Host.UnitySendMessage(ObjectName, "ShareToZoneSuccess", "{\"ret\":0}");
        }
    }
}
