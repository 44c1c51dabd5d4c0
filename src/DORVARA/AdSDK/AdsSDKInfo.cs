/*
 * Holds the app, server and device settings shared by the ad services and builds the request
 * parameter map from them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DORVARA.AdSDK
{
	public class AdsSDKInfo
	{
		private Dictionary<string, string> _parameters;

    	public string CurrentAppId { get; set; }

    	public string CurrentAppVersion { get; set; }

    	public string CurrentAppLocation { get; set; }

    	public string BaseURL { get; set; }

    	public string EncryptKey { get; set; }

		public AdRequestParameters RequestParameters { get; set; }

		public string OsName { get; set; }

		public string AppIdString { get; set; }

		public string NetworkAddress { get; set; }

		public Dictionary<string, string> Parameters {

			get { 
				// The map is built on first read and then cached. Properties changed afterwards,
				// such as AppIdString, appear only after RefreshParameters is called again, and
				// setting null forces a rebuild.
				if( _parameters == null )
				{
					RefreshParameters();
				}
				return _parameters; 
			}

			set { _parameters = value; }
		}

		public Dictionary<string, string> RefreshParameters()
		{
			AdSdkUtil _AdSdkUtil = AdSdkUtil.GetShareInstance ();
			_parameters = new Dictionary<string, string> ();
			
			// Here platform comes from GetOSName, while os_name takes the OsName property, which
			// is null until assigned. GetOSLanguage makes an Android Java call on every refresh.
			_parameters.Add ("platform", _AdSdkUtil.GetOSName ());
			_parameters.Add ("device_id", _AdSdkUtil.GetDeviceId ());
			_parameters.Add ("os_name", OsName);
			_parameters.Add ("os_language", _AdSdkUtil.GetOSLanguage ());
			_parameters.Add ("current_app_id", CurrentAppId);
			_parameters.Add ("current_app_version", CurrentAppVersion);
			_parameters.Add ("current_app_locale", CurrentAppLocation);
			_parameters.Add ("installed_app_ids", AppIdString);
			_parameters.Add ("network_address", NetworkAddress);
			
			return _parameters;
		}

	}
}
