/*
 * Base class for inventory grids that are also drop targets. It keeps a type-to-item dictionary
 * and an item list, each built once from the panel's children on first access. A drop passes the
 * dragged item to the subclass's AddItem. AddItemButton parents a new item under the panel and
 * registers it in the dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class InventoryPanel : MonoBehaviour, IDropHandler
{
	static InventoryPanel _instance;
	/// <summary>
	/// One static field for all subclasses, filled with the first InventoryPanel of any subclass
	/// found.
	/// </summary>
	public static InventoryPanel Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<InventoryPanel>();
			return _instance;
		}
	}
	
	Dictionary<ItemType, InventoryItem> _itemsDictionary;
	public Dictionary<ItemType, InventoryItem> itemsDictionary
	{
		get
		{
			if (_itemsDictionary == null)
			{
				var items = GetComponentsInChildren<InventoryItem>();
				_itemsDictionary = new Dictionary<ItemType, InventoryItem>();
				foreach (var item in items)
				{
					// Dictionary.Add throws if two children share a type, so each panel must start
					// with at most one item per type.
					_itemsDictionary.Add(item.type, item);
				}
			}
			return _itemsDictionary;
		}
	}
	
	List<InventoryItem> _items;
	public List<InventoryItem> items
	{
		get
		{
			if (_items == null)
			{
				// A snapshot taken on first access; AddItemButton does not add to it.
				_items = GetComponentsInChildren<InventoryItem>().ToList();
			}
			return _items;
		}
	}
	
	GridLayoutGroup _gridLayoutGroup;
	public GridLayoutGroup gridLayoutGroup
	{
		get
		{
			if(_gridLayoutGroup == null)
			{
				_gridLayoutGroup = GetComponent<GridLayoutGroup>();
			}
			return _gridLayoutGroup;
		}
		set { _gridLayoutGroup = value; }
	}
	
	public virtual void OnDrop(PointerEventData eventData)
	{
		// If dragging is active put item into this inventory
		if (InventoryItem.itemBeingDragged != null)
		{
			AddItem(InventoryItem.itemBeingDragged);
		}
	}
	
	public abstract void AddItem(InventoryItem incomingItem);
	public abstract void RemoveItem(InventoryItem item);
	public abstract void RemoveItem(ItemType type);
	
	public virtual void AddItemButton(InventoryItem incomingItem)
	{
		// The false argument keeps local layout values, so the GridLayoutGroup can position the
		// item.
		incomingItem.transform.SetParent(transform, false);
		incomingItem.parentInventory = this;
		incomingItem.canvasGroup.blocksRaycasts = true;
		// Throws if the panel already holds this type, so callers check ContainsKey first.
		itemsDictionary.Add(incomingItem.type, incomingItem);
	}
}
