using System;
using System.Collections.Generic;
using MiniJSON;

namespace DORVARA.AdSDK
{
	/*
	 * Definition of class AdPromotionService
	*/
	public class AdPromotionService
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DORVARA.AdSDK.AdPromotionService"/> class.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="encryptKey">Encrypt key.</param>
		public AdPromotionService(string url, string encryptKey)
		{
			baseURL = url;
			// An empty key turns off encryption of the request and the ad payload, but error
			// messages are still passed through the decryption routine.
			key = encryptKey;
		}

		/// <summary>
		/// Fetchs the local ad missions.
		/// </summary>
		public List<AdMission> FetchAdMissionsFromLocal()
		{
			DORVARACache cache = DORVARACache.CreateCache;
			// Before anything has been stored, this value is absent and the list is empty.
			string localAdJsonString = cache.GetKeyValue<string> (STORE_KEY);
			List<AdMission> missions = JsonStringToMissionList (localAdJsonString);
			return missions;
		}

		/// <summary>
		/// Fetchs the user intallation status from remote.
		/// </summary>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		/// <param name="requestParameters">Request parameters.</param>
		public void FetchUserIntallationStatusFromRemote( Action< List<AdMission> > successAction, Action< string > failAction, AdRequestParameters requestParameters )
		{
			AdSdkUtil util = AdSdkUtil.GetShareInstance();
			// The installed-id lookup runs first and must succeed, otherwise the fail action runs
			// and no ad request is sent. Its result is not used inside this call.
			util.GetInstalledAppIdsString( (idsString) => {
				HttpService httpService = new HttpService ();
				UnityEngine.Debug.Log("Request parameters:" + requestParameters.GetJsonString());

				string encryptString = string.Empty;
				if(key != string.Empty)
					encryptString = DORVARAUtils.EncryptToBase64(requestParameters.GetJsonString(), key);
				else
					encryptString = requestParameters.GetJsonString();

				var dict = new Dictionary<string, string>();
				dict.Add("data", encryptString);
				// A transport failure goes to failAction. A bad body or a non-zero code still
				// calls successAction, with an empty list.
				httpService.Request (baseURL + "/ad/b/", dict, "POST", (response) => {
					List<AdMission> resultList = new List<AdMission>();
					Dictionary<string, object> responseJson = Json.Deserialize(response.Text) as Dictionary<string, object>;
					if(responseJson != null)
					{
						// Throws inside the callback if "code" is missing or not an integer.
						int code = int.Parse(responseJson["code"].ToString());
						if(code != 0)
						{
							UnityEngine.Debug.Log("error message:" + DORVARAUtils.DecryptFromBase64(responseJson["error"].ToString(), key));
						}
						else
						{
							// "ads" holds a JSON array string, encrypted whenever a key is set.
							string mayBeEncryptString = responseJson["ads"].ToString();
							string resultJsonString;
							if(key != string.Empty)
								resultJsonString = DORVARAUtils.DecryptFromBase64(mayBeEncryptString,key);
							else
								resultJsonString = mayBeEncryptString;

							// The raw payload is cached before it is parsed, so the next local
							// fetch sees exactly what the server sent.
							StoreAdMissionsInLoacalStorage(resultJsonString);
							resultList = JsonStringToMissionList(resultJsonString);
						}
					}
					else
					{
						UnityEngine.Debug.LogWarning("Parse Content error!");
					}
					// Notify result
					successAction(resultList);
				}, (msg, ex) => {
					// Notify fail message
					failAction(msg);
				});
			}, (failMessage) => {
				failAction(failMessage);
			}, baseURL);
		}

		/// <summary>
		/// Whether in black list or not.
		/// </summary>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		/// <param name="appId">Application identifier.</param>
		/// <param name="appVersion">Application version.</param>
		/// <param name="osName">Os name.</param>
		public void WhetherInBlackList( Action<bool> successAction, Action< string > failAction, string appId, string appVersion, string osName)
		{
			var dict = new Dictionary<string, string>();
			dict.Add("current_app_id", appId);
			dict.Add("current_app_version", appVersion);
			dict.Add("os_name", osName);

			HttpService httpService = new HttpService ();
			httpService.Request (baseURL + "/ad/is_in_blacklist/", dict, "GET", (respones) => {
				// Defaults to true, so an unparsable response is reported as blacklisted.
				bool isBlack = true;
				
				string raw = respones.Text;
				Dictionary<string, object> responseJson = Json.Deserialize(raw) as Dictionary<string, object>;
				if(responseJson != null)
				{
					
					int status = int.Parse(responseJson["is_in_blacklist"].ToString());
					// Only an exact 0 clears the blacklist flag; any other number counts as
					// blacklisted.
					if(status == 0)
					{
						isBlack = false;
					}
				}
				else
				{
					UnityEngine.Debug.LogWarning("Parse Content error!");
				}
				
				// Notify result
				successAction(isBlack);
			}, (msg, ex) => {
				// Notify fail message
				failAction(msg);
			});
		}

		/// <summary>
		/// Updates the draw status.
		/// </summary>
		/// <param name="deviceId">Device identifier.</param>
		/// <param name="appId">Application identifier.</param>
		/// <param name="targetId">Target identifier.</param>
		/// <param name="successAction">Success action.</param>
		/// <param name="failAction">Fail action.</param>
		public void UpdateDrawStatus( string deviceId, string appId, string targetId ,Action<int> successAction, Action< string > failAction)
		{
			var dict = new Dictionary<string, string>();
			dict.Add("device_id", deviceId);
			dict.Add("current_app_id", appId);
			dict.Add("target_app_id", targetId);

			string parametersJsonString = Json.Serialize(dict);
			// Encrypt request stirng with key, and put it to HTTP request
			var wrapper = new Dictionary<string, string>();
			// The parameters are always encrypted here, even when the key is empty.
			wrapper.Add("data", DORVARAUtils.EncryptToBase64(parametersJsonString, key));

			HttpService httpService = new HttpService ();
			httpService.Request (baseURL + "/ad/update_draw_status/", wrapper, "POST", (response) => {
				// -1 reaches successAction when the body is unparsable or the code is non-zero; it
				// is separate from a transport failure.
				int status = -1;
				Dictionary<string, object> responseJson = Json.Deserialize(response.Text) as Dictionary<string, object>;
				if(responseJson != null)
				{
					int code = int.Parse(responseJson["code"].ToString());
					if(code != 0)
					{
						UnityEngine.Debug.Log("error message:" + DORVARAUtils.DecryptFromBase64(responseJson["error"].ToString(), key));
					}
					else
					{
						// On success, the status value itself comes back encrypted.
						status = int.Parse(DORVARAUtils.DecryptFromBase64(responseJson["status"].ToString(), key));
					}
				}
				else
				{
					UnityEngine.Debug.LogWarning("Parse Content error!");
				}
				
				// Notify result
				successAction(status);
			}, (msg, ex) => {
				// Notify fail message
				failAction(msg);
			});
		}

		/// <summary>
		/// Stores the ad missions in lorcal storage.
		/// </summary>
		/// <param name="jsonString">Json string.</param>
		private void StoreAdMissionsInLoacalStorage( string jsonString )
		{
			DORVARACache cache = DORVARACache.CreateCache;
			cache.SetKeyValue<string> (STORE_KEY, jsonString);
			// Synchronize persists the value now instead of waiting for a later flush.
			cache.Synchronize ();
		}

		/// <summary>
		/// Jsons the string to mission list.
		/// </summary>
		/// <returns>The string to mission list.</returns>
		/// <param name="jsonString">Json string.</param>
		private List<AdMission> JsonStringToMissionList ( string jsonString )
		{
			// Anything that is not a JSON array, or no string at all, gives an empty list.
			List<object> responseJson = Json.Deserialize(jsonString) as List<object> ?? new List<object> ();
			List<AdMission> missionList = new List<AdMission> ();
			for (int i = 0; i < responseJson.Count; i++) {
				// Convert single mission data to mission object
				Dictionary<string, object> missionData = responseJson[i] as Dictionary<string, object>;
				AdMission mission = new AdMission(missionData, baseURL);
				missionList.Add (mission);
			}
			return missionList;
		}

		/// The base URL
		public string baseURL;
		/// The encryption key.
		private string key;
		/// The store key of a specifical mission in database.
		private const string STORE_KEY = "adsMission";
	}
}
