/*
 * Opens the ToyCollection scene with a given collection number, coin count and set of opened toys.
 * It checks shelf sprites and prices, playing an opened toy, and buying with enough, exactly
 * enough and too few coins. It also checks where Escape and LoadLevelsScene return to.
 */
using UnityEngine;
using Xunit;
using ZenriZo.GameLogic;
using static Game;

public class ToyCollectionTests
{
    const string Shelf = "CanvasCollection/ScrollView/Content/toyshelf";
    const string Buy = "CanvasBuy/Buy/BuyImg/";

    /// <summary>
    /// Passes no scene to Start and saves level 1's status with the given opened toy ids through
    /// SaveStatus. Only then does it load ToyCollection, so the shelves are built from that data.
    /// </summary>
    static void Collection(int number, int coins, params int[] toys)
    {
        Start(null, ("ToyCollectionNum", number), ("UserCoins", coins), ("CurrentLvl", 1));
        SaveStatus(1, toys);
        Load("ToyCollection");
    }

    [Fact]
    public void Job24_shelves_show_opened_toys_that_play_and_closed_ones_with_their_price()
    {
        Collection(1, 0, 1);

        Assert.Equal("animals_1", Sprite(Shelf + "1_1/Image"));
        Assert.Equal("coin", Sprite(Shelf + "2_1/Image"));
        // Prices differ by slot: in collection 1, slots 2_1 and 1_1 cost 10 and slot 1_2 costs 20,
        // while slot 1_1 of collection 3 costs 90.
        Assert.Equal("10", Text(Shelf + "2_1/Image/CoinText"));
        Assert.Equal("20", Text(Shelf + "1_2/Image/CoinText"));
        Do("click " + Shelf + "1_1/Image");
        Assert.True(Active("CanvasPlay"));
        Assert.Equal("background1", Sprite("CanvasPlay/Play"));
        Assert.Equal("animals_1", Sprite("CanvasPlay/Play/Toy"));
        Do("click CanvasPlay/Play/Toy");
        Assert.True(Playing("CanvasPlay/Play/Toy"));
        Assert.Matches("sound: toy_sound_\\d", Output.ToString());

        Collection(3, 0);
        Assert.Equal("90", Text(Shelf + "1_1/Image/CoinText"));
    }

    [Fact]
    public void Job25_buying_deducts_the_price_saves_the_toy_and_shows_it_or_refuses_for_want_of_coins()
    {
        Collection(1, 45);

        Do("click " + Shelf + "1_2/Image");
        Assert.True(Active("CanvasBuy"));
        Assert.Equal("20", Text(Buy + "Coin/Price"));
        Assert.Equal("Do you realy want to buy this toy?", Text(Buy + "Txt"));
        Assert.Equal("Buy", Text(Buy + "Select/Yes/Text"));
        Do("click " + Buy + "Select/Yes");
        Assert.False(Active("CanvasBuy"));
        Assert.Equal(25, PlayerPrefs.GetInt("UserCoins"));
        // Buying slot 1_2 from 45 coins leaves 25, adds toy id 9 to the saved status and swaps the
        // coin image for the toy sprite. The top-bar score is expected to show the new total after
        // a second.
        Assert.Contains(9, Status.openToysIds);
        Assert.Equal("cars_1", Sprite(Shelf + "1_2/Image"));
        Engine.Run(1f);
        Assert.Equal("25", Text("CanvasCollection/TopBar/ScoreNum"));

        Do("click " + Shelf + "1_3/Image");
        Assert.Equal("You don't have enough coins!", Text(Buy + "Txt"));
        Assert.True(Active(Buy + "Cancel"));
        Assert.False(Active(Buy + "Select"));
        Assert.Equal("Cancel", Text(Buy + "Cancel/No/Text"));
    }

    [Fact]
    public void Buying_takes_exactly_enough_coins_and_refuses_one_too_few()
    {
        Collection(1, 10);
        Do("click " + Shelf + "1_1/Image", "click " + Buy + "Select/Yes");
        Assert.Equal(0, PlayerPrefs.GetInt("UserCoins"));
        Assert.Contains(1, Status.openToysIds);

        // Nine coins against a price of 10 is one short, so the Select group holding the Buy
        // button is not shown.
        Collection(1, 9);
        Do("click " + Shelf + "1_1/Image");
        Assert.False(Active(Buy + "Select"));
    }

    [Fact]
    public void Job26_back_returns_to_the_scene_it_came_from_and_the_shelf_scrolls_to_the_level()
    {
        Collection(1, 0);
        Do("key Escape");
        Assert.Equal("Levels", Scene);

        Start(null, ("ToyCollectionNum", 1), ("CurrentLvl", 2), ("LastLoadedSceneKey", "Start"));
        SaveStatus(1, new int[0]);
        Load("ToyCollection");
        Assert.Equal(600f, Find("CanvasCollection/ScrollView/Content").transform.position.y);
        Do("key Escape");
        Assert.Equal("Start", Scene);

        Load("ToyCollection");
        Do("send ToyCollectionManager LoadLevelsScene");
        Assert.Equal("Levels", Scene);

        PlayerPrefs.SetInt("AutoPlay", -1);
        Load("Main");
        Do("send GameController OpenToyCollectionScene", "send ToyCollectionManager LoadLevelsScene");
        // Arriving from Main, LoadLevelsScene goes back to where the player came from, so only
        // Main is loaded, not Levels.
        Assert.Equal(new[] { "Main" }, Loaded);
    }
}
