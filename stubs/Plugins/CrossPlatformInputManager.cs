// Stand-in for the cross-platform input plug-in: virtual buttons that on-screen controls press and
// release; a press is seen by GetButtonDown on the frame after SetButtonDown.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, int> pressedFrame = new Dictionary<string, int>();
        static readonly HashSet<string> held = new HashSet<string>();

        public static void SetButtonDown(string name)
        {
            if (held.Add(name)) pressedFrame[name] = Time.frameCount;
        }

        public static void SetButtonUp(string name) => held.Remove(name);

        public static bool GetButton(string name) => held.Contains(name);

        public static bool GetButtonDown(string name) => pressedFrame.TryGetValue(name, out var f) && f == Time.frameCount - 1;

        /// <summary>Lets go of every button, for a fresh run (Engine.Reset).</summary>
        internal static void Reset()
        {
            pressedFrame.Clear();
            held.Clear();
        }
    }
}
