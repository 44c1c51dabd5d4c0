/*
 * Exposes project settings as static members by forwarding each one to a single ConfigInterface
 * instance created on first use. The instance is built by reflection from a type named
 * ProjectConfig, so the values come from that class. Config holds nothing else. Every getter reads
 * through shareInstance each time, so only the instance is cached, not the values.
 */
using UnityEngine;
using System;

namespace DORVARA
{
    public class Config
    {

		#region config

        /// <summary>
        /// Created lazily by shareInstance and kept for the rest of the process.
        /// </summary>
        private static ConfigInterface _shareInstance;

        public static ConfigInterface shareInstance
        {
            get
            {
                if (_shareInstance == null)
                {
                    try
                    {
                        string className = "ProjectConfig";
                        // With a bare name and throwOnError true, GetType searches only the
                        // calling assembly and mscorlib, so ProjectConfig must be a top-level type
                        // found there; otherwise TypeLoadException is thrown.
                        Type type = System.Type.GetType(className, true);
                        // The type needs a public parameterless constructor and must implement
                        // ConfigInterface; failures from either are not caught here.
                        _shareInstance = (ConfigInterface)Activator.CreateInstance(type);
                    }
                    catch (TypeLoadException)
                    {
                        Debug.LogError("Can't load ProjectConfig.\n请参考JDKLib/Script/ProjectConfig.tpl实现");
                        // Application.Quit does not end this call, so null is returned, and
                        // members that forward to it then throw NullReferenceException.
                        Application.Quit();
                    }
                }
                return _shareInstance;
            }
        }

        #region mobile verision
        public static string ProductName
        {
            get
            {
                return shareInstance.ProductName;
            }
        }
        /// <summary>
        /// AdsManager uses this at init to choose the GOOGLE channel over GDT.
        /// </summary>
        public static bool IsInternationalVersion()
        {
            return shareInstance.IsInternationalVersion;
        }

        public static bool IsDebugMode()
        {
            return shareInstance.IsDebugMode;
        }

        public static string ShortVersion()
        {
            return shareInstance.ShortVersion;
        }

        /// <summary>
        /// Base URL; AdsManager appends /adblock/ to it for the ads config request.
        /// </summary>
        public static string ServerName
        {
            get
            {
                return shareInstance.ServerName;
            }
        }

        public static string TencentUnipayMakeOrderUrl()
        {
            return shareInstance.TencentUnipayMakeOrderUrl;
        }
        #endregion        


        #region mta
        public static string MtaIOSKey
        {
            get
            {
                return shareInstance.MtaIOSKey;
            }
        }

        public static string MtaAndroidKey
        {
            get        
            {
                return shareInstance.MtaAndroidKey;
            }
        }
        #endregion 

        #region share

        public static string OpenQQAppId
        {
            get
            {
                return shareInstance.OpenQQAppId;
            }
        }
        
        public static string WeiXinAppId
        {
            get
            {
                return shareInstance.WeiXinAppId;
            }
        }

        #endregion 


        #region xinge


        public static string XinGeAndroidAppId
        {
            get
            {
                return shareInstance.XinGeAndroidAppId;
            }
        }

        public static string XinGeAndroidAppKey
        {
            get
            {
                return shareInstance.XinGeAndroidAppKey;
            }
        }

        public static string XinGeIOSAppId
        {
            get
            {
                return shareInstance.XinGeIOSAppId;
            }
        }

        public static string XinGeIOSAppKey
        {
            get
            {
                return shareInstance.XinGeIOSAppKey;
            }
        }
        #endregion 

        #region ad

        public static string GdtIOSAppId
        {
            get
            {
                return shareInstance.GdtIOSAppId;
            }
        }

        public static string GdtIOSInterstitialAdId
        {
            get
            {
                return shareInstance.GdtIOSInterstitialAdId;
            }
        }

        public static string GdtIOSBannerAdId
        {
            get
            {
                return shareInstance.GdtIOSBannerAdId;
            }
        }

        /** 腾讯广告联盟AppId */
        public static string GdtAndroidAppId
        {
            get
            {
                return shareInstance.GdtAndroidAppId;
            }

        }
        /** 腾讯广告联盟插屏广告ID */
        public static string GdtAndroidInterstitialAdId
        {
            get
            {
                return shareInstance.GdtAndroidInterstitialAdId;
            }
        }

        /** 腾讯广告联盟横幅广告 Id */
        public static string GdtAndroidBannerAdId
        {
            get
            {
                return shareInstance.GdtAndroidBannerAdId;
            }
        }
        #endregion



        /// <summary>
        /// When true, AdsManager starts with ads stopped and adds a platform parameter to its
        /// config request.
        /// </summary>
        public static bool UseOfflineUniyPay
        {
            get
            {
                return shareInstance.UseOfflineUniyPay;
            }
        }
       
        /** 游戏公司名 */
        public static string CompanyName
        {
            get
            {
                return shareInstance.CompanyName;
            }
        }


        /** 客服电话 */
        public static string OfflineUniyPayServiceTel
        {
            get
            {
                return shareInstance.OfflineUniyPayServiceTel;                
            }        
        }

       

        /// <summary>
        /// Sent by AdsManager as the app_id query parameter.
        /// </summary>
        public static string GetBundleId()
        {
            return shareInstance.GetBundleId;
        }

        /// <summary>
        /// Sent by AdsManager as the locale query parameter.
        /// </summary>
        public static string Locale
        {
            get
            {
                return shareInstance.Locale;
            }
        }

        /** 渠道简称 */
        public static string GetChannel()
        {
            return shareInstance.GetChannel;
        }
        

        /// <summary>
        /// AdsManager.InitAds reads these two IDs once, so a value that changes after init is not
        /// picked up there.
        /// </summary>
        public static string GoogleInterstitialID
        {
            get
            {
                return shareInstance.GoogleInterstitialID;
            }
        }
        public static string GoogleBannerID
        {
            get
            {
                return shareInstance.GoogleBannerID;
            }
        }

               
        public static string MtaChannerl
        {
            get
            {
                return shareInstance.MtaChannerl;
            }
        }
        public static string WeixinShareLink
        {
            get
            {
                return shareInstance.WeixinShareLink;
            }
        }

        public static string QZoneShareLink
        {
            get
            {
                return shareInstance.QZoneShareLink;
            }            
        }


        public static string ShortVersion_En()
        {
            return shareInstance.ShortVersion_En;
        }
        public static string ShortVersion_Zh()
        {
            return shareInstance.ShortVersion_Zh;
        }

        #region AD SDK
        /// <summary>
        /// 广告的服务器
        /// </summary>
        /// <value>The name of the ad SD k server.</value>
        public static string AdSdkServerName
        {
            get
            {
                return shareInstance.AdSdkServerName;
            }
        }

        /// <summary>
        /// ad sd k encrypt key. ！！保密信息，请勿于开源代码中上传
        /// </summary>
        /// <value>The ad sd k encrypt key.</value>
        public static string AdSdkEncryptKey
        {
            get
            {
                return shareInstance.AdSdkEncryptKey;
            }
        }

        #endregion//广告


        public static string Version()
        {
            return shareInstance.Version;
        }
        #endregion



    }
}
