// The title and the loading screen.
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void NewGameLoadsTheGameThroughTheLoadingScreen()
    {
        var play = new Play();
        play.Do("click NewGame", "wait 1");
        // After one second of loading the Percent label starts with 5, at 1.96 seconds it reads
        // 99%, and by 2 seconds the game scene shows a Depth label.
        Assert.StartsWith("5", play.Show("Percent"));
        play.Do("wait 0.96");
        Assert.Equal("99%", play.Show("Percent"));
        play.Do("wait 0.04");
        Assert.NotNull(play.Show("Depth"));
    }

    [Fact]
    public void NewGameOverASaveAsksAndWipesIt()
    {
        var first = Play.NewGame();
        first.Do("quit");
        // Passing the same folder makes this the next run on that machine, so the save written by
        // quit is still there.
        var play = new Play(first.folder);
        play.Do("click NewGame", "wait 0.1");
        Assert.Contains("覆盖", play.Show("DialogText"));
        play.Do("click Yes");
        // Confirming wipes the Player_data save before the game has loaded.
        Assert.False(File.Exists(play.SaveFile("Player_data")));
        play.Do("wait 3");
        Assert.NotNull(play.Show("Depth"));
    }

    [Fact]
    public void ContinueNeedsASaveAndRestoresIt()
    {
        var fresh = new Play();
        // A fresh folder holds no save, so Continue refuses the click.
        Assert.Contains("not interactable", fresh.Do("click Continue"));
        var first = Play.NewGame();
        first.Data.coin = 321;
        first.Do("quit");
        var play = new Play(first.folder);
        play.Do("click Continue", "wait 3");
        Assert.Equal(321, play.Data.coin);
        // The Energy label shows the coin count.
        Assert.Equal("321", play.Show("Energy"));
    }

    [Fact]
    public void ContinueWarnsAboutAnOldSave()
    {
        var first = Play.NewGame();
        first.Do("quit");
        var path = first.SaveFile("Player_data");
        // Turning version 2 into version 1 in the saved JSON makes Continue show a warning dialog
        // instead of loading.
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"version\":2", "\"version\":1"));
        var play = new Play(first.folder);
        play.Do("click Continue", "wait 0.1");
        Assert.Contains("请开始新的游戏", play.Show("DialogText"));
        play.Do("click Yes", "wait 3");
        Assert.NotNull(play.Show("Depth"));
    }

    [Fact]
    public void TitleFromTheMenuGoesBack()
    {
        var play = Play.NewGame();
        play.Do("click OpenMenu", "click Title", "wait 3");
        Assert.Equal("新游戏", play.Show("NewGame"));
        // Time scale is 1 after the game returns to the title.
        Assert.Equal(1, Time.timeScale);
    }
}
