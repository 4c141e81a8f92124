/*
 * Checks the Main scene, where a level's eighteen small eggs are unwrapped one by one through a
 * big egg. It covers the level's background, counts and progress bar, the wrapper steps driven by
 * key presses, and the points, coins and progress given for new and repeated toys. It also covers
 * the summary once every egg is open and GameController's navigation messages. Level starts each
 * test from a fresh install at a chosen level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenriZo.GameLogic;
using static Game;

public class MainTests
{
    const string Eggs = "CanvasEggs/Eggs/";
    const string BigEgg = "CanvasEggs/BigEggHolder/BigEgg";
    const string Summary = "CanvasLevelSummary/GameOver/LevelCompleteImg/";

    /// <summary>
    /// The index is zero-based, with Egg1 at index 0, matching BigEggScript.smallOpenEggNum.
    /// </summary>
    static EggScript Egg(int index) => Find(Eggs + "Egg" + (index + 1)).GetComponent<EggScript>();
    static int BigEggNum => Find(BigEgg).GetComponent<BigEggScript>().smallOpenEggNum;
    static float Progress => Find("CanvasEggs/TopBar/Progress").GetComponent<Image>().fillAmount;

    static void Level(int level, int completed, int[] toys, params (string, object)[] prefs)
    {
        // Extra prefs are set after CurrentLvl and AutoPlay -1, so a later AutoPlay, as in Job17,
        // overwrites the -1.
        Start(null, new (string, object)[] { ("CurrentLvl", level), ("AutoPlay", -1) }.Concat(prefs).ToArray());
        SaveStatus(completed, toys);
        Load("Main");
    }

    [Fact]
    public void Job14_level_start_fills_eggs_background_counts_progress_and_the_first_big_egg()
    {
        Level(3, 2, new[] { 17, 18, 1 }, ("UserScore", 50), ("UserCoins", 7));

        Assert.Equal("3", Text("CanvasEggs/TopBar/LevelNum"));
        Assert.Equal("background3", Sprite("CanvasEggs/Background"));
        Assert.Equal("Score: 50", Text("CanvasEggs/TopBar/Score"));
        Assert.Equal("7", Text("CanvasEggs/TopBar/CoinNum"));
        // Level 3's toys are 17 to 24, and the Subset below requires every egg's toy to fall in
        // that range. Toys 17 and 18 are already open, giving 2 of 8, or 0.25; toy 1 belongs to
        // another level and is not counted.
        Assert.Equal(0.25f, Progress);
        var toys = Enumerable.Range(0, 18).Select(i => Egg(i).toy).ToList();
        Assert.Subset(toys.Select(t => t.Id).ToHashSet(), Toys(17, 8).ToHashSet());
        Assert.Equal("dolls", Egg(BigEggNum).toy.LevelType);
        Assert.Equal("dolls_egg_1", Sprite(BigEgg));
    }

    [Fact]
    public void Job15_unwrapping_steps_through_wrappers_and_adds_the_toy_to_the_collection()
    {
        Level(1, 0, new int[0]);
        int n = BigEggNum;
        var toy = Egg(n).toy;

        // Each of the keys A, S, D and W advances one step, so these seven presses match the seven
        // in Game.Unwrap.
        Do("key A");
        Assert.Equal("animals_egg_2", Sprite(BigEgg));
        Assert.Contains("sound: unwrap_2", Output.ToString());
        Do("key S", "key D");
        Assert.Equal("egg_4", Sprite(BigEgg));
        Do("key W");
        Assert.Equal(toy.ImageName, Sprite(BigEgg));
        Assert.True(Active(BigEgg + "/Front"));
        Do("key A");
        Assert.False(Active(BigEgg + "/Front"));
        Assert.True(Playing("CanvasEggs/BigEggHolder"));
        Do("key A");
        Assert.Equal("Score: 10", Text("CanvasEggs/TopBar/Score"));
        Assert.Equal("1", Text("CanvasEggs/TopBar/CoinNum"));
        // One of level 1's eight toys is now open: 1/8 = 0.125.
        Assert.Equal(0.125f, Progress);
        Assert.Equal(new[] { toy.Id }, Status.openToysIds);
        Assert.Equal("+1", Text("BonusEffect/Text"));
        Assert.Contains("sound: new_toy", Output.ToString());
        Do("key A");
        Engine.Run(0.4f);
        Assert.True(Egg(n).opened);
        Assert.Equal(toy.SmallImageName, Sprite(Eggs + "Egg" + (n + 1)));
        Assert.NotEqual(n, BigEggNum);
        Assert.False(Egg(BigEggNum).opened);
        Assert.Equal("animals_egg_1", Sprite(BigEgg));
    }

    [Fact]
    public void Job16_a_small_egg_tap_brings_an_unopened_egg_up_and_animates_an_opened_one()
    {
        Level(1, 0, new int[0]);
        int first = BigEggNum, other = first == 0 ? 1 : 0;

        Do("click " + Eggs + "Egg" + (other + 1));
        Assert.Equal(other, BigEggNum);
        Unwrap();

        // Only the log printed after this point is searched, so an earlier beep cannot satisfy the
        // match.
        int printed = Output.ToString().Length;
        Do("click " + Eggs + "Egg" + (other + 1));
        Assert.True(Playing(Eggs + "Egg" + (other + 1)));
        Assert.Matches("sound: beep\\d+", Output.ToString().Substring(printed));
    }

    [Fact]
    public void Job17_opening_every_egg_shows_the_summary_saves_the_level_and_autoplays_the_next()
    {
        Level(1, 0, new int[0], ("AutoPlay", 1));

        for (int i = 0; i < 18; i++) Unwrap();

        Assert.True(Active(Summary));
        Assert.Equal("Level 1 summary", Text(Summary + "TxtLevelSummary"));
        // 18 eggs at 10 points each give 180. Coins come only for new toys, so level 1's 8
        // distinct toys give 8.
        Assert.Equal("Score: 180", Text(Summary + "TxtPoints"));
        Assert.Equal("Coins: 8", Text(Summary + "TxtCoins"));
        Assert.Equal(new[] { LevelStatus.statusComplete, LevelStatus.statusOpen, LevelStatus.statusClose }, Status.levelsInfo.Take(3).Select(l => l.status));
        Assert.Equal(180, Status.levelsInfo[0].highScore);
        Assert.Equal(180, PlayerPrefs.GetInt("HighScore"));
        Engine.Run(1.6f);
        Assert.Equal(Color.white, Find(Summary + "ImgStar3").GetComponent<Image>().color);
        Engine.Run(10.5f);
        Assert.Equal("Levels", Scene);
        // AutoPlay carries on to Levels with level 2 current and OpenNextLevel 1, the state
        // LevelsTests uses to animate the next level.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLvl"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenNextLevel"));
    }

    [Fact]
    public void Job18_navigation_from_Main()
    {
        // Each row gives a message, the scene it leads to, and the CurrentLvl and OpenNextLevel it
        // leaves behind. OpenNextLevel starts at 5, so a 5 afterwards means the message left it
        // alone, as LoadSameLevel, ShowLevelsScene and LoadToyCollection do.
        foreach (var (method, scene, level, openNext) in new[] {
            ("LoadNextLevel", "Levels", 2, 1), ("LoadSameLevel", "Levels", 1, 5), ("LoadLevelsScene", "Levels", 2, 0),
            ("OpenLevelsScene", "Levels", 1, 0), ("ShowLevelsScene", "Levels", 1, 5), ("LoadToyCollection", "ToyCollection", 1, 5) })
        {
            Level(1, 0, new int[0], ("OpenNextLevel", 5));
            Do("send GameController " + method);
            Assert.Equal(scene, Scene);
            Assert.Equal(level, PlayerPrefs.GetInt("CurrentLvl"));
            Assert.Equal(openNext, PlayerPrefs.GetInt("OpenNextLevel"));
        }

        // From level 6, OpenToyCollectionScene opens collection 2 on top of Main and saves Main
        // under LastLoadedSceneKey.
        Level(6, 5, new int[0]);
        Do("send GameController OpenToyCollectionScene");
        Assert.Equal(new[] { "Main", "ToyCollection" }, Loaded);
        Assert.Equal(2, PlayerPrefs.GetInt("ToyCollectionNum"));
        Assert.Equal("Main", PlayerPrefs.GetString("LastLoadedSceneKey"));
    }

    [Fact]
    public void A_repeated_toy_gives_its_points_but_no_coins_or_progress()
    {
        Level(1, 0, Toys(1, 4).Concat(Toys(5, 4)).ToArray());
        // All eight of level 1's toys are already owned, so the bar is full before any unwrapping.
        Assert.Equal(1f, Progress);

        Unwrap();

        Assert.Equal("Score: 10", Text("CanvasEggs/TopBar/Score"));
        Assert.Equal(10, PlayerPrefs.GetInt("UserScore"));
        Assert.Equal("0", Text("CanvasEggs/TopBar/CoinNum"));
        Assert.Equal(8, Status.openToysIds.Count);
        Assert.DoesNotContain("sound: new_toy", Output.ToString());
    }
}
