/*
 * Tests the main menu: a new game, the reset question over a save, continue, and panel switching.
 * Panel moves are checked by the state name of each panel's Animator. RestartWithASave writes
 * progress and settings to disk and then makes a new GameHost over the same dataPath, so the menu
 * starts as it would on a later launch.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    static MenuScreen Menu => Find<MenuScreen>();

    /// <summary>Progress and settings on disk, then the game started again over them.</summary>
    void RestartWithASave(string level = "Level3")
    {
        Control.savedLevel = level;
        Control.healthPoints = 50;
        Control.Save();
        Control.SavePointsAndGameSettings();
        // The new host reads the files just written. The 0.3 s wait lets the menu start before the
        // first click.
        host = new GameHost(dataPath);
        Do("wait 0.3");
    }

    [Fact]
    public void TheFirstNewGameLoadsTheIntro()
    {
        // On the first game ever there is no question: Level0 loads at once and firstGameEver is
        // cleared.
        Do("click MenuScreen.StartNewGame");

        Assert.Equal("Level0", SceneManager.GetActiveScene().name);
        Assert.False(Control.firstGameEver);
    }

    [Fact]
    public void ANewGameOverASaveAsksFirst()
    {
        RestartWithASave();
        Assert.True(Menu.buttonsBarContinue.activeSelf);
        Assert.False(Menu.buttonsBarStart.activeSelf);

        // With a save present, StartNewGame stays in MainMenu. The continue bar moves up and the
        // reset window moves down.
        Do("click MenuScreen.StartNewGame");

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("PauseBtnMoveUp", State("ButtonsBarContinue"));
        Assert.Equal("PauseBtnMoveDown", State("ResetWindow"));
    }

    [Fact]
    public void YesWipesTheSaveAndStartsTheIntro()
    {
        RestartWithASave();
        // Yes deletes playerSettings.dat and brings health back to 200 before the intro loads.
        Do("click MenuScreen.StartNewGame", "click MenuScreen.Yes", "wait 0.6");

        Assert.Equal("Level0", SceneManager.GetActiveScene().name);
        Assert.False(File.Exists(dataPath + "/playerSettings.dat"));
        Assert.Equal(200, Control.healthPoints);
    }

    [Fact]
    public void NoHidesTheQuestionAndBringsBackTheContinueBar()
    {
        RestartWithASave();
        // No keeps the save and reverses the two moves.
        Do("click MenuScreen.StartNewGame", "click MenuScreen.No", "wait 0.6");

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(dataPath + "/playerSettings.dat"));
        Assert.Equal("PauseBtnMoveUp", State("ResetWindow"));
        Assert.True(Menu.buttonsBarContinue.activeSelf);
        Assert.Equal("PauseBtnMoveDown", State("ButtonsBarContinue"));
    }

    [Fact]
    public void ContinueLoadsTheSavedLevelWithItsProgress()
    {
        // The saved level and its 50 health both come back.
        RestartWithASave("Level4");
        Do("click MenuScreen.ResumeGame");

        Assert.Equal("Level4", SceneManager.GetActiveScene().name);
        Assert.Equal(50, Control.healthPoints);
    }

    [Fact]
    public void ANewlyLoadedMenuHasStartedBeforeTheNextClick()
    {
        Do("click MenuScreen.Options");
        Assert.Equal("OptionsMenuAppear", State("OptionsBar"));

        EnterLevel();
        // The menu is reached from a level's pause screen here. Options must work on the very next
        // click, so the newly loaded menu has already started.
        Do("click PauseScreen.YesToMenu", "click MenuScreen.Options");
        Assert.Equal("OptionsMenuAppear", State("OptionsBar"));
    }

    [Fact]
    public void PanelsSwitchAndThePointsAreShown()
    {
        Control.xPoints = 1234;
        // Options shows the current points, set here to 1234.
        Do("wait 0.3", "click MenuScreen.Options");
        Assert.Equal("OptionsMenuAppear", State("OptionsBar"));
        Assert.Equal("1234", Menu.yourPointCountText.text);

        // Each click moves one bar in and sends the one before it out, so the Animator states of
        // the leaving and the arriving panel are both checked.
        Do("click MenuScreen.Shop");
        Assert.Equal("PauseBtnMoveDown", State("ShopBar"));
        Assert.Equal("PauseBtnMoveUp", State("ButtonsBarStart"));
        Assert.Equal("OptionsMenuDisappear", State("OptionsBar"));

        Do("click MenuScreen.DonateMenu");
        Assert.Equal("PauseBtnMoveUp", State("ShopBar"));
        Assert.Equal("PauseBtnMoveDown", State("DonateBar"));

        Do("click MenuScreen.BackToShop");
        Assert.Equal("PauseBtnMoveUp", State("DonateBar"));
        Assert.Equal("PauseBtnMoveDown", State("ShopBar"));

        Do("click MenuScreen.BackFromShop");
        Assert.Equal("PauseBtnMoveUp", State("ShopBar"));
        Assert.Equal("PauseBtnMoveDown", State("ButtonsBarStart"));
    }
}
