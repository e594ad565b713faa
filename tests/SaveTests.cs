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
        Assert.True(Control.firstGameEver);
        Control.Save();
        Control.SavePointsAndGameSettings();

        var other = new GameObject("Other").AddComponent<GlobalControl>();

        Assert.False(other.firstGameEver);
        Object.Destroy(other.gameObject);
    }
}
