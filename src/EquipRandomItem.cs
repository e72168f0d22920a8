using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script showing how to equip an item when a button is pressed.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Only the first database is used, so it must exist.
		List<InvBaseItem> items = InvDatabase.list[0].items;

		// If there are no items in the database, we can't create one
		if (items.Count == 0) return;

		int maxQuality = 12;
		// The upper bound is excluded, so index is always a valid position.
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		// Create a new inventory item
		InvGameItem item = new InvGameItem(index, baseItem);

		// Set some randomized parameters, such as item's quality and item level
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Add the item to the player's equipped item list
		// Alternatively call 'equipment.Replace(item)' to add it to the inventory
		equipment.Equip(item);
	}
}
