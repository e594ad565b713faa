/*
 * Checks short-lived effects and small pieces of UI and sound: the player's shield, explosions
 * blocked by walls, effect clones that remove themselves, the Space key, the donate bar's price
 * labels and the random sound picker. Each test enters a level or opens a menu through the host,
 * spawns or triggers the effect, steps time with waits, and then reads health, flags, clone counts
 * or component state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class EffectsTests : GameTest
{
    static PlayerController Player => Find<PlayerController>();
    /// <summary>
    /// Counts live clones by name, since spawned prefabs carry the "(Clone)" suffix.
    /// </summary>
    static int Clones(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

    [Fact]
    public void TheShieldAbsorbsBulletsBreaksAtZeroAndRefills()
    {
        EnterLevel(3);
        Do("click LevelManager.AcivateShield", "wait 0.1");
        var shield = Player.shield.GetComponent<Shield>();
        Assert.True(shield.gameObject.activeInHierarchy);

        // Picks the enemy gun whose projectile is EnemyBullet so that projectile can be fired at
        // the player.
        var enemyBullet = Object.FindObjectsOfType<EnemyGun>().First(g => g.projectileRB.name == "EnemyBullet").projectileRB;
        Object.Instantiate(enemyBullet, Player.transform.position, Quaternion.identity);
        Do("wait 0.1");
        // The bullet took a few points from the shield's 100 instead of from the player, whose
        // health stays at 200, and the bullet itself is gone.
        Assert.InRange(shield.healthPoints, 95, 97);
        Assert.Equal(200, Control.healthPoints);
        Assert.Equal(0, Clones("EnemyBullet"));

        // Leaves the shield one point short of breaking, and it still keeps the player invincible.
        shield.ShieldHit(shield.healthPoints - 1);
        Assert.Equal(1, shield.healthPoints);
        Assert.True(Control.playerInvincibleOn);

        // The last point breaks the shield: invincibility ends and the ShieldDestroy animation
        // state starts.
        shield.ShieldHit(1);
        Assert.False(Control.playerInvincibleOn);
        Assert.Equal("ShieldDestroy", shield.GetComponent<Animator>().state);
        Do("wait 0.6");
        Assert.False(shield.gameObject.activeSelf);
        // After the animation the shield is switched off and has already been refilled to 100.
        Assert.Equal(100, shield.healthPoints);
    }

    [Fact]
    public void AnExplosionHurtsAndPushesOnlyWhatNoWallHides()
    {
        EnterLevel(2);
        var open = Enemy("ShootingEnemy");
        var hidden = Enemy("RandomEnemy");
        int openHealth = open.healthPoints, hiddenHealth = hidden.healthPoints;
        // A small round wall on the walls layer, sitting between the blast at (34, 0) and the
        // enemy at (34, -2).
        var wall = new GameObject("Wall") { layer = Scenes.WallsLayer };
        wall.transform.position = new Vector3(34, -1, 0);
        wall.AddComponent<CircleCollider2D>().radius = 0.3f;
        // The flak bullet's explosion effect is spawned directly, without firing a shot.
        var flak = PlayerGun(4).GetComponent<Bullet>();

        Object.Instantiate(flak.explosionVFX, new Vector3(34, 0, 0), Quaternion.identity);
        Do("wait 0.1");

        // The enemy in the open loses between 8 and 14 health and is thrown up past y 2.01.
        Assert.InRange(openHealth - open.healthPoints, 8, 14);
        Assert.True(open.transform.position.y > 2.01f);
        Assert.Equal(hiddenHealth, hidden.healthPoints);
        // The hidden enemy keeps both its health and its exact position.
        Assert.Equal(new Vector3(34, -2, hidden.transform.position.z), hidden.transform.position);
    }

    [Fact]
    public void EffectsAndFloatingNumbersRemoveThemselves()
    {
        EnterLevel(3);
        foreach (var prefab in new[] { Player.dustVFX, Player.hitPoint, Player.firstAidPoint })
            Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);

        Do("wait 0.3");
        // All three effects remain at 0.3 seconds and none remain at 0.9 seconds, so each removes
        // itself in between.
        Assert.Equal(3, Clones("Dust") + Clones("HitPoint") + Clones("FirstAidPoint"));
        Do("wait 0.6");
        Assert.Equal(0, Clones("Dust") + Clones("HitPoint") + Clones("FirstAidPoint"));
    }

    [Fact]
    public void SpacePressesTheFireButton()
    {
        EnterLevel(3);
        Do("wait 0.5");
        // Half a second without input fires nothing, so any bullet seen afterward comes from the
        // key press.
        Assert.Empty(Object.FindObjectsOfType<Bullet>());

        Do("key Space", "wait 0.1");

        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.bulletType == Bullet.BulletType.bullet);
    }

    [Fact]
    public void TheDonateBarShowsThePrices()
    {
        Do("wait 0.1", "click MenuScreen.Shop", "click MenuScreen.DonateMenu");

        var prices = new[] { "Amount1", "Amount2", "Amount3" }
            .Select(n => Object.FindObjectsOfType<Text>().Single(t => t.name == n).text);
        Assert.Equal(new[] { "1000", "2500", "4000" }, prices);
    }

    [Fact]
    public void RandomizeSfxPlaysOneOfTheGivenClipsOnTheEffectsSource()
    {
        var sound = SoundManager.instance;
        var clips = new[] { AudioClip.Create("A", 44100, 1, 44100, false), AudioClip.Create("B", 44100, 1, 44100, false) };
        var played = Enumerable.Range(0, 20).Select(_ =>
        {
            sound.RandomizeSfx(clips);
            Assert.True(sound.efxSource.isPlaying);
            return sound.efxSource.clip;
        }).ToList();

        // Sorting by name puts A before B to match the array order; the check passes only if both
        // clips played across the 20 calls, each of which left the effects source playing.
        Assert.Equal(clips, played.Distinct().OrderBy(c => c.name));
    }
}
