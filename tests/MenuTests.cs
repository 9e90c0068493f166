using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    const string Store = "[store] purchase of com.samplestudio.puzzle.google.";

    // The server's config with two promoted apps, their icon a PNG in the data folder.
    void Server(int showCross, int score = 1)
    {
        string icon = Path.Combine(folder, "icon.png");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(icon, new Texture2D(2, 2).EncodeToPNG());
        string app = "{\"id\":\"ID\",\"name\":\"ID game\",\"package\":\"com.x.ID\",\"image\":\"file://" + icon + "\",\"link\":\"market://ID\",\"score\":" + score + "}";
        ServerConfig("{\"DelayAd\":2,\"ShowCross\":" + showCross + ",\"ShowAd\":1,\"AdChildren\":0,\"TimeAd\":40,\"FirstGift\":25,\"Gift\":\"30-40\","
            + "\"TimeGift\":120,\"TimeAdPause\":90,\"MaxVideo\":3,\"AppPromotion\":[" + app.Replace("ID", "blocks") + "," + app.Replace("ID", "jump") + "]}");
    }

    // The player closes the game and starts it again.
    void Restart()
    {
        Host.Reset(folder);
        Context.isInit = false;
        Commands.Start("SelectLevel");
    }

    static int Shown(string name)
    {
        return Host.Objects.Count(o => o.name == name && o.activeInHierarchy);
    }

    [Fact]
    public void StartOpensTheMenuWithMusicAdsAndReminders()
    {
        Commands.Start("SelectLevel");
        Assert.Contains("ButtonPlay [tap]", Screen);
        Assert.True(Logged("[sound] play music"));
        Assert.True(Logged("[ads] interstitial loaded") && Logged("[ads] rewarded video loaded") && Logged("[ads] banner shown"));
        Assert.Equal(new[] { 1.0, 3, 7 }, NotificationManager.Scheduled.Select(n => n.Delay.TotalDays));
    }

    [Fact]
    public void MenuNavigationShowsChaptersLocksAndGoesBack()
    {
        DataManager.SetStarString(1, "3:2:0");
        Commands.Start("SelectLevel");
        Run("tap ButtonPlay");
        Assert.Contains("TextChapter \"Chap 1\"", Screen);
        Assert.Contains("TextStar \"5/300\"", Screen);
        Assert.Contains("ButtonChapter2 <chapter_lock>", Screen);
        Run("tap ButtonChapter2");
        Assert.Contains("in <color=orange><b>CHAP 1</b></color> to unlock", Screen);
        Assert.DoesNotContain("PanelSelectLevel", Screen);
        Run("tap ButtonCloseNotification", "tap ButtonChapter1");
        Assert.Contains("PanelSelectLevel", Screen);
        Run("tap ButtonBack");
        Assert.Contains("PanelChapter", Screen);
        Assert.DoesNotContain("PanelSelectLevel", Screen);
        Run("tap ButtonBack");
        Assert.Contains("PanelMainMenu", Screen);
        Assert.False(Logged("[quit]"));
        Run("tap ButtonBack");
        Assert.True(Logged("[quit]"));
    }

    [Fact]
    public void LevelSelectOpensUpToTheCurrentLevelAndLoadsIt()
    {
        DataManager.SetCurrentLevel(1, 2);
        DataManager.SetStarString(1, "3:0:0");
        Commands.Start("SelectLevel");
        Run("tap ButtonPlay", "tap ButtonChapter1");
        string screen = Screen;
        Assert.Contains("ButtonSelectLevel(Clone) <level> [tap]\n        TextLevel \"1\"\n        ImageStar <stars_3>", screen);
        Assert.Contains("ButtonSelectLevel(Clone) <level> [tap]\n        TextLevel \"2\"", screen);
        Assert.Contains("ButtonSelectLevel(Clone) <level_lock> [-]\n        TextLevel \"3\"", screen);
        Run("tap ButtonSelectLevel 2", "wait 0.2");
        Assert.Equal("Loading", Host.ActiveScene);
        Assert.Contains("TextLoading \"LOADING.\"", Screen);
        Image bar = Host.Objects.First(o => o.name == "ImageLoading").GetComponent<Image>();
        Assert.InRange(bar.fillAmount, 0.1f, 0.8f);
        Run("wait 5");
        Assert.Equal("GameScene", Host.ActiveScene);
        Assert.Contains("TextLevel \"level 2\"", Screen);
    }

    [Fact]
    public void SoundSwitchesOffAndOnAndIsKeptBetweenRuns()
    {
        Commands.Start("SelectLevel");
        Run("tap ButtonSound");
        Assert.False(DataManager.IsSoundOn);
        Assert.Contains("SoundOff <sound_off>", Screen);
        Assert.False(Host.Objects.First(o => o.name == "SoundManager").GetComponent<SoundManager>().musicSource.isPlaying);
        int clicks = Count("[sound] click");
        Run("tap ButtonPlay");
        Assert.Equal(clicks, Count("[sound] click"));
        Restart();
        Assert.False(Logged("[sound] play music"));
        Assert.Contains("SoundOff <sound_off>", Screen);
        Run("tap ButtonSound", "tap ButtonPlay");
        Assert.True(Logged("[sound] play music"));
        Assert.True(Logged("[sound] click"));
    }

    [Fact]
    public void MoreGamesAndRateOpenTheirLinks()
    {
        Commands.Start("SelectLevel");
        Run("tap ButtonMore", "tap ButtonRate");
        Assert.True(Logged("[url] " + GameConfig.MORE_GAME_LINK));
        Assert.True(Logged("[url] " + GameConfig.RATE_LINK));
    }

    [Fact]
    public void ShopShowsPricesAndABoughtPackAddsCoins()
    {
        Commands.Start("SelectLevel");
        Run("tap ButtonShop");
        Assert.Contains("Button_coin500 [tap]\n      TextName \"coin500\"\n      TextPrice \"$3.99\"", Screen);
        StoreStandIn.payNextPurchase = true;
        Run("tap Button_coin100");
        Assert.True(Logged(Store + "coin100: paid"));
        Assert.Equal(100, DataManager.Coin);
        Assert.True(Logged("[analytics] getcoin_inapp_100"));
        Assert.Equal(10, Shown("Coin(Clone)"));
        Run("wait 3");
        Assert.Contains("TextCoin \"100\"", Screen);
    }

    [Fact]
    public void PurchasesRemoveAdsUnlockAChapterAndUnpaidOnesGiveNothing()
    {
        Commands.Start("SelectLevel");
        Run("tap ButtonShop", "tap Button_removead", "tap Button_unlockmap2");
        Assert.True(Logged(Store + "removead: unpaid") && Logged(Store + "unlockmap2: unpaid"));
        Assert.False(DataManager.IsRemoveAd || DataManager.IsUnlockChapter(2));
        Assert.DoesNotContain("PanelPopup", Screen);
        StoreStandIn.payNextPurchase = true;
        Run("tap Button_removead");
        Assert.True(DataManager.IsRemoveAd);
        Assert.True(Logged("[ads] banner destroyed"));
        Assert.Contains("TextContent \"You've just removed ads\"", Screen);
        Assert.Contains("Button_removead [-]\n      TextName \"removead\"\n      TextPrice \"Purchased\"", Screen);
        StoreStandIn.payNextPurchase = true;
        Run("tap ButtonYes", "tap Button_unlockmap2");
        Assert.Contains("TextContent \"You've just unlocked Map 2\"", Screen);
        Run("tap ButtonYes", "tap ButtonCloseShop", "tap ButtonPlay");
        Assert.Contains("ButtonChapter2 <chapter> [tap]", Screen);
        Run("tap ButtonChapter2");
        Assert.Contains("PanelSelectLevel", Screen);
        Restart();
        Assert.False(Logged("[ads] banner shown"));
        Run("tap ButtonShop");
        Assert.Contains("TextPrice \"Purchased\"", Screen);
    }

    [Fact]
    public void FreeCoinsCountDownThenAVideoGivesTheGiftThatFliesToTheCounter()
    {
        Commands.Start("SelectLevel");
        Run("wait 1");
        Assert.Contains("TextTime \"4m 59s\"", Screen);
        Run("tap ButtonFreeCoin");
        Assert.DoesNotContain("PanelFreeCoin", Screen);
        Run("wait 300");
        Assert.Contains("TextTime \"Free\"", Screen);
        Run("tap ButtonFreeCoin", "tap ButtonWatch");
        Assert.True(Logged("[ads] rewarded video shown"));
        Assert.Equal(15, DataManager.Coin);
        Assert.Equal(1, DataManager.NumberVideoAd);
        Assert.True(Logged("[analytics] getcoin_video_15"));
        Assert.Contains("PanelGetFreeCoin\n    ImageCoin <coin>\n    TextCoin \"15\"", Screen);
        Assert.Contains("TextTime \"4m 59s\"", Screen);
        Run("tap ButtonGetCoin");
        Assert.Equal(15, Shown("Coin(Clone)"));
        Run("wait 1.3");
        int counted = int.Parse(Host.Objects.First(o => o.name == "TextCoin").GetComponent<Text>().text);
        Assert.InRange(counted, 1, 14);
        Run("wait 2");
        Assert.Contains("TextCoin \"15\"", Screen);
        Assert.Equal(0, Shown("Coin(Clone)"));
    }

    [Fact]
    public void ADayKeepsItsVideoCountANewDayResetsItAndTooManyHideTheButton()
    {
        DataManager.LastDay = DateTime.Now;
        DataManager.NumberVideoAd = 6;
        Commands.Start("SelectLevel");
        Assert.Equal(6, DataManager.NumberVideoAd);
        Assert.DoesNotContain("ButtonFreeCoin", Screen);
        DataManager.LastDay = DateTime.Now.AddDays(-1);
        DataManager.NumberVideoAd = 5;
        Restart();
        Assert.Equal(0, DataManager.NumberVideoAd);
        Assert.Equal(DateTime.Now.Date, DataManager.LastDay.Date);
        Assert.Contains("ButtonFreeCoin [tap]", Screen);
    }

    [Fact]
    public void CrossPromotionShowsAnAppItsIconAndLinkAndChangesIt()
    {
        Server(1);
        DataManager.SetCurrentLevel(1, 5);
        Commands.Start("SelectLevel");
        Run("wait 2");
        Assert.DoesNotContain("ButtonApp", Screen);
        Run("wait 2");
        Assert.Contains("<icon 2x2>", Screen);
        string name = GetAppPromotion.Instance.listAppData.Select(a => a.name).First(n => Screen.Contains("TextName \"" + n + "\""));
        Assert.True(Logged("[analytics] SHOW_" + name.Replace(' ', '_')));
        Run("tap ButtonApp");
        Assert.True(Logged("[analytics] CLICK_" + name.Replace(' ', '_')));
        Assert.True(Logged("[url] market://" + name.Split(' ')[0]));
        Run("wait 31");
        Assert.DoesNotContain("TextName \"" + name + "\"", Screen);
        Assert.Contains("<icon 2x2>", Screen);
        Server(1, 0);
        Restart();
        Run("wait 35");
        Assert.Contains("<icon 2x2>", Screen);
        Assert.Equal(2, GetAppPromotion.Instance.listAppData.Count(a => a != null));
    }

    [Fact]
    public void ServerConfigIsReadAndCachedAndInstalledAppsAreLeftOut()
    {
        Server(0);
        AndroidJavaObject.installedPackages.Add("com.x.jump");
        DataManager.SetCurrentLevel(1, 5);
        Commands.Start("SelectLevel");
        Assert.Equal(new object[] { 2f, 0, 1, 40, 25, 30, 40, 120f, 90f, 3 }, new object[] { DataManager.DelayAd, DataManager.ShowCross, DataManager.ShowAd,
            DataManager.TimeAd, DataManager.FirstGift, DataManager.MinGift, DataManager.MaxGift, DataManager.TimeFreeGift, DataManager.TimeAdPause, DataManager.NumberMaxVideo });
        Assert.Equal(new[] { "blocks game" }, GetAppPromotion.Instance.listAppData.Select(a => a.name));
        Assert.Contains("TextTime \"2m 00s\"", Screen);
        Run("wait 5");
        Assert.True(File.Exists(Path.Combine(folder, "Apps", "blocks.png")));
        Assert.DoesNotContain("ButtonApp", Screen);
        ServerConfig("");
        Restart();
        Assert.Equal(new[] { "blocks game" }, GetAppPromotion.Instance.listAppData.Select(a => a.name));
    }

    [Fact]
    public void InterstitialsKeepToShowAdTheIntervalAShowingAdAndRemovedAds()
    {
        Commands.Start("SelectLevel");
        Run("away 100");
        Assert.False(Logged("[ads] interstitial shown"));
        DataManager.ShowAd = 1;
        DataManager.TimeAd = 250;
        Run("away 100");
        Assert.False(Logged("[ads] interstitial shown"));
        Run("away 100");
        Assert.Equal(1, Count("[ads] interstitial shown"));
        Assert.False(Context.isShowAd);
        Assert.Equal(2, Count("[ads] interstitial loaded"));
        Context.isShowAd = true;
        Run("away 300");
        Context.isShowAd = false;
        DataManager.IsRemoveAd = true;
        Run("away 300");
        Assert.Equal(1, Count("[ads] interstitial shown"));
    }

    [Fact]
    public void CoinCounterShowsTheCoinsAndSpawnsTenFlyingCoins()
    {
        DataManager.Coin = 40;
        Commands.Start("SelectLevel");
        Assert.Contains("TextCoin \"40\"", Screen);
        Run("tap ButtonSpawnCoin");
        Assert.Equal(10, Shown("Coin(Clone)"));
        Run("wait 2");
        Assert.Equal(0, Shown("Coin(Clone)"));
        Assert.Equal(40, DataManager.Coin);
    }
}
