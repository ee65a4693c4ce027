using System;

/// <summary>
/// What a recipe makes, what it takes, and the recipe list (craft table) that shows it.
/// </summary>
[Serializable]
public class CraftingRecipe
{
	public ItemType result;
	public CraftingIngredient[] ingredients;
	public RecipeList recList;
}
