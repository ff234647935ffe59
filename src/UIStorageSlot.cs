using UnityEngine;

/// <summary>
/// Item storage inventory slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Inventory that will be observed.
	/// </summary>

	public UIItemStorage storage;

	/// <summary>
	/// Slot index this inventory slot represents.
	/// </summary>

	public int slot = 0;

	/// <summary>
	/// Get the observed item -- the item at the specified storage slot.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// With no storage bound, the slot shows as empty.
			return (storage != null) ? storage.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Convenience function that swaps the specified item at the storage slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without storage, the item is returned unchanged, so nothing is lost from the caller.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
