/*
 * Tests what a level sets up when it loads: the save record and title, enemy health by difficulty,
 * companions, the HUD and the speech skip button. Each test enters a level through EnterLevel.
 * Label returns null when no Text of that name exists, which is how the title's removal is
 * checked.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static LevelManager Level => Find<LevelManager>();
    static Text Label(string name) => Object.FindObjectsOfType<Text>().SingleOrDefault(t => t.name == name);

    [Fact]
    public void StartingALevelRecordsItAndShowsItsTitleForSevenSeconds()
    {
        EnterLevel(2);

        Assert.Equal("Level2", Control.savedLevel);
        // The save is written as JSON to playerSettings.dat in this test's own dataPath.
        Assert.Contains("\"savedLevel\":\"Level2\"", File.ReadAllText(dataPath + "/playerSettings.dat"));
        Assert.Equal(Line("levelname2"), Label("LevelName").text);
        Do("wait 7");
        Assert.Null(Label("LevelName"));
    }

    [Fact]
    public void EnemyHealthFollowsTheDifficultyAndBossesAreLeftAlone()
    {
        EnterLevel(2);
        // Difficulty is read from PlayerPrefs when the scene loads, so each round sets it and then
        // reloads Level2. For difficulties 1, 2 and 3, ordinary enemies get 7–8, 13–14 and 23–24
        // health, while the boss keeps 2500.
        foreach (var (difficulty, low, high) in new[] { (1, 7, 8), (2, 13, 14), (3, 23, 24) })
        {
            PlayerPrefs.SetInt("difficulty", difficulty);
            SceneManager.LoadScene("Level2");
            Do("wait 0.1");
            var enemies = Object.FindObjectsOfType<Enemy>();
            Assert.All(enemies.Where(e => e.GetComponent<Boss>() == null), e => Assert.InRange(e.healthPoints, low, high));
            Assert.Equal(2500, enemies.Single(e => e.GetComponent<Boss>() != null).healthPoints);
        }
    }

    [Fact]
    public void ACompanionMetBeforeComesAlong()
    {
        // The flag is set before the level loads, because the companion is set up while Level3
        // loads.
        Control.companionsAvailable[0] = true;
        EnterLevel(3);

        var companion = Find<Companion>();
        Assert.NotNull(companion);
        Assert.True(companion.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheHudFollowsPointsHealthShieldAndShop()
    {
        EnterLevel(3);
        var shield = Object.FindObjectsOfType<Button>().Single(b => b.name == "ShieldButton");
        Control.xPoints = 321;
        Control.healthPoints = 39;
        Control.shieldButtonOn = true;
        Control.weaponryOn = true;
        // The short wait lets the HUD pick up the changed GlobalControl values.
        Do("wait 0.1");

        Assert.Equal("321", Label("PointsText").text);
        Assert.Equal("39/200", Label("HealthText").text);
        // Health 39 of 200 shows red, and 40 does not.
        Assert.Equal(Color.red, Label("HealthText").color);
        Assert.True(shield.interactable);
        Assert.Contains(Object.FindObjectsOfType<Button>(), b => b.name == "GunShopButton");

        Control.healthPoints = 40;
        Control.shieldButtonOn = false;
        Control.weaponryOn = false;
        Do("wait 0.1");
        Assert.NotEqual(Color.red, Label("HealthText").color);
        Assert.False(shield.interactable);
        Assert.DoesNotContain(Object.FindObjectsOfType<Button>(), b => b.name == "GunShopButton");
    }

    [Fact]
    public void TheSkipButtonShowsOverSpeechAndHidesIt()
    {
        EnterLevel(3);
        // A 0.7 s walk left in Level3 starts the player's speech, which shows the skip button.
        Walk(-1, 0, 0.7f);
        var speech = Find<PlayerText>();
        Assert.True(speech.textComponent.enabled);
        Assert.True(Level.textSkipButton.activeSelf);

        Do("click LevelManager.SkipPlayerText");

        Assert.False(speech.textComponent.enabled);
        Assert.False(Level.textSkipButton.activeSelf);
        Assert.True(speech.playerFinishedTalking);
    }
}
