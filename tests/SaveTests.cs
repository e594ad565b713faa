/*
 * Checks how GlobalControl persists data. Player progress goes to playerSettings.dat through Save,
 * Load and ResetSaved. Points and game settings go to gameSettings.dat through
 * SavePointsAndGameSettings and its reset, and they are also written on quit and on pause. Some
 * tests create a second GlobalControl to read what the shared one wrote, and one checks that
 * settings reach the engine each frame.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SaveTests : GameTest
{
    [Fact]
    public void SaveThenLoadIntoAnotherControlGivesBackThePlayersData()
    {
        Control.healthPoints = 120;
        Control.savedLevel = "Level3";
        Control.gunsAvailable[2] = true;
        Control.Save();

        var other = new GameObject("Other").AddComponent<GlobalControl>();
        // The arrays are set before Load, so the gun at index 2 read below exists on the new
        // component.
        other.gunsAvailable = new bool[22];
        other.companionsAvailable = new bool[4];
        other.compHealthPoints = new int[4];
        other.Load();

        Assert.Contains("\"savedLevel\":\"Level3\"", File.ReadAllText(dataPath + "/playerSettings.dat"));
        Assert.Equal(120, other.healthPoints);
        Assert.Equal("Level3", other.savedLevel);
        Assert.True(other.gunsAvailable[2]);
    }

    [Fact]
    public void AControlCreatedWhenBothFilesExistIsNotAFirstGame()
    {
        // A fresh data folder counts as a first game. Once both files are written, a newly created
        // control sees them and reports otherwise.
        Assert.True(Control.firstGameEver);
        Control.Save();
        Control.SavePointsAndGameSettings();

        var other = new GameObject("Other").AddComponent<GlobalControl>();

        Assert.False(other.firstGameEver);
        Object.Destroy(other.gameObject);
    }

    [Fact]
    public void ResetSavedDeletesProgressButKeepsTheFirstGunAndRefillsCompanions()
    {
        Control.gunsAvailable[3] = true;
        Control.companionsAvailable[0] = true;
        Control.compHealthPoints[0] = 40;
        Control.healthPoints = 30;
        Control.Save();

        Control.ResetSaved();

        Assert.False(File.Exists(dataPath + "/playerSettings.dat"));
        Assert.True(Control.gunsAvailable[0]);
        Assert.False(Control.gunsAvailable[3]);
        Assert.False(Control.companionsAvailable[0]);
        // Every companion's health returns to 1500 and the player's to 200, while gun 0 stays
        // unlocked.
        Assert.All(Control.compHealthPoints, hp => Assert.Equal(1500, hp));
        Assert.Equal(200, Control.healthPoints);
    }

    [Fact]
    public void SettingsSavedOnQuitAreBackAfterARestart()
    {
        Control.xPoints = 777;
        Control.qualityLevel = 1;
        Control.sounds = 0f;
        Control.music = false;
        Control.joystickStaysInFixedPosition = false;
        Do("quit");

        // Quitting writes the settings, and a new host over the same data folder then reads them
        // back as after a restart.
        host = new GameHost(dataPath);

        Assert.Equal(777, Control.xPoints);
        Assert.Equal(1, Control.qualityLevel);
        Assert.Equal(0f, Control.sounds);
        Assert.False(Control.music);
        Assert.False(Control.joystickStaysInFixedPosition);
    }

    [Fact]
    public void PointsEarnedSinceTheLastSaveAreSavedAndKeptWhenTheAppIsPaused()
    {
        Control.SavePointsAndGameSettings();
        // The points are raised after the save, so only the pause event can have written 555 to
        // the file.
        Control.xPoints = 555;

        Engine.SendApplicationPause(true);

        Assert.Equal(555, Control.xPoints);
        Assert.Contains("\"xPoints\":555", File.ReadAllText(dataPath + "/gameSettings.dat"));
    }

    [Fact]
    public void SettingsAreAppliedToTheEngineEveryFrame()
    {
        Control.qualityLevel = 1;
        Control.sounds = 0.25f;
        Control.music = false;
        // The 0.1-second wait runs frames, so the values reach QualitySettings, AudioListener and
        // the music source.
        Do("wait 0.1");

        Assert.Equal(1, QualitySettings.level);
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.False(Control.levelMusic.enabled);

        Control.music = true;
        Control.sounds = 1f;
        Do("wait 0.1");
        Assert.True(Control.levelMusic.enabled);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void ResetSavedPointsAndGameSettingsDeletesTheSettingsFile()
    {
        Control.xPoints = 500;
        Control.joystickStaysInFixedPosition = false;
        Control.SavePointsAndGameSettings();

        Control.ResetSavedPointsAndGameSettings();

        Assert.False(File.Exists(dataPath + "/gameSettings.dat"));
        Assert.Equal(0, Control.xPoints);
        // Deleting the file also puts points back to 0 and the joystick flag back to true.
        Assert.True(Control.joystickStaysInFixedPosition);
    }
}
