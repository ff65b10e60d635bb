// Shared helper of the SDK stand-ins (no outside package): runs an action some frames later on the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
    internal static class Later
    {
        static readonly object gate = new object();
        static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
        static bool hooked;
        static int lastFrame;

        /// <summary>Runs the action in Engine.FrameUpdate, the given number of frames from now (at least one).</summary>
        public static void Run(int frames, Action action)
        {
            lock (gate)
            {
                if (!hooked)
                {
                    Engine.FrameUpdate += Tick;
                    hooked = true;
                }
                DropIfReset();
                pending.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(1, frames), action));
            }
        }

        // Engine.Reset starts the frame count again: what a former world asked for is dropped.
        static void DropIfReset()
        {
            if (Time.frameCount < lastFrame) pending.Clear();
            lastFrame = Time.frameCount;
        }

        static void Tick()
        {
            var due = new List<Action>();
            lock (gate)
            {
                DropIfReset();
                foreach (var entry in pending)
                    if (entry.Key <= Time.frameCount) due.Add(entry.Value);
                pending.RemoveAll(entry => entry.Key <= Time.frameCount);
            }
            foreach (var action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
