using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using GameServerStandIn;
using UnityEngine;

namespace SpartacusHost
{
    /// <summary>
    /// Starts the servers' stand-in and the game, runs the player loop, and takes a player's input from standard input,
    /// one command a line: "click NAME", "type NAME TEXT", "escape", "wait SECONDS", "show", "quit". A click or a
    /// text waits up to 60 seconds of game time for its object to appear. The display is printed after each command
    /// and whenever the open screens change.
    /// Options: --data FILE (the stand-in's data), --resources DIR (the files it offers for download), --run DIR
    /// (where the game keeps its data; a new temporary folder by default), --speed N (game time runs N times as
    /// fast as real time), --user ID (the channel's user that the Android activity signs in; 10001 by default),
    /// --no-servers (start without the servers' stand-in, as when the servers can't be reached), --log (the game's
    /// own log lines too).
    /// </summary>
    public static class Program
    {
        const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data.json");
            string resources = null;
            string run = Path.Combine(Path.GetTempPath(), "spartacus-" + Guid.NewGuid().ToString("N"));
            float speed = 1;
            bool servers = true;
            AndroidJavaObject.SignInUserId = "10001";
            Debug.Quiet = true;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--resources": resources = args[++i]; break;
                    case "--run": run = args[++i]; break;
                    case "--speed": speed = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
                    case "--user": AndroidJavaObject.SignInUserId = args[++i]; break;
                    case "--no-servers": servers = false; break;
                    case "--log": Debug.Quiet = false; break;
                }
            }

            GameServer server = new GameServer(data, resourceFolder: resources);
            server.Log = line => { if (!Debug.Quiet) Console.WriteLine("server: " + line); };
            if (servers) server.Start();
            Scene.Build(run, server);

            BlockingCollection<string> input = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) input.Add(line);
                input.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();

            string screens = null;
            int sleep = (int)(FrameTime * 1000 / speed);
            Action frame = () =>
            {
                PlayerLoop.RunFrame(FrameTime);
                Thread.Sleep(sleep);
                if (Display.Screens() != screens)
                {
                    screens = Display.Screens();
                    Console.Write(Display.Show());
                    Console.WriteLine("---");
                }
            };
            while (!Application.quitRequested)
            {
                string command;
                if (!input.TryTake(out command))
                {
                    frame();
                    continue;
                }
                string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                Console.WriteLine("> " + command.Trim());
                switch (words[0])
                {
                    case "quit":
                        Application.Quit();
                        break;
                    case "wait":
                        for (float t = 0; t < float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture); t += FrameTime) frame();
                        break;
                    case "escape":
                        Input.PressKey(KeyCode.Escape);
                        frame();
                        break;
                    case "click":
                    case "type":
                        GameObject target = null;
                        for (float t = 0; t < 60 && (target = Display.Find(words[1])) == null; t += FrameTime) frame();
                        if (target == null)
                        {
                            Console.WriteLine("nothing named " + words[1] + " on the screen");
                        }
                        else if (words[0] == "click")
                        {
                            UICamera.Click(target);
                            frame();
                        }
                        else
                        {
                            target.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : string.Empty;
                            frame();
                        }
                        break;
                }
                Console.Write(Display.Show());
                Console.WriteLine("---");
            }
            // Quitting destroys the scene, as Unity does, so SpartacusMain's OnDestroy closes the game's connections.
            PlayerLoop.Reset();
            server.Stop();
            Environment.Exit(0);
            return 0;
        }
    }
}
