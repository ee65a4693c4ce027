/*
 * Covers game start-up, saving, replay and the HUD, driving the GameController through Run scripts
 * and reading state back, often after Restart. Several tests depend on PlayerPrefs surviving
 * between runs, so a save followed by Restart shows what was written.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    static GameController.GameState State { get { return Player.gameState; } }

    [Fact]
    public void NewGameRunsBehindIntroAndShowsTutorOnce()
    {
        // There is no Play call here: the assertions look at a new game with the intro still
        // shown, running underneath it and holding only Fists.
        Assert.True(Game.intro.activeSelf);
        Assert.Equal(GameController.GameState.GameProcess, State);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Count(ItemType.Fists));
        Assert.Equal(ItemType.Fists, Find("Equipped").transform.GetChild(0).GetComponent<InventoryItem>().type);
        Run("click GameController SwitchIntro false");
        Assert.Equal(GameController.GameState.Pause, State);
        Run("click GameController OpenTutor");
        Assert.True(Game.tutor.activeSelf);
        Assert.Equal(GameController.GameState.Pause, State);
        // Once the tutor has been hidden, OpenTutor no longer shows it and the game keeps running.
        Run("hide Tutor", "click GameController OpenTutor");
        Assert.False(Game.tutor.activeSelf);
        Assert.Equal(GameController.GameState.GameProcess, State);
    }

    [Fact]
    public void SaveAndLoadKeepProgressButNotTakenOffClothes()
    {
        Play();
        // The script saves twice. The second save comes after Hands Onclick takes the YHands off,
        // so the reloaded game must have them in the inventory and not worn, while YBody stays
        // worn.
        Run("click GameController LootTheItem Wood", "click GameController LootTheItem Wood",
            "click GameController LootTheItem YBody", "move FPSController 5 1 -140", "click GameController LootTheItem",
            "click GameController Wear YBody", "click GameController Wear YHands",
            "cheat money 250", "cheat xp", "set GameController GameController Day 3",
            "move FPSController 10 1 -5", "set FPSController Transform eulerAngles 0,90,0",
            "click GameController SaveAllItems", "click Hands Onclick", "click GameController SaveAllItems");
        Restart();
        Assert.DoesNotContain("Saved", Screen("Game"));
        Assert.Equal(2, Count(ItemType.Wood));
        Assert.Equal(1, Count(ItemType.YHands));
        Assert.Equal(0, Count(ItemType.YBody));
        Assert.Equal(250, Game.scores);
        Assert.Equal(10, Game.playerXP);
        Assert.Equal(1, Game.playerLVL);
        Assert.Equal(3, Game.Day);
        var pose = Find("FPSController").transform;
        Assert.Equal(10f, pose.position.x);
        Assert.Equal(-5f, pose.position.z);
        // Compared to three decimal places, because the angle comes back as a float.
        Assert.Equal(90f, pose.eulerAngles.y, 3);
        Assert.Equal(ItemType.YBody, Game.Slots[Slot.body]);
        Assert.False(Game.Slots.ContainsKey(Slot.hand));
        Assert.Equal(ItemType.YBody, Game.Body.Type);
        Assert.Equal(ItemType.Fists, Game.Hands.Type);
        // Health and energy maxima are checked after loading, with YBody worn.
        Assert.Equal(120, Player.healthMax);
        Assert.Equal(100, Player.energyMax);
    }

    [Fact]
    public void ReplayClearsUnlessWonAndMenuIsMissing()
    {
        Play();
        Run("cheat money 500", "click GameController LootTheItem Wood", "click GameController SaveAllItems", "set MissionCheck MissionCheck Win true",
            "click GameController Replay", "frames 40");
        Assert.True(Game.intro.activeSelf);
        Assert.Equal(500, Game.scores);
        Assert.Equal(0, Count(ItemType.Wood));
        // A second Replay resets scores to 0 and deletes the saved scores key.
        Run("click GameController Replay", "frames 40");
        Assert.Equal(0, Game.scores);
        Assert.False(PlayerPrefs.HasKey("scores"));

        var game = Game;
        Run("set FPSController PlayerController money 70", "click GameController LoadMenu", "frames 1",
            "click BtnMenu LoadLevel menu", "frames 1");
        Assert.Equal(70, PlayerPrefs.GetInt("money"));
        // Loading the menu level from here keeps the same game instance, but the money is still
        // written to PlayerPrefs.
        Assert.Same(game, Game);
    }

    [Fact]
    public void HudFollowsTheGame()
    {
        Play();
        Run("cheat money 42", "set GameController PlayerData fulnessCurrent 50.5",
            "click GameController LootTheItem Wood", "frames 1");
        var s = Screen("Game");
        Assert.Contains("Scores \"42\"", s);
        Assert.Contains("FoodBar 50/100", s);
        // A fulness of 50.5 out of 100 gives a fill of about 0.5, while the bar text shows 50.
        Assert.Contains("fill 0.5", s);
        Assert.Contains("Name \"Wood\"", s);
        Assert.DoesNotContain("Saved", s);

        Run("show Map");
        var marker = Find("Map/Marker").transform;
        Assert.Equal(new Vector3(-88f, 43.5f, 0), marker.localPosition);
        Run("move FPSController 100 1 0");
        // The map marker moves when the player moves from x 0 to x 100.
        Assert.Equal(-142.47f, marker.localPosition.x, 2);

        Assert.DoesNotContain("Url1", Screen("Urls"));
        Run("show Inventory", "frames 1");
        // The Urls panel is filled only once the inventory has been shown.
        Assert.Contains("Url1", Screen("Urls"));

        Run("set Scroll Scrollbar size 0.5", "set Pinned RectTransform localPosition 5,5,0", "frames 1");
        Assert.Equal(0f, Find("Scroll").GetComponent<UnityEngine.UI.Scrollbar>().size);
        // The HUD undoes outside changes within a frame: the scrollbar size goes back to 0 and the
        // pinned element goes back to zero.
        Assert.Equal(Vector3.zero, Find("Pinned").transform.localPosition);
    }

    [Fact]
    public void CheatsAndPKey()
    {
        Play();
        Run("cheat money 5", "cheat xp", "key P");
        // Money 5 plus the P key bonus gives 1000005. A second press while paused adds nothing.
        Assert.Equal(1000005, Game.scores);
        Run("click GameController SetPause true", "key P");
        Assert.Equal(1000005, Game.scores);
        Assert.Equal(10, Game.playerXP);
        // Clearing by cheat removes the saved scores and brings the intro back.
        Run("click GameController SaveAllItems", "cheat clear", "frames 40");
        Assert.False(PlayerPrefs.HasKey("scores"));
        Assert.Equal(0, Game.scores);
        Assert.True(Game.intro.activeSelf);
    }
}
