/*
 * Opens the paused inventory and checks what clicking backpack items does by kind: food is eaten,
 * weapons equipped, clothes worn once and taken off once, resources ignored. Also checks crafting
 * against held ingredients, the recipe list switching by button and by craft area, and cooking
 * meat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
    static void Loot(params string[] types)
    {
        foreach (var t in types) Run("click GameController LootTheItem " + t);
    }

    /// <summary>
    /// Play first, then pause, swap the game view for the inventory and run one frame.
    /// </summary>
    static void Open()
    {
        Play();
        Run("click GameController SetPause true", "hide Game", "show Inventory", "frames 1");
    }

    static Color Colour(string recipe)
    {
        return RecipesWindow.Instance.recipeItems.First(r => r.text.text == recipe).button.colors.normalColor;
    }

    [Fact]
    public void EatRaisesStatsByTheFoodAndResourcesDoNothing()
    {
        Loot("FriedMeat", "Wood");
        Open();
        Run("set GameController PlayerData healthCurrent 50", "set GameController PlayerData fulnessCurrent 50");
        var food = (FoodStats)ItemsSetup.Instance.itemsDictionary[ItemType.FriedMeat];
        // Eating the one fried meat adds its healing and fulness amounts to the 50s set above.
        Run("click Inventory/Backpack/Fried ItemClick", "frames 1");
        Assert.Equal(0, Count(ItemType.FriedMeat));
        Assert.Equal(50 + food.healingAmount, Player.healthCurrent);
        Assert.Equal(50 + food.fulnessAmount, Player.fulnessCurrent);

        // A resource click keeps the wood and leaves fulness where eating put it.
        Run("click Inventory/Backpack/Wood ItemClick", "frames 1");
        Assert.Equal(1, Count(ItemType.Wood));
        Assert.Equal(50 + food.fulnessAmount, Player.fulnessCurrent);
    }

    [Fact]
    public void EquipShowsTheWeaponAndMakesItCurrent()
    {
        Loot("Axe");
        Open();
        Run("click Inventory/Backpack/Axe ItemClick", "frames 1");
        var shown = Screen("Inventory/Equipped");
        Assert.Contains("Axe", shown);
        Assert.DoesNotContain("Fists", shown);
        var wc = Game.weaponController;
        Assert.Equal(ItemType.Axe, wc.weapons[wc.currentWeaponId].type);
    }

    [Fact]
    public void WearFillsTheSlotOnceAndTakingOffGivesItBackOnce()
    {
        Play();
        // The untyped loot at that spot and the jacket give two jackets, as the counts show: 1
        // left once worn, 2 after taking it off.
        Run("move FPSController 5 1 -120", "click GameController LootTheItem", "click GameController LootTheItem YBody");
        Open();
        var jacket = (ClothesStats)ItemsSetup.Instance.itemsDictionary[ItemType.YBody];
        var max = Player.healthMax;
        Run("click Inventory/Backpack/Jacket ItemClick", "frames 1");
        Assert.Equal(ItemType.YBody, Game.Body.Type);
        Assert.Same(jacket.inventoryItemSprite, Game.Body.SlotImage.sprite);
        Assert.Equal(max + jacket.AddHealth, Player.healthMax);
        Assert.Equal(1, Count(ItemType.YBody));

        // Clicking the second jacket with the slot full neither wears it nor changes health max.
        Run("click Inventory/Backpack/Jacket ItemClick", "frames 1");
        Assert.Equal(1, Count(ItemType.YBody));
        Assert.Equal(max + jacket.AddHealth, Player.healthMax);

        // Two clicks take the jacket off once: one jacket back, health max restored, the
        // placeholder sprite shown and the slot key removed.
        Run("click Inventory/Body Onclick", "click Inventory/Body Onclick", "frames 1");
        Assert.Equal(2, Count(ItemType.YBody));
        Assert.Equal(max, Player.healthMax);
        Assert.Same(Game.Body.TempSprite, Game.Body.SlotImage.sprite);
        Assert.False(Game.Slots.ContainsKey(Slot.body));

        Run("click GameController LootTheItem YHands", "click GameController Wear YHands", "frames 1");
        // With the backpack full the hands can't be taken off, so the gloves stay worn.
        Player.InventoryMaxSize = Player.InventorySize;
        Run("click Inventory/Hands Onclick");
        Assert.Equal(ItemType.YHands, Game.Slots[Slot.hand]);
        Assert.Equal(ItemType.YHands, Game.Hands.Type);
    }

    [Fact]
    public void CraftTakesTheIngredientsAndNothingWhenShort()
    {
        Loot("Wood", "Wood", "Stone");
        Open();
        var list = Screen("Inventory/Recipes");
        Assert.Contains("Campfire", list);
        Assert.DoesNotContain("Bow", list);
        Assert.Equal(RecipesWindow.Instance.activeColor, Colour("Campfire"));
        Assert.Equal(RecipesWindow.Instance.inactiveColor, Colour("Wall"));

        Run("click Inventory/Recipes/RecipesGrid/Wall ItemClick", "frames 1");
        // The wall shows 2/3 of an ingredient, so crafting it changes nothing and the 2 wood stay.
        Assert.Contains("\"2/3\"", Screen("Inventory/RecipeDetails"));
        Run("click Inventory/RecipeDetails Craft", "frames 1");
        Assert.Equal(0, Count(ItemType.BWall));
        Assert.Equal(2, Count(ItemType.Wood));

        // The campfire takes both wood and the stone, leaving one campfire; its detail then reads
        // 0/2.
        Run("click Inventory/Recipes/RecipesGrid/Campfire ItemClick", "click Inventory/RecipeDetails Craft", "frames 1");
        Assert.Equal(1, Count(ItemType.Campfire));
        Assert.Equal(0, Count(ItemType.Wood) + Count(ItemType.Stone));
        Assert.Contains("\"0/2\"", Screen("Inventory/RecipeDetails"));
    }

    [Fact]
    public void ListsSwitchByButtonAndCraftArea()
    {
        Open();
        // The button switch lists weapon-table recipes such as the bow instead of the main ones.
        Run("click Inventory/Recipes changeReclist WeaponTable", "frames 1");
        var list = Screen("Inventory/Recipes");
        Assert.Contains("Bow", list);
        Assert.DoesNotContain("Campfire", list);

        Run("click FPSController CloseInventory", "move FPSController 5 1 -100", "click GameController LootTheItem", "frames 1");
        Loot("Wood", "Wood");
        // Stepping to x 25, z -80 opens the inventory paused with weapon-table recipes; the loot
        // at x 5, z -100 and two wood suffice for the bow.
        Run("move FPSController 25 1 -80", "frames 1");
        Assert.True(Game.inventorypanel.activeSelf);
        Assert.Equal(GameController.GameState.Pause, Player.gameState);
        Assert.Contains("Bow", Screen("Inventory/Recipes"));
        Run("click Inventory/Recipes/RecipesGrid/Bow ItemClick", "click Inventory/RecipeDetails Craft", "frames 1");
        Assert.Equal(1, Count(ItemType.Bow));

        Run("click FPSController CloseInventory", "move FPSController 0 1 0");
        Assert.Equal(RecipeList.Main, Player.recList);
        Open();
        Assert.Contains("Campfire", Screen("Inventory/Recipes"));
    }

    [Fact]
    public void CookFriesOneMeatOnlyWithMeatAndCanCook()
    {
        Open();
        // With no meat, cooking fries nothing and leaves the inventory open.
        Run("click GameController Cook", "frames 1");
        Assert.Equal(0, Count(ItemType.FriedMeat));
        Assert.True(Game.inventorypanel.activeSelf);

        Loot("Meat", "Meat");
        Run("set GameController GameController canCook false", "click GameController Cook", "frames 1");
        Assert.Equal(0, Count(ItemType.FriedMeat));
        // With no free slot for the fried meat, cooking takes no meat even when canCook is true.
        Player.InventoryMaxSize = Player.InventorySize;
        Run("set GameController GameController canCook true", "click GameController Cook", "frames 1");
        Assert.Equal(2, Count(ItemType.Meat));
        Player.InventoryMaxSize = 12;

        // One cook fries one of the two meats, closes the inventory and resumes the game.
        Run("set GameController GameController canCook true", "click GameController Cook", "frames 1");
        Assert.Equal(1, Count(ItemType.FriedMeat));
        Assert.Equal(1, Count(ItemType.Meat));
        Assert.False(Game.inventorypanel.activeSelf);
        Assert.Equal(GameController.GameState.GameProcess, Player.gameState);
    }
}
