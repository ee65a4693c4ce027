using System.Linq;

/// <summary>
/// The backpack's side of the crate screen. Its stacks show the backpack's counts and put
/// (Poot) into the crate when clicked. It holds no slots of its own.
/// </summary>
public class InventoryBackpackBox : InventoryBackpack
{
	static InventoryBackpackBox _instance;
	public static new InventoryBackpackBox Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<InventoryBackpackBox>();
			return _instance;
		}
	}

	/// <summary>
	/// Shows the backpack as it is when the crate opens, but Fists: a crate holds no type 0.
	/// </summary>
	public void GatherAllitem()
	{
		var backpack = InventoryBackpack.Instance.itemsDictionary;
		foreach (ItemType type in itemsDictionary.Keys.ToList())
		{
			if (!backpack.ContainsKey(type))
				base.UpdateItemCount(type, 0);
		}
		foreach (ItemType type in backpack.Keys.ToList())
		{
			Show(type);
		}
	}

	/// <summary>
	/// Loots count units from the crate into the backpack. GameController.canloot tells whether
	/// they fit (InventoryItem.Loot reads it too).
	/// </summary>
	public new void UpdateItemCount(ItemType type, int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameController.Instance.LootTheItem(type);
			if (!GameController.Instance.canloot)
				break;
		}
		if (GameController.Instance.canloot)
			Show(type);
	}

	/// <summary>
	/// Removes the shown stack. The bool only selects this overload.
	/// </summary>
	public void RemoveItem(ItemType type, bool a)
	{
		base.UpdateItemCount(type, 0);
	}

	void Show(ItemType type)
	{
		InventoryItem held;
		if (type != ItemType.Fists && InventoryBackpack.Instance.itemsDictionary.TryGetValue(type, out held))
		{
			base.UpdateItemCount(type, held.count);
			itemsDictionary[type].usingType = ItemUsingType.Poot;
		}
	}
}
