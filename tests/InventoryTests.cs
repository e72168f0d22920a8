/*
 * Checks equipping through the scene: Equipment starts with Sword and Shield, and their models
 * hang under Hand and Arm. Clicks then move items between the storage slot, the cursor and the
 * weapon slot. A second test shows that an unknown item ID logs a warning while the known IDs are
 * still equipped.
 */
using UnityEngine;
using Xunit;

public class InventoryTests
{
    [Fact]
    public void ItemsAreEquippedHungAtTheirSlotAndSwappedByClicks()
    {
        World.Start();
        Engine.Step();
        InvEquipment equipment = World.Get<InvEquipment>("Equipment");
        Assert.Equal("Sword", equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
        Assert.Equal("Shield", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
        // No EquipItems component remains on Equipment after the first frame.
        Assert.Null(equipment.GetComponent<EquipItems>());
        Assert.Equal(new[] { "sword" }, World.Children("Hand"));
        Assert.Equal(new[] { "shield" }, World.Children("Arm"));

        // Storage slot 0 holds the axe: the cursor takes it, the weapon slot swaps it for the sword,
        // and the storage slot takes the sword.
        GameObject.Find("StorageSlot").SendMessage("OnClick");
        GameObject.Find("WeaponSlot").SendMessage("OnClick");
        GameObject.Find("StorageSlot").SendMessage("OnClick");
        Engine.Step();
        Assert.Equal("Axe", equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
        Assert.Equal("Sword", World.Get<UIItemStorage>("Storage").GetItem(0).baseItem.name);
        Assert.Equal(new[] { "axe" }, World.Children("Hand"));
        Assert.Matches("WeaponSlot shows \\w+ Axe", World.log.ToString());

        // The first three entries of the first database list are removed before EquipButton is
        // clicked. The item then equipped goes to Boots with a level from 1 to 50.
        InvDatabase.list[0].items.RemoveRange(0, 3);
        GameObject.Find("EquipButton").SendMessage("OnClick");
        Assert.Equal("Boots", equipment.GetItem(InvBaseItem.Slot.Boots).baseItem.name);
        Assert.InRange(equipment.GetItem(InvBaseItem.Slot.Boots).itemLevel, 1, 50);
    }

    [Fact]
    public void UnknownItemIdIsWarnedAboutAndSkipped()
    {
        World.Start();
        var go = new GameObject("Other");
        // ID 99 is unknown and 2 resolves to Axe. The InvEquipment read below sits on this same
        // object.
        go.AddComponent<EquipItems>().itemIDs = new[] { 99, 2 };
        Engine.Step();
        Assert.Contains("Can't resolve the item ID of 99", World.log.ToString());
        Assert.Equal("Axe", go.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
    }
}
