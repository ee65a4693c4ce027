/*
 * Fills this object's UI Text with a display name for an item type, once per frame. The type comes
 * from an InventoryItem when isInventory is false, and from an IngredientItem's ingredient when
 * isInventory is true. UpdateName then maps that type to a fixed English label. Many types,
 * including any not listed, get an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemNameRes : MonoBehaviour {

	/// <summary>
	/// UpdateName reads this only when isInventory is false, so it must be assigned in that case.
	/// </summary>
	public InventoryItem inv;
	/// <summary>
	/// UpdateName reads this only when isInventory is true, and its ingredient must be set then.
	/// </summary>
	public IngredientItem ing;
	public bool isInventory;

	Text txt;

	ItemType type;

	/// <summary>
	/// Needs txt, which Update assigns just before calling this. A call made before the first
	/// Update finds txt unset.
	/// </summary>
	public void UpdateName(){
		if (!isInventory) {
			type = inv.type;
		} else 
			type = ing.ingredient.type;
		// Every case writes txt.text once and breaks, so the last call fully decides the shown
		// label.
		switch (type) {
		case ItemType.AnimalSkin:
			txt.text = "Animal Skin";
			break;
		case ItemType.Charcoal:
			txt.text = "Charcoal";
			break;
		case ItemType.Flint:
			txt.text = "Flint";
			break;
		case ItemType.Fiber:
			txt.text = "Fiber";
			break;
		case ItemType.Cloth:
			// Cloth, Leather, Rope, Carrot, ClothShirt, ClothPlants, ClothBoots and Fists all
			// clear the label instead of naming the item.
			txt.text = string.Empty;
			break;
		case ItemType.Leather:
			txt.text = string.Empty;
			break;
		case ItemType.Rope:
			txt.text = string.Empty;
			break;
		case ItemType.CornSeed:
			txt.text = "Corn";
			break;
		case ItemType.SunflowerSeed:
			txt.text = "Sunflower";
			break;
		case ItemType.CarrotSeed:
			txt.text = "Carrot";
			break;
		case ItemType.Carrot:
			txt.text = string.Empty;
			break;
		case ItemType.Oil:
			txt.text = "Oil";
			break;
		case ItemType.ClothShirt:
			txt.text = string.Empty;
			break;
                case ItemType.FirstAidAdd:
                        txt.text = "First AID";
                        break;
		case ItemType.ClothPlants:
			txt.text = string.Empty;
			break;
		case ItemType.ClothBoots:
			txt.text = string.Empty;
			break;
        case ItemType.BFloor:
                    txt.text = "Floor";
                    break;

        case ItemType.BRoof:
                    txt.text = "Roof";
                    break;

        case ItemType.BWall:
                    txt.text = "Wall";
                    break;

        case ItemType.BWallWD:
                    txt.text = "Door";
                    break;

        case ItemType.BWallWW:
                    txt.text = "Window";
                    break;

        case ItemType.BTable:
                    txt.text = "Big Table";
                    break;

        case ItemType.BTableM:
                    txt.text = "Table";
                    break;

        case ItemType.BTableS:
                    txt.text = "Small Table";
                    break;

        case ItemType.BStair:
                    txt.text = "Stair";
                    break;

        case ItemType.BBed:
			txt.text = "Bed";
			break;
		case ItemType.BBox:
                    txt.text = "Box";
                    break;
        case ItemType.BTableA:
                    txt.text = "ChemistryTable";
                    break;
        case ItemType.BTableW:
                    txt.text = "WeaponTable";
                    break;
        case ItemType.BTableB:
                    txt.text = "WorkShop";
                    break;
		case ItemType.BTorch:
			txt.text = "Torch";
			break;
        case ItemType.BMetalTrap:
                    txt.text = "MetalTrap";
                    break;
			// Where default sits among the cases has no effect. It runs only when no listed type
			// matches, and then the label is cleared.
			default:
			txt.text = string.Empty;
			break;
		case ItemType.Fists:
			txt.text = string.Empty;
			break;
		case ItemType.PickAxe:
			txt.text = "Pick Axe";
			break;
		case ItemType.Knife:
			txt.text = "Knife";
			break;
		case ItemType.Axe:
			txt.text = "Axe";
			break;
		case ItemType.Club:
			txt.text = "Stone Axe";
			break;
		case ItemType.Sword:
			txt.text = "Sword";
			break;
		case ItemType.Bow:
			txt.text = "Bow";
			break;
		case ItemType.Arrow:
			txt.text = "Arrow";
			break;
		case ItemType.FishingPole:
			txt.text = "Fishing Pole";
			break;
		case ItemType.Wood:
			txt.text = "Wood";
			break;
		case ItemType.Stone:
			txt.text = "Stone";
			break;
		case ItemType.Iron:
			txt.text = "Iron";
			break;
		case ItemType.Flower:
			txt.text = "Flower";
			break;
		case ItemType.Bottle:
			txt.text = "Water";
			break;
		case ItemType.Campfire:
			txt.text = "Campfire";
			break;
		case ItemType.Fish:
			txt.text = "Fish";
			break;
		case ItemType.Meat:
			txt.text = "Meat";
			break;
		// FriedMeat and Meat share the label "Meat", so this text cannot tell them apart.
		case ItemType.FriedMeat:
			txt.text = "Meat";
			break;
		case ItemType.HealPotion:
			txt.text = "Heal Potion";
			break;
		}
	}

	void Update()
	{
		// The Text component is looked up again each frame before UpdateName writes to it.
		txt = GetComponent<Text>();
		UpdateName();
	}
}
