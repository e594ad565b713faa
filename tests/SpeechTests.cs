/*
 * Checks when PlayerText shows the player's lines: an idle line near nine seconds, its hurt
 * variant at low health, a battle line three seconds after an enemy comes in range, a pickup line,
 * a one-time script trigger and the level 17 closing monologue. Each timing is pinned by one wait
 * just before the moment and one just after.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The player's own lines (PlayerText).</summary>
public class SpeechTests : GameTest
{
    static PlayerText Text => Find<PlayerText>();
    static bool Shown => Text.textComponent.enabled;

    [Fact]
    public void WithNoEnemyAroundAnIdleLineComesNineSecondsIn()
    {
        EnterLevel();

        Do("wait 8.7");
        Assert.False(Shown);
        Do("wait 0.5");

        Assert.True(SaysOneOf("john_rd_"));
    }

    [Fact]
    public void WhenHurtTheIdleLineIsAHurtOne()
    {
        Do("click MenuScreen.StartNewGame");
        // Health is lowered after the new game starts and before Level2 loads, so the level opens
        // with the player already hurt.
        Control.healthPoints = 40;
        SceneManager.LoadScene("Level2");

        Do("wait 9.3");

        Assert.True(SaysOneOf("john_hurt_"));
    }

    [Fact]
    public void WithAnEnemyInRangeABattleLineComesThreeSecondsLater()
    {
        EnterLevel();
        Do("stick 1 0");
        while (!Find<AttackController>().IsEnemyAround) Engine.Frame();
        // The stick is released once an enemy is around, so the waits below count from detection.
        Do("stick 0 0");

        Do("wait 2.8");
        Assert.False(Shown);
        Do("wait 0.4");

        Assert.True(SaysOneOf("john_bf_"));
    }

    [Fact]
    public void WalkingOverAGunGivesAPickupLine()
    {
        EnterLevel();
        WalkBy(new Vector2(18, -6));

        Assert.True(SaysOneOf("john_gf_"));
    }

    [Fact]
    public void AScriptTriggerSpeaksItsLineOnceForElevenSeconds()
    {
        EnterLevel();
        var trigger = Find<ScriptTrigger>().gameObject;

        Walk(-1, 0, 0.8f);
        Assert.Equal(Line("john_sc_1"), Text.GetComponent<TextMesh>().text);
        // The trigger turns itself off after speaking, which keeps the line to one time. The line
        // is still shown at 10 seconds and gone by 11.2.
        Assert.False(trigger.activeSelf);

        Do("wait 10");
        Assert.True(Shown);
        Do("wait 1.2");
        Assert.False(Shown);
    }

    [Fact]
    public void TheCaptainsLogStartsTheFinalMonologueOnceTheCaptainIsDeadHoldingThePlayerStillAndEndingInTheCredits()
    {
        EnterLevel(17);
        Walk(0, -1, 1.5f);
        Walk(1, 0, 3.5f);
        Walk(0, 1, 0.5f);
        Do("press Iteract", "wait 8.5");
        // While the Captain is alive, interacting with the log starts no final line.
        Assert.False(SaysOneOf("john_sc_fin_"));

        Enemy("Captain").EnemyHit(2500);
        Do("wait 0.1", "press Iteract", "wait 0.1");
        var player = Find<PlayerController>().transform;
        var standing = player.position;
        Walk(1, 0, 1);
        // Moving the stick must leave the player standing still while the monologue runs.
        Assert.Equal(standing, player.position);
        Do("wait 6.6");
        Assert.False(Shown);
        Do("wait 0.5");
        Assert.Equal(Line("john_sc_fin_1"), Text.GetComponent<TextMesh>().text);

        Do("wait 56");
        Assert.Equal("Level17", SceneManager.GetActiveScene().name);
        // The scene is still Level17 after 56 more seconds and Credits by 57.2. Reaching the
        // credits deletes the progress file and makes firstGameEver true.
        Do("wait 1.2");

        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
        Assert.False(File.Exists(dataPath + "/playerSettings.dat"));
        Assert.True(Control.firstGameEver);
    }
}
