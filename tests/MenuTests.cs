/*
 * Walks the menus through the same text commands and checks the screens, labels, banners, ad lines
 * in the log and saved PlayerPrefs. It covers the splash, the main menu, the garage of four bikes,
 * unlocking, mode and level lists, sound, exit and rewarded ads. One test runs the whole program
 * through Program.Main with a scripted input stream instead of Do.
 */
using GoogleMobileAds.Api;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Lists each visible banner as its position followed by its width, such as "TopLeft320",
    /// joined by commas. The result is an empty string when no banner is visible.
    /// </summary>
    string Banners => string.Join(",", BannerView.all.Where(b => b.Visible).Select(b => b.Position + "" + b.Size.Width));

    static string[] Texts(GameObject container) => container.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    [Fact]
    public void SplashAsksForAnAdThenShowsTheMainMenu()
    {
        // No interstitial has appeared by 2.9 s, but one has by 3.1 s. The loading panel lasts
        // until between 7.9 and 8.1 s, which is why the helpers start with wait 8.1.
        Do("wait 2.9");
        Assert.DoesNotContain("interstitial", log.ToString());
        Do("wait 0.2");
        Assert.Contains("Ad: interstitial shown", log.ToString());
        Do("wait 4.8");
        Assert.True(Active("loadingpanel"));
        Do("wait 0.2");
        Assert.False(Active("loadingpanel"));
        Assert.True(Active("_MainMenu"));
    }

    [Fact]
    public void MainMenuSeedsProgressShowsScoreAndATapOpensTheMenu()
    {
        Saved("highscore", 1500f);
        Do("wait 8.1");
        // The main menu seeds each world's progress key with that world's first level: 1, 11, 21
        // and 31.
        Assert.Equal(new[] { 1, 11, 21, 31 }, new[] { "levelMax", "levelMax1", "levelMax2", "levelMax3" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("1500", menu.highscoretextcar.text);
        Do("call forest SetActive true", "tap");
        Assert.True(Active("_MenuSelect"));
        Assert.False(Active("_MainMenu") || Active("forest"));
        Assert.Equal("TopLeft320,TopRight280", Banners);
    }

    [Fact]
    public void GarageStepsThroughTheBikesShowingTheirLocks()
    {
        // Setting u2 opens the third bike, which shows CU2 and a select button. The second bike,
        // with u1 unset, shows cl1 and no select button.
        PlayerPrefs.SetInt("u2", 1);
        Do("wait 8.1", "tap", "call MenuManager playmenu");
        Assert.True(Active("_CarSelect") && Active("car1") && Active("selectbtn"));
        Do("call MenuManager Next");
        Assert.True(Active("car2") && Active("cl1"));
        Assert.False(Active("selectbtn") || Active("car1"));
        Do("call MenuManager Next");
        Assert.True(Active("car3") && Active("CU2") && Active("selectbtn"));
        Do("call MenuManager Next");
        Assert.True(Active("car4"));
        Assert.False(Active("nextbtn"));
        Do("call MenuManager previous", "call MenuManager previous", "call MenuManager previous");
        Assert.True(Active("car1") && Active("selectbtn"));
        Do("call MenuManager backcar");
        Assert.True(Active("_MenuSelect"));
        Assert.False(Active("_CarSelect"));
    }

    [Fact]
    public void UnlockingSpendsPointsOrShowsThePanel()
    {
        Saved("highscore", 6000f);
        // PREFS_FILE points Program.Main at this test's prefs file, and the input stream supplies
        // its commands. Reopening the file afterwards reads what that run saved: 6000 points
        // become 1000 after the first unlock.
        Environment.SetEnvironmentVariable("PREFS_FILE", prefs);
        Console.SetIn(new StringReader("wait 8.1\ntap\ncall MenuManager playmenu\ncall MenuManager carunlock1"));
        Program.Main();
        PlayerPrefs.Open(prefs); // what the next start reads
        Assert.Equal(1, PlayerPrefs.GetInt("u1"));
        Assert.Equal(1000f, PlayerPrefs.GetFloat("highscore"));
        // 1000 points are not enough for the next bike, so u2 stays 0 and the fail panel opens.
        Do("call MenuManager carunlock2");
        Assert.Equal(0, PlayerPrefs.GetInt("u2"));
        Assert.True(Active("cashfailpanel"));
        Do("call MenuManager cashok");
        Assert.False(Active("cashfailpanel"));
    }

    [Fact]
    public void CarplayTakesTheShownBikeAndTheGhost()
    {
        // Next then Carplay picks the second bike, which is _MotoPrefab1. The ghost prefab's
        // InputVCR becomes the play button's playback character.
        Do("wait 8.1", "tap", "call MenuManager playmenu", "call MenuManager Next", "call MenuManager Carplay");
        Assert.Same(menu._MotoPrefab1, menu._MotorCyclePrefab);
        Assert.Same(menu._MotoGhostPrefab.GetComponent<InputVCR>(), menu._PlayButton.playbackCharacterPrefab);
        Assert.True(Active("_ModeSelect"));
        Do("call MenuManager backmode");
        Assert.True(Active("_CarSelect"));
        Assert.False(Active("_ModeSelect"));
    }

    [Fact]
    public void EachWorldListsItsTenLevels()
    {
        // A best time of 65.5 s on level 11 shows as "01:05:50". Level 20 is locked because
        // levelMax1 was seeded to 11.
        Saved("best11", 65.5f);
        ToLevelList(2);
        Assert.True(Active("city") && Active("_LevelSelect2"));
        string[] texts = Texts(menu._LevelButtonsContainer2);
        Assert.Equal(10, texts.Length);
        Assert.Equal("Level 11\n\n01:05:50", texts[0]);
        Assert.Equal("Level \n\n20 - Locked", texts[9]);
        Do("call MenuManager backlevel2");
        Assert.True(Active("_ModeSelect"));
    }

    [Fact]
    public void EachWorldHasItsOwnProgressKey()
    {
        // levelMax changes only world 1. World 4 reads its own key, so 31 is open and 32 locked,
        // while world 1 opens up to 5.
        PlayerPrefs.SetInt("levelMax", 5);
        ToLevelList(4);
        Assert.Equal("Level 31 \n\n No Score", Texts(menu._LevelButtonsContainer4)[0]);
        Assert.EndsWith("32 - Locked", Texts(menu._LevelButtonsContainer4)[1]);
        Do("call MenuManager backlevel4", "call MenuManager mode1", "wait 0.2");
        Assert.Equal("Level 5 \n\n No Score", Texts(menu._LevelButtonsContainer)[4]);
        Assert.EndsWith("6 - Locked", Texts(menu._LevelButtonsContainer)[5]);
        Assert.True(Active("forest") && !Active("water"));
        Do("call MenuManager backlevel1", "call MenuManager mode4", "wait 0.2");
        // Tapping a locked level plays the button sound but does not load.
        Do("level 32");
        Assert.False(Active("_LoadScreen"));
        Assert.Contains("Sound: Button", log.ToString());
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        // The sound button sets the listener volume to 0 and back to 1, and no button sound is
        // logged while muted.
        Do("call MenuManager SoundButton");
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Active("soundoff"));
        Do("call MenuManager PlayButtonSound");
        Assert.DoesNotContain("Sound:", log.ToString());
        Do("call MenuManager SoundButton", "call MenuManager PlayButtonSound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Active("soundon"));
        Assert.Contains("Sound: Button", log.ToString());
    }

    [Fact]
    public void ExitAsksAndLinksOpen()
    {
        // Exit shows the exit screen and a video ad. No returns to the menu, each link logs one
        // URL, and Yes requests quit.
        Do("wait 8.1", "tap", "call MenuManager Exit");
        Assert.True(Active("_ExitSelect"));
        Assert.Contains("Ad: video shown", log.ToString());
        Do("call MenuManager No", "call MenuManager rateus", "call MenuManager policy");
        Assert.True(Active("_MenuSelect"));
        Assert.Equal(2, Count("Open URL: https://"));
        Do("call MenuManager Yes");
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void RewardedVideoAddsCoinsAndRemoveAdHidesAds()
    {
        // A rewarded video adds 500 coins. After RemoveAD is set and the log is cleared, further
        // ad calls add no coins, show no banners and log no Ad lines.
        Do("wait 0.1", "call ADManager ShowRewarded");
        Assert.Equal(500, PlayerPrefs.GetInt("TotalCoin"));
        PlayerPrefs.SetInt("RemoveAD", 1);
        log.GetStringBuilder().Clear();
        Do("call ADManager ShowRewarded", "call ADManager HideBannerTopLeft", "call ADManager HideBannerTopRightLarge", "wait 8.1", "tap");
        Assert.Equal(500, PlayerPrefs.GetInt("TotalCoin"));
        Assert.Equal("", Banners);
        Do("call MenuManager Exit", "call ADManager ShowInterstitial");
        Assert.DoesNotContain("Ad:", log.ToString());
    }
}
