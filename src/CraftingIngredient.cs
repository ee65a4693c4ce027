/*
 * Serializable pair of an item type and a quantity.
 */
using System;

[Serializable]
public class CraftingIngredient
{
	public ItemType type;
	public int count;
}
