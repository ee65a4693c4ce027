/*
 * Builds a grid of recipe buttons and colors each one by whether the backpack holds its
 * ingredients. OnEnable and changeReclist both clear the grid's RecipeItem children. They then
 * rebuild recipeItems from ItemsSetup's recipes, filtered by a recipe list, select the first item
 * and call UpdateAvailability. Rebuilding happens only after Start has run and while isInitialized
 * is false.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class is created for creating RecipesWindow
/// </summary>
public class RecipesWindow : MonoBehaviour {

	private static RecipesWindow _instance;

	public GameObject recipeItemPrefab;

	public Transform recipesGridTrf;

	public List<RecipeItem> recipeItems;

	/// <summary>
	/// Set in Start. Unity runs OnEnable before Start on an active object, so the first OnEnable
	/// skips building the list.
	/// </summary>
	private bool isStarted;
	private bool isInitialized;


	public Color activeColor = Color.white;
	public Color inactiveColor = Color.gray;

	public Sprite ActiveSprite;
	public Sprite inActiveSprite;

	public PlayerData pdata;

	public static RecipesWindow Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<RecipesWindow>();
			}
			return _instance;
		} 
	}

	void Start () 
	{
		isStarted = true;
	}


	/// <summary>
	/// Finds RecipeItem components on tr and its active descendants. Destroy takes effect at the
	/// end of the frame, so these objects still exist until then.
	/// </summary>
	public void DeleteChildrens(Transform tr)
	{
		RecipeItem[] items = tr.GetComponentsInChildren<RecipeItem>();
		foreach (RecipeItem item in items)
		{
			Destroy (item.gameObject);
		}
	}

	void OnEnable()
	{
		DeleteChildrens (recipesGridTrf);
		if (!isInitialized && isStarted)
		{
			recipeItems = new List<RecipeItem>();
			foreach (CraftingRecipe craftingRecipe in ItemsSetup.Instance.recipes)
			{
                // Keeps only recipes whose recList matches the player's current one.
                if (craftingRecipe.recList == GameController.Instance.playerData.recList)
                {
                    GameObject go = Instantiate(recipeItemPrefab);
                    RecipeItem item = go.GetComponent<RecipeItem>();
                    item.craftingRecipe = craftingRecipe;

                    // Passing false keeps the prefab's local layout values under the grid instead
                    // of preserving its world position.
                    item.transform.SetParent(recipesGridTrf, false);

                    // The result's name comes from itemsDictionary, so a result missing from it
                    // fails the lookup.
                    item.text.text = ItemsSetup.Instance.itemsDictionary[craftingRecipe.result].itemName;

                    // Prefixes the object name with the item name, so each button's name starts
                    // with the item it stands for.
                    item.name = item.text.text + item.name;

                    recipeItems.Add(item);
                }
			}
		}
		if (recipeItems != null && recipeItems.Count > 0)
		{
			recipeItems.First().ItemClick();
		}

		UpdateAvailability();
	}

    public void changeReclist(string recipetype)
    {
        DeleteChildrens(recipesGridTrf);
        if (!isInitialized && isStarted)
        {
            recipeItems = new List<RecipeItem>();
            foreach (CraftingRecipe craftingRecipe in ItemsSetup.Instance.recipes)
            {
                // Compares the enum's name as a string, so recipetype must match that name
                // exactly.
                if (craftingRecipe.recList.ToString() == recipetype)
                {
                    GameObject go = Instantiate(recipeItemPrefab);
                    RecipeItem item = go.GetComponent<RecipeItem>();
                    item.craftingRecipe = craftingRecipe;

                    item.transform.SetParent(recipesGridTrf, false);

                    item.text.text = ItemsSetup.Instance.itemsDictionary[craftingRecipe.result].itemName;

                    item.name = item.text.text + item.name;

                    recipeItems.Add(item);
                }
            }
        }
        if (recipeItems != null && recipeItems.Count > 0)
        {
            recipeItems.First().ItemClick();
        }

        UpdateAvailability();
    }

	/// <summary>
	/// A recipe counts as available only if every ingredient exists in the backpack with at least
	/// the needed count. A recipe with no ingredients counts as available.
	/// </summary>
	public void UpdateAvailability()
	{
		//update colors
		foreach (RecipeItem item in recipeItems)
		{
			bool isEnough = true;
			foreach (CraftingIngredient ingredient in item.craftingRecipe.ingredients)
			{
				if (InventoryBackpack.Instance.itemsDictionary.ContainsKey (ingredient.type) &&
					ingredient.count <= InventoryBackpack.Instance.itemsDictionary [ingredient.type].count)
				{

				} else
				{
					isEnough = false;
					break;
				}
			}
			ColorBlock buttonColors = item.button.colors;
			buttonColors.normalColor = isEnough ? activeColor : inactiveColor;
			// Setting the highlight to the normal color stops hovering from changing a button's
			// color.
			buttonColors.highlightedColor = buttonColors.normalColor;
			item.button.colors = buttonColors;
		}
	}
}
