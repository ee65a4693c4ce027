/*
 * Plays the scene and checks the spawn points' bots: where and how many appear, how a wolf and a
 * deer treat the player, what an arrow does and what a kill pays. BotSpawnPoint.Bots is one list
 * over all points.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalTests : GameTest
{
    static BotSpawnPoint Point(string name) { return Find(name).GetComponent<BotSpawnPoint>(); }

    [Fact]
    public void Spawn()
    {
        Play();
        var p = Point("SpawnRandom");
        // Neither a minimum of 101 nor a band of 70 to 100 brings a bot in 10 seconds; raising the
        // maximum to 180 lets one in within 3.
        Run("set SpawnRandom BotSpawnPoint MinInstanceDistance 101", "seconds 5");
        Run("set SpawnRandom BotSpawnPoint MinInstanceDistance 70", "set SpawnRandom BotSpawnPoint MaxInstanceDistance 100", "seconds 5");
        Assert.Empty(p.bots);
        Run("set SpawnRandom BotSpawnPoint MaxInstanceDistance 180", "seconds 3");
        Assert.Single(p.bots);
        // Keeping the bot at x 0 adds no bot, while moving it 20 along x lets a second one spawn.
        for (int i = 0; i < 5; i++)
            Run("move SpawnRandom/Bot 0 1 100 0", "seconds 1");
        Assert.Single(p.bots);
        Run("move SpawnRandom/Bot 20 1 100 0", "seconds 3");
        Assert.Equal(2, p.bots.Count);
        // Over 20 seconds the total across all points peaks at 7, and each second the shared list
        // matches the scene's BotController count.
        int max = 0;
        for (int i = 0; i < 20; i++)
        {
            Run("seconds 1");
            max = Mathf.Max(max, BotSpawnPoint.Bots.Count);
            Assert.Equal(Object.FindObjectsOfType<BotController>().Length, BotSpawnPoint.Bots.Count);
        }
        Assert.Equal(7, max);
        Assert.Equal(BotType.Fish, Point("SpawnFish").Type);
        Assert.NotEmpty(Point("SpawnFish").bots);
        Assert.All(Point("SpawnFish").bots, b => Assert.StartsWith("BotFish", b.name));
        Assert.All(Point("SpawnFish").bots, b => Assert.Equal(-3f, b.transform.position.y));
    }

    [Fact]
    public void SpawnsStandOnAPointAboveTheGround()
    {
        Run("move SpawnRandom 0 10 100 0");
        Play();
        Run("seconds 3");
        // With the point lifted to y 10, the bot stands at y 11.
        Assert.Equal(11f, Point("SpawnRandom").bots[0].transform.position.y, 3);
    }

    [Fact]
    public void Behaviour()
    {
        Play();
        var p = Point("SpawnRandom");
        var prefabs = p.BotSpawns;
        p.BotSpawns = prefabs.Take(1).ToArray();
        Run("seconds 3");
        var go = p.bots[0];
        var wolf = go.GetComponent<BotController>();
        Run("set DayNightSurvival DayNightSurvival time 0.6", "frames 1");
        Assert.False(wolf.NightVision.activeSelf);
        Run("set DayNightSurvival DayNightSurvival time 0.1", "frames 1");
        Assert.True(wolf.NightVision.activeSelf);
        Run("move FPSController 0 1 94 0");
        // Waits up to 200 frames for the first bite, which takes 5 health and comes within attack
        // distance.
        for (int i = 0; i < 200 && Player.healthCurrent == 100; i++) Run("frames 1");
        Assert.Equal(95, Player.healthCurrent);
        Assert.True(wolf.CurrentDistance < wolf.DistanceToAttack);
        // The next bite lands between 1.4 and 1.6 seconds after the first: still 95 at 1.4, 90 by
        // 1.6.
        Run("seconds 1.4");
        Assert.Equal(95, Player.healthCurrent);
        Run("seconds 0.2");
        Assert.Equal(90, Player.healthCurrent);
        p.BotSpawns = prefabs.Skip(1).ToArray();
        // One frame with the player far off removes the wolf from the scene and from the shared
        // list.
        Run("move FPSController 0 1 -30 0", "frames 1");
        Assert.True(go == null);
        Assert.DoesNotContain(go, BotSpawnPoint.Bots);
        Run("move FPSController 0 1 0 0");
        for (int i = 0; i < 10 && !p.bots.Any(b => b != null); i++) Run("seconds 1");
        var deer = p.bots.First(b => b != null).GetComponent<BotController>();
        Run("move FPSController 0 1 90 0", "seconds 1");
        var d = deer.CurrentDistance;
        // One hit turns the deer to flee, and 2 seconds later it is more than 4.5 farther away.
        Run("click SpawnRandom/BotDeer GetHit 1", "seconds 2");
        Assert.Equal(BotAggressiveness.Flee, deer.BehaviourType);
        Assert.True(deer.CurrentDistance > d + 4.5f);
    }

    [Fact]
    public void Bow()
    {
        Play();
        var p = Point("SpawnRandom");
        p.BotSpawns = p.BotSpawns.Skip(1).ToArray();
        Run("seconds 3", "set SpawnRandom/BotDeer BotController MoveSpeed 0", "move SpawnRandom/BotDeer 0 1 100 0");
        var deer = p.bots[0].GetComponent<BotController>();
        Run("click GameController LootTheItem Bow", "click GameController LootTheItem Arrow", "click GameController Equip Bow");
        // The deer stands still at z 100 and the player at z 90; the camera's 4.6 degree pitch
        // puts the arrow into it.
        Run("move FPSController 0 1 90 0", "set FPSController/MainCamera Transform eulerAngles 4.6,0,0");
        Run("click FPSController Fire", "seconds 1");
        var arrow = Object.FindObjectOfType<Arrow>();
        // The one arrow is spent, sticks in the deer as its child and takes some of its health.
        Assert.Equal(0, Count(ItemType.Arrow));
        Assert.True(arrow.hasHit);
        Assert.Equal(deer.transform, arrow.transform.parent);
        Assert.True(deer.HealthCurrent < deer.HealthMax);
        Run("click FPSController Fire", "frames 1");
        Assert.Single(Object.FindObjectsOfType<Arrow>());
    }

    [Fact]
    public void Kill()
    {
        Play();
        // Starting the counter at 5, the fish kill shows no ad and the bird kill shows the botdie
        // ad and leaves it at 0.
        Run("seconds 5", "set GameController GameController botCounter 5");
        var meat = Count(ItemType.Meat);
        Run("click SpawnFish/BotFish GetHit 100", "seconds 1");
        Assert.Equal(50, Game.scores);
        Assert.Equal(1, Game.playerLVL);
        Assert.Equal(meat + 1, Count(ItemType.Meat));
        Assert.DoesNotContain("Ad: botdie", output.ToString());
        Run("click SpawnBird/BotBird GetHit 100", "seconds 1");
        Assert.Equal(100, Game.scores);
        Assert.Equal(100, Game.playerXP);
        Assert.Equal(2, Game.playerLVL);
        Assert.Equal(0, Game.botCounter);
        Assert.Contains("Ad: botdie", output.ToString());
        Run("seconds 1");
        // Split gives one piece more than the matches, so minus 1 counts exactly two kill reports.
        Assert.Equal(2, output.ToString().Split("Flurry: KillAnimal").Length - 1);
        Assert.Equal(100, Game.scores);
        Assert.Equal(Object.FindObjectsOfType<BotController>().Length, BotSpawnPoint.Bots.Count);
    }
}
