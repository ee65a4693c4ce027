using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

/// <summary>
/// The chosen recipe: its result, its ingredients with the counts held, and the craft button.
/// </summary>
public class RecipeDetails : MonoBehaviour {

	private static RecipeDetails _instance;

	public GameObject ingredientPrefab;

	public Transform ingredientsGrid;

	public Text resultText;

	public CraftingRecipe recipe;

	private List<IngredientItem> ingredientItems = new List<IngredientItem>();

	public static RecipeDetails Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<RecipeDetails>();
			}
			return _instance;
		}
	}

	public void Show(CraftingRecipe craftingRecipe)
	{
		recipe = craftingRecipe;

		foreach (IngredientItem old in ingredientItems)
		{
			Destroy (old.gameObject);
		}
		ingredientItems.Clear();

		foreach (CraftingIngredient ingredient in recipe.ingredients)
		{
			GameObject go = Instantiate(ingredientPrefab);
			IngredientItem item = go.GetComponent<IngredientItem>();
			item.ingredient = ingredient;
			item.transform.SetParent(ingredientsGrid, false);
			ingredientItems.Add(item);
		}

		resultText.text = ItemsSetup.Instance.itemsDictionary[recipe.result].itemName;

		UpdateCount();
	}

	/// <summary>
	/// Called after every backpack change.
	/// </summary>
	public void UpdateCount()
	{
		foreach (IngredientItem item in ingredientItems)
		{
			InventoryItem held;
			int count = InventoryBackpack.Instance.itemsDictionary.TryGetValue(item.ingredient.type, out held) ? held.count : 0;
			item.countText.text = count + "/" + item.ingredient.count;
		}
	}

	/// <summary>
	/// Crafts only when the backpack holds every ingredient in the needed count, as
	/// RecipesWindow.UpdateAvailability marks a recipe available.
	/// </summary>
	public void Craft()
	{
		foreach (CraftingIngredient ingredient in recipe.ingredients)
		{
			if (!(InventoryBackpack.Instance.itemsDictionary.ContainsKey (ingredient.type) &&
				ingredient.count <= InventoryBackpack.Instance.itemsDictionary [ingredient.type].count))
			{
				return;
			}
		}

		GameController.Instance.CraftItem(recipe);
	}
}
