/*
 * Checks building from the inventory: taking a build item shows a preview at the creator target
 * with a slider and create button, the slider turns it, and creating places it, uses the item and
 * hides all three. Other tests cover builds after a restart, a boat and a bed.
 */
using UnityEngine;
using Xunit;

public class BuildingTests : GameTest
{
    static Transform Preview { get { return Find("Creator").transform; } }

    /// <summary>
    /// Loots the item type, opens the inventory and clicks the item, which starts the placing
    /// preview.
    /// </summary>
    static void Take(string type, string item)
    {
        Run("click GameController LootTheItem " + type, "show Inventory",
            "click Inventory/Backpack/" + item + " ItemClick", "frames 1");
    }

    static void Place(string type, string item, int slider)
    {
        Take(type, item);
        Run("set Slider Slider value " + slider, "frames 1", "click Creator CreateObj", "frames 1");
    }

    [Fact]
    public void BuildShowsTurnsAndPlaces()
    {
        Play();
        Take("BWall", "Wall");
        var target = Find("CreatorTarget").transform.position;
        Assert.False(Find("Inventory").activeSelf);
        // Shown is scale one, hidden scale zero, for preview, button and slider alike.
        Assert.True(Preview.localScale == Vector3.one && Preview.position == target);
        Assert.True(Game.btnCreator.transform.localScale == Vector3.one);
        Assert.True(Game.Slider.transform.localScale == Vector3.one);
        Run("set Slider Slider value 45", "frames 1");
        // The slider value doubles into the turn: 45 gives 90 degrees.
        Assert.Equal(90, Preview.eulerAngles.y, 1);
        Run("click Creator CreateObj", "frames 1");
        var wall = Find("BWall").transform;
        Assert.True(wall.position == target);
        // Walking toward z 6 stops short of z 3, where the wall stands.
        Run("move FPSController 0 1 6");
        Assert.True(Find("FPSController").transform.position.z < 3);
        Assert.Equal(90, wall.eulerAngles.y, 1);
        Assert.Equal(0, Count(ItemType.BWall));
        Assert.True(Preview.localScale == Vector3.zero);
        Assert.True(Game.btnCreator.transform.localScale == Vector3.zero);
        Assert.True(Game.Slider.transform.localScale == Vector3.zero);
    }

    [Fact]
    public void BuildsComeBackAfterRestart()
    {
        Play();
        Place("BWall", "Wall", 30);
        // Restart rebuilds the scene but keeps the save, so the builds must come back from it.
        Restart();
        Run("frames 1");
        Play();
        Run("move FPSController 10 1 0");
        Place("BBed", "Bed", 90);
        Restart();
        Run("frames 1");
        var wall = Find("BWall").transform;
        // Each build lands 3 ahead on z: (0,0,3) from the origin, (10,0,3) after moving to x 10;
        // sliders 30 and 90 give 60 and 180 degrees.
        Assert.True(wall.position == new Vector3(0, 0, 3));
        Assert.Equal(60, wall.eulerAngles.y, 1);
        var bed = Find("BBed").transform;
        Assert.True(bed.position == new Vector3(10, 0, 3));
        Assert.Equal(180, bed.eulerAngles.y, 1);
    }

    [Fact]
    public void BoatOnWaterCarriesThePlayer()
    {
        Play();
        // At x 101 the boat can be placed; at the origin it can't, as the last check shows.
        Run("move FPSController 101 1 0");
        Take("BWall", "Wall");
        Take("Boat", "Boat");
        Assert.True(Game.btnCreator.transform.localScale == Vector3.one);
        Run("click Creator CreateObj", "frames 1");
        var boat = Find("Boat").GetComponent<Boat>();
        var player = Find("FPSController");
        var btn = Find("BtnBoat").transform;
        Run("move FPSController 101 1 3");
        // Aboard, head bob and gravity are off and the boat button shows.
        Assert.True(boat.inBoat && Game.playerController.inboat);
        Assert.False(player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob);
        Assert.False(player.GetComponent<Rigidbody>().useGravity);
        Assert.True(btn.localScale == Vector3.one);
        var energy = Player.energyCurrent;
        // One second forward, then one turning: the boat passes z 8, energy stays, the player
        // rides 0.3 above it, and its yaw ends between 30 and 330.
        Run("axis Vertical 1", "seconds 1", "axis Vertical 0", "axis Horizontal 1", "seconds 1", "axis Horizontal 0");
        Assert.True(boat.transform.position.z > 8);
        Assert.Equal(energy, Player.energyCurrent);
        Assert.True(player.transform.position == boat.transform.position + new Vector3(0, 0.3f, 0));
        Assert.InRange(boat.transform.eulerAngles.y, 30, 330);
        Run("click BtnBoat SkipBoat");
        Assert.False(boat.inBoat || Game.playerController.inboat);
        Assert.True(player.GetComponent<Rigidbody>().useGravity);
        Assert.True(btn.localScale == Vector3.zero);
        // (int) truncates the boat's z; stepping 9 past it and straight back does not re-board,
        // but after 5 seconds away it does.
        var away = "move FPSController 101 1 " + ((int)boat.transform.position.z + 9);
        Run(away, "move FPSController 101 1 " + (int)boat.transform.position.z);
        Assert.False(boat.inBoat);
        Run(away, "seconds 5", "move FPSController 101 1 " + (int)boat.transform.position.z);
        Assert.True(boat.inBoat);
        Run("click BtnBoat SkipBoat", "move FPSController 0 1 0");
        Take("Boat", "Boat");
        Assert.True(Game.btnCreator.transform.localScale == Vector3.zero);
    }

    [Fact]
    public void SleepFadesAddsTimeAndRefillsOnce()
    {
        Play();
        Place("BBed", "Bed", 0);
        Assert.False(Game.btnSleep.activeSelf);
        // The sleep button shows only near the bed: at z 3, not at z 10.
        Run("move FPSController 0 1 3");
        Assert.True(Game.btnSleep.activeSelf);
        Run("move FPSController 0 1 10");
        Assert.False(Game.btnSleep.activeSelf);
        Run("move FPSController 0 1 3");
        Player.healthCurrent = 20;
        Player.energyCurrent = 10;
        var t = Game.daynight.time;
        Run("click GameController BtnSleep");
        Assert.True(Game.textSleeping.activeSelf);
        Assert.False(Game.btnSleep.activeSelf);
        // After 3 seconds the screen is fully black, day time has moved 0.3 to 0.31 and health and
        // energy are full.
        Run("seconds 3");
        Assert.Equal(1, Game.faderBlack1.color.a, 2);
        Assert.InRange(Game.daynight.time - t, 0.3f, 0.31f);
        Assert.Equal(Player.healthMax, Player.healthCurrent);
        Assert.Equal(Player.energyMax, Player.energyCurrent);
        Player.healthCurrent = 20;
        // 3.1 seconds more: no second refill, the second fader is clear and the sleeping text is
        // gone.
        Run("seconds 3.1");
        Assert.Equal(20, Player.healthCurrent);
        Assert.Equal(0, Game.faderBlack2.color.a, 2);
        Assert.False(Game.textSleeping.activeSelf);
    }
}
