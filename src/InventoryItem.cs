/*
 * An inventory slot item. Its parent panel, count label, canvas group and usage type are looked up
 * once and cached. Setting count or showCount also updates the child Text. A click goes to
 * ItemClick, which picks an action by usage type. Loot and Poot move a whole stack between the
 * crate (Box_pack) and the backpack box.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	InventoryPanel _parentInventory;
	public InventoryPanel parentInventory
	{
		get
		{
			// Falls back to the nearest InventoryPanel above this object when none was assigned.
			if(_parentInventory == null)
			{
				_parentInventory = GetComponentInParent<InventoryPanel>();
			}
			return _parentInventory;
		}
		set { _parentInventory = value; }
	}
	
	public ItemType type;
	
	ItemUsingType _usingType = ItemUsingType.NotSet;
	public ItemUsingType usingType
	{
		get
		{
			// Unless something set it, as Box_pack sets Loot, the usage comes from the item's
			// ItemsSetup entry on first read.
			if(_usingType == ItemUsingType.NotSet)
			{
				_usingType = ItemsSetup.Instance.itemsDictionary[type].usingType;
			}
			return _usingType;
		}
		set { _usingType = value; }
	}
	
	int _count;
	public int count
	{
		get { return _count; }
		set 
		{ 
			// The child Text must exist, because the label is written before the value is stored.
			countText.text = value.ToString();
			_count = value; 
		}
	}
	
	bool _showCount;
	public bool showCount
	{
		get { return _showCount; }
		set { countText.enabled = value; _showCount = value; }
	}
	
	Text _countText;
	public Text countText
	{
		get 
		{
			if(_countText == null)
			{
				_countText = GetComponentInChildren<Text>();
			}
			return _countText;
		}
	}
	
	public static InventoryItem itemBeingDragged;
	public Vector3 startPosition;
	public Transform startParent;
	
	CanvasGroup _canvasGroup;
	public CanvasGroup canvasGroup
	{
		get
		{
			if(_canvasGroup == null)
			{
				_canvasGroup = GetComponent<CanvasGroup>();
			}
			return _canvasGroup;
		}
	}
	
	/// <summary>
	/// Shared by every item: on first use a RectTransform object is created under the first Canvas
	/// found.
	/// </summary>
	static Transform _floatingParent;
	public static Transform floatingParent
	{
		get
		{
			if(_floatingParent == null)
			{
				var canvas = FindObjectOfType<Canvas>();
				var go = new GameObject("floatingParent");
				go.transform.SetParent(canvas.transform, false);
				go.AddComponent<RectTransform>();
				_floatingParent = go.transform;
			}
			return _floatingParent;
		}
	}
	
	public static bool canDrag = false;
	
	public bool showCountOnStart = true;

	// Use this for initialization
	void Start () 
	{
        showCount = showCountOnStart;
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
	}
	
	IEnumerator PrepareToDrag()
	{
		// Waits until the end of the frame before acting; itemBeingDragged must be set by then.
		yield return new WaitForEndOfFrame();
		
		itemBeingDragged.MakeItemFloating();
	}
	
	public void MakeItemFloating()
	{
		startPosition = transform.position;
		startParent = transform.parent;
		// Lets raycasts pass through the item so that the panel under the pointer can receive the
		// drop.
		canvasGroup.blocksRaycasts = false;
		// For debugs
		Debug.Log("PrepareToDrag : " + gameObject.name);
	}

	public ItemStats itemStats;
	
	public void OnDrag(PointerEventData eventData)
	{
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
	}

 
    
	public void ItemClick()
	{
		FlurryAdapter.Instance.SetEventParam("Use Item/" + type.ToString());
		// Sends the analytics event first, then dispatches. NotSet and any unmatched usage do
		// nothing further.
		switch (usingType) 
        {
		case ItemUsingType.Eat:
            Eat();
			break;
		case ItemUsingType.Use:
			Use();
			break;
        case ItemUsingType.Equip:
            Equip();
            break;
        case ItemUsingType.PlayPhrase:
			PlayPhrase();
			break;
        case ItemUsingType.Loot:
            Loot();
            break;
        case ItemUsingType.Poot:
            Poot();
            break;
        case ItemUsingType.Wear:
            Wear();
            break;
		}
	}

	public void Eat()
	{
		GameController.Instance.Eat(type);
	}

	public void Use()
	{
		GameController.Instance.CreateItem(type);
	}
	
    public void Equip()
	{
        GameController.Instance.Equip(type);
	}

	public void PlayPhrase()
	{
	}
	
	/// <summary>
	/// Moves the whole stack into the backpack box, then empties the crate stack only if
	/// GameController.canloot allows it.
	/// </summary>
	public void Loot()
	{
		InventoryBackpackBox.Instance.UpdateItemCount(type, count);
        if (GameController.Instance.canloot)
        {
            Box_pack.Instance.RemoveItem(type, true);
        }
	}

    public void Poot()
    {
        // CanPoot is read right after this call; on success the type is removed from both the
        // backpack and the backpack box.
        Box_pack.Instance.UpdateItemCount(type, count);
        if (Box_pack.Instance.CanPoot)
        {
            InventoryBackpack.Instance.RemoveItemFull(type);
            InventoryBackpackBox.Instance.RemoveItem(type, true);
        }
    }

    public void Wear()
    {
        GameController.Instance.Wear(type);
    }
}
