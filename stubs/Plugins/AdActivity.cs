// Stand-in for the phone's Java side: the activity that shows ads. The engine stand-in's Android
// bridge finds these classes by their Java names. Ads are a service that is not rebuilt here: a video
// or interstitial answers "0", not completed, unless a test's own call sets videoCompleted.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static AdActivity currentActivity = new AdActivity();
    }

    public class AdActivity
    {
        /// <summary>Set only by a test's own call; no start, setting or command sets it.</summary>
        public static bool videoCompleted;

        // Command numbers of the protocol between the game and this activity.
        const string Init = "1", Video = "6", Interstitial = "7";

        AndroidJavaProxy listener;
        public readonly List<string> received = new List<string>();

        public void setListener(AndroidJavaProxy proxy) => listener = proxy;

        public void receiveUnityMessage(string message)
        {
            Debug.Log("AdActivity received " + message);
            received.Add(message);
            var command = JsonSerializer.Deserialize<Dictionary<string, string>>(message);
            string cmd = command["cmd"], flag = videoCompleted ? "1" : "0";
            if (cmd == Init) Answer(new Dictionary<string, string> { ["cmd"] = Init });
            if (cmd == Video || cmd == Interstitial) Answer(new Dictionary<string, string> { ["cmd"] = cmd, ["flag"] = flag });
        }

        void Answer(Dictionary<string, string> reply) => listener.Invoke("sendToUnity", new object[] { JsonSerializer.Serialize(reply) });
    }
}
