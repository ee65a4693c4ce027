using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One recipe in the RecipesWindow list; a click shows it in RecipeDetails.
/// </summary>
public class RecipeItem : MonoBehaviour {

	public CraftingRecipe craftingRecipe;

	public Text text;

	public Button button;

	public void ItemClick()
	{
		RecipeDetails.Instance.Show(craftingRecipe);
	}
}
