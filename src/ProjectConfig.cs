/*
 * Supplies fixed build settings through ConfigInterface: product name, version strings, share
 * links, server addresses, SDK and ad identifiers, channel names, rank keys and payment settings.
 * Three flags steer the derived values. IsInternationalVersion picks the version prefix and the
 * channel suffix, IsDebugMode picks the server, and UseOfflineUniyPay picks the channel source and
 * the charge scene. The static members read instance values back through Config.shareInstance
 * rather than through this object.
 */
using UnityEngine;
using DORVARA;
using DORVARA.Payment.Services;

public class ProjectConfig : ConfigInterface {
	public string ProductName {
		get { return "BiuBiuBiu"; }
	}

	public bool IsInternationalVersion {
		get { return false; }
	}

	public bool IsDebugMode
	{
		get { return false; }
	}

	public string Version {
		get {
            // The result is the prefix plus the short version; with IsInternationalVersion false
            // this gives "cn." + "1.0.5" = "cn.1.0.5".
            if (IsInternationalVersion) {
				return "en." + this.ShortVersion;
			} else {
				return "cn." + this.ShortVersion;
			}
		}
	}

	public string ShortVersion {
		get {
			if(IsInternationalVersion) {
				return this.ShortVersion_En;
			} else {
				return this.ShortVersion_Zh;
			}
		}
	}

	public string ShortVersion_En {
		get { return "1.0.5"; }
	}

	public string ShortVersion_Zh {
		get { return "1.0.5"; }
	}

	public string Locale {
		get {
			// Takes the first two characters of Version, so "cn.1.0.5" gives "cn"; this relies on
			// the two-letter prefix.
			return Version.Substring(0, 2);
		}
	}

	public string WeixinShareLink {
		get {
			return "http://share.example/biu/?a=android_c1";
		}
	}

	public string QZoneShareLink {
		get {
			return "http://share.example/biu/?a=qzone";
		}
	}

	public static string JumpShareLink {
		get {
			return "http://share.example/biu/";
		}
	}

	public string ServerName {
		get {
			// With IsDebugMode false this returns the second address. TencentUnipayMakeOrderUrl
			// and AdSdkServerName both build on it.
			if (IsDebugMode) {
				return "http://test-ads-center.example";
			}
			return "http://ads-center.example";
		}
	}

  public string TencentUnipayMakeOrderUrl {
		get { return ServerName + "/payment/crazygun/make_order/"; }
	}

	public string MtaChannerl {
		get {
			// With UseOfflineUniyPay true, the channel is the offline pay service's PayCompany()
			// value, with "_en" added for the international build.
			if (this.UseOfflineUniyPay) {
				if (this.IsInternationalVersion) {
					return TencentOfflinePayService.PayCompany() + "_en";
				}
				return TencentOfflinePayService.PayCompany();
			}
			else {
				if (this.IsInternationalVersion) {
					return "androide_en";
				}
				return "android";
			}
		}
	}
	
	public string MtaIOSKey {
		get {
			return "YOUR_MTA_IOS_KEY";
		}
	}
	
	public string MtaAndroidKey {
		get { return "YOUR_MTA_ANDROID_KEY"; }
	}
	
	public string OpenQQAppId {
		get { return "YOUR_OPEN_QQ_APP_ID"; }
	}
	
	public string WeiXinAppId {
		get { return "YOUR_WEIXIN_APP_ID"; }
	}
	
	public string XinGeAndroidAppId {
		get { return "YOUR_XINGE_ANDROID_APP_ID"; }
	}
	
	public string XinGeAndroidAppKey {
		get { return "YOUR_XINGE_ANDROID_APP_KEY"; }
	}
	
	public string XinGeIOSAppId {
		get { return "YOUR_XINGE_IOS_APP_ID"; }
	}
	
	public string XinGeIOSAppKey {
		get { return "YOUR_XINGE_IOS_APP_KEY"; }
	}
	
	public string GdtIOSAppId {
		get { return "YOUR_GDT_IOS_APP_ID"; }
	}

	public string GdtIOSInterstitialAdId {
		get { return "YOUR_GDT_IOS_INTERSTITIAL_AD_ID"; }
	}

	public string GdtIOSBannerAdId {
		get { return "YOUR_GDT_IOS_BANNER_AD_ID"; }
	}
		
	public string GdtAndroidAppId {
		get { return "YOUR_GDT_ANDROID_APP_ID"; }
	}

	public string GdtAndroidInterstitialAdId {
		get { return "YOUR_GDT_ANDROID_INTERSTITIAL_AD_ID"; }
	}

	public string GdtAndroidBannerAdId {
		get { return "YOUR_GDT_ANDROID_BANNER_AD_ID"; }
	}

	public string GoogleInterstitialID {
		get {
			string id;
			// This checks DORVARA.Config rather than this class's own IsInternationalVersion.
			if (DORVARA.Config.IsInternationalVersion()) {
				id = "YOUR_GOOGLE_INTERSTITIAL_ID_EN";
			} else {
				id = "YOUR_GOOGLE_INTERSTITIAL_ID_CN";
			}
			return id;
		}
	}
	
	public string GoogleBannerID {
		get {
			string id;
			if (DORVARA.Config.IsInternationalVersion()) {
				id = "YOUR_GOOGLE_BANNER_ID_EN";
			} else {
				id = "YOUR_GOOGLE_BANNER_ID_CN";
			}
			return id;
		}
	}

	public string GetChannel {
		get {
			// Makes the same choice as MtaChannerl, without the language suffix.
			if (this.UseOfflineUniyPay) {
				return TencentOfflinePayService.PayCompany();
			}
			else {
				return "channel_android";
			}
		}
	}

	public string GetBundleId {
		get {
			return "com.renlaro.crazygun";
		}
	}
	
	public string AdSdkServerName {
		get {
			return ServerName;
		}
	}

	public string AdSdkEncryptKey {
		get {
			return "YOUR_AD_SDK_ENCRYPT_KEY";
		}
	}
		
	public RankData GetRankData(GameMode gameMode) {
		return new RankData (gameMode);
	}
	
	public string Icon {
		get {
			return "icon.png";
		}
	}

	public static string icon {
		get {
			// Reads Icon through the shared config instance.
			return Config.shareInstance.Icon;
		}
	}

	public static string RankRegKey(GameMode mode) {
		// Survive mode has its own key; every other mode shares the second one.
		if (mode == GameMode.Survive) {
			return "YOUR_SURVIVE_RANK_REG_KEY";
		}
		return "YOUR_PROP_RANK_REG_KEY";
	}

	public static string RankName(GameMode model) {
		if (model == GameMode.Survive) {
			return "sirvive_model";
		}
		return "prop_model";
	}


	public bool UseOfflineUniyPay {
		get {
			return true;
		}
	}

	public static string TencentOfflinePayOfferId {
		get {
			return "YOUR_TENCENT_OFFLINE_PAY_OFFER_ID";
		}
	}

	public static string TencentOfflinePayGameName {
		get {
			// Reads ProductName through the shared config instance.
			return Config.shareInstance.ProductName;
		}
	}

	public string CompanyName {
		get {
			return "示例游戏有限公司";
		}
	}

	public string OfflineUniyPayServiceTel {
		get {
			return "000-00000000";
		}
	}

	public static string ChargeSceneName() {
		// Picks the charge scene from UseOfflineUniyPay, which gives "Charge-offline" in this
		// build.
		if (Config.shareInstance.UseOfflineUniyPay) {
			return "Charge-offline";
		}
		else {
			return "Charge";
		}
	}
}
