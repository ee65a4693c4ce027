/*
 * Checks the map-piece mission run by the MissionCheck singleton: where pieces spawn, how
 * collected pieces are saved across Restart, when the boss appears and the lock opens, and what a
 * treasure win records. Walk moves the player onto an object's position, truncated to whole units,
 * so that its trigger fires. Bosses counts live boss bots by their name prefix.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    static MissionCheck M { get { return MissionCheck.Instance; } }

    static void Walk(string name)
    {
        var p = Find(name).transform.position;
        Run("move FPSController " + (int)p.x + " 1 " + (int)p.z);
    }

    static int Bosses()
    {
        return Object.FindObjectsOfType<BotController>().Count(b => b.name.StartsWith("BotBoss"));
    }

    [Fact]
    public void SetUpPlacesEachPieceInItsGroupAndLoadsProgress()
    {
        // These values are written before Restart so the test can check that MissionCheck loads
        // them, at the end of the test.
        PlayerPrefs.SetInt("Encounter", 1);
        PlayerPrefs.SetInt("GameLVL", 3);
        for (int seed = 0; seed < 10; seed++)
        {
            // Ten seeds vary the random placement, so several layouts are checked.
            Random.InitState(seed);
            Restart();
            for (int k = 0; k < 2; k++)
            {
                var at = M.spawnobjects[k].transform.position;
                // Piece k is searched only among its own group of spawn points. For example, if
                // pointCount were {3, 4}, piece 0 would be searched among points 0–2 and piece 1
                // among points 3–6. Only x and z are compared.
                var group = M.spawnPoints.Skip(k * M.pointCount[0]).Take(M.pointCount[k]);
                Assert.Contains(group, p => p.transform.position.x == at.x && p.transform.position.z == at.z);
            }
        }
        Assert.Equal(1, M.encounters);
        Assert.Equal(3, M.GameLvl);
    }

    [Fact]
    public void CollectedPieceIsCountedSavedAndStaysHidden()
    {
        Play();
        var coin = Find("Coin").GetComponent<AudioSource>();
        Walk("MapPiece1");
        Assert.Equal(1, coin.playCount);
        Assert.True(Find("Map").activeSelf);
        Assert.DoesNotContain("Exception", output.ToString());
        // Picking up the first piece hides its entry in PMapa. After Restart that entry stays
        // hidden while the second one remains shown.
        Assert.False(Game.PMapa[0].activeSelf);
        Assert.Equal(1, M.encounters);

        Restart();
        Assert.Equal(1, M.encounters);
        Assert.False(Find("MapPiece1").activeSelf);
        Assert.False(Game.PMapa[0].activeSelf);
        Assert.True(Game.PMapa[1].activeSelf);
    }

    [Fact]
    public void AllPiecesShowTheTargetAndOneBossNearItsLocation()
    {
        Play();
        Walk("MapPiece1");
        Walk("MapPiece2");
        Assert.Equal("Find the treasure", M.missionText.text);
        Assert.True(M.boss.activeSelf);
        // The boss marker is shown, but no boss bot exists until the player goes near the target
        // location.
        Assert.Equal(0, Bosses());
        Assert.True(M.Lock.activeSelf);

        Run("move FPSController -60 1 70", "frames 50");
        Assert.Equal(1, Bosses());
        Assert.False(M.Lock.activeSelf);
    }

    [Fact]
    public void PlayerWinShowsTheWinScreen()
    {
        Play();
        Run("click FPSController Win");
        Assert.True(Game.ScreenWin.activeSelf);
        Assert.False(Game.ScreenLose.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TreasureBehindTheLockWinsAndReplayKeepsProgress()
    {
        Play();
        Run("click GameController PlayerXPAdd 100");
        Walk("Treasure");
        Assert.False(M.WinScreen.activeSelf);
        // Before the mission is done, the lock stops the player short of the treasure.
        Assert.True(Find("FPSController").transform.position.z < 158.6f);
        Walk("MapPiece1");
        Walk("MapPiece2");
        Run("move FPSController -60 1 70", "frames 50");
        Walk("Treasure");
        Assert.True(M.WinScreen.activeSelf);
        Assert.Equal(GameController.GameState.Pause, Player.gameState);
        Assert.Equal(5000, Game.scores);
        Assert.Equal(2, M.GameLvl);
        Assert.Contains("Flurry: Win Level", output.ToString());
        Assert.Contains("Ad: win", output.ToString());

        // Replay clears the win flag but keeps scores, XP, player level and mission level.
        Run("click GameController Replay", "seconds 1");
        Assert.False(M.Win);
        Assert.Equal(5000, Game.scores);
        Assert.Equal(100, Game.playerXP);
        Assert.Equal(2, Game.playerLVL);
        Assert.Equal(2, M.GameLvl);
    }
}
