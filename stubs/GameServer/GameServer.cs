// Stand-in for the game's servers: the login gate, group service, game server and chat server (TCP) and the HTTP
// server, on 127.0.0.1. Each request is answered with the replies the data file writes for it; there are no game rules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
    public class GameServer
    {
        public const string Host = "127.0.0.1";
        static readonly string[] Names = { "login", "group", "game", "chat", "http" };

        readonly string dataPath;
        readonly int[] wanted;
        readonly int[] ports = new int[5];
        readonly TcpListener[] listeners = new TcpListener[5];
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly Dictionary<string, string> vars = new Dictionary<string, string>();
        readonly HashSet<string> afters = new HashSet<string>();
        JsonElement data;
        Http http;
        volatile bool running;
        int lastServerId;

        // Where each line of the log goes (stdout by default).
        public Action<string> Log = Console.WriteLine;

        public string ResourceFolder { get; }
        public int LoginPort => ports[0];
        public int GroupPort => ports[1];
        public int GamePort => ports[2];
        public int ChatPort => ports[3];
        public int HttpPort => ports[4];

        // Port 0 picks a free port (at most 32767: the client reads group and game ports as signed shorts).
        public GameServer(string dataPath, int loginPort = 0, int groupPort = 0, int gamePort = 0, int chatPort = 0,
                          int httpPort = 0, string resourceFolder = null)
        {
            this.dataPath = dataPath;
            wanted = new[] { loginPort, groupPort, gamePort, chatPort, httpPort };
            ResourceFolder = resourceFolder;
        }

        public void Start()
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            data = JsonDocument.Parse(File.ReadAllText(dataPath), options).RootElement.Clone();
            lastServerId = (int)Setting("serverId", 4);
            for (int i = 0; i < Names.Length; i++)
            {
                listeners[i] = Listen(wanted[i]);
                ports[i] = ((IPEndPoint)listeners[i].LocalEndpoint).Port;
                vars[Names[i] + "Port"] = ports[i].ToString(CultureInfo.InvariantCulture);
            }
            vars["host"] = Host;
            vars["serverId"] = lastServerId.ToString(CultureInfo.InvariantCulture);
            vars["loginGameSub"] = Setting("loginGameSub", 52).ToString(CultureInfo.InvariantCulture);
            foreach (JsonProperty server in data.EnumerateObject())
                if (server.Value.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement r in server.Value.EnumerateArray())
                        if (r.ValueKind == JsonValueKind.Object && r.TryGetProperty("after", out JsonElement a)) afters.Add(After(a));
            http = new Http(this, data);
            running = true;
            for (int i = 0; i < Names.Length; i++)
            {
                int k = i;
                new Thread(() => Accept(k)) { IsBackground = true, Name = "stand-in " + Names[k] }.Start();
            }
        }

        public void Stop()
        {
            running = false;
            foreach (TcpListener l in listeners) l?.Stop();
            lock (clients)
            {
                foreach (TcpClient c in clients) c.Close();
                clients.Clear();
            }
        }

        static TcpListener Listen(int port)
        {
            var random = new Random();
            for (int tries = 0; ; tries++)
            {
                var l = new TcpListener(IPAddress.Loopback, port != 0 ? port : random.Next(20000, 32768));
                try { l.Start(); return l; }
                catch (SocketException) when (port == 0 && tries < 500) { }
            }
        }

        long Setting(string name, long fallback)
        {
            return data.TryGetProperty(name, out JsonElement e) ? Num(e) : fallback;
        }

        // A number field's value: a JSON number, or a "$name" placeholder (ports, host, serverId, loginGameSub).
        internal long Num(JsonElement e)
        {
            return e.ValueKind == JsonValueKind.Number ? e.GetInt64() : long.Parse(Str(e), CultureInfo.InvariantCulture);
        }

        internal string Str(JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            string s = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            return s.StartsWith("$") && vars.TryGetValue(s.Substring(1), out string v) ? v : s;
        }

        byte[] Encode(JsonElement fields)
        {
            var o = new List<byte>();
            foreach (JsonElement f in fields.EnumerateArray()) Wire.Field(o, f, Num, Str);
            return o.ToArray();
        }

        void Accept(int server)
        {
            while (running)
            {
                TcpClient c;
                try { c = listeners[server].AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (clients) clients.Add(c);
                new Thread(() =>
                {
                    try
                    {
                        if (server == 4) http.Serve(c.GetStream());
                        else Serve(Names[server], c.GetStream());
                    }
                    catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
                    catch (Exception e) { Log(Names[server] + ": " + e); }
                    finally
                    {
                        c.Close();
                        lock (clients) clients.Remove(c);
                    }
                }) { IsBackground = true }.Start();
            }
        }

        // "after": [head, sub] of an earlier request on the same connection.
        string After(JsonElement a) => Num(a[0]) + "," + Num(a[1]);

        static bool IsHeartbeat(byte[] p) => p.Length == 2 && p[0] == 1 && p[1] == 0xFF;

        // One TCP connection: read a frame, find the first rule whose head, sub and match fields begin the payload
        // (and whose "after" names the latest request that any rule's "after" names), send its reply messages in
        // order. On the game server, everything after the reply to (1,53) is XORed.
        void Serve(string server, NetworkStream s)
        {
            byte[] key = null;
            string after = null;
            for (byte[] p; (p = Wire.ReadFrame(s)) != null;)
            {
                if (IsHeartbeat(p)) continue;          // the game's first heartbeat may come before the key
                if (key != null) Wire.Xor(p, key);
                if (IsHeartbeat(p) || p.Length == 0) continue;
                Log(server + " <- " + Wire.Hex(p));
                if (server == "group" && p.Length >= 3 && p[0] == 1 && p[1] == Setting("loginGameSub", 52))
                    lastServerId = p[2];
                JsonElement? rule = Find(server, p, after);
                if (p.Length >= 2 && afters.Contains(p[0] + "," + p[1])) after = p[0] + "," + p[1];
                if (rule == null)
                {
                    Log(server + ": no rule for " + Wire.Hex(p));
                    continue;
                }
                int sent = 0;
                foreach (JsonElement m in rule.Value.GetProperty("reply").EnumerateArray())
                {
                    byte[] payload = Encode(m);
                    Log(server + " -> " + Wire.Hex(payload));
                    if (key != null) Wire.Xor(payload, key);
                    byte[] frame = Wire.Frame(payload);
                    s.Write(frame, 0, frame.Length);
                    sent++;
                }
                if (server == "game" && p.Length >= 6 && p[0] == 1 && p[1] == 53 && sent > 0)
                {
                    int pos = 6;
                    key = Wire.XorKey(Wire.ReadShortString(p, ref pos), Wire.ReadInt(p, 2), lastServerId);
                }
            }
        }

        JsonElement? Find(string server, byte[] p, string after)
        {
            if (!data.TryGetProperty(server, out JsonElement rules)) return null;
            foreach (JsonElement r in rules.EnumerateArray())
            {
                if (r.TryGetProperty("after", out JsonElement a) && After(a) != after) continue;
                var prefix = new List<byte> { (byte)Num(r.GetProperty("head")) };
                if (r.TryGetProperty("sub", out JsonElement sub)) prefix.Add((byte)Num(sub));
                if (r.TryGetProperty("match", out JsonElement match)) prefix.AddRange(Encode(match));
                if (p.Length >= prefix.Count && prefix.SequenceEqual(p.Take(prefix.Count))) return r;
            }
            return null;
        }
    }
}
