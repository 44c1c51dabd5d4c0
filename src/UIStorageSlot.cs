using UnityEngine;

/// <summary>
/// Specialized slot used to convert Inventory clicks into actions within the item storage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// Figure out the item that should be displayed.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// slot is the index looked up in storage. With no storage, the slot shows as empty.
			return (storage != null) ? storage.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Retrieve the item from the equipment.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage, the item is returned as it is and nothing is stored.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
