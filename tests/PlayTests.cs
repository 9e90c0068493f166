using Example;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void PlayingALevelToItsEndWins()
    {
        Commands.Start("GameScene");
        Run("wait 6", "tap TutChap1", "tap Cell 2", "tap Cell 3", "tap Cell 6", "tap Cell 9", "wait 3");
        Assert.Contains("PanelComplete", Screen);
    }
}
