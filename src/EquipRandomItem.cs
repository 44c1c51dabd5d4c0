using UnityEngine;

/// <summary>
/// Script used solely by the inventory demo.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Reference to the equipment script that will receive the random items.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// When the button is clicked, equip a new random item.
	/// </summary>

	void OnClick ()
	{
		if (equipment == null) return;

		// Draws only from the first InvDatabase in the list, so that list must hold at least one
		// database.
		var items = InvDatabase.list[0].items;

		if (items.Count == 0) return;

		var maxQuality = (int)InvGameItem.Quality._LastDoNotUse;
		// Int Random.Range excludes Count, so i is always a valid index. With the early return
		// above, an empty list never gets here.
		var i = Random.Range(0, items.Count);

		var item = items[i];
		var gameItem = new InvGameItem(i, item);
		
		// Quality falls in 0 to 11 for the same reason as the index.
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		gameItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);

		equipment.Equip(gameItem);
	}
}
