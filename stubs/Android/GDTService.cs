// Stand-in for the Java class com.renlaro.service.GDTService (Tencent GDT ad SDK bridge on the phone; Android device
// and ad service not available here). A shown ad answers AdsLoadSuccessMessage(type) to AdsManager's kept object on the
// next frame; closing an ad is the user's act (the host sends AdsCloseMessage itself).
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.service.GDTService")]
    public class GDTService
    {
        public const string ObjectName = "External<AdsManager>";

        public static bool BannerShown { get; private set; }
        public static bool AllAdsClosed { get; private set; }

        public static void Unity_showInterstitialAd()
        {
            Debug.Log("[GDTService] Unity_showInterstitialAd");
            Host.UnitySendMessage(ObjectName, "AdsLoadSuccessMessage", "interstitial");
        }

        public static void Unity_showBanner()
        {
            Debug.Log("[GDTService] Unity_showBanner");
            ShowBanner();
        }

        public static void Unity_showBannerWithPosition(string x, string y)
        {
            Debug.Log("[GDTService] Unity_showBannerWithPosition " + x + "," + y);
            ShowBanner();
        }

        public static void Unity_closeBanner()
        {
            Debug.Log("[GDTService] Unity_closeBanner");
            BannerShown = false;
        }

        public static void Unity_closeAllAds()
        {
            Debug.Log("[GDTService] Unity_closeAllAds");
            BannerShown = false;
            AllAdsClosed = true;
        }

        static void ShowBanner()
        {
            BannerShown = true;
            AllAdsClosed = false;
            Host.UnitySendMessage(ObjectName, "AdsLoadSuccessMessage", "banner");
        }
    }
}
