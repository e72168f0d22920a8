using UnityEngine;

/// <summary>
/// Example script showing how to equip an item class.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// Runs once. The component removes itself afterwards whether or not items were equipped.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Equipment items inventory
			InvEquipment inv = GetComponent<InvEquipment>();
	
			// If equipment isn't found, let's add one to the game object
			if (inv == null) inv = gameObject.AddComponent<InvEquipment>();

			// Random.Range with integers excludes the upper bound, so quality falls in 0 to 11.
			int maxQuality = 12;
			int itemDatabaseCount = itemIDs.Length;
		
			// For each ID in the list
			for (int i = 0; i < itemDatabaseCount; ++i)
			{
				int dataID = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(dataID);
	
				if (baseItem != null)
				{
					// Create a new equipment item, assigning it a random quality and level
					InvGameItem invItem = new InvGameItem(dataID, baseItem);
					// IDs that do not resolve are skipped with a warning and do not stop the loop.
					invItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					invItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					inv.Equip(invItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + dataID);
			}
		}

		// This script is no longer needed
		Destroy(this);
	}
}
