/*
 * Checks enemy behaviour in the first level: chasing and targeting, the damage rules for each kind
 * of projectile, deaths and rewards, the Captain boss's phases, and the camera's follow and shake.
 * Player projectiles come from ShootAt, which gives a gun's prefab the Bullet tag and the
 * player-bullet layer and places it half a unit west of the target so it hits on the next frame.
 * Tests then step frames or wait and read health, positions, targets and Control counters; one
 * reads a private field by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : GameTest
{
    public EnemyTests() => EnterLevel();

    static Transform Player => Find<PlayerController>().transform;

    /// <summary>A player's projectile fired from half a unit west of the enemy.</summary>
    static Bullet ShootAt(Enemy enemy, Rigidbody2D prefab)
    {
        var bullet = Object.Instantiate(prefab, enemy.transform.position - new Vector3(0.5f, 0, 0), Quaternion.identity);
        // The tag and layer make the game treat the projectile as the player's, whichever gun the
        // prefab came from.
        bullet.tag = "Bullet";
        bullet.gameObject.layer = Scenes.PlayerBulletLayer;
        return bullet.GetComponent<Bullet>();
    }

    [Fact]
    public void EnemiesChaseAndShootThePlayer()
    {
        Walk(1, 0, 4.4f);
        Do("wait 1");

        // Walking east for 4.4 seconds draws the walking enemy to between x 25 and x 28.
        Assert.InRange(Enemy("WalkingEnemy").transform.position.x, 25f, 28f);
        Assert.Same(Player, Enemy("ShootingEnemy").GetComponentInChildren<EnemyAttackController>().targetPlayer);
        Assert.True(Control.healthPoints < 200);
    }

    [Fact]
    public void AnEnemyThatReachesThePlayerStopsAtTheTouchAndCanBeShot()
    {
        var raycast = Enemy("RaycastEnemy").transform;
        // The player is placed six units above the raycast enemy, so the enemy has to come up to
        // him.
        Player.position = raycast.position + new Vector3(0, 6, 0);
        Do("wait 2");

        // The enemy stops about one unit away, touching the player rather than overlapping him.
        Assert.InRange(Vector2.Distance(raycast.position, Player.position), 0.99f, 1.05f);
        Do("hold Fire", "wait 2");
        Assert.True(raycast.GetComponent<Enemy>().isDead);
    }

    [Fact]
    public void AShooterThatSeesThePlayerLateIsPushedOnceEachFourTenthsOfASecond()
    {
        // A long wait comes first, so the shooter has not yet seen the player when he appears
        // eight units west of it.
        Do("wait 20");
        var shooter = Enemy("ShootingEnemy");
        Player.position = shooter.transform.position - new Vector3(8, 0, 0);
        Do("wait 1");

        // nextTime is private, so reflection reads the time when the next push is due.
        float nextPush = (float)typeof(Enemy).GetField("nextTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shooter);
        // The next push is due no more than 0.4 seconds ahead and at most 0.04 seconds behind,
        // which fits one push every 0.4 seconds.
        Assert.InRange(nextPush - Time.time, -0.04f, 0.4f);
    }

    [Fact]
    public void APathFollowerWalksFromWaypointToWaypoint()
    {
        // Two waypoints sit straight above and below x 20, four units away on each side.
        foreach (var y in new[] { 4f, -4f }) new GameObject("WayPoint") { tag = "WayPoint" }.transform.position = new Vector3(20, y, 0);
        var follower = Object.Instantiate(Enemy("WalkingEnemy").gameObject, new Vector3(20, 0, 0), Quaternion.identity).transform;
        // The clone of the walking enemy is switched to the path-following kind before it starts
        // moving.
        follower.GetComponent<Enemy>().enemyType = global::Enemy.EnemyType.followPathEnemy;

        Do("wait 3");

        // Up to the first waypoint, then back down toward the second.
        Assert.InRange(follower.position.y, -1f, 3.5f);
        Assert.Equal(20f, follower.position.x, 0.01f);
    }

    [Fact]
    public void EnemiesGoForTheNearerCompanion()
    {
        var companion = Find<Companion>().transform;
        // The companion at x 27 is nearer to the enemies than the player is.
        companion.position = new Vector3(27, 0, 0);

        Do("wait 1.5");

        Assert.Same(companion, Enemy("ShootingEnemy").GetComponentInChildren<EnemyAttackController>().targetPlayer);
        Assert.InRange(Enemy("WalkingEnemy").transform.position.x, 27f, 29f);
        Assert.True(Find<Companion>().healthPoints < 2000);
        // The player's health is untouched, which shows the enemies shot only the companion.
        Assert.Equal(200, Control.healthPoints);
    }

    [Fact]
    public void BulletsAndBeamsHurtOnceButRocketsDoNot()
    {
        var enemy = Enemy("WalkingEnemy");
        enemy.healthPoints = 1000;
        var bullet = ShootAt(enemy, PlayerGun(0));
        var rocket = ShootAt(enemy, PlayerGun(0));
        // This uses the same prefab as the bullet and changes only the type, so any difference in
        // damage comes from the type alone.
        rocket.bulletType = Bullet.BulletType.rocket;
        Engine.Frame();
        Assert.True(bullet == null && rocket == null);
        // Only the bullet's HitPoints came off the 1000; the rocket was removed without doing
        // damage.
        Assert.Equal(1000 - bullet.HitPoints, enemy.healthPoints);

        // The beam emitter sits 1.5 units west of the enemy and points east at it.
        var emitter = new GameObject("Emitter") { transform = { position = enemy.transform.position - new Vector3(1.5f, 0, 0) } }.transform;
        var beam = Object.Instantiate(PlayerGun(2).gameObject, emitter.position, Quaternion.identity);
        beam.transform.parent = emitter;
        Do("wait 0.2");

        Assert.False(beam == null);
        // The beam is still there, but its collider is off after the hit, so it counted only once.
        Assert.False(beam.GetComponent<Collider2D>().enabled);
        // Health has now dropped by one bullet hit and one beam hit.
        Assert.Equal(1000 - bullet.HitPoints - beam.GetComponent<Bullet>().HitPoints, enemy.healthPoints);
    }

    [Fact]
    public void RailgunAndFlameShotsLandOnlyOnARollOfTwo()
    {
        var enemy = Enemy("WalkingEnemy");
        enemy.healthPoints = 1000;
        int landed = 0;
        // Twelve shots each from the RandomEnemy and FollowingEnemy guns, 24 in all.
        foreach (var gun in new[] { "RandomEnemy", "FollowingEnemy" })
            for (int i = 0; i < 12; i++)
            {
                int before = enemy.healthPoints;
                var shot = ShootAt(enemy, GunOf(gun));
                Engine.Frame();
                // Every shot is removed on the first frame, whether it did damage or not.
                Assert.True(shot == null);
                if (enemy.healthPoints < before) landed++;
            }

        // Some shots land and some miss: between 3 and 14 of the 24 do damage.
        Assert.InRange(landed, 3, 14);
    }

    [Fact]
    public void ALethalHitKillsWithoutGoingBelowZeroCountsTheBodyAndPaysOnlySometimes()
    {
        // The Captain is left out, so only the regular enemies are killed here.
        var enemies = Object.FindObjectsOfType<Enemy>().Where(e => e.name != "Captain").ToList();
        int paid = 0;
        foreach (var enemy in enemies)
        {
            enemy.healthPoints = 2;
            int points = Control.xPoints;
            ShootAt(enemy, PlayerGun(0));
            Engine.Frame();
            // A lethal hit leaves health at 2 instead of taking it to zero or below, and it sets
            // isDead.
            Assert.Equal(2, enemy.healthPoints);
            Assert.True(enemy.isDead);
            if (Control.xPoints > points) paid++;
        }

        Assert.Equal(enemies.Count, Control.killedEnemies);
        // At least one kill paid points and at least one did not.
        Assert.InRange(paid, 1, enemies.Count - 1);
    }

    [Fact]
    public void TheCaptainSwitchesGunsByPhaseRaisesHisShieldUnder200AndTheBarFollows()
    {
        var captain = Enemy("Captain");
        var bar = Find<EnemyBossHealthBar>();
        // The player is placed at x 73, near the Captain.
        Player.position = new Vector3(73, 0, 0);
        int enemies = Object.FindObjectsOfType<Enemy>().Length;
        // Deals the hit, waits for the phase switch, and returns the index of the active boss gun.
        int Phase(int hit)
        {
            captain.EnemyHit(hit);
            Do("wait 0.1");
            return System.Array.FindIndex(captain.bossGuns, g => g.activeSelf);
        }

        Assert.Equal(0, Phase(600));
        Assert.Equal(1, Phase(500));
        // 2500 - 600 - 500 = 1400, and the bar's fill is 1400 / 2500 = 0.56.
        Assert.Equal("1400/2500", bar.bossHealthText.text);
        Assert.Equal(0.56f, bar.transform.GetChild(0).GetComponent<Image>().fillAmount, 0.001f);
        Assert.Equal(2, Phase(700));
        // With 700 health left, the shield is still down.
        Assert.False(captain.bossShield.activeSelf);
        // Another 550 leaves 150, which is under 200; the shield rises there and the Captain
        // becomes invincible.
        Assert.Equal(3, Phase(550));

        Assert.Single(captain.bossGuns, g => g.activeSelf);
        Assert.True(captain.bossShield.activeSelf && captain.invincible);
        // Two more enemies exist after the phases than before them.
        Assert.Equal(enemies + 2, Object.FindObjectsOfType<Enemy>().Length);
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndShakesWhenHit()
    {
        var camera = Find<CameraControl>().transform;
        Walk(0, 1, 1);
        Do("wait 1");
        Assert.Equal(0f, Vector2.Distance(camera.position, Player.position), 0.01f);

        Object.Instantiate(GunOf("ShootingEnemy"), Player.position - new Vector3(0.5f, 0, 0), Quaternion.identity);
        // Takes the largest offset of the camera from the player over the six frames after the
        // shot.
        float shake = Enumerable.Range(0, 6).Max(_ => { Engine.Frame(); return Vector2.Distance(camera.position, Player.position); });
        Assert.True(Control.healthPoints < 200);
        Assert.True(shake > 0.05f, "shook " + shake);
        Do("wait 1");

        // A second later the camera is centred on the player again.
        Assert.Equal(0f, Vector2.Distance(camera.position, Player.position), 0.01f);
    }
}
