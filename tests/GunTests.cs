/*
 * Tests the player's guns in Level2, which the constructor enters before each test: firing, the
 * cooldown, guns breaking, switching guns and the battle music. Each test drives the game with Do
 * lines (stick, hold, press, wait) and then reads scene objects and the shared GlobalControl
 * state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GunTests : GameTest
{
    public GunTests() => EnterLevel();

    static InventoryManager Inventory => Find<InventoryManager>();
    /// <summary>
    /// This counts every Bullet in the scene, including shots still in flight, so counts only grow
    /// while all shots stay on screen.
    /// </summary>
    static int Bullets => Object.FindObjectsOfType<Bullet>().Length;

    [Fact]
    public void FireShootsAPistolBulletTowardTheNearestEnemy()
    {
        // At the player's speed of 6 a second, this is about 22 units right and then 3 up, near
        // enough for an enemy to be the target.
        Walk(1, 0, 3.7f);
        Walk(0, 1, 0.5f);

        Do("hold Fire", "wait 0.1");

        var bullet = Find<Bullet>();
        var enemy = Object.FindObjectsOfType<Enemy>().OrderBy(e => (e.transform.position - bullet.transform.position).sqrMagnitude).First();
        Vector2 toEnemy = (enemy.transform.position - bullet.transform.position).normalized;
        Vector2 flight = bullet.GetComponent<Rigidbody2D>().velocity.normalized;
        Assert.Equal("Bullet(Clone)", bullet.name);
        // The dot product of two unit vectors is the cosine of the angle between them. Above 0.97
        // means the shot flies within about 14 degrees of the enemy.
        Assert.True(toEnemy.x * flight.x + toEnemy.y * flight.y > 0.97f, $"flies {flight}, enemy lies {toEnemy}");
    }

    [Fact]
    public void TheCooldownHoldsBetweenShots()
    {
        // The three presses come with no wait between them, and only one bullet results: the
        // cooldown blocks the second and third.
        Do("press Fire", "press Fire", "press Fire");
        Assert.Equal(1, Bullets);

        Do("wait 0.3", "hold Fire", "wait 0.8");
        // Once the cooldown has passed, holding Fire for 0.8 s adds three shots, for four in all.
        Assert.Equal(4, Bullets);
    }

    [Fact]
    public void AGunBreaksOnItsLastShotAndThePistolTakesOverAlsoInTheNextLevel()
    {
        Control.gunsAvailable[1] = true;
        Do("press ChangeGun");
        var shotgun = Inventory.guns[1];
        // A limit of 3 lets the shotgun wear out after about 1.7 s of holding Fire. It is still
        // shown at 1.0 s and gone by 1.7 s.
        shotgun.GetComponent<Gun>().gunMaxDepreciation = 3;

        Do("hold Fire", "wait 1.0");
        Assert.True(shotgun.activeSelf);
        Do("wait 0.7");

        Assert.False(shotgun.activeSelf);
        Assert.True(Inventory.guns[0].activeSelf);
        Assert.False(Control.gunsAvailable[1]);
        Assert.Single(Object.FindObjectsOfType<TextMesh>(), t => t.name == "GunBrokeText(Clone)");

        // gunsAvailable lives on the GlobalControl singleton. Loading another level therefore
        // checks that the broken gun stays out of the inventory.
        SceneManager.LoadScene("Level1");
        Do("wait 0.1");
        Assert.Equal(new[] { "Pistol" }, Inventory.guns.Where(g => g.activeSelf).Select(g => g.name));
        Assert.False(Control.gunsAvailable[1]);
    }

    [Fact]
    public void ChangeGunSkipsGunsNotOwnedAndWraps()
    {
        // Only slots 0, 2 and 4 are owned. ChangeGun goes from 0 to 2 and GunInventory from 2 to
        // 4. The next ChangeGun wraps past the end back to 0.
        Control.gunsAvailable[2] = Control.gunsAvailable[4] = true;

        Do("press ChangeGun");
        Assert.Equal(2, Inventory.activeGun);
        Do("press GunInventory");
        Assert.Equal(4, Inventory.activeGun);
        Do("press ChangeGun");

        Assert.Equal(0, Control.activatedGun);
        Assert.Equal(new[] { "Pistol" }, Inventory.guns.Where(g => g.activeSelf).Select(g => g.name));
    }

    [Fact]
    public void BattleMusicPlaysWhileAnEnemyIsNearAndAmbientAfter()
    {
        var music = SoundManager.instance.menuMusicSource;

        // About 23 units right brings an enemy near and starts a battle clip. Walking back 4 s
        // leaves it, and the ambient clip plays again.
        Walk(1, 0, 3.9f);
        Assert.Contains(music.clip, SoundManager.instance.battleMusic);
        Walk(-1, 0, 4f);

        Assert.Same(SoundManager.instance.ambientSound, music.clip);
        Assert.True(music.isPlaying);
    }
}
