// The host's part of the start: declares the game's scenes, seeds the account server's Guest
// account, loads scene 0 and runs frames until Application.Quit or --seconds N of game time,
// printing the log; then the game is closed as its window would be (PlayerPrefs are written).
using System;
using System.Globalization;
using Combu;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            float seconds = 10f;
            int i = Array.IndexOf(args, "--seconds");
            if (i >= 0 && i + 1 < args.Length) seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
            Engine.Reset();
            CombuServer.SeedAccount("Guest", "guest", "");
            Scenes.Declare();
            SceneManager.LoadScene(Scenes.Boot);
            Engine.Run(seconds);
            Console.WriteLine(Engine.quitRequested ? "Quit after " + Time.unscaledTime.ToString("0.0") + " s." : "Ran " + seconds + " s.");
            Application.Quit();
            return 0;
        }
    }
}
