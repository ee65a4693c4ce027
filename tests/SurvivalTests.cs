/*
 * Checks the timed survival systems: hunger, thirst, cold, wading energy, underwater effects, the
 * day cycle and death. Each test advances game time with seconds or frames commands and compares
 * the stats against values worked out from the elapsed time, mostly with a rounding tolerance.
 */
using UnityEngine;
using Xunit;

public class SurvivalTests : GameTest
{
    [Fact]
    public void StatsRunDownHurtAtZeroPauseHolds()
    {
        Play();
        Run("seconds 10");
        Assert.Equal(95, Player.fulnessCurrent, 1);
        Assert.Equal(93, Player.waterCurrent, 1);
        // The stats are compared at one decimal place, and the bar text is checked on its own: it
        // reads 94 and 92 at these values.
        Assert.Contains("FoodBar 94/100", Screen("FoodBar"));
        Assert.Contains("WaterBar 92/100", Screen("WaterBar"));
        Assert.Equal(100, Player.healthCurrent);

        Run("set GameController PlayerData fulnessCurrent 0", "seconds 2");
        // With fulness at 0, health drops 2 per second: 100 - 2 × 2 = 96.
        Assert.Equal(96, Player.healthCurrent, 1);
        Assert.Equal(0, Player.fulnessCurrent);
        var water = Player.waterCurrent;

        // While paused with the inventory open for 5 seconds, neither health nor water changes.
        Run("click GameController SetPause true", "show Inventory", "seconds 5");
        Assert.Equal(96, Player.healthCurrent, 1);
        Assert.Equal(water, Player.waterCurrent);
        Run("click FPSController CloseInventory", "seconds 1");
        // After closing the inventory, one more second costs another 2 health, giving 94.
        Assert.Equal(94, Player.healthCurrent, 1);
    }

    [Fact]
    public void ColdZoneSetsWarmthClothesHelpLeavingRestores()
    {
        Play();
        Run("move FPSController 25 1 -60 1");
        // Inside the cold zone there is no warmth resistance, and warmth runs down to 0, which
        // then costs health.
        Assert.Equal(0, Player.WarmResistance);
        Run("set GameController PlayerData warmCurrent 1", "seconds 3");
        Assert.Equal(0, Player.warmCurrent);
        Assert.Equal(96, Player.healthCurrent, 0);
        Assert.Contains("WarmBar 0/100", Screen("WarmBar"));

        Run("click GameController LootTheItem YBody", "click HotPanel/Jacket ItemClick", "seconds 12");
        // Wearing the jacket from YBody raises warmth back to 10 and stops the health loss.
        Assert.Equal(10, Player.warmCurrent, 1);
        var health = Player.healthCurrent;
        Run("seconds 2");
        Assert.Equal(health, Player.healthCurrent);

        Run("move FPSController 0 1 0 1");
        Assert.Equal(50, Player.WarmResistance);
        Run("seconds 5");
        // Outside the zone the resistance is 50, and warmth rises from 10 to 15 in 5 seconds.
        Assert.Equal(15, Player.warmCurrent, 0);
    }

    [Fact]
    public void WadingCostsEnergyByWeightNotStill()
    {
        Play();
        Run("move FPSController 110 1 0 1", "set FPSController PlayerController weight 2");
        var e = Player.energyCurrent;
        Run("move FPSController 130 1 0 100");
        // Wading 20 units with weight 2 costs 10 energy. Standing still in the water for 4 seconds
        // costs none.
        Assert.Equal(e - 10, Player.energyCurrent);
        Run("seconds 4");
        Assert.Equal(e - 10, Player.energyCurrent);
    }

    [Fact]
    public void UnderWaterSwitchesFogSoundsRainAndBack()
    {
        Play();
        var cam = Find("MainCamera").GetComponent<UnderwaterCamera>();
        Run("move FPSController 120 -3 0 1");
        // Underwater, only the underwater sound is active under the camera, and the fog becomes
        // thick and solid-colored.
        Assert.Equal("MainCamera\n  UnderWaterSound\n", Screen("MainCamera").Replace("\r", ""));
        Assert.Equal(cam.fogColorUnder, RenderSettings.fogColor);
        Assert.Equal(0.05f, RenderSettings.fogDensity);
        Assert.Equal(CameraClearFlags.SolidColor, cam.GetComponent<Camera>().clearFlags);

        Run("move FPSController 120 1 0 1");
        Assert.Equal("MainCamera\n  RainParticles\n  RainSound\n", Screen("MainCamera").Replace("\r", ""));
        Assert.Equal(cam.fogColorOver, RenderSettings.fogColor);
        Assert.Equal(0.005f, RenderSettings.fogDensity);
        Assert.Equal(CameraClearFlags.Skybox, cam.GetComponent<Camera>().clearFlags);
        // RenderSettings are global, so the fog is set back to fixed values after the test.
        RenderSettings.fogColor = Color.gray;
        RenderSettings.fogDensity = 0.01f;
    }

    [Fact]
    public void DayRunsWrapsAndCountsDays()
    {
        // The singleton is read before Play, and the same instance is used after it.
        var day = DayNightSurvival.Instance;
        Play();
        var t = day.time;
        Run("seconds 6");
        // Six seconds advance the day time by 0.01.
        Assert.Equal(t + 0.01f, day.time, 4);
        Run("set DayNightSurvival DayNightSurvival time 0.995", "seconds 6");
        // From 0.995, adding 0.01 gives 1.005. That wraps to 0.005 and counts a new day, so Day
        // becomes 2.
        Assert.Equal(0.005f, day.time, 3);
        Assert.Equal(2, Game.Day);
    }

    [Fact]
    public void DeathOnceNewLifePaysOrDoesNothingRewardAdds()
    {
        Play();
        Run("set GameController PlayerData healthCurrent 0", "frames 3");
        // Three frames at zero health produce exactly one death message.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "YOU DIE!"));
        Assert.Contains("NewLifePrice \"100\"", Screen("ScreenLose"));
        Assert.False(Game.joy.GetComponent<Canvas>().enabled);
        Assert.False(Game.joystickImage.enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Game.playerController.isActive);

        Run("click GameController NewLife");
        // With 0 scores, NewLife cannot be paid for and does nothing: the lose screen stays and
        // health stays at 0.
        Assert.True(Game.ScreenLose.activeSelf);
        Assert.Equal(0, Player.healthCurrent);
        Run("click GameController GetReward");
        Assert.Equal(100, Game.scores);
        Run("click GameController NewLife", "frames 2");
        // The reward adds 100, and NewLife spends it (100 - 100 = 0), restoring controls, time and
        // full health.
        Assert.Equal(0, Game.scores);
        Assert.False(Game.ScreenLose.activeSelf);
        Assert.True(Game.joy.GetComponent<Canvas>().enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100, Player.healthCurrent, 0);

        Game.scores = 250;
        Run("set GameController PlayerData healthCurrent 0", "frames 1");
        // With 250 scores, the next death shows a price of 300.
        Assert.Contains("NewLifePrice \"300\"", Screen("ScreenLose"));
        var game = Game;
        Run("click ScreenLose/BtnMenu LoadLevel game", "frames 1");
        // Loading the game level from the lose screen creates a new game instance with time
        // stopped.
        Assert.NotSame(game, Game);
        Assert.Equal(0, Time.timeScale);
    }
}
