using UnityEngine;

/// <summary>
/// Script used solely by the inventory demo.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Item IDs returned by the InvDatabase script attached to the DemoInventory.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Equip all items within the array, then destroy self.
	/// </summary>

	void Start ()
	{
		// If itemIDs is null or empty, nothing is equipped, but the component still removes itself
		// below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Uses the InvEquipment already on this object, or adds one.
			InvEquipment eq = GetComponent<InvEquipment>();

			if (eq == null)
				eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range with int arguments excludes the upper bound, so quality falls in 0 to
			// 11.
			int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem gameItem = new InvGameItem(id, baseItem);

					// I assume that you want this to be an item dropped off of some monster,
					// so let's set its quality and item level randomly for variety
					gameItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

					// NOTE: If you want to do the opposite of the above by choosing an item
					// based on the level of the player, carefully adjust both the minimum
					// and the maximum item levels to be around the player's level, then
					// adjust the quality to be higher for higher-level players and lower for
					// newbies. Another way would be to choose a random item first, then
					// set its level and quality, as shown below.

					// Equip the item
					eq.Equip(gameItem);
				}
				else
				{
					// An unknown ID is logged and skipped, and the remaining IDs are still
					// equipped.
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}

		// Remove this script as it's no longer needed
		Destroy(this);
	}
}
