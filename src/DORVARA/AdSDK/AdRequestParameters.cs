using System.Collections.Generic;
using MiniJSON;

namespace DORVARA.AdSDK
{
	/*
	 * The ad request filter definition
	 */
	public class AdRequestParameters 
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DORVARA.AdSDK.AdRequestParameters"/> class.
		/// </summary>
		public AdRequestParameters()
		{
			
		}

		/// <summary>
		/// Gets the json string.
		/// </summary>
		/// <returns>The json string.</returns>
		public string GetJsonString()
		{
			// Keys must match what the server expects under "data". A null field is sent as JSON
			// null.
			Dictionary<string, string> dict = new Dictionary<string, string>() { 
				{ "platform", platform },
				{ "device_id", deviceId },
				{ "os_name", osName },
				{ "os_language", osLanguage },
				{ "current_app_id", currentAppId },
				{ "current_app_version", currentAppVersion},
				{ "current_app_locale", currentAppLocation},
				{ "installed_app_ids", installedAppIds },
				{ "network_address", networkAddress }
			};
			return Json.Serialize(dict);
		}

		/// <summary>
		/// Fields default to empty strings, so unset values are sent as "" rather than null.
		/// </summary>
		public string platform = string.Empty;
		public string deviceId = string.Empty;
		public string osName = string.Empty;
		public string osLanguage = string.Empty;
		public string currentAppId = string.Empty;
		public string currentAppVersion = string.Empty;
		public string currentAppLocation = string.Empty;
		/// <summary>
		/// Comma-separated app ids, as built by GetInstalledAppIdsString.
		/// </summary>
		public string installedAppIds = string.Empty;
		public string networkAddress = string.Empty;
	}
}
