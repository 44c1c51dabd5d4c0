using System;
using System.Collections.Generic;
using MiniJSON;

using UnityEngine;

namespace DORVARA.AdSDK
{
	/*
	 * The AD SDK utilities for Unity to easy to use, like encode ,decode, jump and save.
	 */
	public class AdSdkUtil
	{
		public static string CacheFilePath
		{
			get
			{
				// Only the platform's persistent data path is used; the static cacheFilePath field
				// is never read.
				return Application.persistentDataPath;
			}
		}

		/// <summary>
		/// Gets the device identifier.
		/// </summary>
		/// <returns>The device identifier.</returns>
		public string GetDeviceId()
		{
			// Unity's per-device identifier, used as device_id in every request.
			return SystemInfo.deviceUniqueIdentifier;
		}

		/// <summary>
		/// Gets the name of the OS.
		/// </summary>
		/// <returns>The OS name.</returns>
		public string GetOSName()
		{
			// The OS name is fixed to "android" whatever platform is running.
			string osName = "android";
			Debug.Log("OS is: " + osName);
			return osName;
		}

		/// <summary>
		/// Gets the OS language.
		/// </summary>
		/// <returns>The OS language.</returns>
		public string GetOSLanguage()
		{
			// If the native call throws, osLanguage stays 2 and the result is "cn". Only a return
			// of 1 gives "en"; any other value also gives "cn".
			int osLanguage = 2;
			string languageString = "cn";
			
			// Relies on the native Android class being present; off Android, or without it, the
			// call throws and is logged below.
			AndroidJavaClass utility = new AndroidJavaClass("com.renlaro.adsdk.AdService");
			try{
				osLanguage = utility.CallStatic<int>("getSystemLanguage");
			}catch (Exception ex){
				Debug.LogWarning("com.renlaro.adsdk.AdService:" + ex.ToString());
			}
			
			if(osLanguage == 0) {
				languageString = "cn";
			}
			else if(osLanguage == 1) {
				languageString = "en";
			}
			return languageString;
		}

		/// <summary>
		/// Haves the installed app.
		/// </summary>
		/// <returns><c>true</c>, if installed app was haved, <c>false</c> otherwise.</returns>
		/// <param name="appId">Application identifier.</param>
		public bool HasInstalledApp(string appId)
		{
			int haveApp = 0;
			using (AndroidJavaClass utility = new AndroidJavaClass("com.renlaro.adsdk.AdService"))
			try{
				// A failed native call leaves haveApp at 0, so the app counts as not installed.
				haveApp = utility.CallStatic<int>("hasInstalledPackage", appId);
			}catch (Exception ex){
				Debug.LogWarning("com.renlaro.adsdk.AdService:" + ex.ToString());
			}
			
			if( haveApp == 1 )
				return true;
			
			return false;
		}

		/// <summary>
		/// Ads the download.
		/// </summary>
		/// <param name="URL">UR.</param>
		/// <param name="title">Title.</param>
		public static void AdDownload( string URL, string title )
		{
			// The file is named from the MD5 of the URL, so the same URL always maps to the same
			// .apk name.
			string name = DORVARAUtils.GetMD5(URL) + ".apk";
			AndroidJavaObject utility = new AndroidJavaObject("com.renlaro.adsdk.AdDownLoader", new object[0]);
			
			try{
				// A failure is only logged; callers get no signal that the download did not start.
				utility.Call("startDownload", URL, title, name);
			}catch (Exception ex){
				Debug.LogWarning("com.renlaro.adsdk.AdDownLoader:" + ex.ToString());
			}
		}

		/// <summary>
		/// Ads the download.
		/// </summary>
		/// <param name="URL">UR.</param>
		public static void AdDownload( string URL )
		{
			AdDownload(URL, string.Empty);
		}

	    /// Shared instance.
		private static AdSdkUtil shareInstance;

		private static string cacheFilePath;
	
		/// <summary>
		/// Initializes the <see cref="DORVARA.AdSDK.AdSdkUtil"/> class.
		/// </summary>
		static AdSdkUtil()
		{
			shareInstance = new AdSdkUtil ();
		}

		/// <summary>
		/// Gets the share instance.
		/// </summary>
		/// <returns>The share instance.</returns>
		public static AdSdkUtil GetShareInstance()
		{
			return shareInstance;
		}

		/// <summary>
		/// Gets the app i ds on current O.
		/// </summary>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		/// <param name="baseURL">Base UR.</param>
		public void GetAppIdsOnCurrentOS(Action< List<object> > successAction, Action< string> failAction, string baseURL)
		{
			AdSdkUtil util = AdSdkUtil.GetShareInstance ();
			string osName = util.GetOSName ();
			
			var dict = new Dictionary<string, string>();
			dict.Add("os_name", osName);

			HttpService httpService = new HttpService ();
			// Unauthenticated GET; the list is filtered per OS by the os_name query value.
			httpService.Request (baseURL + "/app/list/", dict, "GET", (response) => {
				List<object> resultIdList = new List<object> ();

				Dictionary<string, object> responseJson = Json.Deserialize(response.Text) as Dictionary<string, object>;
				if(responseJson != null && responseJson.ContainsKey("app_ids"))
				{
					// Throws if "app_ids" is not a JSON array. An unparsable body, or one without
					// "app_ids", yields an empty list passed to successAction.
					resultIdList = (List<object>)responseJson["app_ids"];
				}
				else
				{
					UnityEngine.Debug.LogWarning("Parse Content error!");
				}

				// Notify result
				successAction(resultIdList);
			}, (msg, ex) => {
				// Notify fail message
				failAction(msg);
			});
		}

		/// <summary>
		/// Gets the installed app identifiers list.
		/// </summary>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		/// <param name="baseURL">Base UR.</param>
		public void GetInstalledAppIdsList(Action<List<string> > successAction, Action< string > failAction, string baseURL)
		{
			GetAppIdsOnCurrentOS ((currentAppIds) => {
				List<string> result = new List<string>();
				
				for(int i=0;i<currentAppIds.Count;i++)
				{
					// Calls the native check once per candidate id, in server order. Ids are
					// compared as their string form.
					if( HasInstalledApp( currentAppIds[i].ToString()))
					{
						result.Add( currentAppIds[i].ToString() );
					}
				}
				
				// Notify result
				successAction( result );
			}, (failMessage) => {
				failAction(failMessage);
			}, baseURL);
		}

		/// <summary>
		/// Gets the installed app identifiers string.
		/// </summary>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		/// <param name="baseURL">Base UR.</param>
		public void GetInstalledAppIdsString(Action<string> successAction, Action< string > failAction, string baseURL)
		{
			GetInstalledAppIdsList ((installedAppIdsList) => {
				string result = string.Empty;
				
				// Joins the ids with commas and no trailing comma; no ids gives "".
				for(int i=0;i<installedAppIdsList.Count;i++)
				{
					result += installedAppIdsList[i];
					if(i != installedAppIdsList.Count - 1)
					{
						result += ",";
					}
				}
				
				// Notify result
				successAction( result );
			}, (failMessage) => {
				failAction(failMessage);
			}, baseURL);
		}

		/// <summary>
		/// Gets the application icon texture.
		/// </summary>
		/// <param name="missionData">Mission data.</param>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		public static void GetAppIconTexture( AdMission missionData, Action<Texture2D> successAction, Action< string > failAction )
		{
			DORVARACache cache = DORVARACache.CreateCache;
			// The stored icon URL marks a valid cached icon file. Null means the icon was never
			// downloaded.
			string cachedIconURL = cache.GetKeyValue<string>( missionData.appId + "_icon_url" );
		
			if( cachedIconURL == null )
			{
				// There is no icon cached, because no key
				DORVARAImageFileService.CreateURLImage(missionData.appIconUrl, missionData.appIcon, (response) => {
					// Cache URL
					cache.SetKeyValue<string>(missionData.appId + "_icon_url", missionData.appIconUrl);
					cache.Synchronize();
					
					Texture2D tempTexture = DORVARAImageFileService.ReadImage(missionData.appIcon);
					successAction(tempTexture);
				}, (msg) => {
					Debug.Log(msg);
					failAction(msg);
				});
			}
			else if ( cachedIconURL != missionData.appIconUrl || !DORVARAImageFileService.imgExists( missionData.appIcon ) )
			{
				// There is no icon cached, because URL changed or the file is gone
				DORVARAImageFileService.DeleteAdImage( missionData.appIcon );
				DORVARAImageFileService.CreateURLImage(missionData.appIconUrl, missionData.appIcon, (response) => {
					// Cache URL
					cache.SetKeyValue<string>(missionData.appId + "_icon_url", missionData.appIconUrl);
					cache.Synchronize();
					
					Texture2D tempTexture = DORVARAImageFileService.ReadImage(missionData.appIcon);
					successAction(tempTexture);
				}, (msg) => {
					Debug.Log(msg);
					failAction(msg);
				});
			}
			else
			{
				// The URL key is present and the file named by appIcon exists.
				Texture2D tempTexture = DORVARAImageFileService.ReadImage(missionData.appIcon);
				successAction(tempTexture);
			}
			
		}
	}
}
