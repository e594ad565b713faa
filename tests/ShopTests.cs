/*
 * Exercises the gun shop opened inside a level. Each test sets a points balance, opens the shop,
 * steps through the guns and presses buy. It then reads the shop's labels, Control's points and
 * ownership flags, the inventory and which result panel exists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The in-level gun shop (GunShopScreen).</summary>
public class ShopTests : GameTest
{
    public ShopTests() => EnterLevel();

    /// <summary>
    /// First throws if ShopPanel has no text child of that name, so a renamed label fails the test.
    /// </summary>
    static string Label(string name) => Obj("ShopPanel").GetComponentsInChildren<Text>().First(t => t.name == name).text;
    static InventoryManager Inventory => Find<InventoryManager>();

    void OpenShop(int points)
    {
        // weaponryOn is set first because pressing Shop without it leaves the shop closed, as the
        // first test checks.
        Control.weaponryOn = true;
        Control.xPoints = points;
        Do("press Shop");
    }

    [Fact]
    public void TheShopOpensOnlyOnceTheWeaponryIsOnAndPausesTheGame()
    {
        Do("press Shop");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find<GunShopScreen>().gunShopBarShowed);

        OpenShop(0);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find<GunShopScreen>().blackScreen.activeSelf);

        Do("press Shop");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextAndPreviousShowAGunsStatsNameAndPrice()
    {
        OpenShop(0);

        // Two steps from the first gun reach gun_3 at 500P, and one step back gives gun_2 at 300P.
        Do("click GunShopScreen.SelectNextGun", "click GunShopScreen.SelectNextGun");
        Assert.Equal(Line("gun_3"), Label("GunName"));
        Assert.Equal("500P", Label("Price"));
        Assert.Equal("2", Label("AttackRate"));
        Assert.Equal("3", Label("Damage"));

        Do("click GunShopScreen.SelectPrevGun");
        Assert.Equal(Line("gun_2"), Label("GunName"));
        Assert.Equal("300P", Label("Price"));
        Assert.Equal("1", Label("AttackRate"));
    }

    [Fact]
    public void BuyingWithEnoughPointsUnlocksAndEquipsTheGun()
    {
        OpenShop(1000);
        Do("click GunShopScreen.SelectNextGun", "click GunShopScreen.GetGun");

        Assert.True(Control.gunsAvailable[1]);
        Assert.True(Inventory.guns[1].activeSelf);
        // One step selects the 300-point gun, so 1000 becomes 700.
        Assert.Equal(700, Control.xPoints);
        Assert.NotNull(Obj("Succeed"));
    }

    [Fact]
    public void TooFewPointsSaySoAndThePriceIsCheckedBeforeOwnership()
    {
        Control.gunsAvailable[4] = true;
        // 299 is one short of the 300 price, so the first buy fails for lack of points.
        OpenShop(299);
        Do("click GunShopScreen.SelectNextGun", "click GunShopScreen.GetGun");
        Assert.False(Control.gunsAvailable[1]);
        Assert.Equal(299, Control.xPoints);
        Assert.NotNull(Obj("NoPoints"));

        // Three more steps reach gun 4, which is already owned, yet the result is NoPoints rather
        // than Failure, so the price is checked first.
        Do("click GunShopScreen.SelectNextGun", "click GunShopScreen.SelectNextGun", "click GunShopScreen.SelectNextGun", "click GunShopScreen.GetGun");

        Assert.NotNull(Obj("NoPoints"));
        Assert.Null(Obj("Failure"));
    }

    [Fact]
    public void AnOwnedGunSaysSoAndCostsNothing()
    {
        OpenShop(1000);
        // The first gun is owned from the start, so buying it takes nothing and shows Failure.
        Do("click GunShopScreen.GetGun");

        Assert.Equal(1000, Control.xPoints);
        Assert.NotNull(Obj("Failure"));
        Assert.Null(Obj("Succeed"));
    }

    [Fact]
    public void TheTopUpPanelOpensAndCloses()
    {
        OpenShop(0);
        Do("click GunShopScreen.TopUpWallet");
        var panel = Obj("TopUpPanel").GetComponent<Animator>();
        Assert.Equal("PauseBtnMoveDown", panel.state);

        Do("click GunShopScreen.BackToGunShop");

        Assert.Equal("PauseBtnMoveUp", panel.state);
        Assert.Equal("PauseBtnMoveDown", Obj("ShopPanel").GetComponent<Animator>().state);
    }

    [Fact]
    public void EachGunIsSoldUnderItsOwnName()
    {
        // 2000 points cover all four buys. Each pass moves on one gun and buys it, and the single
        // active inventory gun must carry the label's name without spaces, so "Light Shotgun" maps
        // to "LightShotgun".
        OpenShop(2000);
        foreach (var name in new[] { "Shotgun", "Laser", "Light Shotgun", "Flak Cannon" })
        {
            Do("click GunShopScreen.SelectNextGun", "click GunShopScreen.GetGun");
            Assert.Equal(name, Label("GunName"));
            Assert.Equal(name.Replace(" ", ""), Inventory.guns.Single(gun => gun.activeSelf).name);
        }
    }
}
