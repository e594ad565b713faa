/*
 * Pauses level 3 and presses the share button while console output is captured. It then checks the
 * screenshot file, the share line logged for it and the state of the pause overlay afterwards.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareTests : GameTest
{
    [Fact]
    public void SharingFromThePauseScreenHandsAScreenshotToTheShareSheetAndRestoresTheOverlay()
    {
        EnterLevel(3);
        Do("click PauseScreen.PauseGame");
        var pause = Find<PauseScreen>();
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Do("click ShareButton.ClickShare"); }
        finally { Console.SetOut(console); }

        string file = Path.Combine(Application.temporaryCachePath, "Ailment_screenshot.png");
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, File.ReadAllBytes(file).Take(8));
        Assert.Contains("NativeShare: file=" + file + " ", log.ToString());
        Assert.All(pause.blackScreen.GetComponentsInChildren<Text>(), t => Assert.True(t.enabled, t.name));
        // The logo is left out here because it is expected to be hidden, as checked below.
        Assert.All(pause.blackScreen.GetComponentsInChildren<Image>().Where(i => i.gameObject != pause.ailmentLogo),
            i => Assert.True(i.enabled, i.name));
        Assert.False(pause.ailmentLogo.GetComponent<Image>().enabled);
        Assert.Equal(0, Time.timeScale);
    }
}
