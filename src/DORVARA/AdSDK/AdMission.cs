using System.Collections.Generic;
using MiniJSON;


namespace DORVARA.AdSDK
{
	/*
	 * A ad mission information data model
	*/
	public class AdMission
	{
		public string appId;
		public string appName;
		public string appIcon;
		public string appIconUrl;
		/// <summary>
		/// Never null after construction, since both constructors assign a reward.
		/// </summary>
		public AdReward reward = new AdReward();
		public string downLoadURL;
		// Draw status reported by the server.
		public int drawStatus;

		/// Initializes a new instance of the <see cref="DORVARA.AdSDK.AdMission"/> class.
		public AdMission ()
		{
			appId = string.Empty; 
			appName = string.Empty; 
			appIcon = string.Empty; 
			downLoadURL = string.Empty;
			drawStatus = 0; 
			reward = new AdReward ();
		}
		
		/// Initializes a new instance of the <see cref="DORVARA.AdSDK.AdMission"/> class.
		/// <param name="dataDict">Data Dictionary.</param>
		/// <param name="baseUrl">Base URL.</param>
		public AdMission (Dictionary<string,object> dataDict, string baseUrl)
		{
			appId = dataDict ["app_id"].ToString ();
			appName = dataDict ["app_name"].ToString ();
			// The local icon file name comes from the app id, so missions sharing an id share one
			// cached icon file.
			appIcon = "ad_b_" + appId + "_icon.png";
			// The icon URL is built as base URL, then the server prefix, then "0.png".
			appIconUrl = baseUrl + dataDict ["pic_url_prefix"].ToString () + "0.png";
			downLoadURL = dataDict ["download_url"].ToString();
			// Throws if draw_status is missing or not an integer; the same happens for any missing
			// key above.
			drawStatus = int.Parse(dataDict["draw_status"].ToString());
			Dictionary<string, object> rewardData = dataDict ["reward"] as Dictionary<string, object>;
			reward = new AdReward (rewardData);
		}
	}
}
