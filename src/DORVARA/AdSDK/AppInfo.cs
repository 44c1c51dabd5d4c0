using System;
using UnityEngine;

namespace DORVARA.AdSDK
{
	/// <summary>
	/// Current running application information.
	/// </summary>
	public class AppInfo
	{
		// Current application id
		public string currentAppId;
		// Current application version
		public string currentAppVersion;
		// Current application location
		public string currentAppLocation;

		/// <summary>
		/// Initializes a new instance of the <see cref="DORVARA.AdSDK.AppInfo"/> class.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="version">Version.</param>
		/// <param name="location">Location.</param>
		public AppInfo (string id, string version, string location)
		{
			// Values are stored as given, with no check for null or empty.
			currentAppId = id;
			currentAppVersion = version;
			currentAppLocation = location;
		}
	}
}
