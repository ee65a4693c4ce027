using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ingredient of the recipe shown in RecipeDetails, with its "held/needed" count.
/// </summary>
public class IngredientItem : MonoBehaviour {

	public CraftingIngredient ingredient;

	public Text countText;
}
