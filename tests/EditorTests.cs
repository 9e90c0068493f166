using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

// The level editor ("LevelEditor2") and its test scene ("GameTestScene").
public class EditorTests : GameTest
{
    // A 4x3 grid in chapter 1: START at 0-0, END at 2-2, a TRAP at 1-0; the path 0-1, 0-2, 1-2, a star on each.
    static readonly string[] Paint = { "type InputChapter 1", "tap ButtonCreate", "type InputWidth 4", "type InputHeight 3",
        "tap ButtonOK", "tap B_0-0", "tap Tile 2", "tap B_2-2", "tap Tile 5", "tap B_1-0" };
    static readonly string[] Route = { "tap ButtonDrawPath", "tap B_0-1", "tap B_0-2", "tap B_1-2" };
    static readonly string[] Stars = { "tap ButtonStar", "tap B_0-1", "tap B_0-2", "tap B_1-2", "tap ButtonSave" };

    static void Editor(string level, params string[][] steps)
    {
        Commands.Start("LevelEditor2");
        Run("type InputLevel " + level);
        Run(steps.SelectMany(step => step).ToArray());
    }

    // The editor's grid as "row / row", its cells one space apart.
    static string Board
    {
        get
        {
            string screen = Screen;
            int start = screen.IndexOf("Grid") + 4;
            return string.Join(" / ", screen.Substring(start, screen.IndexOf("InputChapter") - start)
                .Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(row => Regex.Replace(row, " +", " ")));
        }
    }

    [Fact]
    public void CreateGivesANormalGridThatTheTilesPaint()
    {
        Editor("1", Paint);
        Run("tap Tile 4", "tap B_0-3", "tap Tile 3", "tap B_1-0");
        Assert.Equal("S N N L / N N N N / N N E N", Board);
    }

    [Fact]
    public void PathAndStarsAreSavedToTheLevelFile()
    {
        Editor("1", Paint, Route);
        Assert.Equal("S N1 N2 N / T N+ N3 N+ / N N E N", Board);
        Run(Stars);
        Assert.Equal("S N1* N2* N / T N+ N3* N+ / N N E N", Board);
        Assert.Contains("\"SAVE file\"", Screen);
        string saved = File.ReadAllText(Path.Combine(folder, "Blocks", "Levels", "Chap1", "1.txt"));
        Assert.Equal("0:2:2:2-5:2:2:2-2:2:1:2|1:2:102|1:2:102", saved);
    }

    [Fact]
    public void LoadBringsBackTheSavedGridPathAndStars()
    {
        Editor("1", Paint, Route, Stars);
        string saved = Board;
        Editor("1", new[] { "type InputChapter 1", "tap ButtonLoad" });
        Assert.Equal(saved, Board);
        Run("tap B_1-1");
        Assert.StartsWith("S N1* N2* N / T N4 N3*", Board);
    }

    [Fact]
    public void CreateAndLoadNeedLevelChapterAndFile()
    {
        Editor("", new[] { "type InputChapter 1", "tap ButtonCreate" });
        Assert.DoesNotContain("PanelCreate", Screen);
        Run("type InputChapter", "tap ButtonLoad");
        Assert.Contains("\"Level not valid\"", Screen);
        Run("type InputLevel 1", "tap ButtonLoad");
        Assert.Contains("\"Chapter not valid\"", Screen);
        Run("tap ButtonCloseNotification");
        Assert.DoesNotContain("PanelNotification", Screen);
        Assert.False(Logged("[error]"));
        Run("type InputChapter 1", "tap ButtonLoad");
        Assert.Contains("\"File not found\"", Screen);
    }

    [Fact]
    public void SaveImageWritesAJpeg()
    {
        Editor("2", Paint, new[] { "tap ButtonImage" });
        byte[] image = File.ReadAllBytes(Path.Combine(folder, "Blocks", "ImageLevels", "2.jpg"));
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, image.Take(2));
        Assert.Contains("\"Save Image\"", Screen);
    }

    [Fact]
    public void TestMapPlaysTheSavedLevelsAndBackReturnsToTheEditor()
    {
        Editor("2", Paint, Route, Stars);
        Editor("1", Paint, Route, Stars, new[] { "tap ButtonTestMap", "wait 6", "tap TutChap1" });
        Run("tap Cell 2", "tap Cell 3", "tap Cell 7", "tap Cell 11", "wait 3");
        Assert.Contains("PanelComplete", Screen);
        Run("tap ButtonNext", "wait 6");
        Assert.Contains("TextLevel \"level 2\"", Screen);
        Run("tap ButtonBack");
        Assert.Equal("LevelEditor2", Host.ActiveScene);
    }

    [Fact]
    public void LosingTheTestLevelGoesHomeToTheEditor()
    {
        Editor("1", Paint, Route, Stars, new[] { "tap ButtonTestMap", "wait 6", "tap TutChap1", "tap Cell 5", "wait 3" });
        Assert.Contains("PanelLose", Screen);
        Run("tap ButtonLoseHome");
        Assert.Equal("LevelEditor2", Host.ActiveScene);
    }

    [Fact]
    public void ASecondStartOrEndTurnsTheFirstBackToNormal()
    {
        Editor("1", Paint, new[] { "tap Tile 1", "tap B_1-1", "tap Tile 2", "tap B_0-3", "tap ButtonDrawPath" });
        Assert.Equal("N N+ N E / T S N+ N / N N+ N N", Board);
    }

    [Fact]
    public void DrawPathWaitsForBothAStartAndAnEnd()
    {
        Editor("1", new[] { "type InputChapter 1", "tap ButtonCreate", "type InputWidth 3", "type InputHeight 3", "tap ButtonOK", "tap Tile 2", "tap B_2-2" });
        Assert.Contains("ButtonDrawPath [-]", Screen);
        Run("tap Tile 1", "tap B_0-0", "tap Tile 3", "tap B_0-0");
        Assert.Contains("ButtonDrawPath [-]", Screen);
    }

    [Fact]
    public void TappingAPathCellCutsThePathBack()
    {
        Editor("1", Paint, Route, new[] { "tap B_0-2" });
        Assert.Equal("S N1 N+ N / T N+ N N / N N E N", Board);
        Run("tap B_0-1");
        Assert.Equal("S N+ N N / T N N N / N N E N", Board);
    }
}
