// Stand-in for the Java class com.renlaro.adsdk.AdService (the ad SDK's device queries; Android device not available
// here): answers from the Device settings.
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.adsdk.AdService")]
    public class AdService
    {
        // 0 Chinese, 1 English
        public static int getSystemLanguage()
        {
            Debug.Log("[AdService] getSystemLanguage -> " + Device.SystemLanguage);
            return Device.SystemLanguage;
        }

        // 1 installed, 0 not
        public static int hasInstalledPackage(string packageName)
        {
            int installed = Device.InstalledPackages.Contains(packageName) ? 1 : 0;
            Debug.Log("[AdService] hasInstalledPackage " + packageName + " -> " + installed);
            return installed;
        }
    }
}
