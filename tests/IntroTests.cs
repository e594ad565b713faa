/*
 * Tests the two timed scenes. The intro in Level0 types its line letter by letter and then gives
 * way to Level1. The Credits play the menu music and return to MainMenu. Each test checks the
 * scene just before and just after its switch time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class IntroTests : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void TheIntroTypesLetterByLetterThenLoadsLevel1At24Seconds()
    {
        Do("click MenuScreen.StartNewGame");
        var intro = Find<AutotypeText>().GetComponent<Text>();
        string full = Line("cinematic");

        Do("wait 2.9");
        // Nothing is typed for the first 2.9 s.
        Assert.Equal("", intro.text);
        Do("wait 1");
        int early = intro.text.Length;
        Do("wait 1");
        Assert.InRange(early, 5, 20);
        Assert.InRange(intro.text.Length, early + 8, early + 15);
        // With xUnit's argument order, this checks that the typed text is a prefix of the full
        // line.
        Assert.StartsWith(intro.text, full);

        // The waits add up to 23.8 s, still in Level0. After 0.4 s more, at 24.2 s, Level1 has
        // loaded.
        Do("wait 18.9");
        Assert.Equal("Level0", Scene);
        Do("wait 0.4");
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void TheCreditsPlayTheMenuMusicAndReturnToTheMenuAt42Seconds()
    {
        SceneManager.LoadScene("Credits");
        Do("wait 0.1");
        Assert.Equal(SoundManager.instance.menuMusicTrack, SoundManager.instance.menuMusicSource.clip);
        Assert.True(SoundManager.instance.menuMusicSource.isPlaying);

        // After 41.9 s the Credits still show. By 42.3 s the main menu has loaded.
        Do("wait 41.8");
        Assert.Equal("Credits", Scene);
        Do("wait 0.4");
        Assert.Equal("MainMenu", Scene);
    }
}
