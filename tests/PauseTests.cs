/*
 * Tests the pause screen in Level2, which is entered before each test: pausing, healing with
 * points or an ad, the rating prompt, and the question before going to the main menu. Pause and
 * Heal presses are followed by clicks on PauseScreen methods. Results are read from GlobalControl,
 * Time and the Animator states.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PauseTests : GameTest
{
    public PauseTests() => EnterLevel();

    static PauseScreen Pause => Find<PauseScreen>();

    [Fact]
    public void PauseFreezesTimeAndPressingItAgainResumes()
    {
        Do("press Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Pause.pausedScreenActive);
        Assert.True(Pause.blackScreen.activeSelf);
        float frozen = Time.time;
        Do("wait 1");
        // With timeScale at 0, Time.time does not move during the wait.
        Assert.Equal(frozen, Time.time);

        // The 0.5 s wait lets the black screen go after resuming.
        Do("press Pause", "wait 0.5");

        Assert.Equal(1, Time.timeScale);
        Assert.False(Pause.pausedScreenActive);
        Assert.False(Pause.blackScreen.activeSelf);
    }

    [Fact]
    public void HealingWith200PointsIsCappedAtTheMaximum()
    {
        Control.healthPoints = 150;
        Control.xPoints = 250;

        Do("press Heal", "click PauseScreen.HealWithPoints");

        // Healing costs 200 points: 250 becomes 50, while health is capped at the maximum of 200.
        Assert.Equal(200, Control.healthPoints);
        Assert.Equal(50, Control.xPoints);
    }

    [Fact]
    public void HealingWithoutPointsShowsTheMessage()
    {
        Control.healthPoints = 150;
        Control.xPoints = 199;

        Do("press Heal", "click PauseScreen.HealWithPoints");

        // 199 points is short of the cost, so nothing changes and the no_points line is shown.
        Assert.Equal(150, Control.healthPoints);
        Assert.Equal(199, Control.xPoints);
        Assert.True(Pause.options.buttonDescription.activeInHierarchy);
        Assert.Equal(Line("no_points"), Pause.options.buttonDescription.GetComponent<Text>().text);
    }

    [Fact]
    public void HealingWithAnAdHealsOnlyWhenTheVideoIsWatched()
    {
        // A maximum of 400 keeps the cap from hiding the gain. The first watch, with
        // videoCompleted false, heals nothing. The second heals 100 to 300, a gain of 200.
        Control.maxHealthPoints = 400;
        Control.healthPoints = 100;
        Do("press Heal", "click PauseScreen.WatchAd");
        Assert.Equal(100, Control.healthPoints);

        com.unity3d.player.AdActivity.videoCompleted = true;
        Do("click PauseScreen.WatchAd");

        Assert.Equal(300, Control.healthPoints);
    }

    [Fact]
    public void TheRatingPromptIgnoresPauseAndRateUsNowLoadsTheNextLevelThreeSecondsLater()
    {
        // Pressing Pause while the rating prompt is up does not resume, so timeScale stays 0.
        Do("press Pause", "click PauseScreen.RateUsMenu", "press Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("PauseBtnMoveDown", State("RateUsBar"));

        // RateUsNow resumes time. The level stays Level2 at 2.8 s and is Level3 by 3.2 s.
        Do("click PauseScreen.RateUsNow");
        Assert.Equal(1, Time.timeScale);

        Do("wait 2.8");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Do("wait 0.4");

        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheMainMenuQuestionThenYesLoadsTheMainMenu()
    {
        Do("press Pause", "click PauseScreen.MainMenu");
        // MainMenu only brings up the question. YesToMenu then loads the menu.
        Assert.Equal("PauseBtnMoveDown", State("QuestionToMenu"));

        Do("click PauseScreen.YesToMenu");

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
