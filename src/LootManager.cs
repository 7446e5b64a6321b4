using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the loot lying in the mission until the hero picks it up.
/// </summary>
public class LootManager
{
	public List<LootItem> lootItems = new List<LootItem>();

	public void AddLootItem(GameObject _loot)
	{
		lootItems.Add(_loot.GetComponent<LootItem>());
	}

	public void RemoveLootItem(LootItem _item)
	{
		lootItems.Remove(_item);
	}
}
