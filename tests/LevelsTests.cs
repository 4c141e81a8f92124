/*
 * Checks the Levels screen. It covers the twelve-level status saved on a first visit, the nest
 * sprites for completed, open and locked levels, the toy doors and their progress, and the bear
 * doors that open once enough toys are collected. It also covers the rate-me popup and navigation
 * to Main, Start and the toy collection. Most tests save a GameStatus with SaveStatus between
 * loads, because Load keeps PlayerPrefs while Start wipes them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenriZo.GameLogic;
using static Game;

public class LevelsTests
{
    const string Content = "CanvasLevels/ScrollView/Content/";

    [Fact]
    public void Job07_first_visit_saves_twelve_levels_with_level_1_open_and_shows_doors_and_counts()
    {
        Start("Levels", ("AutoPlay", -1));

        Assert.Equal(12, Status.levelsInfo.Count);
        Assert.Equal(new[] { LevelStatus.statusOpen }.Concat(Enumerable.Repeat(LevelStatus.statusClose, 11)), Status.levelsInfo.Select(l => l.status));
        Assert.Equal("Score: 0", Text("CanvasLevels/TopBar/Score"));
        Assert.Equal("0", Text("CanvasLevels/TopBar/CoinNum"));
        Assert.Equal("0", Text("CanvasLevels/TopBar/BearNum"));
        // Level 1 is open and shown as an empty nest; locked level 2 is dark.
        Assert.Equal("nest", Sprite(Content + "BtnLevel1"));
        Assert.Equal("dark_nest", Sprite(Content + "BtnLevel2"));
        Assert.Equal("closed_door", Sprite(Content + "Door1"));
        // Door 1 asks for 26 toys and door 2 for 54.
        Assert.Equal("26", Text(Content + "Door1/numberOfToysTxt"));
        Assert.Equal("54", Text(Content + "Door2/numberOfToysTxt"));
        Assert.Equal("0", Text(Content + "Toydoor1/Progres/Opened"));
    }

    [Fact]
    public void Job07_a_saved_game_shows_completed_nests_and_the_toy_door_progress_of_each_group()
    {
        Start("Levels", ("AutoPlay", -1), ("UserCoins", 35), ("UserScore", 170));
        SaveStatus(1, Toys(1, 8));
        Load("Levels");

        Assert.Equal("nest_with_egg1", Sprite(Content + "BtnLevel1"));
        Assert.Equal("nest", Sprite(Content + "BtnLevel2"));
        // Toys 1 to 8 all count toward the first toy door, giving 8 opened and a quarter fill,
        // while the second door stays at 0.
        Assert.Equal("8", Text(Content + "Toydoor1/Progres/Opened"));
        Assert.Equal(0.25f, Find(Content + "Toydoor1/Progres/Green").GetComponent<Image>().fillAmount);
        Assert.Equal("0", Text(Content + "Toydoor2/Progres/Opened"));
        Assert.Equal("35", Text("CanvasLevels/TopBar/CoinNum"));
        Assert.Equal("8", Text("CanvasLevels/TopBar/BearNum"));
        Assert.Equal("Score: 170", Text("CanvasLevels/TopBar/Score"));

        // A saved status of only 8 levels, 7 of them completed, is brought up to the full 12 on
        // load, with level 8 open and level 9 locked.
        Start(null, ("AutoPlay", -1));
        SaveStatus(7, Toys(1, 60), 8);
        Load("Levels");
        Assert.Equal(12, Status.levelsInfo.Count);
        Assert.Equal("nest", Sprite(Content + "BtnLevel8"));
        Assert.Equal("dark_nest", Sprite(Content + "BtnLevel9"));
    }

    [Fact]
    public void Job08_a_level_button_opens_Main_at_that_level_and_back_goes_to_Start()
    {
        Start("Levels", ("AutoPlay", -1));

        Do("click " + Content + "BtnLevel1");
        Assert.Equal("Main", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLvl"));

        Load("Levels");
        Do("click " + Content + "BtnLevel2");
        // Locked level 2 ignores the click, and the scene stays on Levels.
        Assert.Equal("Levels", Scene);
        Do("send LevelsManager LoadStartScene");
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void Job08_with_AutoPlay_the_next_level_animates_and_opens()
    {
        // OpenNextLevel 1 with CurrentLvl 2 and AutoPlay on makes level 2's button animate, and
        // Main opens about 1.6 seconds later.
        Start("Levels", ("AutoPlay", 1), ("OpenNextLevel", 1), ("CurrentLvl", 2));
        SaveStatus(1, Toys(1, 8));
        Load("Levels");

        Assert.True(Playing(Content + "BtnLevel2"));
        Assert.Equal("Levels", Scene);
        Engine.Run(1.6f);
        Assert.Equal("Main", Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLvl"));
    }

    [Fact]
    public void Job09_pressing_a_bear_door_shows_its_popup_and_buy_opens_the_collection_on_top()
    {
        Start("Levels", ("AutoPlay", -1));
        SaveStatus(1, Toys(1, 10));
        Load("Levels");

        Do("press " + Content + "Door1");

        const string popup = "CanvasCamera/ToyColPopupCanvas/Canvas/Image/";
        Assert.True(Active("CanvasCamera/ToyColPopupCanvas"));
        Assert.Equal("You need 26 toys to open the door", Text(popup + "TxtYouNeed"));
        Assert.Equal("10", Text(popup + "TxtOpened"));
        Assert.Equal("26", Text(popup + "TxtAll"));
        Assert.Equal("No", Sprite(popup + "YesNoAllEggsNeeded"));
        Assert.Equal("nest_with_egg1", Sprite(popup + "EggNest1"));
        Assert.Equal("Yes", Sprite(popup + "EggNest1/YesNo"));
        Assert.Equal("dark_nest", Sprite(popup + "EggNest2"));
        Do("click " + popup + "BuyBtn");
        // Buy opens ToyCollection on top of Levels rather than replacing it.
        Assert.Equal(new[] { "Levels", "ToyCollection" }, Loaded);
        Assert.Equal(1, PlayerPrefs.GetInt("ToyCollectionNum"));
    }

    [Fact]
    public void Job10_a_door_opens_once_its_toys_are_collected_and_unlocks_the_next_level()
    {
        Start("Levels", ("AutoPlay", -1), ("CurrentLvl", 5));
        SaveStatus(4, Toys(1, 25));
        Load("Levels");
        // Level 5 is open in the saved status, yet with 25 of door 1's 26 toys it shows dark and
        // ignores its click.
        Assert.Equal("dark_nest", Sprite(Content + "BtnLevel5"));
        Do("click " + Content + "BtnLevel5");
        Assert.Equal("Levels", Scene);

        SaveStatus(4, Toys(1, 26));
        Load("Levels");

        // The reload after the 26th toy opens door 1 in steps: the sun animation first, then the
        // door after 1.5 seconds, and the rate popup 2 seconds after that.
        Assert.True(Playing(Content + "OpenSun1"));
        Engine.Run(1.5f);
        Assert.True(Active(Content + "Door1/Open1"));
        Assert.True(Playing(Content + "Door1"));
        Assert.False(Find(Content + "Door1").GetComponent<Image>().enabled);
        Assert.Contains("sound: OpenDoorSound", Output.ToString());
        Assert.Equal("nest", Sprite(Content + "BtnLevel5"));
        Assert.False(Active("CanvasRateMe"));
        Engine.Run(2f);
        Assert.True(Active("CanvasRateMe"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateMeShown"));
        // ScenesLoaded rising by exactly one shows that the click loads Main a single time.
        int loads = Engine.ScenesLoaded;
        Do("click " + Content + "BtnLevel5");
        Assert.Equal("Main", Scene);
        Assert.Equal(loads + 1, Engine.ScenesLoaded);
        Load("Levels");
        Assert.Equal("open_door", Sprite(Content + "Door1"));
    }

    /// <summary>
    /// Makes two visits to Levels in one run, the first with toysBefore and the second with
    /// toysNow. It then runs 4 seconds, more than the 3.5 that the door opening and rate popup take
    /// in Job10, so both have finished.
    /// </summary>
    static void Visits(int completed, int toysBefore, int toysNow, params (string, object)[] prefs)
    {
        Start(null, prefs);
        SaveStatus(completed, Toys(1, toysBefore));
        Load("Levels");
        SaveStatus(completed, Toys(1, toysNow));
        Load("Levels");
        Engine.Run(4f);
    }

    /// <summary>
    /// A door's Image stays enabled while the door is shown closed; opening it disables the Image.
    /// </summary>
    static bool DoorShown(int door) => Find(Content + "Door" + door).GetComponent<Image>().enabled;

    [Fact]
    public void Doors_open_at_their_toy_threshold_and_the_rate_popup_shows_once_at_level_5_or_9()
    {
        // Going from 24 to 25 toys stays below door 1's 26: the door stays closed and level 5
        // stays dark.
        Visits(4, 24, 25, ("AutoPlay", -1), ("CurrentLvl", 5));
        Assert.True(DoorShown(1));
        Assert.Equal("closed_door", Sprite(Content + "Door1"));
        Assert.Equal("dark_nest", Sprite(Content + "BtnLevel5"));

        // Crossing 26 opens door 1, but RateMeShown 1 keeps the popup away.
        Visits(4, 25, 26, ("AutoPlay", -1), ("CurrentLvl", 5), ("RateMeShown", 1));
        Assert.False(DoorShown(1));
        Assert.False(Active("CanvasRateMe"));

        // Crossing door 2's 54 at level 9 opens it, leaves door 1 open from before, and shows the
        // rate popup because RateMeShown was not set.
        Visits(8, 53, 54, ("AutoPlay", -1), ("CurrentLvl", 9));
        Assert.Equal("open_door", Sprite(Content + "Door1"));
        Assert.False(DoorShown(2));
        Assert.Equal("nest", Sprite(Content + "BtnLevel9"));
        Assert.True(Active("CanvasRateMe"));
    }

    [Fact]
    public void Job11_toy_collection_doors_open_their_collection()
    {
        Start("Levels", ("AutoPlay", -1));

        Do("press " + Content + "Toydoor2");
        // Unlike the Buy button, a toy door replaces Levels instead of loading on top, and it
        // saves Levels under LastLoadedSceneKey.
        Assert.Equal(new[] { "ToyCollection" }, Loaded);
        Assert.Equal(2, PlayerPrefs.GetInt("ToyCollectionNum"));
        Assert.Equal("Levels", PlayerPrefs.GetString("LastLoadedSceneKey"));

        Load("Levels");
        Do("send LevelsManager LoadToyCollection 3");
        Assert.Equal("ToyCollection", Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("ToyCollectionNum"));
    }

    [Fact]
    public void Job12_girls_and_boys_ads_open_their_store_addresses()
    {
        Start("Levels", ("AutoPlay", -1));

        Do("send LevelsManager GirlsAd", "send LevelsManager BoysAd");

        Assert.Contains("open URL: market://details?id=zenrizo.com.surpriseeggsgirls", Output.ToString());
        Assert.Contains("open URL: market://details?id=zenrizo.com.surpriseeggsboys", Output.ToString());
    }
}
