/*
 * Checks the daily bonus offered on the way from Start to Levels: the popup's amounts and day
 * buttons, how collecting adds coins and saves the date, how the days-in-row count follows the
 * last collected date, and how AutoPlay collects the bonus unattended. The offer is already
 * settled in PlayerPrefs once the Start scene's first frame has run.
 */
using System;
using UnityEngine;
using Xunit;
using static Game;

public class DailyBonusTests
{
    const string Popup = "CanvasDailyBonus/Panel/PopupImg/";

    [Fact]
    public void Job13_the_daily_bonus_is_offered_at_the_first_start_and_collecting_adds_its_coins()
    {
        Start("Start", ("UserBirthYearKey", 2015), ("AutoPlay", -1), ("UserCoins", 5));
        Do("send GameManager StartLevels");

        Assert.True(Active("CanvasDailyBonus"));
        Assert.Equal("10", Text(Popup + "ImgToday/TodayBonusNum"));
        Assert.Equal("10", Text(Popup + "ImgTotal/TotalBonusNum"));
        Assert.Contains("sound: Achievement", Output.ToString());
        Assert.Equal("Day 1", Text(Popup + "ButtonDay1/DayText"));
        Assert.Equal("bonus_coin", Sprite(Popup + "ButtonDay1/Image"));
        Assert.Equal("bonus_quote", Sprite(Popup + "ButtonDay2/Image"));
        Do("click " + Popup + "ButtonDay1");
        Assert.False(Active("CanvasDailyBonus"));
        Assert.Equal(10, PlayerPrefs.GetInt("TotalBonus"));
        // The saved date is DateTime.Now.Date passed through Convert.ToString, so the check builds
        // the same culture-dependent text.
        Assert.Equal(Convert.ToString(DateTime.Now.Date), PlayerPrefs.GetString("LastDateBonusCollected"));
        Engine.Run(0.1f);
        Assert.True(Playing("BonusCoins/Coin1"));
        Engine.Run(2f);
        // 15 is the 5 coins saved at start plus the 10-coin bonus.
        Assert.Equal(15, PlayerPrefs.GetInt("UserCoins"));
        Assert.Equal("15", Text("CanvasLevels/TopBar/CoinNum"));

        // Reloading both scenes on the same day must not offer the bonus again.
        Load("Start");
        Load("Levels");
        Assert.False(Active("CanvasDailyBonus"));
    }

    [Fact]
    public void Days_in_row_count_from_the_last_collected_date_up_to_four()
    {
        // Each case gives the days since the last collection, the saved row count, and the
        // expected new count, with 0 meaning no offer. Collected yesterday turns 2 into 3, a row
        // of 4 stays at 4, a three-day gap resets the row to 1, and collected today offers
        // nothing.
        foreach (var (daysAgo, daysInRow, expected) in new[] { (1, 2, 3), (1, 4, 4), (3, 3, 1), (0, 2, 0) })
        {
            Start("Start", ("UserBirthYearKey", 2015), ("BonusDaysInRow", daysInRow),
                ("LastDateBonusCollected", Convert.ToString(DateTime.Now.Date.AddDays(-daysAgo))));
            Assert.Equal(expected == 0 ? 0 : 1, PlayerPrefs.GetInt("OpenDailyBonus"));
            if (expected != 0) Assert.Equal(expected, PlayerPrefs.GetInt("BonusDaysInRow"));
        }

        // The last case left today as the collection date, so no popup appears.
        Do("send GameManager StartLevels");
        Assert.False(Active("CanvasDailyBonus"));
        Start("Start", ("UserBirthYearKey", 2015), ("BonusDaysInRow", 2), ("LastDateBonusCollected", Convert.ToString(DateTime.Now.Date.AddDays(-1))));
        Do("send GameManager StartLevels");
        Assert.Equal("40", Text(Popup + "ImgToday/TodayBonusNum"));
        // Going back through Start without collecting neither reopens the popup nor counts the day
        // twice: the row stays at 3.
        Do("send LevelsManager LoadStartScene", "send GameManager StartLevels");
        Assert.False(Active("CanvasDailyBonus"));
        Assert.Equal(3, PlayerPrefs.GetInt("BonusDaysInRow"));
    }

    [Fact]
    public void With_AutoPlay_the_bonus_collects_itself_after_12_seconds()
    {
        Start("Start", ("UserBirthYearKey", 2015), ("AutoPlay", 1));
        Do("send GameManager StartLevels");
        Assert.Equal("Levels", Scene);

        // At 11.5 seconds the popup is still up; by 12.5 seconds it has gone.
        Engine.Run(11.5f);
        Assert.True(Active("CanvasDailyBonus"));
        Engine.Run(1f);
        Assert.False(Active("CanvasDailyBonus"));
        Assert.Equal(10, PlayerPrefs.GetInt("TotalBonus"));
    }
}
