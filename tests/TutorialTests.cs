/*
 * Checks that level 1 opens a tutorial about two seconds in, stopping time and hiding the in-game
 * controls until Close is clicked, and that level 2 has no tutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// FindObjectsOfType returns only active objects, so a name counts as shown when an active
    /// transform carries it.
    /// </summary>
    static bool Shown(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    [Fact]
    public void TwoSecondsIntoTheFirstLevelTheTutorialHidesTheControlsAndStopsTime()
    {
        EnterLevel(1);
        var tutorial = Find<Tutorial>();
        Do("wait 1.7");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("TutorialHolder"));

        // Waits of 1.7 and then 2.1 seconds in total bracket the two-second mark.
        Do("wait 0.4");

        Assert.Equal(0, Time.timeScale);
        Assert.True(tutorial.tutorialScreenActive);
        Assert.True(Shown("TutorialHolder"));
        Assert.True(Shown("TutorialButtons"));
        foreach (var control in new[] { "PauseButton", "FireButton", "Joystick", "ShieldButton", "GunInventoryButton" })
            Assert.False(Shown(control), control);
        // The top button bar's animator sits in its move-up state while the tutorial is open.
        Assert.Equal("InGamBtnTopMoveUp", tutorial.buttonsTop.state);

        Do("click Close");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ClickCloseHidesTheTutorialBringsBackTheControlsAndResumes()
    {
        EnterLevel(1);
        Do("wait 2.1", "click Close");

        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("TutorialHolder"));
        foreach (var control in new[] { "PauseButton", "FireButton", "Joystick", "ShieldButton", "GunInventoryButton" })
            Assert.True(Shown(control), control);
    }

    [Fact]
    public void OtherLevelsHaveNoTutorial()
    {
        EnterLevel(2);
        Do("wait 3");

        Assert.Equal(1, Time.timeScale);
        Assert.False(Find<Tutorial>().tutorialScreenActive);
    }
}
