using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's backpack: one stack per ItemType. GameController.LootTheItem takes the slot
/// (playerData.InventorySize) for a new stack; a removed stack gives it back.
/// </summary>
public class InventoryBackpack : InventoryPanel
{
	static InventoryBackpack _instance;
	public static new InventoryBackpack Instance
	{
		get
		{
			// Exactly this type: the hot panel and the crate's backpack side derive from it.
			if (_instance == null)
				_instance = FindObjectsOfType<InventoryBackpack>().FirstOrDefault(p => p.GetType() == typeof(InventoryBackpack));
			return _instance;
		}
	}

	public GameObject itemPrefab;

	public override void AddItem(InventoryItem incomingItem)
	{
	}

	public override void RemoveItem(InventoryItem item)
	{
	}

	/// <summary>
	/// Takes one unit. The last unit removes the stack.
	/// </summary>
	public override void RemoveItem(ItemType type)
	{
		if (itemsDictionary.ContainsKey(type))
			UpdateItemCount(type, itemsDictionary[type].count - 1);
	}

	/// <summary>
	/// Removes the whole stack whatever its count.
	/// </summary>
	public void RemoveItemFull(ItemType type)
	{
		UpdateItemCount(type, 0);
		// The quick panel mirrors the backpack (InventoryItem.Poot tells only the backpack)
		if (GetType() == typeof(InventoryBackpack))
			InventoryHotPanel.Instance.UpdateItemCount(type, 0);
	}

	/// <summary>
	/// Sets the stack's count, making the stack when missing. 0 or less removes it.
	/// </summary>
	public void UpdateItemCount(ItemType type, int newCount)
	{
		if (itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = itemsDictionary[type];
			if (newCount <= 0)
			{
				itemsDictionary.Remove(type);
				Destroy(item.gameObject);
				// Only the backpack itself holds slots
				if (GetType() == typeof(InventoryBackpack))
					GameController.Instance.playerData.InventorySize--;
			}
			else
			{
				item.count = newCount;
			}
		}
		else if (newCount > 0)
		{
			// Made as Box_pack makes its stacks; count is set while the item is still active
			InventoryItem item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
			item.type = type;
			var itemStats = ItemsSetup.Instance.itemsDictionary[type];
			item.count = newCount;
			item.showCount = itemStats.showCount;
			item.name = itemStats.itemName + item.name;
			var image = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
			image.sprite = itemStats.inventoryItemSprite;
			item.itemStats = itemStats;
			AddItemButton(item);
		}
	}
}
