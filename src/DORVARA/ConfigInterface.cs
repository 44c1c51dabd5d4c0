namespace DORVARA
{
    /// <summary>
    /// Read-only application settings. Every member is a getter, so the implementing class fixes
    /// the values and callers cannot change them through this interface. ShortVersion is documented
    /// to follow the current locale and to use the Simplified Chinese variant in that locale, so
    /// ShortVersion_En and ShortVersion_Zh should both be filled. Many identifiers come in iOS and
    /// Android pairs, and callers pick the one for the running platform because nothing here
    /// selects it. GetChannel and GetBundleId are properties despite their names, so they are read
    /// without parentheses. OfflineUniyPayServiceTel is described as the service number for offline
    /// payment, which UseOfflineUniyPay turns on.
    /// </summary>
    public interface ConfigInterface
    {
        /// <summary>
        /// 应用名称
        /// </summary>
        string ProductName { get;}

        /// <summary>
        /// 是否国际版
        /// </summary>
        bool IsInternationalVersion { get;}

        /// <summary>
        /// 是否调试模式
        /// </summary>
        bool IsDebugMode { get;}

        /// <summary>
        /// 应用版本信息
        /// </summary>
        string Version { get;}

        /// <summary>
        /// 简写版本信息 - 使用当前语言环境，如果是简体中文环境使用VersionZh
        /// </summary>
        string ShortVersion { get;}

        /// <summary>
        /// 英语版本
        /// </summary>
        string ShortVersion_En { get; }

        /// <summary>
        /// 简体中文版本
        /// </summary>
        string ShortVersion_Zh { get; }

        /// <summary>
        /// 当前语言
        /// </summary>
        string Locale { get;}

        /// <summary>
        /// 微信分享链接
        /// </summary>
        string WeixinShareLink { get;}

        /// <summary>
        /// QQZone分享链接
        /// </summary>
        string QZoneShareLink { get;}
        
        /// <summary>
        /// 服务器名称
        /// </summary>
        string ServerName { get;}

        /// <summary>
        /// 创建订单URL
        /// </summary>
        string TencentUnipayMakeOrderUrl { get;}
        
        /// <summary>
        /// MTA渠道信息
        /// </summary>
        string MtaChannerl { get;}
        
        /// <summary>
        /// iOS版 - MTA Key
        /// </summary>
        string MtaIOSKey { get;}

        /// <summary>
        /// Android版 - MTA Key
        /// </summary>
        string MtaAndroidKey { get;}

        /// <summary>
        /// 手Q AppId
        /// </summary>
        string OpenQQAppId { get; }
        
        /// <summary>
        /// 微信AppId
        /// </summary>
        string WeiXinAppId { get; }

        /// <summary>
        /// Android版 - 信鸽推送 AppId
        /// </summary>
        string XinGeAndroidAppId { get; }

        /// <summary>
        /// Android版 - 信鸽推送 AppKey
        /// </summary>
        string XinGeAndroidAppKey { get; }

        /// <summary>
        /// iOS版 - 信鸽推送 AppId
        /// </summary>
        string XinGeIOSAppId { get; }

        /// <summary>
        /// iOS版 - 信鸽推送 AppKey
        /// </summary>
        string XinGeIOSAppKey { get; }

		/// <summary>
		/// iOS版 - GDT AppId
		/// </summary>
		string GdtIOSAppId { get; }

        /// <summary>
        /// iOS版 - GDT Interstitial AdId
        /// </summary>
        string GdtIOSInterstitialAdId { get; }

		/// <summary>
		/// iOS版 - GDT Banner AdId
		/// </summary>
		string GdtIOSBannerAdId { get; }

		/// <summary>
		/// Android版 - GDT AppId
		/// </summary>
		string GdtAndroidAppId { get; }

        /// <summary>
        /// Android版 - GDT Interstitial AdId
        /// </summary>
        string GdtAndroidInterstitialAdId { get; }

		/// <summary>
		/// Android版 - GDT Banner AdId
		/// </summary>
		string GdtAndroidBannerAdId { get; }

		/// <summary>
		/// GoogleInterstitialId
		/// </summary>
        string GoogleInterstitialID{ get;}

		/// <summary>
		/// GoogleBannerId
		/// </summary>
        string GoogleBannerID{ get;}

		/// <summary>
		/// 渠道号
		/// </summary>
        string GetChannel{ get;}

		/// <summary>
		/// 包名
		/// </summary>
        string GetBundleId{ get;}

        /// <summary>
        /// 平台服务器名
        /// </summary>
        string AdSdkServerName { get; }

        /// <summary>
        /// 平台加密Key
        /// </summary>
        string AdSdkEncryptKey { get; }

        /// <summary>
        /// Icon名称
        /// </summary>
        string Icon { get; }

        /// <summary>
        /// 是否开启离线支付
        /// </summary>
        bool UseOfflineUniyPay { get; }
        /// <summary>
        /// 公司名称
        /// </summary>
        string CompanyName { get; }
        /// <summary>
        /// 离线支付客服电话
        /// </summary>
        string OfflineUniyPayServiceTel { get; }
    }
}
