/*
 * Checks how each kind of projectile moves, hits and cleans up. Bullets are spawned straight from
 * gun prefabs or fired with the fire control, the engine is stepped with waits or single frames,
 * and then velocities, positions, scales and leftover clones are read back. Clones are counted by
 * name, so effects such as impacts, flak pieces and explosions are found as "Name(Clone)"
 * transforms.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class BulletTests : GameTest
{
    public BulletTests() => EnterLevel();

    /// <summary>
    /// Counts objects across the scene by exact name, for example "Impact(Clone)" for spawned
    /// impact effects.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// Gives the direction of a vector in degrees through Atan2: (0, 20) gives 90 and (1, -1) gives
    /// -45.
    /// </summary>
    static float Angle(Vector2 v) => (float)(Math.Atan2(v.y, v.x) * 180 / Math.PI);

    /// <summary>
    /// The rotation about z sets the aim: 90 points up the y axis and 180 points west.
    /// </summary>
    static Bullet Shoot(Rigidbody2D prefab, float x, float y, float angle = 0) =>
        Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.Euler(0, 0, angle)).GetComponent<Bullet>();

    [Fact]
    public void APistolBulletIsLaunchedOnceAlongItsAimAndCoasts()
    {
        var bullet = Shoot(PlayerGun(0), 0, 20, 90);

        Do("wait 1");

        // An exact velocity after one second shows the launch speed is set once and is not added
        // to on each frame.
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity == new Vector2(0, 20));
        // Starting at y 20 and moving 20 units per second, one second brings it to about 40.
        Assert.InRange(bullet.transform.position.y, 39f, 41f);
    }

    [Fact]
    public void AShotStillFlyingIsGoneInTheNextLevel()
    {
        Shoot(PlayerGun(0), 0, 20, 90);
        Do("wait 0.1");

        SceneManager.LoadScene("Level2");
        Do("wait 0.1");

        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void ShotgunPelletsFanOutAtFixedAngles()
    {
        // Unlocks slot 1 so ChangeGun can switch to it before firing.
        Control.gunsAvailable[1] = true;
        Do("press ChangeGun", "press Fire", "wait 0.1");

        var angles = Object.FindObjectsOfType<Bullet>().Select(b => Angle(b.GetComponent<Rigidbody2D>().velocity)).OrderBy(a => a).ToArray();

        Assert.Equal(5, angles.Length);
        // The angles 5.71 and 11.31 degrees are atan(0.1) and atan(0.2): one pellet flies straight
        // ahead and two fan out to each side.
        var expected = new[] { -11.31f, -5.71f, 0f, 5.71f, 11.31f };
        for (int i = 0; i < 5; i++) Assert.Equal(expected[i], angles[i], 0.2f);
    }

    [Fact]
    public void ASineBulletWobblesAcrossItsLine()
    {
        var bullet = Shoot(Find<CompanionGun>().projectileRB, 0, 20);
        // Records y on each of ten single frames to follow the wobble frame by frame.
        var ys = Enumerable.Range(0, 10).Select(_ => { Engine.Frame(); return bullet.transform.position.y; }).ToList();

        Assert.Equal(5f, bullet.transform.position.x, 0.1f);
        // Every sample stays within 0.24 of the launch line, yet the spread of more than 0.1 shows
        // that it does move across that line.
        Assert.All(ys, y => Assert.Equal(20f, y, 0.24f));
        Assert.True(ys.Max() - ys.Min() > 0.1f);
    }

    [Fact]
    public void AFlameGrowsAsItFliesAndLeavesAPuff()
    {
        var flame = Shoot(GunOf("FollowingEnemy"), 0, 20);

        Do("wait 0.5");
        // Half a second in, the flame has grown to scale 4 and covered about 3.75 units.
        Assert.Equal(4f, flame.transform.localScale.x, 0.05f);
        Assert.Equal(3.75f, flame.transform.position.x, 0.15f);
        Do("wait 0.4");

        // By 0.9 seconds the flame is gone and has left one Impact clone, whose scale lies between
        // 0.5 and 1.
        Assert.True(flame == null);
        Assert.InRange(Object.FindObjectsOfType<Transform>().Single(t => t.name == "Impact(Clone)").localScale.x, 0.5f, 1f);
    }

    [Fact]
    public void ABeamStretchesToTheFirstWallOrItsFullLengthAndEndsInAnImpact()
    {
        Transform Beam(float x, float y, float angle)
        {
            // Each beam is parented to its own emitter, so the beam is child 0 and the impact it
            // leaves under the emitter is child 1.
            var emitter = new GameObject("Emitter") { transform = { position = new Vector3(x, y, 0), rotation = Quaternion.Euler(0, 0, angle) } }.transform;
            Object.Instantiate(PlayerGun(2).gameObject, emitter.position, emitter.rotation).transform.parent = emitter;
            return emitter;
        }
        var free = Beam(0, 20, 0);
        var walled = Beam(9, -8, -90);

        Do("wait 0.1");

        // The beam fired east from (0, 20) meets nothing and stretches to its full length of 8;
        // the one fired down from (9, -8) stops 3 units along at a wall, where its impact sits.
        Assert.Equal(8f, free.GetChild(0).localScale.x, 0.01f);
        Assert.Equal(3f, walled.GetChild(0).localScale.x, 0.01f);
        Assert.Equal("Impact(Clone)", walled.GetChild(1).name);
        Assert.Equal(3f, walled.GetChild(1).localPosition.x, 0.01f);
    }

    [Fact]
    public void AGuidedRocketSteersTowardItsTarget()
    {
        var rocket = Shoot(Enemy("Captain").bossGuns[3].GetComponent<EnemyGun>().projectileRB, 6, 3, 180);
        var body = rocket.GetComponent<Rigidbody2D>();

        Do("wait 0.4");

        Assert.True(body.velocity.y < -0.3f, "still flies " + body.velocity);
        // The nose (transform.right) points along the velocity, so the rocket turns as it steers.
        Assert.Equal(Angle(body.velocity), Angle(rocket.transform.right), 0);
    }

    [Fact]
    public void WallsAndShieldsRemoveABulletAtOnceWithAnImpact()
    {
        // Activates the boss shield so that the shot fired west from x 80.8 meets it.
        Enemy("Captain").bossShield.SetActive(true);
        var intoWall = Shoot(PlayerGun(0), 9, -12);
        var intoShield = Shoot(PlayerGun(0), 80.8f, 0, 180);
        var intoTrigger = Shoot(PlayerGun(0), -4, 0);

        Engine.Frame();

        Assert.True(intoWall == null && intoShield == null);
        // A trigger collider does not stop a bullet at once: the bullet is still alive after the
        // first frame and is gone after the 0.2-second wait.
        Assert.False(intoTrigger == null);
        // There is exactly one impact each for the wall hit and the shield hit, and none for the
        // trigger.
        Assert.Equal(2, Count("Impact(Clone)"));
        Do("wait 0.2");
        Assert.True(intoTrigger == null);
    }

    [Fact]
    public void AFlakShellBurstsIntoPiecesAndAnExplosion()
    {
        var flak = Shoot(PlayerGun(4), 0, 20, 90);

        Do("wait 2.1");

        Assert.True(flak == null);
        // hazards.Length - 1 pieces, and the impact effect, which for flak is a piece too.
        Assert.Equal(flak.hazards.Length, Count("FlakPiece(Clone)"));
        Assert.Equal(1, Count("Explosion(Clone)"));
    }
}
