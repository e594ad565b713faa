/*
 * Drives a level through the player losing health to enemy bullets, a melee swing and the shield,
 * then through death and each button of the game-over screen. The constructor puts every test
 * inside a level. ShotFrom spawns an enemy's bullet beside the player and advances one frame so
 * the hit lands. DieWith builds on it to kill the player with a chosen points balance and press a
 * game-over button.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The player hit and killed by enemy bullets, and the game-over screen.</summary>
public class PlayerTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins freshly entered into a
    /// level.
    /// </summary>
    public PlayerTests() => EnterLevel();

    static PlayerController Player => Find<PlayerController>();
    static GameOverScreen GameOver => Find<GameOverScreen>();

    /// <summary>A shot of that enemy's gun, fired from half a unit west of the player.</summary>
    static Bullet ShotFrom(string enemy)
    {
        // Half a unit west puts the bullet close enough to hit during the single frame that
        // follows, so callers can check damage straight after this returns.
        var bullet = Object.Instantiate(GunOf(enemy), Player.transform.position - new Vector3(0.5f, 0, 0), Quaternion.identity);
        Engine.Frame();
        return bullet.GetComponent<Bullet>();
    }

    /// <summary>Killed with that many points, then a button of the game-over screen pressed.</summary>
    void DieWith(int points, string button)
    {
        // Three health points let the single shot below kill, and the 3.1-second wait passes the
        // two-to-three-second delay before the game-over screen opens.
        Control.xPoints = points;
        Control.healthPoints = 3;
        ShotFrom("ShootingEnemy");
        Do("wait 3.1", "click GameOverScreen." + button, "wait 0.1");
    }

    [Fact]
    public void AnEnemyBulletCostsItsDamage()
    {
        var bullet = ShotFrom("ShootingEnemy");

        Assert.True(bullet == null);
        // Unity's equality reports a destroyed object as null while the reference still holds its
        // fields, so HitPoints stays readable. Health starts at 200, so a 10-point bullet would
        // leave 190 and the label "190/200".
        Assert.Equal(200 - bullet.HitPoints, Control.healthPoints);
        Assert.Equal(Control.healthPoints + "/200", Find<LevelManager>().healthText.text);
    }

    [Fact]
    public void RailgunShotsHurtOnlyOnARollOfTwo()
    {
        int hurt = 0;
        for (int i = 0; i < 15; i++)
        {
            int before = Control.healthPoints;
            ShotFrom("RandomEnemy");
            if (Control.healthPoints < before) hurt++;
        }

        // Rather than an exact count, the test accepts anywhere from 2 to 10 hurting shots out of
        // 15.
        Assert.InRange(hurt, 2, 10);
    }

    [Fact]
    public void EngineerAndChemistryShotsSlowThePlayerForASecond()
    {
        foreach (var boss in new[] { "EngineerBoss", "ChemistryBoss" })
        {
            var bullet = ShotFrom(boss);
            // Speed is 1.5 right after the hit and still 1.5 at 0.9 seconds, then 6 by 1.1
            // seconds, which brackets a one-second slow.
            Assert.Equal(1.5f, Player.moveSpeed);
            Do("wait 0.9");
            Assert.Equal(1.5f, Player.moveSpeed);
            Do("wait 0.2");
            Assert.Equal(6f, Player.moveSpeed);
            // Health carries over from the EngineerBoss pass of the loop, so the check is "at
            // most" 200 minus this bullet's damage rather than equality.
            if (boss == "ChemistryBoss") Assert.True(Control.healthPoints <= 200 - bullet.HitPoints);
        }
    }

    [Fact]
    public void WithTheShieldOnHitsGoToTheShield()
    {
        Control.shieldButtonOn = true;
        Do("press Shield", "wait 0.1");
        var shield = Player.shield.GetComponent<Shield>();
        Assert.True(shield.gameObject.activeSelf);

        ShotFrom("ShootingEnemy");

        Assert.Equal(200, Control.healthPoints);
        // The shot lands on the shield: health stays at 200, and the shield's own points drop into
        // a range rather than to an exact value.
        Assert.InRange(shield.healthPoints, 90, 97);
    }

    [Fact]
    public void AWalkingEnemyBesideThePlayerHitsHalfwayThroughEachOneSecondSwing()
    {
        var walker = Enemy("WalkingEnemy");
        walker.transform.position = Player.transform.position + new Vector3(1.05f, 0, 0);
        // Placed 1.05 units east and frozen, so physics cannot push it out of reach during the
        // swings.
        walker.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

        // The waits bracket each hit: none at 0.45 seconds, one by 0.55, nothing more until 1.45,
        // another by 1.55.
        Do("wait 0.45");
        Assert.Equal(200, Control.healthPoints);
        Do("wait 0.1");
        int afterFirst = Control.healthPoints;
        Assert.True(afterFirst < 200);
        Do("wait 0.9");
        Assert.Equal(afterFirst, Control.healthPoints);
        Do("wait 0.1");
        Assert.True(Control.healthPoints < afterFirst);
    }

    [Fact]
    public void AtZeroThePlayerDiesAndTheGameOverScreenOpensTwoToThreeSecondsLater()
    {
        // Kept in a local before the shot, because the shot deactivates the player object.
        var player = Player;
        Control.healthPoints = 3;
        ShotFrom("ShootingEnemy");
        Assert.False(player.gameObject.activeSelf);
        Assert.True(player.isDead);

        Do("wait 1.9");
        Assert.False(GameOver.gameOverScreenActive);
        Do("wait 1.2");

        Assert.True(GameOver.gameOverScreenActive);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Control.didDie);
    }

    [Fact]
    public void ReviveCosts200PointsAndRestoresHealth()
    {
        DieWith(250, "Revive");

        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        // Reviving takes 200 from 250, leaving 50.
        Assert.Equal(50, Control.xPoints);
        Assert.Equal(200, Control.healthPoints);
        Assert.False(Control.didDie);
        Assert.NotNull(Player);
    }

    [Fact]
    public void ReviveIsDeniedBelow200Points()
    {
        DieWith(199, "Revive");

        Assert.Null(Player);
        Assert.Equal(0, Time.timeScale);
        // 199 is one point short, so nothing is taken, the player stays gone, time stays stopped
        // and the denial clip is set.
        Assert.Equal(199, Control.xPoints);
        Assert.Equal("BuyDenied", GameOver.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void RestartLevelReloadsTheSavedLevel()
    {
        DieWith(40, "RestartLevel");

        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(200, Control.healthPoints);
        Assert.Equal(40, Control.xPoints);
    }

    [Fact]
    public void ReviveWithAdRestoresHealthForNoPoints()
    {
        DieWith(40, "ReviveWithAd");

        Assert.NotNull(Player);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(200, Control.healthPoints);
        // Unlike Revive, this path leaves the 40 points untouched.
        Assert.Equal(40, Control.xPoints);
    }

    [Fact]
    public void MainMenuSavesThePointsAndLeaves()
    {
        DieWith(40, "MainMenu");

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("\"xPoints\":40", File.ReadAllText(dataPath + "/gameSettings.dat"));
    }
}
