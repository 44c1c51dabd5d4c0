using System;
using System.Collections.Generic;
using DORVARA.AdSDK;
using MiniJSON;

namespace DORVARA.AdSDK
{
	/*
	 * The main interface definition of AD SDK for Unity 
	*/
	public class AdSDK 
	{
	
		/// <summary>
		/// The instance of AdSDK.
		/// </summary>
		public static AdSDK Instance
		{
			get{ return _instance; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DORVARA.AdSDK.AdSDK"/> class.
		/// </summary>
		public AdSDK( )
		{
			
		}
	
		/// <summary>
		/// Initializes the static members of the <see cref="DORVARA.AdSDK.AdSDK"/> class.
		/// </summary>
		static AdSDK()
		{
			// The single instance is built eagerly; InitAdSDK must still run before any other
			// method, because the service and info fields start out null.
			_instance = new AdSDK();
		}

		/// <summary>
		/// Inits the AD SDK.
		/// </summary>
		/// <param name="appId">Application identifier.</param>
		/// <param name="appVersion">Application version.</param>
		/// <param name="appLocation">Application location.</param>
		/// <param name="baseUrl">Base URL.</param>
		/// <param name="encryptKey">Encrypt key.</param>
		public void InitAdSDK( string appId, string appVersion, string appLocation, string baseURL, string encryptKey )
		{
			_AdSdkUtil = AdSdkUtil.GetShareInstance ();
			currentAppId = appId;
			currentAppVersion = appVersion;
			currentAppLocation = appLocation;

			// The info object is reused across repeated init calls, so values set later, such as
			// AppIdString, survive a re-init.
			if (_adsSDKInfo == null) {
				_adsSDKInfo = new AdsSDKInfo ();
			}
			_adsSDKInfo.CurrentAppId = appId;
			_adsSDKInfo.CurrentAppVersion = appVersion;
			_adsSDKInfo.CurrentAppLocation = appLocation;
			_adsSDKInfo.BaseURL = baseURL;
			_adsSDKInfo.EncryptKey = encryptKey;
			_adsSDKInfo.OsName = _AdSdkUtil.GetOSName ();
			
			// A new service replaces the old one on every init, taking on the new URL and key.
			adPromotionService = new AdPromotionService(baseURL, encryptKey);
		}

		/// <summary>
		/// Inits the table screen ad.
		/// </summary>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		public void InitTableScreenAd( Action< List<BigAdInfo> > successAction, Action< string > failAction)
		{
			// The installed-id string must be stored on the info object before BigAdService is
			// built from it.
			_AdSdkUtil.GetInstalledAppIdsString ((appIdString) => {
				_adsSDKInfo.AppIdString = appIdString;
				_bigAdService = new BigAdService(_adsSDKInfo);
				_bigAdService.InitBigAdData(successAction, failAction);
			}, (msg) => {
				// A failed id lookup means the big-ad service is never created or refreshed.
				failAction(msg);
			}, _adsSDKInfo.BaseURL);
		}

		/// <summary>
		/// Checks the whether in black list.
		/// </summary>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		public void CheckWhetherInBlackList(Action<bool> successAction, Action<string> failAction)
		{
			adPromotionService.WhetherInBlackList (successAction, failAction, currentAppId, currentAppVersion, _adsSDKInfo.OsName);
		}

		/// <summary>
		/// Gets the ad missions from local.
		/// </summary>
		/// <returns>The ad missions from local.</returns>
		public List<AdMission> GetAdMissionsFromLocal()
		{
			return adPromotionService.FetchAdMissionsFromLocal ();
		}

		/// <summary>
		/// Gets the ad missions from remote.
		/// </summary>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		public void GetAdMissionsFromRemote(Action< List<AdMission> > successAction, Action< string > failAction)
		{
			// Installed ids are gathered here and again inside
			// FetchUserIntallationStatusFromRemote, so the app-list request is made twice.
			_AdSdkUtil.GetInstalledAppIdsString ((appIdString) => {
				AdRequestParameters parameters = new AdRequestParameters();
				parameters.currentAppId = currentAppId;
				parameters.currentAppVersion = currentAppVersion;
				parameters.currentAppLocation = currentAppLocation;
				// The platform comes from the channel config here, while AdsSDKInfo uses the OS
				// name for the same key.
				parameters.platform = Config.GetChannel();
				parameters.deviceId = _AdSdkUtil.GetDeviceId();
				parameters.osName = _AdSdkUtil.GetOSName();
				parameters.osLanguage = _AdSdkUtil.GetOSLanguage();
				// The network address is always sent empty.
				parameters.networkAddress = string.Empty;
				parameters.installedAppIds = appIdString;

				// Cached so later big-ad requests can reuse the most recent installed-id list.
				_adsSDKInfo.AppIdString = appIdString;
				adPromotionService.FetchUserIntallationStatusFromRemote(successAction, failAction, parameters);
			}, (msg) => {
				failAction(msg);
			}, adPromotionService.baseURL);
		}

		/// <summary>
		/// Updates the draw status to unity information storage and remote data server.
		/// </summary>
		/// <param name="targetId">Target identifier.</param>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		public void UpdateDrawStatus( string targetId, Action<int> successAction, Action< string > failAction )
		{
			AdSdkUtil util = AdSdkUtil.GetShareInstance ();
			adPromotionService.UpdateDrawStatus (util.GetDeviceId(), currentAppId, targetId, (status)=>{
				successAction(status);
			}, (msg)=>{
				failAction(msg);
			});
		}

		private string currentAppId;
		private string currentAppVersion;
		private string currentAppLocation;

		private AdsSDKInfo _adsSDKInfo;
		private BigAdService _bigAdService;
		private AdPromotionService adPromotionService;

		private static AdSDK _instance;
		private AdSdkUtil _AdSdkUtil;
	}
}
