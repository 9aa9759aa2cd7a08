// Stand-in for the game's servers: the command line. Reads settings.json (next to the program, or --settings FILE),
// lets "--name value" override any setting, starts the servers and prints one line per port ("login 8200", ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var set = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                set[args[i].TrimStart('-')] = args[i + 1];

            string settingsFile = set.GetValueOrDefault("settings", Path.Combine(AppContext.BaseDirectory, "settings.json"));
            string baseDir = AppContext.BaseDirectory;
            if (File.Exists(settingsFile))
            {
                // Paths in the settings file are relative to it; paths on the command line to the current folder.
                baseDir = Path.GetDirectoryName(Path.GetFullPath(settingsFile));
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(settingsFile),
                    new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    if (!set.ContainsKey(p.Name))
                        set[p.Name] = p.Value.ValueKind == JsonValueKind.String
                            ? (p.Name == "data" || p.Name == "resources" ? Path.Combine(baseDir, p.Value.GetString()) : p.Value.GetString())
                            : p.Value.GetRawText();
            }

            string SettingPath(string name, string fallback) => Path.GetFullPath(set.GetValueOrDefault(name, Path.Combine(baseDir, fallback)));
            int Port(string name) => int.Parse(set.GetValueOrDefault(name, "0"));

            var server = new GameServer(SettingPath("data", "data.json"), Port("loginPort"), Port("groupPort"), Port("gamePort"),
                                        Port("chatPort"), Port("httpPort"), SettingPath("resources", "resources"));
            server.Start();
            Console.WriteLine("login " + server.LoginPort);
            Console.WriteLine("group " + server.GroupPort);
            Console.WriteLine("game " + server.GamePort);
            Console.WriteLine("chat " + server.ChatPort);
            Console.WriteLine("http " + server.HttpPort);

            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
