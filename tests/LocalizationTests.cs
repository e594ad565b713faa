/*
 * Tests Locale and its Localize components on UI Text and TextMesh. The first test resets the
 * language, so the first Localize to run has to load it. The others switch language through
 * LocalizeBase.SetCurrentLanguage and check the refreshed texts and unknown keys.
 */
using System.Linq;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : GameTest
{
    static Text Label(string name) => Object.FindObjectsOfType<Text>().Single(t => t.name == name);

    [Fact]
    public void TheFirstLocalizedTextLoadsThePlayersLanguageAndUnknownKeysKeepTheirText()
    {
        // With the flag cleared and the strings emptied, the new Localize has to load the player's
        // language itself.
        Locale.currentLanguageHasBeenSet = false;
        Locale.CurrentLanguageStrings.Clear();
        var canvas = Label("Title").transform.parent;
        var line = new GameObject("Line", typeof(RectTransform));
        line.transform.SetParent(canvas, false);
        line.AddComponent<Text>().text = "?";
        line.AddComponent<Localize>().localizationKey = "joystickPined";

        Do("wait 0.1");

        Assert.Equal("English", Locale.CurrentLanguage);
        Assert.Equal("English", PlayerPrefs.GetString("language"));
        Assert.Equal("Joystick pinned:\nit stays in one place.", line.GetComponent<Text>().text);
        Assert.Equal("Outpost", Label("Title").text);
    }

    [Fact]
    public void ALanguageWithoutAColumnGetsTheFirstOneAndTheTextsAreRefreshed()
    {
        Do("wait 0.1");
        var title = Label("Title");
        title.GetComponent<Localize>().localizationKey = "firstaidkit";

        // German has no column, so the first column's texts are used. The current language is
        // still reported as German.
        LocalizeBase.SetCurrentLanguage(SystemLanguage.German);

        Assert.Equal("First aid kit", title.text);
        Assert.Equal("German", Locale.CurrentLanguage);
        Assert.Equal(SystemLanguage.German, Locale.PlayerLanguage);
        // GetLocalizedString gives an empty string for an unknown key, while the Localize
        // components keep their own text.
        Assert.Equal(string.Empty, LocalizeBase.GetLocalizedString("no_such_key"));
        // Locale is static, so English is set back before the test ends.
        LocalizeBase.SetCurrentLanguage(SystemLanguage.English);
    }

    [Fact]
    public void LocalizeMeshTextShowsItsLineAndKeepsItsTextForAnUnknownKey()
    {
        // English is set first, so the expected texts do not depend on the language another test
        // left behind.
        LocalizeBase.SetCurrentLanguage(SystemLanguage.English);
        TextMesh Mesh(string key)
        {
            var go = new GameObject("Mesh " + key);
            var mesh = go.AddComponent<TextMesh>();
            mesh.text = "own";
            go.AddComponent<LocalizeMeshText>().localizationKey = key;
            return mesh;
        }
        var known = Mesh("levelname3");
        var unknown = Mesh("no_such_key");

        // The wait lets both components run before their texts are read.
        Do("wait 0.1");

        Assert.Equal("Level 3\nCargo Hold", known.text);
        Assert.Equal("own", unknown.text);
    }
}
