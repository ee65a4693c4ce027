using UnityEngine;

/// <summary>
/// Shows the one equipped item. The shown copy keeps the backpack as its parentInventory.
/// </summary>
public class InventoryEquipped : InventoryPanel
{
	static InventoryEquipped _instance;
	public static new InventoryEquipped Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<InventoryEquipped>();
			return _instance;
		}
	}

	/// <summary>
	/// Replaces the item shown before.
	/// </summary>
	public override void AddItem(InventoryItem incomingItem)
	{
		// Walks the children directly: the panel may be inactive (equipped at game start)
		for (int i = 0; i < transform.childCount; i++)
			Destroy(transform.GetChild(i).gameObject);
		incomingItem.transform.SetParent(transform, false);
	}

	public override void RemoveItem(InventoryItem item)
	{
	}

	public override void RemoveItem(ItemType type)
	{
	}
}
