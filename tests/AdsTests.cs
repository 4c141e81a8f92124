/*
 * Plays the ad and analytics scripts through the Game helpers and checks the lines they print. It
 * covers Audience Network and Google banners and interstitials, the fallbacks when a network
 * reports no fill, child-directed requests chosen by the saved birth year, and the scene changes
 * that follow an ad. No fill is switched on by two environment variables that WithoutFill sets
 * around a run. Each Game.Start replaces Output, so a log read covers only what was printed after
 * the latest Start.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game;

public class AdsTests
{
    /// <summary>
    /// Runs play with the Audience Network returning no fill and, only when google is true, Google
    /// too. The finally block removes both variables even if play throws, so later tests see both
    /// networks filling.
    /// </summary>
    static void WithoutFill(Action play, bool google = false)
    {
        Environment.SetEnvironmentVariable("AUDIENCE_NETWORK_NO_FILL", "1");
        Environment.SetEnvironmentVariable("GOOGLE_ADS_NO_FILL", google ? "1" : null);
        try { play(); }
        finally
        {
            Environment.SetEnvironmentVariable("AUDIENCE_NETWORK_NO_FILL", null);
            Environment.SetEnvironmentVariable("GOOGLE_ADS_NO_FILL", null);
        }
    }

    /// <summary>
    /// Starts a fresh install with these prefs and saves a status with no level completed and no
    /// toys, so level 1 is open; then loads Main and runs its first frame.
    /// </summary>
    static void LoadMain(params (string, object)[] prefs)
    {
        Start(null, prefs);
        SaveStatus(0, new int[0]);
        Load("Main");
    }

    [Fact]
    public void Job19_AdsScript_starts_Google_loads_Facebook_ads_and_shows_the_interstitial_before_Levels()
    {
        LoadMain();

        var log = Output.ToString();
        Assert.Contains("google ads: initialized", log);
        Assert.Contains("audience network: banner 'YOUR_FB_BANNER_PLACEMENT_ID_CPM' shown", log);
        Assert.Contains("waterfall facebook Interstitial optimizeCPM ad loaded.", log);
        // The interstitial shown is the one loaded at startup, and showing it leaves Main for
        // Levels.
        Do("send GameController ShowInterstitial");
        Assert.Contains("audience network: showing interstitial 'YOUR_FB_INTERSTITIAL_PLACEMENT_ID_CPM'", Output.ToString());
        Assert.Equal("Levels", Scene);
    }

    [Fact]
    public void Ad_fall_backs_go_from_Facebook_to_Google_and_an_empty_id_fails()
    {
        LoadMain();
        // The banner waterfall's first entry has an empty id: its AdView is requested and disposed
        // before the CPM placement is tried.
        Assert.Contains("audience network: AdView request for ''\naudience network: AdView '' disposed\naudience network: AdView request for 'YOUR_FB_BANNER_PLACEMENT_ID_CPM'", Output.ToString());

        WithoutFill(() =>
        {
            // This LoadMain restarts the log, so the checks below cover only the no-fill run.
            LoadMain();
            Do("send GameController ShowInterstitial");
            Load("Main");
            Do("send NativeAd LoadAd false");
        });

        var log = Output.ToString();
        Assert.Contains("google ads: BannerView request for 'YOUR_ADMOB_BANNER_AD_UNIT_ID'", log);
        Assert.Contains("google ads: showing InterstitialAd 'YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID'", log);
        Assert.Contains("Native ad failed to load with error: No fill\ngoogle ads: BannerView 'YOUR_ADMOB_BANNER_AD_UNIT_ID' destroyed\nsurprise __ created banner", log);
        Assert.DoesNotContain("has no receiver", log);

        // Offline, each waterfall ends after Facebook's fill request, the replaced banner disposed.
        WithoutFill(() => LoadMain(), google: true);
        log = Output.ToString();
        Assert.Contains("AdView 'YOUR_FB_BANNER_PLACEMENT_ID_CPM' disposed\naudience network: AdView request for 'YOUR_FB_BANNER_PLACEMENT_ID_FILL'", log);
        // Single is used rather than Contains: a second match would mean a waterfall came back to
        // its fill entry.
        Assert.Single(Regex.Matches(log, "request for 'YOUR_FB_BANNER_PLACEMENT_ID_FILL'"));
        Assert.Single(Regex.Matches(log, "request for 'YOUR_FB_INTERSTITIAL_PLACEMENT_ID_FILL'"));
    }

    [Fact]
    public void Ad_requests_are_child_directed_for_a_player_under_18_or_of_unknown_age()
    {
        // Ten years back gives an age under 18, so the request is child-directed and carries the
        // families extra.
        LoadMain(("UserBirthYearKey", DateTime.Now.Year - 10));
        Do("send GameController RequestGoogleBanner");
        Assert.Contains("child-directed True, extras [[is_designed_for_families, true]]", Output.ToString());

        // With no birth year saved, the age is unknown and requests stay child-directed, both on
        // Main and on Levels.
        LoadMain();
        Do("send GameController RequestGoogleBanner");
        Assert.Contains("child-directed True", Output.ToString());
        Start("Levels", ("AutoPlay", -1));
        Do("send LevelsManager RequestBanner");
        Assert.Contains("child-directed True", Output.ToString());

        // Thirty years back gives an adult: no child-directed flag and no extras.
        LoadMain(("UserBirthYearKey", DateTime.Now.Year - 30));
        Do("send GameController RequestGoogleBanner");
        Assert.Contains("child-directed False, extras []", Output.ToString());
    }

    [Fact]
    public void Job20_BannerAdd_shows_its_banner_disposes_it_with_the_scene_and_opens_NativeAdScene()
    {
        Start("Start");
        Assert.Contains("audience network: banner 'YOUR_PLACEMENT_ID' shown", Output.ToString());

        Do("send Banner NextScene");

        Assert.Contains("audience network: AdView 'YOUR_PLACEMENT_ID' disposed", Output.ToString());
        Assert.Equal("NativeAdScene", Scene);
    }

    [Fact]
    public void Job21_FBNativeAd_fills_its_texts_shows_the_panel_and_sets_the_icon()
    {
        LoadMain();

        Do("send NativeAd LoadAd true");

        Assert.True(Active("NativeAd/Panel"));
        Assert.Equal("Ad YOUR_FB_BANNER_PLACEMENT_ID_CPM", Text("NativeAd/Panel/Title"));
        Assert.Equal("Sponsored by YOUR_FB_BANNER_PLACEMENT_ID_CPM", Text("NativeAd/Panel/SocialContext"));
        Assert.Equal("Install", Text("NativeAd/Panel/CallToAction/Text"));
        Assert.Equal("ads/YOUR_FB_BANNER_PLACEMENT_ID_CPM/icon.png", Sprite("NativeAd/Panel/Icon"));
    }

    [Fact]
    public void Job22_GoogleMobileAdsDemoScript_requests_destroys_and_shows_its_ads()
    {
        Start("Levels", ("AutoPlay", -1));

        Do("send LevelsManager RequestBanner", "send LevelsManager DestroyBanner");
        Assert.Contains("google ads: BannerView request for 'YOUR_DEMO_ADMOB_BANNER_AD_UNIT_ID'", Output.ToString());
        Assert.Contains("google ads: BannerView 'YOUR_DEMO_ADMOB_BANNER_AD_UNIT_ID' destroyed", Output.ToString());
        Do("send LevelsManager RequestRewardBasedVideo video", "send LevelsManager ShowRewardBasedVideo video");
        Assert.Contains("google ads: showing RewardBasedVideoAd 'YOUR_DEMO_ADMOB_REWARDED_AD_UNIT_ID'", Output.ToString());

        Do("send LevelsManager RequestInterstitial", "send LevelsManager ShowInterstitial Start");
        Assert.Contains("google ads: showing InterstitialAd 'YOUR_DEMO_ADMOB_INTERSTITIAL_AD_UNIT_ID'", Output.ToString());
        Assert.Equal("Start", Scene);

        // No interstitial was requested after this reload, yet ShowInterstitial still moves on to
        // Start.
        Load("Levels");
        Do("send LevelsManager ShowInterstitial Start");
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void Job23_AnalyticsScript_logs_the_login_and_the_screen()
    {
        Start("Levels", ("AutoPlay", -1));

        // Both events are matched as consecutive lines, so login must be logged just before the
        // Levels screen.
        Assert.Contains("analytics: event login\nanalytics: screen Levels", Output.ToString());
    }
}
