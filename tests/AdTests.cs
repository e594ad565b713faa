/*
 * Drives the game's ad flow end to end: it presses donate-bar buttons and checks the commands the
 * activity receives, feeds Java-side messages back in, and reads the points and settings file that
 * result. RestartWithSwitches serves a switches JSON over HTTP on a free local port, points
 * WWW_BASE_URL at it and boots a fresh GameHost, so the flags read at start come from that file.
 * Static state (the activity's received list, the Const ad flags, the console and the environment
 * variable) is shared between tests, so the constructor and Dispose reset it around each one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.unity3d.player;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AdTests : GameTest
{
    HttpListener server;
    /// <summary>
    /// Collects console output while a restarted game runs; AnUnknownGameLeavesTheFlagsAsTheyWere
    /// reads the logged server reply from it.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Kept so Dispose can restore the real console after RestartWithSwitches has redirected it.
    /// </summary>
    readonly TextWriter console = Console.Out;
    static AdActivity Activity => UnityPlayer.currentActivity;

    /// <summary>
    /// The activity is static, so commands recorded by an earlier test are cleared here; otherwise
    /// the Contains and Last checks could match stale entries.
    /// </summary>
    public AdTests() => Activity.received.Clear();

    /// <summary>Runs the ad-switch stand-in on a free port with these switches, then starts the game again.</summary>
    void RestartWithSwitches(string json)
    {
        // Binding to port 0 makes the OS pick a free port; it is read and released at once so the
        // switch server can bind the same number.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string file = Path.Combine(dataPath, "switches.json");
        File.WriteAllText(file, json);
        server = AdSwitchServer.Start(port, file);
        // This is set before the new GameHost is built, so the game's request goes to this server;
        // Dispose clears it again.
        Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:" + port);
        Console.SetOut(log);
        host = new GameHost(dataPath);
        // A short wait lets the game fetch and apply the switches before the test asserts on
        // Const.
        Do("wait 0.1");
    }

    void OpenDonateBar() => Do("wait 0.1", "click MenuScreen.Shop", "click MenuScreen.DonateMenu");

    void Press(string button)
    {
        Do("click " + button);
    }

    [Fact]
    public void OnlyACompletedVideoGrantsTheThousandPoints()
    {
        OpenDonateBar();
        // With videoCompleted still false, the press sends command 6 but grants nothing, so the
        // points stay at 0.
        Press("Adbutton2");
        Assert.Contains("{\"cmd\":\"6\"}", Activity.received);
        Assert.Equal(0, Control.xPoints);

        AdActivity.videoCompleted = true;
        Press("Adbutton2");

        Assert.Equal(1000, Control.xPoints);
        // The grant is also written to gameSettings.dat, not only held in Control.
        Assert.Contains("\"xPoints\":1000", File.ReadAllText(dataPath + "/gameSettings.dat"));
    }

    [Fact]
    public void EverySecondVideoOfButton3GrantsAndTheCountSurvivesARestart()
    {
        AdActivity.videoCompleted = true;
        OpenDonateBar();
        // The first completed video only raises the button3 count to 1 in PlayerPrefs; no points
        // are granted yet.
        Press("Adbutton3");
        Assert.Equal(0, Control.xPoints);
        Assert.Equal(1, PlayerPrefs.GetInt("button3"));

        // A fresh GameHost restarts the game; the count of 1 read back makes this second video the
        // granting one, worth 2500.
        host = new GameHost(dataPath);
        OpenDonateBar();
        Press("Adbutton3");

        Assert.Equal(2500, Control.xPoints);
        Assert.Equal(2, PlayerPrefs.GetInt("button3"));
    }

    [Fact]
    public void ANullMessageIsIgnoredAndALaterSuccessStillRewards()
    {
        OpenDonateBar();
        Press("Adbutton2");

        // The literal text null is not taken as a result; the pending callback keeps waiting until
        // the flagged success below.
        AdsManagerInfo.Instance.ReceiveJavaMessage("null");
        Assert.Equal(0, Control.xPoints);

        AdsManagerInfo.Instance.ReceiveJavaMessage("{\"cmd\":\"6\",\"flag\":\"1\"}");
        Assert.Equal(1000, Control.xPoints);
    }

    [Fact]
    public void AVideoRewardSentFromTheJavaThreadIsGrantedOnTheMainThreadAtTheNextFrame()
    {
        Do("wait 0.1");
        int mainThread = Environment.CurrentManagedThreadId, grantedOn = 0;
        // grantedOn stays 0 until the callback runs; managed thread ids are positive, so 0 means
        // it has not been called.
        AdsManagerInfo.Instance.PlayAdsVideo(() => grantedOn = Environment.CurrentManagedThreadId);

        var javaThread = new Thread(() => new ExActivityListener().sendToUnity("{\"cmd\":\"6\",\"flag\":\"1\"}"));
        javaThread.Start();
        javaThread.Join();
        // Even after the Java thread has finished, the reward is still queued and has not been
        // granted on that thread.
        Assert.Equal(0, grantedOn);
        Engine.Frame();

        Assert.Equal(mainThread, grantedOn);
    }

    [Fact]
    public void TheServersSwitchesSetTheAdFlags()
    {
        // Set to true first, so the false afterward shows that the server's switches overwrote it.
        Const.autoVedio = true;
        RestartWithSwitches("{\"1079/1117\":{\"status\":\"1\",\"data\":{\"1002\":{\"status\":\"1\"},\"1011\":{\"status\":\"1\"},\"1014\":{\"status\":\"0\"}}}}");

        Assert.True(Const.adShow);
        Assert.True(Const.permanent_banner);
        Assert.True(Const.forceToExit);
        Assert.False(Const.autoVedio);
    }

    [Fact]
    public void AnUnknownGameLeavesTheFlagsAsTheyWere()
    {
        // Set to true first, because a game key with no entry must leave it untouched.
        Const.permanent_banner = true;
        RestartWithSwitches("{\"1/2\":{\"status\":\"1\",\"data\":{\"1002\":{\"status\":\"0\"},\"1011\":{\"status\":\"1\"}}}}");

        Assert.False(Const.adShow);
        Assert.True(Const.permanent_banner);
        Assert.False(Const.forceToExit);
        // The log shows that the server answered this game with status 0.
        Assert.Contains("-> {\"status\":\"0\"}", log.ToString());
    }

    [Fact]
    public void PauseAndShieldAskForInterstitials()
    {
        EnterLevel(3);
        Do("click PauseScreen.PauseGame");
        Assert.Equal("{\"cmd\":\"7\"}", Activity.received.Last());

        // Cleared so the next Last check can only see the command sent by the shield click, not
        // the one sent on pause.
        Activity.received.Clear();
        Do("click PauseScreen.ResumeGame", "click LevelManager.AcivateShield");
        Assert.Equal("{\"cmd\":\"7\"}", Activity.received.Last());
    }

    [Fact]
    public void EscapeQuitsAndSavesTheSettings()
    {
        Control.xPoints = 42;
        Do("key Escape");

        Assert.True(Engine.QuitRequested);
        Assert.Contains("\"xPoints\":42", File.ReadAllText(dataPath + "/gameSettings.dat"));
    }

    public override void Dispose()
    {
        Console.SetOut(console);
        server?.Stop();
        Environment.SetEnvironmentVariable("WWW_BASE_URL", null);
        // The flags are static and the switches tests change them, so they go back to false before
        // the next test.
        Const.adShow = Const.permanent_banner = Const.forceToExit = Const.autoVedio = false;
        base.Dispose();
    }
}
