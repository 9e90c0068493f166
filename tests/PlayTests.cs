using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// Chapter 1, level 1, cell by cell:   1 S  2    3 *
//                                     4    5    6 *
//                                     7 E  8 *  9      its answer: 2 3 6 9 8, then 7.
// Level 2 has a trap at cell 5, next to the start.
public class PlayTests : GameTest
{
    static readonly string[] Answer = { "tap Cell 2", "tap Cell 3", "tap Cell 6", "tap Cell 9", "tap Cell 8" };

    static void Play(int level)
    {
        Context.currentLevel = level;
        Commands.Start("GameScene");
        Run("wait 6", "tap TutChap1");
    }

    // Through the menu, so that the ads are requested as the game does.
    static void PlayFromMenu()
    {
        Commands.Start("SelectLevel");
        Run("tap ButtonPlay", "tap ButtonChapter1", "tap ButtonSelectLevel", "wait 7", "tap TutChap1");
    }

    [Fact]
    public void PlayingALevelLeadsTheDinoToTheFood()
    {
        Context.currentLevel = 1;
        Commands.Start("GameScene");
        Run("wait 6");
        Assert.Contains("TutChap1", Screen);
        Run("tap Cell 2", "tap TutChap1");
        Assert.Contains("S    N+   N*  ", Screen);
        Run("tap Cell 2", "tap Cell 3");
        Assert.Contains("S    P1   P2* ", Screen);
        Assert.Contains("TextStars \"1\"", Screen);
        Run(Answer.Skip(2).Concat(new[] { "tap Cell 7", "wait 3" }).ToArray());
        Assert.Contains("TextStars \"3\"", Screen);
        Assert.Contains("PanelComplete", Screen);
    }

    [Fact]
    public void PathRulesTellWhatIsWrong()
    {
        Play(1);
        Run("tap Cell 7");
        Assert.Contains("\"Not valid move\"", Screen);
        Run("wait 3");
        Assert.DoesNotContain("PanelNotification", Screen);
        Run("tap Cell 5");
        Assert.DoesNotContain("P1", Screen);
        Run("tap Cell 4", "tap Cell 7");
        Assert.Contains("\"You have to use all moves\"", Screen);
        Run("wait 3");
        Assert.Contains("PanelLose", Screen);
        Run("tap ButtonLoseRestart", "wait 6", "tap Cell 4", "tap Cell 5", "tap Cell 2", "tap Cell 3", "tap Cell 6", "tap Cell 9", "tap Cell 8");
        Assert.Contains("\"Out of moves\"", Screen);
        Assert.DoesNotContain("P7", Screen);
        Run("tap Cell 2");
        Assert.Contains("P1   P2   N*+", Screen);
        Assert.DoesNotContain("P3", Screen);
    }

    [Fact]
    public void ATrapLosesAndLoseOffersRestartAndHome()
    {
        Play(2);
        Run("tap Cell 5", "wait 3");
        Assert.Contains("PanelLose", Screen);
        Assert.Equal(1, Count("[sound] lose"));
        DataManager.IsSoundOn = false;
        Run("tap ButtonLoseRestart", "wait 7");
        Assert.Equal(2, Count("[analytics] play_1_2"));
        Assert.DoesNotContain("PanelLose", Screen);
        Run("tap Cell 5", "wait 3", "tap ButtonLoseHome", "wait 0.1");
        Assert.Equal(1, Count("[sound] lose"));
        Assert.Equal("SelectLevel", Host.ActiveScene);
    }

    [Fact]
    public void AWinShowsItsStarsAndMovesTheChapterOn()
    {
        Play(1);
        Run(Answer);
        Run("tap Cell 7", "wait 1.5");
        Assert.Single(Screen.Split('\n'), l => l.Trim() == "Star <star>");
        Run("wait 1");
        Assert.Equal(3, Screen.Split('\n').Count(l => l.Trim() == "Star <star>"));
        Assert.Equal(2, DataManager.GetCurrentLevel(1));
        Assert.StartsWith("3:0:", DataManager.StarString(1));
        Assert.Equal(5, DataManager.Coin);
        Run("tap Cell 3");
        Assert.Contains("P5*", Screen);
        Run("tap ButtonNext", "wait 7");
        Assert.Contains("TextLevel \"level 2\"", Screen);
    }

    [Fact]
    public void AWinKeepsTheBestStarsPaysOnceAndUnlocksTheNextChapterAt200()
    {
        DataManager.SetStarString(1, "0:" + string.Join(":", Enumerable.Repeat("3", 66).Concat(Enumerable.Repeat("0", 33))));
        Play(1);
        Run(Answer);
        Run("tap Cell 7", "wait 3");
        Assert.True(DataManager.IsUnlockChapter(2));
        Assert.Equal(1, Count("[sound] win"));
        DataManager.IsSoundOn = false;
        Run("tap ButtonCompleteRestart", "wait 6", "tap Cell 2", "tap Cell 5", "tap Cell 6", "tap Cell 9", "tap Cell 8", "tap Cell 7", "wait 3");
        Assert.Contains("TextStars \"2\"", Screen);
        Assert.StartsWith("3:3:", DataManager.StarString(1));
        Assert.Equal(5, DataManager.Coin);
        Assert.Contains("PanelNoReward", Screen);
        Assert.Equal(1, Count("[sound] win"));
        Assert.Equal(2, DataManager.GetCurrentLevel(1));
    }

    [Fact]
    public void AWinAsksForARatingAtLevel10ElseShowsAnInterstitial()
    {
        DataManager.ShowAd = 1;
        DataManager.TimeAd = 10;
        DataManager.SetCurrentLevel(1, 10);
        PlayFromMenu();
        Run(Answer);
        Run("tap Cell 7", "wait 3");
        Assert.Contains("PanelRating", Screen);
        Run("tap ButtonStar5", "tap ButtonRateUs");
        Assert.True(Logged("[url] market://details?id=com.samplestudio.puzzle.google"));
        Assert.Contains("PanelComplete", Screen);
        Assert.False(Logged("[ads] interstitial shown"));
        Run("tap ButtonCompleteRestart", "wait 6");
        Run(Answer);
        Run("tap Cell 7", "wait 4");
        Assert.DoesNotContain("PanelRating", Screen);
        Assert.True(Logged("[ads] interstitial shown"));
    }

    [Fact]
    public void AHintCosts20AndLaysTheAnswerToTheEnd()
    {
        DataManager.Coin = 200;
        Play(1);
        Run("tap ButtonHint");
        Assert.Equal(180, DataManager.Coin);
        Assert.Contains("S    P1   N*+", Screen);
        Run("tap Cell 2");
        Assert.Contains("S    P1   N*+", Screen);
        Run("tap Cell 3", "tap Cell 6", "tap ButtonHint");
        Assert.Contains("TextStars \"1\"", Screen);
        Assert.Equal(2, Screen.Split('\n').Count(l => l.Trim() == "Star <star>"));
        Run("tap ButtonHint", "tap ButtonHint", "tap ButtonHint", "tap ButtonHint", "wait 3");
        Assert.Contains("PanelComplete", Screen);
        Assert.Equal(200 - 6 * 20 + 5, DataManager.Coin);
    }

    [Fact]
    public void AHintWithoutCoinsOffersTheShop()
    {
        DataManager.Coin = 20;
        Play(1);
        Run("tap ButtonHint");
        Assert.Contains("TextContent \"Not enough coins.\\nBuy some?\"", Screen);
        Run("tap ButtonYes");
        Assert.Contains("PanelShop", Screen);
        Assert.Equal(20, DataManager.Coin);
    }

    [Fact]
    public void PauseAndTheBackKey()
    {
        Play(2);
        Run("tap ButtonPause");
        Assert.Contains("PanelPause", Screen);
        Run("tap ButtonPauseRestart", "wait 6");
        Assert.DoesNotContain("PanelPause", Screen);
        Assert.Equal(2, Count("[analytics] play_1_2"));
        Run("key Escape");
        Assert.Contains("PanelPause", Screen);
        Run("key Escape", "tap ButtonShop", "key Escape");
        Assert.DoesNotContain("PanelShop", Screen);
        Assert.DoesNotContain("PanelPause", Screen);
        Run("tap Cell 5", "wait 3", "key Escape");
        Assert.DoesNotContain("PanelPause", Screen);
        Run("tap ButtonLoseRestart", "wait 6", "tap ButtonPause", "tap ButtonPauseHome", "wait 0.1");
        Assert.Equal("SelectLevel", Host.ActiveScene);
    }

    [Fact]
    public void TheTutorialShowsOnceAChapterAndAgainOnItsButton()
    {
        Play(1);
        Run("tap ButtonRestart", "wait 6");
        Assert.DoesNotContain("TutChap1", Screen);
        Run("tap ButtonTut");
        Assert.Contains("TutChap1", Screen);
        Context.currentChap = 2;
        Commands.Start("GameScene");
        Run("wait 6");
        Assert.Contains("TutChap2", Screen);
        Run("tap TutChap2", "tap ButtonRestart", "wait 6");
        Assert.DoesNotContain("TutChap2", Screen);
    }

    [Fact]
    public void ComingBackAfterTimeAdPauseShowsAnInterstitial()
    {
        DataManager.ShowAd = 1;
        Commands.Start("SelectLevel");
        Run("away 30");
        Assert.False(Logged("[ads] interstitial shown"));
        Run("away 61");
        Assert.Equal(1, Count("[ads] interstitial shown"));
    }

    [Fact]
    public void AnalyticsLogPlayLoseAndCoinsUsed()
    {
        DataManager.Coin = 50;
        Play(1);
        Run("tap Cell 4", "tap Cell 7", "wait 3", "tap ButtonLoseRestart", "wait 6", "tap ButtonHint");
        Assert.Equal(new[] { "play_1_1", "lose_1_1", "play_1_1", "usecoin_hint_20" },
            Host.log.Where(l => l.StartsWith("[analytics]")).Select(l => l.Substring(12)));
    }
}
