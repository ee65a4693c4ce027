/*
 * Exercises looting through the running game. Each test starts play, moves the FPSController with
 * Run commands so the loot button targets a nearby object, presses it through Take, and then
 * checks inventory counts, screen text and object state. Take lets one frame pass so the loot
 * result is in place before anything is asserted. The crate tests fill the crate through its
 * whatToLoot field before opening it, then read the Box_pack singleton directly as well as its
 * on-screen panels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LootTests : GameTest
{
    static LootItem Loot(string name) { return Find(name).GetComponent<LootItem>(); }

    /// <summary>
    /// Clicks LootTheItem and lets one frame pass, so that inventory, journal and HUD text show the
    /// pickup before the caller asserts on them.
    /// </summary>
    static void Take() { Run("click GameController LootTheItem", "frames 1"); }

    [Fact]
    public void PickUp()
    {
        Play();
        var wood = Find("Wood");
        Run("move FPSController 5 1 0");
        // Standing at 5,1,0 puts the Wood in reach, which is why the loot button is active before
        // anything is taken.
        Assert.True(Game.btnLoot.activeSelf);
        Take();
        Assert.Equal(1, Count(ItemType.Wood));
        Assert.Contains("Wood x1", Screen("HotPanel"));
        Assert.Contains("You picked up a Wood", Screen("Journal"));
        // Unity's overloaded == treats a destroyed object as null, so this confirms the picked-up
        // Wood was removed from the scene.
        Assert.True(wood == null);
        Assert.False(Game.btnLoot.activeSelf);
    }

    [Fact]
    public void FullBackpackFishAndMoney()
    {
        Play();
        // Setting the capacity to the current size makes the backpack count as full, so the Stone
        // loot must fail with a journal message.
        Player.InventoryMaxSize = Player.InventorySize;
        Run("move FPSController 5 1 -20");
        Take();
        Assert.Equal(0, Count(ItemType.Stone));
        Assert.Contains("Can`t loot", Screen("Journal"));
        Player.InventoryMaxSize = 12;
        // The player walks away and back so the Stone is targeted again after the capacity is
        // raised to 12.
        Run("move FPSController 5 1 -10", "move FPSController 5 1 -20");
        Take();
        Assert.Equal(1, Count(ItemType.Stone));
        Object.Instantiate(Find("Fish"));
        Run("move FPSController 5 1 -60");
        // The fish catch depends on UnityEngine.Random. With seed 0 the first attempt yields no
        // fish, and with seed 9 the next attempt yields one.
        Random.InitState(0);
        Take();
        Assert.Equal(0, Count(ItemType.Fish));
        Random.InitState(9);
        Take();
        Assert.Equal(1, Count(ItemType.Fish));
        Run("move FPSController 5 1 -80");
        Take();
        // Looting the item at -80 adds money rather than an inventory item: scores go from 0 to
        // 100.
        Assert.Equal(100, Game.scores);
    }

    /// <summary>
    /// The crate contents are set before the player walks up to it, so that opening the crate shows
    /// exactly the given ingredients. The open crate is returned as the Box_pack singleton.
    /// </summary>
    static Box_pack OpenCrate(params CraftingIngredient[] held)
    {
        Loot("Crate").whatToLoot = held;
        Run("move FPSController 25 1 0");
        Take();
        return Box_pack.Instance;
    }

    static CraftingIngredient Item(ItemType type, int count) { return new CraftingIngredient { type = type, count = count }; }

    [Fact]
    public void Crate()
    {
        Play();
        Game.LootTheItem(ItemType.Wood);
        OpenCrate(Item(ItemType.Meat, 2), Item(ItemType.Stone, 1));
        // An open crate stops game time.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Meat x2", Screen("BoxPanel/Crate"));
        var offered = Screen("BoxPanel/BackpackBox");
        Assert.Contains("Wood x1", offered);
        // Fists stay out of the list of items that can be moved from the backpack to the crate.
        Assert.DoesNotContain("Fists", offered);
        // One click moves an entry across as a whole: both Meat go into the backpack, and the
        // single Wood goes into the crate.
        Run("click BoxPanel/Crate/Meat ItemClick", "click BoxPanel/BackpackBox/Wood ItemClick", "frames 1");
        Assert.Equal(2, Count(ItemType.Meat));
        Assert.Equal(0, Count(ItemType.Wood));
        Assert.Contains("Wood x1", Screen("BoxPanel/Crate"));
        Run("click GameController poot2backpack", "click FPSController CloseInventory", "frames 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("BoxPanel").activeSelf);
        // Leaving and coming back reopens the same crate. This shows that its contents persist:
        // the Stone that stayed, the Wood put in, and no Meat.
        Run("move FPSController 20 1 0", "move FPSController 25 1 0");
        Take();
        var shown = Screen("BoxPanel/Crate");
        Assert.Contains("Stone x1", shown);
        Assert.Contains("Wood x1", shown);
        Assert.DoesNotContain("Meat", shown);
    }

    [Fact]
    public void CrateRefusesAndMerges()
    {
        Play();
        Game.LootTheItem(ItemType.Wood, 2);
        Game.LootTheItem(ItemType.Stone);
        // With a full backpack and a crate limited to two entries, each click tests a refusal or a
        // merge.
        Player.InventoryMaxSize = Player.InventorySize;
        Loot("Crate").MaxSize = 2;
        var box = OpenCrate(Item(ItemType.Wood, 1), Item(ItemType.Meat, 1));
        Run("click BoxPanel/Crate/Meat ItemClick", "click BoxPanel/BackpackBox/Stone ItemClick",
            "click BoxPanel/BackpackBox/Wood ItemClick", "frames 1");
        Assert.Equal(0, Count(ItemType.Meat));
        // The backpack is full, so the Meat stays in the crate.
        Assert.Equal(1, box.itemsDictionary[ItemType.Meat].count);
        Assert.Equal(1, Count(ItemType.Stone));
        // The crate already holds two types (Wood and Meat), so the Stone is refused.
        Assert.False(box.itemsDictionary.ContainsKey(ItemType.Stone));
        Assert.Equal(0, Count(ItemType.Wood));
        // Wood merges into the existing crate entry: 1 + 2 = 3, so the crate does not need a new
        // slot.
        Assert.Equal(3, box.itemsDictionary[ItemType.Wood].count);

        box.UpdateItemCount(ItemType.Wood, -1);
        Assert.Equal(2, box.itemsDictionary[ItemType.Wood].count);
        // Setting the count to 0 drops the Wood entry and frees a slot, which is why the Stone is
        // accepted on the next click.
        box.UpdateItemCount(new[] { ItemType.Wood }, new[] { 0 });
        Run("click BoxPanel/BackpackBox/Stone ItemClick", "frames 1");
        Assert.Equal(1, box.itemsDictionary[ItemType.Stone].count);
        box.UpdateItemCount(ItemType.Meat, -1);
        // After the Meat is also removed, only the Stone entry is left.
        Assert.Equal(1, box.CurrentSize);
    }

    [Fact]
    public void SpawnerItemComesBack()
    {
        Play();
        var item = Find("Spawner/SpawnedStone");
        Run("move FPSController 25 1 -40");
        Take();
        Assert.Equal(1, Count(ItemType.Stone));
        // A looted spawner item is deactivated, not destroyed, so the same object reappears after
        // 11 seconds and can be looted again.
        Assert.False(item.activeSelf);
        Run("seconds 11");
        Assert.True(item.activeSelf);
        Assert.True(Game.btnLoot.activeSelf);
        Take();
        Assert.Equal(2, Count(ItemType.Stone));
    }

    [Fact]
    public void WaterRefreshesAndRunsOut()
    {
        Play();
        var spring = Find("WaterSource");
        Run("move FPSController 25 1 -20");
        Take();
        // The second immediate Take adds nothing: the spring needs time to refresh between
        // bottles.
        Take();
        Assert.Equal(1, Count(ItemType.Bottle));
        Run("seconds 6");
        Take();
        Run("seconds 6");
        Take();
        Run("seconds 2");
        Assert.Equal(3, Count(ItemType.Bottle));
        // After three bottles the spring is used up and its object is destroyed.
        Assert.True(spring == null);
    }

    [Fact]
    public void Shop()
    {
        Play();
        // Without money, buying does nothing and the shop stays open.
        Run("show Mag", "click Mag/BuyWood BuyR");
        Assert.Equal(0, Count(ItemType.Wood));
        Assert.True(Find("Mag").activeSelf);
        Run("cheat money 150");
        Player.InventoryMaxSize = Player.InventorySize;
        Run("click Mag/BuyWood BuyR");
        // With enough money but a full backpack, the purchase is also refused, and the 150 scores
        // are untouched.
        Assert.Equal(150, Game.scores);
        Player.InventoryMaxSize = 12;
        Run("show Mag", "click Mag/BuyWood BuyR");
        Assert.Equal(5, Count(ItemType.Wood));
        // The successful purchase gives 5 Wood for 100, leaving 150 - 100 = 50, and closes the
        // shop.
        Assert.Equal(50, Game.scores);
        Assert.False(Find("Mag").activeSelf);
    }
}
