/*
 * Holds the item catalog as serialized arrays by category: weapons, foods, clothes and others.
 * ItemsSetup is a scene singleton found lazily. On first access itemsDictionary merges all four
 * arrays into one lookup keyed by ItemType. Because the lookup is built only once, later edits to
 * the arrays are not seen, and a type listed twice makes Dictionary.Add throw. The lookups by name
 * compare strings with enum names and fall back to Fists or body when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ItemStats
{
    public ItemClass itemClass;
    public ItemType type;
    public string itemName;
    public ItemUsingType usingType;
  
    //Для текста после сбора предмета
    public bool hasMessageAfterLoot = false;
    public bool oneTimeMessageAfterLoot = false;
    public string messageAfterLoot;

    //Для текста после использования предмета
    public bool hasMessageAfterUse = false;
    public bool oneTimeMessageAfterUse = false;
    public string messageAfterUse;

    //Для стрел
    public ItemType bullettype;
    public GameObject prefab;


    public Sprite inventoryItemSprite;

    /// <summary>
    /// Sets the starting count for the item.
    /// </summary>
    public int countOnStart = 1;
    public bool showCount = true;
}

[Serializable]
public class ClothesStats : ItemStats
{
    [Header("Параметры одежды")]
    public int   AddHealth;
    public int   AddEnergy;
    public int   AddWarm;
    public int   WarmCoaf;
    public Slot slot;
}

[Serializable]
public class FoodStats : ItemStats
{
    // Added to the player's stats when eaten (GameController.Eat)
    public int healingAmount;
    public int energyAmount;
    public int fulnessAmount;
    public int oxygenAmount;
    public int waterAmount;
}

public class ItemsSetup : MonoBehaviour
{

    private static ItemsSetup _instance;

    public static ItemsSetup Instance
    {
        get
        {
            // FindObjectOfType searches the scene once. The result is cached until Unity reports
            // the instance as destroyed.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemsSetup>();
            }
            return _instance;
        }
    }

    public ItemStats[] weapons;

    public FoodStats[] foods;

    public ClothesStats[] clothes;

    public ItemStats[] others;
    
    private Dictionary<ItemType, ItemStats> _itemsDictionary;

    public Dictionary<ItemType, ItemStats> itemsDictionary
    {
        get
        {
            // The lookup is built once, in the order weapons, foods, others, clothes.
            if (_itemsDictionary == null)
            {
                _itemsDictionary = new Dictionary<ItemType, ItemStats>();
                foreach (ItemStats weapon in weapons)
                {
                    _itemsDictionary.Add(weapon.type, weapon);
                }
                foreach (FoodStats food in foods)
                {
                    _itemsDictionary.Add(food.type, food);
                }
                foreach (ItemStats other in others)
                {
                    _itemsDictionary.Add(other.type, other);
                }

                foreach (ClothesStats clothingItem in clothes)
                {
                    _itemsDictionary.Add(clothingItem.type, clothingItem);
                }
            }
            return _itemsDictionary;
        }
    }
    
    public string GetName(ItemType type)
    {
        // This throws KeyNotFoundException for a type that is in none of the arrays.
        return itemsDictionary[type].itemName;
    }

    //Получить ItemType по имени
    public ItemType GetType(string type)
    {
        // The match must be an exact, case-sensitive enum name. Any other string returns Fists.
        ItemType result = ItemType.Fists;
        foreach (ItemType t in Enum.GetValues(typeof(ItemType)))
        {
            if (t.ToString() == type)
            {
                result = t;
                break;
            }
        }
        return result;
    }

    //Получить Slot по имени
    public Slot GetSlot(string type)
    {
        // Any name that is not an exact Slot name returns body.
        Slot result = Slot.body;
        foreach (Slot t in Enum.GetValues(typeof(Slot)))
        {
            if (t.ToString() == type)
            {
                result = t;
                break;
            }
        }
        return result;
    }

    public GameObject GetPrefab(string type)
    {
        ItemType it = ItemType.Fists;
        foreach (ItemType t in Enum.GetValues(typeof(ItemType)))
        {
            if (t.ToString() == type)
            {
                it = t;
                break;
            }
        }
        // An unknown name falls back to the Fists entry, so Fists must be present in one of the
        // arrays.
        return itemsDictionary[it].prefab;
    }  

    public Sprite GetItemSprite(ItemType type)
    {
        // This throws for a type that is in none of the arrays, just like GetName.
        return itemsDictionary[type].inventoryItemSprite;
    }


    public CraftingRecipe[] recipes;
}
