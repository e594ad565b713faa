/*
 * Tests the options buttons on the main menu: graphics, sound, music, joystick lock and
 * difficulty. Each toggle is clicked twice to check both directions, through the GlobalControl
 * flags, the sprite name of the button's icon and the description text. The constructor waits 0.1
 * s so the menu is running before the first click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : GameTest
{
    /// <summary>
    /// Finds the Image by object name and returns the name of its sprite.
    /// </summary>
    static string Icon(string name) => Object.FindObjectsOfType<Image>().Single(i => i.name == name).sprite.name;

    public OptionsTests() => Do("wait 0.1");

    static Text Description => Find<Options>().buttonDescription.GetComponent<Text>();

    [Fact]
    public void GraphicsToggleFlipsQualityIconAndDescription()
    {
        Do("click Options.OptimizeGraphics");
        // Optimized graphics means quality level 1, and the normal setting is 0.
        Assert.Equal(1, Control.qualityLevel);
        Assert.True(Control.graphicsOptimized);
        Assert.Equal("GraphicsLow", Icon("Graphics"));
        Assert.True(Description.gameObject.activeSelf);
        // The description is compared with fixed strings rather than through Line.
        Assert.Equal("较低的图形设置", Description.text);

        Do("click Options.OptimizeGraphics");
        Assert.Equal(0, Control.qualityLevel);
        Assert.False(Control.graphicsOptimized);
        Assert.Equal("GraphicsHigh", Icon("Graphics"));
        Assert.Equal("较高的图形设置", Description.text);
    }

    [Fact]
    public void SoundToggleMutesAndRestoresWithItsIcon()
    {
        Do("click Options.SwichOffSounds");
        Assert.Equal(0f, Control.sounds);
        Assert.True(Control.soundsOff);
        Assert.Equal("SoundOff", Icon("Sound"));
        // Turning sounds off also sets AudioListener.volume to 0.
        Assert.Equal(0f, AudioListener.volume);

        Do("click Options.SwichOffSounds");
        Assert.Equal(1f, Control.sounds);
        Assert.False(Control.soundsOff);
        Assert.Equal("SoundOn", Icon("Sound"));
    }

    [Fact]
    public void MusicToggleStopsAndRestoresTheMusicWithItsIcon()
    {
        Do("click Options.SwichOffMusic");
        Assert.False(Control.music);
        Assert.True(Control.musicOff);
        Assert.Equal("MusicOff", Icon("Music"));
        // Turning music off disables the level music component, and turning it on enables it
        // again.
        Assert.False(Control.levelMusic.enabled);

        Do("click Options.SwichOffMusic");
        Assert.True(Control.music);
        Assert.Equal("MusicOn", Icon("Music"));
        Assert.True(Control.levelMusic.enabled);
    }

    [Fact]
    public void LockJoystickFlipsTheSettingWithTheLocalizedText()
    {
        // The game starts with the joystick pinned.
        Assert.True(Control.joystickStaysInFixedPosition);

        Do("click Options.LockJoystick");
        Assert.False(Control.joystickStaysInFixedPosition);
        Assert.Equal("JoystickFree", Icon("Joystick"));
        Assert.Equal(Line("joystickUnpined"), Description.text);
        Assert.True(Description.gameObject.activeSelf);

        Do("click Options.LockJoystick");
        Assert.True(Control.joystickStaysInFixedPosition);
        Assert.Equal("JoystickLocked", Icon("Joystick"));
        Assert.Equal(Line("joystickPined"), Description.text);
    }

    [Fact]
    public void DifficultyButtonsStoreOneTwoOrThree()
    {
        // Normal, 2, is the starting difficulty. Each button writes 1, 2 or 3 to the PlayerPrefs
        // key that levels read.
        Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
        Do("click Options.SetGameEasy");
        Assert.Equal(1, PlayerPrefs.GetInt("difficulty"));
        Do("click Options.SetGameHardcore");
        Assert.Equal(3, PlayerPrefs.GetInt("difficulty"));
        Do("click Options.SetGameNormal");
        Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
    }
}
