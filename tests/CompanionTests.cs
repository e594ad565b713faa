/*
 * Covers the companion Arbine: calling it, following, shooting, taking damage, dying and crossing
 * into the next level. Most tests enter a level, move the player with Walk, press Iteract or click
 * UI, and step frames. They then read the companion's state, the shared Control arrays and the
 * texts shown over the player and the companion. Spoken lines are compared as shown text, so Line
 * turns keys into those strings and the death tests look keys up backwards from the text.
 */
using System.Linq;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class CompanionTests : GameTest
{
    public CompanionTests() => EnterLevel();

    static Companion Arbine => Find<Companion>();
    static Transform Player => Find<PlayerController>().transform;
    static string PlayerSays => Find<PlayerText>().GetComponent<TextMesh>().text;

    /// <summary>Walks to the companion around the script trigger at -4,0 and calls it.</summary>
    void CallArbine()
    {
        // The first leg moves up, off the row where the trigger lies, for a third of a second.
        Walk(0, 1, 1f / 3);
        // The second leg heads west and drops 0.3 for every 7.6 across, lasting 7.6 / 6 ≈ 1.27
        // seconds.
        Walk(-1, -0.3f / 7.6f, 7.6f / 6);
        Do("press Iteract");
    }

    /// <summary>
    /// Spawns the ShootingEnemy gun's projectile half a unit west of the point, so it reaches that
    /// point within a frame.
    /// </summary>
    static Bullet EnemyShotAt(Vector3 at) => Object.Instantiate(GunOf("ShootingEnemy"), at - new Vector3(0.5f, 0, 0), Quaternion.identity).GetComponent<Bullet>();

    [Fact]
    public void ACalledCompanionFollowsThePlayer()
    {
        CallArbine();
        // Calling the companion sets readyToGo and marks companion 0 as available in Control.
        Assert.True(Arbine.readyToGo);
        Assert.True(Control.companionsAvailable[0]);

        Walk(1, 0, 2);
        Do("wait 1.5");

        // After the player walks east for 2 seconds and then waits 1.5 seconds, the companion is
        // between 1.5 and 4.5 units away.
        Assert.InRange(Vector2.Distance(Arbine.transform.position, Player.position), 1.5f, 4.5f);
    }

    [Fact]
    public void TheCompanionShootsEnemiesNearIt()
    {
        CallArbine();
        var enemies = Object.FindObjectsOfType<Enemy>().ToList();
        int health = enemies.Sum(e => e.healthPoints);

        Walk(1, 0, 5.2f);
        Do("wait 1");

        // Either the total enemy health has dropped or some enemy has died, whichever the shots
        // caused.
        Assert.True(enemies.Sum(e => e.healthPoints) < health || enemies.Any(e => e.isDead));
    }

    [Fact]
    public void TheCompanionAimsAtTheNearestEnemyWhenAFartherOneIsListedFirst()
    {
        // Frozen enemies keep their places, so which one is nearest stays fixed while the arm
        // turns.
        foreach (var enemy in Object.FindObjectsOfType<Enemy>()) enemy.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        Arbine.transform.position = new Vector3(34, 0.5f, 0);
        var arm = Arbine.GetComponentInChildren<CompanionAttackController>();
        // A high turn speed lets the arm finish turning within the half-second wait.
        arm.rotationSpeed = 10;

        Do("wait 0.5");

        Vector2 aim = arm.transform.right, toNearest = ((Vector2)(Enemy("ShootingEnemy").transform.position - arm.transform.position)).normalized;
        // A dot product above 0.999 between unit vectors means the aim is within about 2.6 degrees
        // of the direction to the nearest enemy.
        Assert.True(aim.x * toNearest.x + aim.y * toNearest.y > 0.999f, $"aims {aim.x} {aim.y}, the nearest lies {toNearest.x} {toNearest.y}");
    }

    [Fact]
    public void TheCompanionAnswersThePlayersDialogLineAndTheCameraEasesSlowerWhileItSpeaks()
    {
        // Trigger 36 makes the player say john_sc_36 when walked into.
        Object.FindObjectsOfType<ScriptTrigger>().Single().scriptTriggerNumber = 36;
        Walk(-1, 0, 1);
        Assert.Equal(Line("john_sc_36"), PlayerSays);

        Do("click LevelManager.SkipPlayerText");

        var text = Find<CompanionText>();
        Assert.True(text.textComponent.enabled);
        Assert.Equal(Line("comp_f_1"), text.GetComponent<TextMesh>().text);
        // After the skip, the companion speaks comp_f_1 and the player's dialog index is back to
        // 0.
        Assert.Equal(0, Find<PlayerText>().dialog);
        Do("wait 0.1");
        // The camera's smoothing reads 5 while the companion's text is up.
        Assert.Equal(5f, Find<CameraControl>().smoothing);
    }

    [Fact]
    public void EnemyBulletsHurtTheCompanion()
    {
        var bullet = EnemyShotAt(Arbine.transform.position);
        Engine.Frame();

        // Companion health starts at 2000 and drops by exactly one projectile's HitPoints; the
        // copy in Control matches it.
        Assert.Equal(2000 - bullet.HitPoints, Arbine.healthPoints);
        Assert.Equal(Arbine.healthPoints, Control.compHealthPoints[0]);
    }

    [Fact]
    public void ADeadCompanionLeavesABodyThePlayerCanTalkTo()
    {
        CallArbine();
        // Two health points are left, so a single enemy shot is lethal.
        Arbine.healthPoints = 2;
        EnemyShotAt(Arbine.transform.position);
        Engine.Frame();

        Assert.True(Arbine.isDead);
        Assert.False(Control.companionsAvailable[0]);
        // The shown text is mapped back to its key; any key starting with john_comp_died_ passes,
        // since the line can be one of several.
        Assert.StartsWith("john_comp_died_", Locale.CurrentLanguageStrings.First(kv => Line(kv.Key) == PlayerSays).Key);

        // The player steps east and back west before pressing Iteract, and the Arrow clone must be
        // present by then.
        Walk(1, 0, 0.5f);
        Walk(-1, 0, 0.5f);
        Assert.NotNull(Obj("Arrow(Clone)"));
        Do("press Iteract");

        Assert.StartsWith("john_comp_dead_", Locale.CurrentLanguageStrings.First(kv => Line(kv.Key) == PlayerSays).Key);
    }

    [Fact]
    public void ACalledCompanionComesAlongToTheNextLevel()
    {
        CallArbine();

        SceneManager.LoadScene("Level3");
        Do("wait 0.1");

        Assert.True(Arbine.readyToGo);
        // readyToGo survives the scene load, and the companion is placed within 2.2 units of the
        // player.
        Assert.InRange(Vector2.Distance(Arbine.transform.position, Player.position), 0f, 2.2f);
    }
}
