/*
 * Checks that three looted wood form one stack in one new slot shown on the hot panel, and that
 * taking the last one frees the slot and clears the panel.
 */
using Xunit;

public class BackpackTests : GameTest
{
    [Fact]
    public void StacksCountUpAndTheLastTakeFreesTheSlot()
    {
        Play();
        var slots = Player.InventorySize;
        Game.LootTheItem(ItemType.Wood, 3);
        Assert.Equal(3, Count(ItemType.Wood));
        Assert.Equal(slots + 1, Player.InventorySize);
        Assert.Contains("Wood x3", Screen("HotPanel"));
        Run("set HotPanel/Wood InventoryItem showCount false");
        // With showCount off, the quoted count leaves the panel's text.
        Assert.DoesNotContain("Count \"3\"", Screen("HotPanel/Wood"));

        Game.ConsumeItem(ItemType.Wood);
        Game.ConsumeItem(ItemType.Wood);
        Assert.Equal(1, Count(ItemType.Wood));
        Game.ConsumeItem(ItemType.Wood);
        Run("frames 1");
        Assert.Equal(0, Count(ItemType.Wood));
        Assert.Equal(slots, Player.InventorySize);
        Assert.DoesNotContain("Wood", Screen("HotPanel"));
    }
}
