/*
 * Serializable pairing of an item id with a quantity, which defaults to one.
 */
using System;

using UnityEngine;

[Serializable]
public class InventoryEntry
{
	public string itemId;

	public int quantity = 1;

	public InventoryEntry() {

	}

	public InventoryEntry(string itemId, int quantity = 1) {
		this.itemId = itemId;
		this.quantity = quantity;
	}
}
