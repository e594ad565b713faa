/*
 * Tests the objects the player uses in Level2: first-aid kits, shields, stat pickups, a gun
 * pickup, lockers, computers, gates, and the text dump from GameHost.State. The constructor enters
 * the level and waits 2.5 s before each test. Use walks the player in a straight line to a level
 * coordinate, at 6 units a second, and presses Iteract there. A series of Use calls therefore
 * walks from one object to the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class InteractTests : GameTest
{
    public InteractTests()
    {
        EnterLevel();
        Do("wait 2.5");
    }

    /// <summary>Walks in a straight line to x, y and presses Iteract there.</summary>
    void Use(float x, float y, bool press = true)
    {
        // The offset is taken from the player's current position, so each walk starts where the
        // last one ended.
        WalkBy(new Vector2(x, y) - (Vector2)Find<PlayerController>().transform.position);
        if (press) Do("press Iteract");
    }

    [Fact]
    public void NearAFirstAidKitAPromptShowsAndIteractHealsThePlayer()
    {
        Control.healthPoints = 100;
        // The walk stops at the kit without pressing, so the prompt arrow showing the kit's line
        // can be read first.
        Use(0, 6, press: false);

        Assert.Equal(Line("firstaidkit"), Obj("Arrow(Clone)").GetComponentInChildren<TextMesh>().text);
        Do("press Iteract", "wait 1");

        // Starting from 100 health, the kit adds 50 and is then used up.
        Assert.Equal(150, Control.healthPoints);
        Assert.Null(Obj("FirstAidKit"));
    }

    [Fact]
    public void AFirstAidKitIsKeptAtFullHealthAndHealsOnlyUpToTheMaximum()
    {
        // At the starting health of 200 the kit is not used up, and the player speaks one of the
        // john_healed_ lines.
        Use(0, 6);
        Do("wait 1");
        Assert.NotNull(Obj("FirstAidKit"));
        Assert.True(SaysOneOf("john_healed_"));

        Control.healthPoints = 180;
        Do("press Iteract");

        // From 180 the kit is capped at the 200 maximum, so only 20 is added and the floating text
        // shows +20.
        Assert.Equal(200, Control.healthPoints);
        Assert.Equal("+20", Obj("FirstAidPoint(Clone)").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void APowerShieldIsRefusedWhileOneIsHeld()
    {
        // While a shield is already held, the player refuses the second one with a
        // john_has_shield_ line. After the flag is cleared, pressing again takes the shield.
        Control.shieldButtonOn = true;
        Use(6, 6);
        Do("wait 1");
        Assert.NotNull(Obj("PowerShield"));
        Assert.True(SaysOneOf("john_has_shield_"));

        Control.shieldButtonOn = false;
        Do("press Iteract", "wait 1");

        Assert.True(Control.shieldButtonOn);
        Assert.Null(Obj("PowerShield"));
    }

    [Fact]
    public void PickupsExtendHealthAndAddPointsFireRateAndSpeed()
    {
        var pistol = Find<Gun>();
        Control.healthPoints = 150;
        // These are four pickups in a row. Together they raise the maximum from 200 to 225, health
        // from 150 to 175, and points to 300. They also set the pistol's time between shots to 0.2
        // and the move speed to 6.22.
        Use(3, 6);
        Use(9, 6);
        Use(12, 6);
        Use(15, 6);

        Assert.Equal(225, Control.maxHealthPoints);
        Assert.Equal(175, Control.healthPoints);
        Assert.Equal(300, Control.xPoints);
        Assert.Equal(0.2f, pistol.timeBetweenShots, 0.0001f);
        Assert.Equal(6.22f, Control.moveSpeed, 0.0001f);
    }

    [Fact]
    public void AGunPickupShowsItsStatsAndIsTakenIntoTheInventory()
    {
        // Standing next to the gun pickup shows its stats panel. Pressing at (18, -6) then takes
        // it.
        Use(18, -4, press: false);
        Assert.Equal("1", Find<GunDescriptionPanel>().AttackRate.text);
        Assert.Equal("3", Find<GunDescriptionPanel>().Damage.text);

        Use(18, -6);
        Do("wait 1");

        Assert.True(Control.gunsAvailable[1]);
        // Find returns the shotgun here, not the pistol found earlier, so the taken gun is the one
        // now in use.
        Assert.Equal("Shotgun", Find<Gun>().name);
        Assert.Null(Obj("ShotgunPickup"));
    }

    [Fact]
    public void LockersBoxesAndComputersOpenAndTheWeaponryComputerTurnsOnTheShop()
    {
        // The locker is at x 0 and the box at x 3. Each of them drops an item at its own position.
        Use(0, -6);
        Use(3, -6);
        // For each object, the MeshRenderer of its first child must be enabled once it has been
        // used.
        foreach (var (name, x) in new[] { ("Computer", 6f), ("WeaponryComputer", 12f), ("EasterEgg", 15f) })
        {
            Use(x, -6);
            Assert.True(Obj(name).GetComponentInChildren<MeshRenderer>().enabled, name);
        }
        Do("wait 0.1");

        // The positions are sorted because FindObjectsOfType gives no fixed order.
        var items = Object.FindObjectsOfType<Transform>().Where(t => t.name == "LockerItem(Clone)").Select(t => t.position.x).OrderBy(x => x);
        Assert.Equal(new[] { 0f, 3f }, items);
        Assert.True(Obj("Box").GetComponent<Animator>().GetBool("isOpened"));
        Assert.True(Control.weaponryOn);
        Assert.NotNull(Obj("GunShopButton"));
    }

    [Fact]
    public void TheGateUnlockerOpensOnlyGatesOfItsNumberAndALockedGateSaysSo()
    {
        // The unlocker at (9, -6) unlocks Gate1 only and puts a GateMarker under it as child 1.
        Use(9, -6);
        Assert.False(Obj("Gate1").GetComponent<Gates>().gateLocked);
        Assert.True(Obj("Gate2").GetComponent<Gates>().gateLocked);
        Assert.Equal("GateMarker(Clone)", Obj("Gate1").transform.GetChild(1).name);

        // Pressing at the still-locked Gate2 plays the Locked clip and enables a renderer under
        // the gate.
        Use(12, -10);

        Assert.Equal("Locked", SoundManager.instance.efxSource.clip.name);
        Assert.True(Obj("Gate2").GetComponentInChildren<MeshRenderer>().enabled);
    }

    [Fact]
    public void AnUnlockedGateOpensWhileThePlayerIsNearAndShutsWhenHeLeaves()
    {
        var gate = Obj("Gate1");
        gate.GetComponent<Gates>().gateLocked = false;

        // At y -10.8, next to Gate1, the gate turns passable: untagged, on layer 0. At y -8 it is
        // back on the Walls tag and layer.
        Use(9, -10.8f, press: false);
        Do("wait 0.6");
        Assert.Equal(("Untagged", 0), (gate.tag, gate.layer));

        Use(9, -8, press: false);
        Do("wait 0.6");
        Assert.Equal(("Walls", Scenes.WallsLayer), (gate.tag, gate.layer));
    }

    [Fact]
    public void StateShowsUsedObjectsDroppedItemsGatesTheBossAndOpenPanels()
    {
        Use(0, -6);
        Use(9, -6);
        // State returns one text line per object. The test matches whole lines, including the two
        // spaces before "used".
        var state = GameHost.State();
        Assert.Contains("object Locker locker at (0.00, -6.00, 0.00)  used\n", state);
        Assert.Contains("object Box box at (3.00, -6.00, 0.00)\n", state);
        Assert.Contains("item LockerItem(Clone) at (0.00, -6.00, 0.00)\n", state);
        Assert.Contains("gate Gate1 unlocked shut\ngate Gate2 locked shut\n", state);
        Assert.Contains("boss Captain gun BossGun0  shield down\n", state);
        // No panel lines appear until the pause screen is opened.
        Assert.DoesNotContain("panel ", state);

        Do("press Pause");
        Assert.Contains("panel PauseButtons\n", GameHost.State());
    }
}
