using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Plays Unity's part: registers the scene table, loads "Init", runs the frame loop for the
    /// game time given (seconds, default 30) and prints each scene it loads. PlayerPrefs live in the
    /// folder named by STICKMAN_DATA.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
            SceneTable.Register();
            EngineLoop.SceneLoaded += name => Console.WriteLine("scene: " + name);
            SceneManager.LoadScene("Init");
            EngineLoop.RunFor(seconds);
            Console.WriteLine("stopped after " + seconds + " s in scene " + SceneManager.GetActiveScene().name);
            return 0;
        }
    }
}
