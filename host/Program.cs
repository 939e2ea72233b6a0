using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Plays Unity's part: registers the scene table, loads "Init", runs the frame loop for the
    /// game time given (seconds, default 30) and prints each scene it loads. PlayerPrefs live in the
    /// folder named by STICKMAN_DATA. The game's server stand-in runs beside it on 127.0.0.1.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
            // The game's server stand-in, answering from server.json, unless STICKMAN_SERVER names one.
            using var server = Environment.GetEnvironmentVariable("STICKMAN_SERVER") == null ? StartServer() : null;
            SceneTable.Register();
            EngineLoop.SceneLoaded += name => Console.WriteLine("scene: " + name);
            SceneManager.LoadScene("Init");
            // Frames at 60 a second, paced to the wall clock as a device would run them.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int frame = 1; frame <= seconds * 60; frame++)
            {
                EngineLoop.Step(1f / 60f);
                int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
                if (wait > 0) System.Threading.Thread.Sleep(wait);
            }
            Console.WriteLine("stopped after " + seconds + " s in scene " + SceneManager.GetActiveScene().name);
            return 0;
        }

        static GameServerStub.SdkServer StartServer()
        {
            var data = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "server.json")));
            var server = new GameServerStub.SdkServer(data["config"].ToString(), data["notice"].ToString()).Start();
            Environment.SetEnvironmentVariable("STICKMAN_SERVER", server.Url);
            Console.WriteLine("server stand-in: " + server.Url);
            return server;
        }
    }
}
