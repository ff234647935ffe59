using UnityEngine;

/// <summary>
/// Equipment slot logic.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Equipment that will be observed.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Equipment slot this item slot represents.
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Get the observed item -- the item at the specified equipment slot.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// With no equipment bound, the slot shows as empty.
			return (equipment != null ? equipment.GetItem(slot) : null);
		}
	}

	/// <summary>
	/// Convenience function that swaps the specified item at the equipment slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment, the item is handed back unchanged, so the caller keeps holding it.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
