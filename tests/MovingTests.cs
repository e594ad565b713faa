/*
 * Tests player movement in Level3 through the on-screen stick and a gamepad. The stick is driven
 * by Do lines and directly through its pointer handlers, using PointerEventData positions.
 * BodyFacing is the x scale of the player's first child: 1 for right and -1 for left.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MovingTests : GameTest
{
    static PlayerController Player => Find<PlayerController>();
    static float BodyFacing => Player.transform.GetChild(0).localScale.x;

    [Fact]
    public void TheStickMovesThePlayerAtItsSpeedFacingTheWayItWalks()
    {
        EnterLevel(3);
        // At 6 a second, 1 s to the right ends near x 6. The range leaves room for the start and
        // stop.
        Walk(1, 0, 1);
        Assert.InRange(Player.transform.position.x, 5.5f, 6.5f);
        Assert.InRange(Player.transform.position.y, -0.1f, 0.1f);
        Assert.Equal(1f, BodyFacing);

        // Walking down 0.5 s moves about 3. Vertical movement leaves the facing as it was.
        Walk(0, -1, 0.5f);
        Assert.InRange(Player.transform.position.y, -3.3f, -2.7f);
        Assert.Equal(1f, BodyFacing);

        Walk(-1, 0, 0.5f);
        Assert.InRange(Player.transform.position.x, 2.5f, 3.5f);
        Assert.Equal(-1f, BodyFacing);
        // Once the stick is released the player stops, so x is unchanged after a further 0.5 s.
        Do("wait 0.5");
        Assert.InRange(Player.transform.position.x, 2.5f, 3.5f);
    }

    [Fact]
    public void TheStickGivesADirectionWhileDraggedAndNoneOnceReleased()
    {
        EnterLevel(3);
        var stick = Player.leftJoystick;
        Vector2 centre = stick.transform.position;

        stick.OnPointerDown(new PointerEventData { position = centre });
        // A 50 drag gives a direction of length 0.5.
        stick.OnDrag(new PointerEventData { position = centre + new Vector2(50, 0) });
        Assert.True(stick.touched);
        Assert.Equal(new Vector3(0.5f, 0, 0), stick.GetInputDirection());
        // A 300 drag is limited to length 1.
        stick.OnDrag(new PointerEventData { position = centre + new Vector2(0, 300) });
        Assert.Equal(new Vector3(0, 1, 0), stick.GetInputDirection());

        stick.OnPointerUp(new PointerEventData { position = centre });
        Assert.False(stick.touched);
        Assert.Equal(Vector3.zero, stick.GetInputDirection());
    }

    [Fact]
    public void ThePinnedStickStaysWhileTheFreeOneJumpsToTheTouch()
    {
        EnterLevel(3);
        var stick = Player.leftJoystick;
        Vector3 home = stick.transform.position;
        // The touch is 200 to the right of the stick. A pinned stick stays put and reads (1, 0,
        // 0). A free stick jumps under the touch and reads zero, since the touch is then at its
        // centre.
        var touch = new PointerEventData { position = new Vector2(home.x + 200, home.y) };

        stick.OnPointerDown(touch);
        Assert.Equal(home, stick.transform.position);
        Assert.Equal(new Vector3(1, 0, 0), stick.GetInputDirection());
        stick.OnPointerUp(touch);

        // The joystick starts out pinned, and LockJoystick turns that off.
        Do("click PauseScreen.PauseGame", "click PauseScreen.Options", "click Options.LockJoystick", "click PauseScreen.ResumeGame");
        Assert.False(Control.joystickStaysInFixedPosition);
        stick.OnPointerDown(touch);
        Assert.Equal(new Vector3(home.x + 200, home.y, home.z), stick.transform.position);
        Assert.Equal(Vector3.zero, stick.GetInputDirection());
    }

    [Fact]
    public void AGamepadMovesThePlayerUnlessTheStickIsTouched()
    {
        EnterLevel(3);
        // With a joystick name set and Horizontal at 1, the gamepad pushes the player right.
        Input.SetJoystickNames("pad", "");
        Input.SetAxis("Horizontal", 1);
        Do("wait 2.5");
        float x = Player.transform.position.x;
        Do("wait 1");
        // Measured after the first 2.5 s, one more second moves about 6.
        Assert.InRange(Player.transform.position.x - x, 5.5f, 6.5f);

        // The touched stick takes over from the pad: x changes little while y drops by about 3.
        Do("stick 0 -1", "wait 0.5");
        Assert.InRange(Player.transform.position.x - x, 5.5f, 6.8f);
        Assert.InRange(Player.transform.position.y, -3.3f, -2.7f);
    }
}
