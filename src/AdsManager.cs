/*
 * Shows interstitial and banner ads on one native channel through a static API, while a persistent
 * AdsController MonoBehaviour does the per-frame work. InitAds must run first: it creates the
 * controller and the AndroidJavaClass handle, picks the channel and sends the first config
 * request, and every Show and Close call does nothing until isInited is true. The static flags are
 * shared between the static methods and the controller. ShowInterstitial and the controller's
 * ad-event handlers toggle InterstitialShowed, which gates the controller's interval timer.
 * stopAllAds, set from config, the server reply or CloseAllAdsPermently, silences the timer, the
 * config reload and the Show methods.
 */
using UnityEngine;
using System.Collections;
using System;
using MiniJSON;
using DORVARA.Payment.Services;

public class AdsManager
{
    /// <summary>
    /// Set true by InitAds on platforms other than OSXEditor and cleared when the controller is
    /// destroyed; every Show and Close call checks it.
    /// </summary>
    public static bool isInited = false;
    /// <summary>
    /// True while a banner counts as on screen; it keeps the banner Show methods from repeating and
    /// lets CloseBannerAds act.
    /// </summary>
    private static bool bannerShowed = false;
    /// <summary>
    /// True from ShowInterstitial or a load-success event until a fail or close event; while true
    /// the controller's interval timer is paused.
    /// </summary>
    private static bool InterstitialShowed = false;
    /// <summary>
    /// Seconds between automatic interstitials; 0 or less turns the automatic timer off.
    /// </summary>
    public static int showInterstitialInterval = 0;

    /// <summary>
    /// Time of the last server config request; the controller requests again once two hours have
    /// passed.
    /// </summary>
    private static DateTime updateChannelTime;

    private static readonly string GDT = "gdt";
    private static readonly string GOOGLE = "google";
    /// <summary>
    /// Active ad channel: InitAds picks it from IsInternationalVersion, and a successful config
    /// reply sets it back to GDT.
    /// </summary>
    private static string channel = GDT;


    private static string googleInterstitialID;
    private static string googleBannerID;

    private static bool googleInited = false;

    /// <summary>
    /// When true, the Show methods, the interstitial timer and the periodic config reload do
    /// nothing; the close methods still run.
    /// </summary>
    private static bool stopAllAds = false;

    /// <summary>
    /// Raised by the controller's message handlers with the ad type string, before the static flags
    /// are updated.
    /// </summary>
    public static System.Action<string> AdsLoadFailEvent;
    public static System.Action<string> AdsLoadSuccessEvent;
    public static System.Action<string> AdsCloseEvent;

    /// <summary>
    /// Type strings that the controller's handlers receive and pass on to the Ads*Event listeners.
    /// </summary>
    public static string bannerType
    {
        get { return "banner"; }
    }
    public static string interstitialType 
    { 
        get { return "interstitial"; } 
    }

    /// <summary>
    /// Created by InitAds; Unity calls Update every frame and OnDestroy when its GameObject is
    /// destroyed.
    /// </summary>
    private class AdsController : MonoBehaviour
    {
        /// <summary>
        /// Time.time of the last automatic show or of the last interstitial fail or close; the
        /// interval is counted from here.
        /// </summary>
        private float preShowTime = 0;

        void Start() { }

        void Update()
        {
            if (!stopAllAds)
            {
                //update ads time
                if (showInterstitialInterval > 0)
                {
                    // Example: with an interval of 60 and preShowTime 10, the next interstitial is
                    // shown once Time.time passes 70, and only if no interstitial is up.
                    if (!AdsManager.InterstitialShowed
                        && Time.time - preShowTime > AdsManager.showInterstitialInterval)
                    {
                        // Reset before showing, so a show that fails still waits a full interval
                        // before the next try.
                        preShowTime = Time.time;
                        AdsManager.ShowInterstitial();
                    }
                }

                //update channel constans.    
                if ((DateTime.Now - AdsManager.updateChannelTime).TotalHours >= 2)
                {
                    // The timestamp is updated when the request is issued, whatever the request's
                    // outcome.
                    AdsManager.LoadChannelConfig();
                    AdsManager.updateChannelTime = DateTime.Now;
                }
            }//!stopAllAds
        }

        public void AdsLoadFailMessage(string adsType)
        {
            Debug.LogWarning("ads load fail:" + adsType);
            if (AdsManager.AdsLoadFailEvent != null)
            { AdsManager.AdsLoadFailEvent(adsType); }

            // A failed interstitial clears the flag and restarts the countdown, so the timer
            // retries after one full interval.
            if (adsType == AdsManager.interstitialType)
            {
                AdsManager.InterstitialShowed = false;
                preShowTime = Time.time;
            }
        }

        public void AdsLoadSuccessMessage(string adsType)
        {
            Debug.LogWarning("AdsLoadSuccessMessage:" + adsType);
            if (AdsManager.AdsLoadSuccessEvent != null)
            { AdsManager.AdsLoadSuccessEvent(adsType); }

            if (adsType == AdsManager.interstitialType)
            {
                // Keeps the timer paused while the loaded interstitial is on screen.
                AdsManager.InterstitialShowed = true;
            }
        }

        public void AdsCloseMessage(string adsType)
        {
            Debug.LogWarning("AdsCloseMessage:" + adsType);
            if (AdsManager.AdsCloseEvent != null)
            { AdsManager.AdsCloseEvent(adsType); }

            // Any type other than interstitialType is treated as a banner being closed.
            if (adsType == AdsManager.interstitialType)
            {//close interstitial
                AdsManager.InterstitialShowed = false;
                preShowTime = Time.time;
            } else
            {
                AdsManager.bannerShowed = false;
            }
        }

        void OnDestroy()
        {
            // Clearing isInited turns all static ad calls into no-ops and lets InitAds run again.
            AdsManager.isInited = false;
        }
    }

    /// <summary>
    /// Sets up only once; a second call while isInited is true just logs an error. On OSXEditor
    /// only the offline-pay check runs and isInited stays false.
    /// </summary>
    public static void InitAds(int showInterstitialIntervalSeconds = 0)
    {
        if (!isInited)
        {
            // Offline pay builds start with ads stopped, but a later successful config reply can
            // turn them back on.
            if (DORVARA.Config.shareInstance.UseOfflineUniyPay)
            {
                stopAllAds = true;
            }

            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                showInterstitialInterval = showInterstitialIntervalSeconds;
                isInited = true;

                bannerShowed = false;
                InterstitialShowed = false;

                // DontDestroyOnLoad keeps the controller across scene loads, so its timer and
                // reload keep running for the whole session.
                GameObject externalGameObject = new GameObject("External<AdsManager>");
                externalGameObject.AddComponent<AdsController>();
                UnityEngine.Object.DontDestroyOnLoad(externalGameObject);

				jc = new AndroidJavaClass("com.renlaro.service.GDTService");

                googleInited = false;    
                if (DORVARA.Config.IsInternationalVersion())
                {
                    channel = GOOGLE;
                }
                else
                {
                    channel = GDT;
                }

                googleInterstitialID = DORVARA.Config.GoogleInterstitialID;
                googleBannerID = DORVARA.Config.GoogleBannerID;

                // Both run after the channel and IDs are set; LoadChannelConfig only issues the
                // request, and its reply may change channel and stopAllAds later.
                reloadChannelConfig();
                LoadChannelConfig();
                updateChannelTime = DateTime.Now;
            }
        }
        else
        {
            Debug.LogError("ads manager can't init more than one times.");
        }
    }

    /// <summary>
    /// Sets googleInited only the first time the channel is GOOGLE; later calls leave it unchanged.
    /// </summary>
    private static void reloadChannelConfig()
    {
        try
        {

            if (channel.Equals(GOOGLE) && !googleInited)
            {
                googleInited = true;
            }
        }
        catch (EntryPointNotFoundException e)
        {
            Debug.Log("error:" + e.ToString());
        }                
    }

    /// <summary>
    /// Handle to the Android Java class whose static methods show and close ads; created in
    /// InitAds.
    /// </summary>
    private static AndroidJavaClass jc;

    public static void ShowInterstitial()
    {
        if (isInited && Application.platform != RuntimePlatform.OSXEditor && !stopAllAds)
        {
            // Set before the native call, so the controller's timer does not fire again while this
            // show is pending; it is reverted if the entry point is missing.
            InterstitialShowed = true;

            try
            {
                if (channel == GOOGLE)
                {
                }
                else
                {
                    jc.CallStatic("Unity_showInterstitialAd");
                }
                Debug.Log("CallFromUnity_ShowInterstitial ");
            }
            catch (EntryPointNotFoundException e)
            {
                Debug.Log("error:" + e.ToString());
                InterstitialShowed = false;
            }
        }
    }

    /// <summary>
    /// Does nothing while bannerShowed is true, so repeated calls request the banner only once.
    /// </summary>
    public static void ShowBannerAds()
    {

        if (isInited && Application.platform != RuntimePlatform.OSXEditor && !stopAllAds)
        {
            if (bannerShowed == false)
            {
                try
                {
                    if (channel == GOOGLE)
                    {
                    }
                    else
                    {
                        jc.CallStatic("Unity_showBanner");
                    }
                    Debug.Log("CallFromUnity_ShowBanner");
                }
                catch (EntryPointNotFoundException e)
                {
                    Debug.Log("error:" + e.ToString());
                }
                // Set after the try, so the banner counts as shown even when the native call
                // threw.
                bannerShowed = true;
            }
        }
    }

    public static void ShowBannerAdsWithPosition(int x,int y)
    {

        if (isInited && Application.platform != RuntimePlatform.OSXEditor && !stopAllAds)
        {
            if (!bannerShowed)
            {
                try
                {
                    if (channel == GOOGLE)
                    {
                    }
                    else
                    {
                        // The coordinates are passed to Java as strings.
                        jc.CallStatic("Unity_showBannerWithPosition", x.ToString(), y.ToString());
                    }
                    Debug.Log("ShowBannerAdsWithPosition");
                }
                catch (EntryPointNotFoundException e)
                {
                    Debug.Log("error:" + e.ToString());
                }
                bannerShowed = true;
            }            
        }
    }

    /// <summary>
    /// Unlike the Show methods, this ignores stopAllAds, so a banner can still be closed after ads
    /// are stopped.
    /// </summary>
    public static void CloseBannerAds()
    {

        if (isInited && Application.platform != RuntimePlatform.OSXEditor)
        {
            if (!bannerShowed)
                return;

            try
            {
                if (channel == GOOGLE)
                {
                }
                else
                {
                   jc.CallStatic("Unity_closeBanner");
                }
                // Cleared only when the native call did not throw; otherwise the banner stays
                // marked as shown.
                bannerShowed = false;
            }
            catch (EntryPointNotFoundException e)
            {
                Debug.Log("error:" + e.ToString());
            }
        }
    }

    public static void CloseAllAdsPermently() {
        if (isInited && Application.platform != RuntimePlatform.OSXEditor)
        {
            // Set before the native call, so the timer, the config reload and the Show methods
            // stop even if the call fails.
            stopAllAds = true;            
            try
            {
                if (channel == GOOGLE){
                }
                else {
				 jc.CallStatic("Unity_closeAllAds");
                }
                bannerShowed = false;
            }
            catch (EntryPointNotFoundException e)
            {
                Debug.Log("error:" + e.ToString());
            }
        }
    }

    /// <summary>
    /// Asks the server whether ads are enabled. With GET, the parameters travel in the query string
    /// built by HttpRequest.FinalUrl. The reply is expected as {code, channel:{gdt:n}}, and code 0
    /// means success.
    /// </summary>
    private static void LoadChannelConfig()
    {
        //get channel from server: get stop all ads.
        string url = DORVARA.Config.ServerName + "/adblock/";
        DORVARA.HttpService httpService = new DORVARA.HttpService();
        System.Collections.Generic.Dictionary<string,string> paramter = new System.Collections.Generic.Dictionary<string,string>();
        paramter.Add("os_name","android");
        // The platform parameter is sent only in offline pay builds.
        if (DORVARA.Config.shareInstance.UseOfflineUniyPay)
        {
            paramter.Add("platform", TencentOfflinePayService.PayCompany());
        }
        paramter.Add("app_id", DORVARA.Config.GetBundleId());
        paramter.Add("locale", DORVARA.Config.Locale);
        httpService.Request(url,paramter,"GET",
            (DORVARA.HttpResponse response) =>
            {
                try
                {
                    System.Collections.IDictionary dict = (System.Collections.IDictionary)Json.Deserialize(response.Text);
                    if (dict != null)
                    {
                        // A missing code key gives null from the IDictionary indexer, and unboxing
                        // that null throws the NullReferenceException caught below; a missing
                        // channel map fails the same way.
                        if ((long)dict["code"] == 0)
                        {
                            System.Collections.IDictionary chanDic = (System.Collections.IDictionary)dict["channel"];
                            channel = GDT;
                            // Example: channel {gdt:1} enables ads, while {gdt:0} or no gdt key
                            // stops them. Either result replaces any earlier stopAllAds value.
                            if (!chanDic.Contains(GDT) || (long)chanDic[GDT] == 0)
                            {
                                stopAllAds = true;
                            } else {
                                stopAllAds = false;
                            }

                            reloadChannelConfig();
                        }
                    }
                    else
                    {
                        Debug.LogError("server response error");
                    }
                }
                catch (NullReferenceException nullException)
                {
                    // State keeps its previous values when the reply lacks a field.
                    Debug.LogWarning("get error data." + nullException.ToString());
                    DORVARA.MtaUtil.ReportError("get error data." + nullException.ToString());
                }
            },
            (string msg, Exception ex) =>
            {
                // On a network error channel and stopAllAds keep their current values.
                DORVARA.MtaUtil.ReportError("get rank data fail");
            });
    }
    
}
