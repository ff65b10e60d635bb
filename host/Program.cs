// The start: does Unity's part for the game. It points persistentDataPath at a data folder,
// registers the scenes, loads the first one and runs frames until Application.Quit, or until the
// process is told to stop, which closes the app as a phone would (so its state is saved).
using System;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0)
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Path.GetFullPath(args[0]));
            }
            Console.WriteLine("[host] data folder: " + Application.persistentDataPath);

            int stop = 0;
            Action<PosixSignalContext> onStop = context => { context.Cancel = true; stop = 1; };
            using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onStop);
            using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onStop);

            Scenes.Register();
            SceneManager.LoadFirstScene(Scenes.Names[SceneType.GDPR]);
            while (!Engine.HasQuit && Volatile.Read(ref stop) == 0)
            {
                Engine.Frame();
                Thread.Sleep((int)(Engine.FrameTime * 1000));
            }
            if (!Engine.HasQuit)
            {
                Engine.Close();
            }
            Console.WriteLine("[host] stopped");
            return 0;
        }
    }
}
