using System.Collections.Generic;
using MiniJSON;

namespace DORVARA.AdSDK
{
	/// <summary>
	/// A ad reward information data model.
	/// </summary>
	public class AdReward
	{
		/// <summary>
		/// The reward description.
		/// </summary>
		public string description;
		/// <summary>
		/// The silver.
		/// </summary>
		public float silver;
		/// <summary>
		/// The gold.
		/// </summary>
		public float gold;
		/// <summary>
		/// The additional data.
		/// </summary>
		public object additionalData;

		/// <summary>
		/// Initializes a new instance of the <see cref="DORVARA.AdSDK.AdReward"/> class.
		/// </summary>
		public AdReward ()
		{
			description = string.Empty; 
			silver = 0;
			gold = 0;
			// A placeholder object, so additionalData is never null in the default case.
			additionalData = new object();
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DORVARA.AdSDK.AdReward"/> class.
		/// </summary>
		/// <param name="dataDict">Data dict.</param>
		public AdReward (Dictionary<string,object> dataDict)
		{
			// All keys are required; a missing key or a non-numeric silver or gold value throws.
			description = dataDict["desc"].ToString();
			silver = float.Parse( dataDict["silver"].ToString() );
			gold = float.Parse( dataDict["gold"].ToString() );
			// Kept as the raw MiniJSON value: a dictionary, a list, a string, a number or null.
			additionalData = dataDict ["additional_data"];
		}
	}
}
