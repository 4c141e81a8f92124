/*
 * Drives the Start scene through the Game helpers. A first launch asks for the age, and a chosen
 * age stores the birth year and starts the countdown to Levels. The settings, quit, pause,
 * remove-ads and store-link actions each change the expected canvases and PlayerPrefs keys.
 * Messages sent with Do name GameManager methods as strings.
 */
using System;
using UnityEngine;
using Xunit;
using ZenriZo.GameLogic;
using static Game;

public class StartTests
{
    [Fact]
    public void Job01_first_launch_asks_the_age()
    {
        Start("Start");

        Assert.True(Active("CanvasUserAge"));
        Assert.Equal("How old are you?", Text("CanvasUserAge/Date/DateImg/YearsTxt"));
        Assert.False(Active("CanvasStart"));
        Assert.Equal(1, PlayerPrefs.GetInt("AutoPlay"));
    }

    [Fact]
    public void Job02_age_chosen_saves_the_birth_year_and_counts_down_to_Levels()
    {
        Start("Start");

        // Scrolling the picker content to 500 selects the entry the test reads as age 6, since the
        // saved birth year is the current year minus 6.
        Do("move CanvasUserAge/Picker/Content 0 500", "send GameManager SetUserAge");

        Assert.Equal(DateTime.Now.Year - 6, PlayerPrefs.GetInt("UserBirthYearKey"));
        Assert.False(Active("CanvasUserAge"));
        Assert.True(Active("CanvasStart"));
        // The play-egg animation is expected after 3.1 seconds. The button shows 3 at about 14.1
        // seconds, then counts down one per second, and Levels loads at about 17.2 seconds in
        // total.
        Engine.Run(3.1f);
        Assert.True(Playing("BtnPlayEggAnim"));
        Engine.Run(11f);
        Assert.Equal("3", Text("CanvasStart/StartBtns/BtnPlay/Text"));
        Engine.Run(1f);
        Assert.Equal("2", Text("CanvasStart/StartBtns/BtnPlay/Text"));
        Engine.Run(1f);
        Assert.Equal("1", Text("CanvasStart/StartBtns/BtnPlay/Text"));
        Engine.Run(1.1f);
        Assert.Equal("Levels", Scene);
    }

    [Fact]
    public void Job02_a_returning_player_goes_straight_to_the_countdown()
    {
        // Start also takes key and value pairs that the test treats as saved PlayerPrefs. With a
        // birth year present the age canvas is skipped, and 17.2 seconds, the same total as the
        // countdown above, reach Levels.
        Start("Start", ("UserBirthYearKey", 2015), ("AutoPlay", 1));

        Assert.False(Active("CanvasUserAge"));
        Engine.Run(17.2f);
        Assert.Equal("Levels", Scene);
    }

    [Fact]
    public void Job03_Play_opens_Levels_asking_for_the_next_level()
    {
        Start("Start", ("UserBirthYearKey", 2015));

        Do("send GameManager StartLevels");

        Assert.Equal("Levels", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenNextLevel"));
    }

    [Fact]
    public void Job04_settings_popup_and_toggles_flip_the_check_and_their_setting()
    {
        Start("Start", ("UserBirthYearKey", 2015), ("AutoPlay", 1));

        Do("send GameManager settingsPopup");
        Assert.True(Active("CanvasSettings/Settings"));
        Assert.Equal("Options", Text("CanvasSettings/Settings/TxtOptions"));
        Assert.Equal("Auto play", Text("CanvasSettings/Settings/TxtAutoPlay"));
        Assert.Equal("Sound", Text("CanvasSettings/Settings/TxtSound"));
        Assert.Equal("check", Sprite("CanvasSettings/Settings/BtnAutoPlay"));

        Do("send GameManager toggleAutoplay");
        Assert.Equal("checkoff", Sprite("CanvasSettings/Settings/BtnAutoPlay"));
        // Auto play is stored as 1 for on and -1 for off, not 0 and 1.
        Assert.Equal(-1, PlayerPrefs.GetInt("AutoPlay"));
        Do("send GameManager toggleAutoplay");
        Assert.Equal("check", Sprite("CanvasSettings/Settings/BtnAutoPlay"));
        Assert.Equal(1, PlayerPrefs.GetInt("AutoPlay"));

        Do("send GameManager toggleNotification");
        Assert.Equal("checkoff", Sprite("CanvasSettings/Settings/BtnNotification"));
        Assert.Equal(-1, PlayerPrefs.GetInt(GameConsts.PrefNotificationKey));
        Assert.Equal(1, PlayerPrefs.GetInt("AutoPlay"));
        // Reloading the scene shows that both toggles are read back from PlayerPrefs rather than
        // kept only on the canvas.
        Load("Start");
        Assert.Equal("checkoff", Sprite("CanvasSettings/Settings/BtnNotification"));
        Assert.Equal("check", Sprite("CanvasSettings/Settings/BtnAutoPlay"));
    }

    [Fact]
    public void Job05_escape_shows_the_quit_canvas_and_the_canvas_buttons_work()
    {
        Start("Start", ("UserBirthYearKey", 2015), ("AutoPlay", -1));

        Do("key Escape");
        Assert.True(Active("CanvasQuit"));
        Assert.False(Active("CanvasStart/StartBtns/BtnPlay"));
        Assert.False(Active("CanvasStart/StartBtns/Moreapps"));

        Do("send GameManager DisableCanvas CanvasQuit", "send GameManager StartButtons true");
        Assert.False(Active("CanvasQuit"));
        Assert.True(Active("CanvasStart/StartBtns/BtnPlay"));
        Do("send GameManager EnableCanvas CanvasHowToPlay");
        Assert.True(Active("CanvasHowToPlay"));
        Do("send GameManager DisableCanvasActivePlay CanvasHowToPlay");
        Assert.False(Active("CanvasHowToPlay"));
        Engine.Run(3.1f);
        Assert.True(Playing("BtnPlayEggAnim"));

        // This second start passes no AutoPlay pair. The test expects the scene to still be Start
        // after pausing, resuming and 20 more seconds.
        Start("Start", ("UserBirthYearKey", 2015));
        Do("send GameManager PauseGame");
        Assert.False(Active("GameManager"));
        Engine.Run(0.5f);
        Do("send GameManager UnPauseGame");
        Assert.True(Active("GameManager"));
        Engine.Run(20f);
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void Job06_remove_ads_button_shows_while_not_purchased_and_store_links_open()
    {
        Start("Start", ("UserBirthYearKey", 2015), ("AutoPlay", -1));
        Assert.True(Active("CanvasStart/StartBtns/BtnRemoveAds"));

        // The button follows the gamePurchased preference: one frame after it is set to 1, the
        // button is expected to hide.
        PlayerPrefs.SetInt("gamePurchased", 1);
        Engine.Frame();
        Assert.False(Active("CanvasStart/StartBtns/BtnRemoveAds"));

        Do("send GameManager MoregamesURL", "send GameManager RemoveAdsApp");
        Assert.Contains("open URL: market://search?q=ZenriZo", Output.ToString());
        Assert.Contains("open URL: market://details?id=zenrizo.com.surpriseeggs2", Output.ToString());
    }
}
