using System.Linq;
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
				_instance = FindObjectsOfType<InventoryEquipped>().FirstOrDefault(p => p.GetType() == typeof(InventoryEquipped));
			return _instance;
		}
	}

	/// <summary>
	/// Replaces the item shown before.
	/// </summary>
	public override void AddItem(InventoryItem incomingItem)
	{
		RemoveShown(item => item != incomingItem);
		incomingItem.transform.SetParent(transform, false);
	}

	public override void RemoveItem(InventoryItem item)
	{
		RemoveShown(shown => shown == item);
	}

	public override void RemoveItem(ItemType type)
	{
		RemoveShown(shown => shown.type == type);
	}

	// Walks the children directly: the panel may be inactive (equipped at game start)
	void RemoveShown(System.Func<InventoryItem, bool> match)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			InventoryItem shown = transform.GetChild(i).GetComponent<InventoryItem>();
			if (shown != null && match(shown))
				Destroy(shown.gameObject);
		}
	}
}
