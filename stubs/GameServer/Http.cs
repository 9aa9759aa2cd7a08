// Stand-in for the game's servers: the HTTP the client calls (version check, login tracking, resource overview, list
// and download, server bulletin). A small HTTP/1.1 server, one request per connection, answers computed from the data
// file and the resource folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace GameServerStandIn
{
    class Http
    {
        readonly GameServer server;
        readonly JsonElement data;

        public Http(GameServer server, JsonElement data)
        {
            this.server = server;
            this.data = data;
        }

        public void Serve(NetworkStream s)
        {
            // Request line and headers up to the blank line, then the body (Content-Length) so the client is not cut off.
            var head = new List<byte>();
            while (head.Count < 4 || !(head[^4] == '\r' && head[^3] == '\n' && head[^2] == '\r' && head[^1] == '\n'))
            {
                int b = s.ReadByte();
                if (b < 0) return;
                head.Add((byte)b);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
            string[] request = lines[0].Split(' ');
            int length = 0;
            foreach (string line in lines)
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    length = int.Parse(line.Substring(15).Trim());
            for (int i = 0; i < length && s.ReadByte() >= 0; i++) { }

            string path = Uri.UnescapeDataString(request[1].Split('?')[0]);
            server.Log("http <- " + request[0] + " " + path);
            byte[] body = Answer(path);
            string status = body == null ? "404 Not Found" : "200 OK";
            if (body == null)
            {
                server.Log("http: no answer for " + path);
                body = new byte[0];
            }
            byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " +
                (path.Contains("/Download/") ? "application/octet-stream" : "text/plain; charset=utf-8") +
                "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(header, 0, header.Length);
            s.Write(body, 0, body.Length);
            s.Flush();
        }

        byte[] Answer(string path)
        {
            if (path == "/appver/check")
                return Text(data.TryGetProperty("version", out JsonElement v) ? server.Str(v) : "0");
            if (path == "/record/login")
                return Text("ok");
            if (Regex.IsMatch(path, @"^/logingate/bulletin/server/\d+$"))
                return Text("bulletin:" + (data.TryGetProperty("bulletin", out JsonElement b) ? server.Str(b) : string.Empty));

            List<ResFile> files = ListFiles();
            if (Regex.IsMatch(path, @"^/resource/index\.php/Check/overview/p/\d+/g/\d+$"))
            {
                // What the client writes to .download.hash once every listed file matches:
                // count|md5(the files' lowercase md5s joined in list order).
                string all = string.Concat(files.Select(f => f.Md5));
                return Text(files.Count + "|" + Md5(Encoding.UTF8.GetBytes(all)));
            }
            if (Regex.IsMatch(path, @"^/resource/index\.php/Check/listres/p/\d+/g/\d+$"))
                return Text(string.Join("\n", files.Select(f => f.Id + "|" + f.Name + "|" + f.Md5 + "|" + f.Bytes.Length)));
            Match m = Regex.Match(path, @"^/resource/index\.php/Download/get/id/(\d+)$");
            if (m.Success)
                return files.FirstOrDefault(f => f.Id.ToString() == m.Groups[1].Value)?.Bytes;
            return null;
        }

        class ResFile
        {
            public int Id;
            public string Name;
            public string Md5;
            public byte[] Bytes;
        }

        // Every file of the resource folder (dot-files skipped), sorted by path, numbered from 1, folders joined with '#'.
        List<ResFile> ListFiles()
        {
            var list = new List<ResFile>();
            string root = server.ResourceFolder;
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) return list;
            var names = Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(root, f).Replace('\\', '/'))
                .Where(n => !n.Split('/').Any(part => part.StartsWith(".")))
                .OrderBy(n => n, StringComparer.Ordinal);
            foreach (string n in names)
            {
                byte[] bytes = File.ReadAllBytes(Path.Combine(root, n));
                list.Add(new ResFile { Id = list.Count + 1, Name = n.Replace('/', '#'), Md5 = Md5(bytes), Bytes = bytes });
            }
            return list;
        }

        static string Md5(byte[] bytes) => Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();

        static byte[] Text(string s) => Encoding.UTF8.GetBytes(s ?? string.Empty);
    }
}
