/*
 * Keeps a crate's contents as one stack per item type in the inherited itemsDictionary, with
 * CurrentSize counting stacks against MaxSize. New stacks are built from itemPrefab, take their
 * sprite and stats from ItemsSetup, are marked as Loot so that clicking them moves them to the
 * backpack box, and are parented through AddItemButton. Removal either takes one unit off a stack
 * or drops the whole stack. CanPoot reports the result of the last single-type update back to
 * InventoryItem.Poot, which reads it straight after the call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Box_pack : InventoryPanel
{
	static Box_pack _instance;
	/// <summary>
	/// Lazily finds the first Box_pack in the scene and caches it. The cached instance is used
	/// until it is destroyed.
	/// </summary>
	public static Box_pack Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<Box_pack>();
			return _instance;
		}
	}

    public int MaxSize;
    public int CurrentSize;
    public bool CanPoot;

    public GameObject itemPrefab;

    public LootItem loot;
   
	/// <summary>
	/// Left empty, so an item dropped on the crate is not added; the base OnDrop would call
	/// AddItem.
	/// </summary>
	public override void OnDrop(PointerEventData eventData)
	{
		
	}

    public override void AddItem(InventoryItem incomingItem)
	{
   
	}

    /// <summary>
    /// Acts only when the item belongs to this panel. parentInventory falls back to the nearest
    /// InventoryPanel above the item.
    /// </summary>
    public override void RemoveItem(InventoryItem item)
	{
		if(item.parentInventory == this)
			RemoveItem(item.type);
	}

    /// <summary>
    /// Takes one unit off the stack: a count of 3 becomes 2, while a count of 1 removes the entry,
    /// destroys the object and frees one slot. A type that is not present is ignored.
    /// </summary>
    public override void RemoveItem(ItemType type)
    {
        if (itemsDictionary.ContainsKey(type))
        {
            InventoryItem item = itemsDictionary[type];
            if (item.count > 1)
            {
                item.count -= 1;
            }
            else
            {
                itemsDictionary.Remove(type);
                Destroy(item.gameObject);
                CurrentSize--;
            }
        }
       
    }

    /// <summary>
    /// The bool is not read. This overload drops the whole stack whatever its count;
    /// InventoryItem.Loot calls it after the items have gone to the backpack box.
    /// </summary>
    public void RemoveItem(ItemType type, bool a)
    {
        if (itemsDictionary.ContainsKey(type))
        {
            InventoryItem item = itemsDictionary[type];
            itemsDictionary.Remove(type);
            Destroy(item.gameObject);
            CurrentSize--;
        }


    }
	
	void Start () 
	{
	}

    /// <summary>
    /// Sets only type and sprite, with no count, stats or parent. GetComponentInChildren also
    /// searches the item's own object.
    /// </summary>
    public InventoryItem InstantiateItem(ItemType type)
    {
        var item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
        item.type = type;
        var itemStats = ItemsSetup.Instance.itemsDictionary[type];
		
        var image = item.GetComponentInChildren<Image>();
        image.sprite = itemStats.inventoryItemSprite;
        return item;
    }

    /// <summary>
    /// type and count are parallel, so count must be at least as long as type. Fists (type 0) is
    /// skipped. An existing stack is set to the count, not added to, and this overload never checks
    /// MaxSize.
    /// </summary>
    public void UpdateItemCount(ItemType[] type, int[] count)
    {
        for (int i = 0; i < type.Length; i++)
        {
                InventoryItem item;
                    if (type[i] != ItemType.Fists)
                    {
                        if (itemsDictionary.ContainsKey(type[i]))
                        {
                            item = itemsDictionary[type[i]];
                            // A count of zero or less removes the stack and frees its slot.
                            if (count[i] <= 0)
                            {
                                itemsDictionary.Remove(type[i]);
                                Destroy(item.gameObject);
                                CurrentSize--;
                            }
                            item.count = count[i];
                        }
                        else
                        {
                            // A new stack takes a slot even when CurrentSize has already reached
                            // MaxSize.
                            CurrentSize++;
                            item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
                            item.type = type[i];
                            var itemStats = ItemsSetup.Instance.itemsDictionary[type[i]];
                            item.count = count[i];
                            item.showCount = itemStats.showCount;
                            item.name = itemStats.itemName + item.name;
                            // Skips any Image on the item's root object and uses the first Image
                            // found in its children.
                            var image = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
                            image.sprite = itemStats.inventoryItemSprite;
                            item.itemStats = itemStats;
                            AddItemButton(item);
                        }
                        // Loot usage makes a click on this stack call InventoryItem.Loot.
                        item.usingType = ItemUsingType.Loot;
                    }
        }

    }



    /// <summary>
    /// Adds count to an existing stack. A new stack is made only while a slot is free. CanPoot
    /// tells Poot whether the crate took the stack.
    /// </summary>
    public void UpdateItemCount(ItemType type, int count)
    {
        InventoryItem item = new InventoryItem();
        if (itemsDictionary.ContainsKey(type))
        {
            item = itemsDictionary[type];
            // An existing stack never needs a new slot, so the crate always accepts it.
            CanPoot = true;
            // The stack is removed when the sum would reach zero or less: a stack of 3 with count
            // -3 gives 0.
            if (item.count + count <= 0)
            {
                itemsDictionary.Remove(type);
                Destroy(item.gameObject);
                CurrentSize--;
            }
            item.count += count;
        }
        else
        {
            // A full crate sets CanPoot to false and creates nothing, so Poot leaves the backpack
            // unchanged.
            if (CurrentSize < MaxSize)
            {
                CurrentSize++;
                CanPoot = true;
                item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
                item.type = type;
                var itemStats = ItemsSetup.Instance.itemsDictionary[type];
                item.count = count;
                item.showCount = itemStats.showCount;
                item.name = itemStats.itemName + item.name;
                var image = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
                image.sprite = itemStats.inventoryItemSprite;
                item.itemStats = itemStats;
                AddItemButton(item);
            }
            else
            {
                CanPoot = false;
            }
           
                
        }
        item.usingType = ItemUsingType.Loot;
    }
}
