// Small working replacement of NGUI's classes that the scripts use (NGUI is a paid asset), written from
// their callers. Compiled into the scripts' assembly, as NGUI is under Unity: InvEquipment calls InvAttachmentPoint.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public int id;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>The model shown where the item is equipped.</summary>
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public int id;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	public InvBaseItem baseItem;

	public InvGameItem(int id, InvBaseItem baseItem) { this.id = id; this.baseItem = baseItem; }

	public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}

public class InvDatabase : MonoBehaviour
{
	/// <summary>The databases in the scene.</summary>
	public static List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake() { list.Add(this); }
	void OnDestroy() { list.Remove(this); }

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
		{
			foreach (InvBaseItem item in db.items) if (item.id == id) return item;
		}
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	/// <summary>Puts the item into the slot and returns what was there; an item of another slot is handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem previous = GetItem(slot);
		mItems[slot] = item;
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>())
		{
			if (point.slot == slot) point.Attach(item == null ? null : item.baseItem.attachment);
		}
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return mItems.TryGetValue(slot, out InvGameItem item) ? item : null; }
}

public class UIItemStorage : MonoBehaviour
{
	readonly List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot < mItems.Count ? mItems[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item)
	{
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem previous = mItems[slot];
		mItems[slot] = item;
		return previous;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>The item that the cursor holds.</summary>
	static InvGameItem mDraggedItem;
	InvGameItem mItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick() { mDraggedItem = Replace(mDraggedItem); }

	void Update()
	{
		InvGameItem item = observedItem;
		if (item == mItem) return;
		mItem = item;
		Debug.Log(name + " shows " + (item == null ? "nothing" : item.name));
	}
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public static class NGUITools
{
	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
}
