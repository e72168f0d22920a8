using UnityEngine;

/// <summary>
/// This class is responsible for showing the equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// With no equipment assigned, the slot shows nothing.
	/// </summary>
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment the item is handed back, so the caller keeps it.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
