// Stand-in for the game's servers: the wire format the client's TcpClientConnection, Message and DataInputStream
// use (frames, typed fields, the game server's XOR key). It encodes what the data file says and reads frames back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServerStandIn
{
    public static class Wire
    {
        // Frame: length 1 byte for 1..255, 00 + u16 BE up to 65535, else 00 00 00 + i32 BE; then the payload.
        public static byte[] Frame(byte[] payload)
        {
            var o = new List<byte>();
            WriteLength(o, payload.Length);
            o.AddRange(payload);
            return o.ToArray();
        }

        // Reads one frame's payload; null when the stream ends.
        public static byte[] ReadFrame(Stream s)
        {
            byte[] b = ReadExactly(s, 1);
            if (b == null) return null;
            int length = b[0];
            if (length == 0)
            {
                if ((b = ReadExactly(s, 2)) == null) return null;
                length = (b[0] << 8) | b[1];
            }
            if (length == 0)
            {
                if ((b = ReadExactly(s, 4)) == null) return null;
                length = (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
            }
            return length <= 0 ? new byte[0] : ReadExactly(s, length);
        }

        static byte[] ReadExactly(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int got = 0; got < n;)
            {
                int r = s.Read(b, got, n - got);
                if (r <= 0) return null;
                got += r;
            }
            return b;
        }

        // The client's SocketProxy.makeKey, then MD5(MD5(UTF8(key))).
        public static byte[] XorKey(string rkey, int passportId, int serverId)
        {
            string r = rkey ?? string.Empty;
            while (r.Length < 6) r += "_";
            string key = r.Substring(0, 4) + passportId.ToString(CultureInfo.InvariantCulture) + "_S" +
                         serverId.ToString(CultureInfo.InvariantCulture) + "_" + r.Substring(4);
            return MD5.HashData(MD5.HashData(Encoding.UTF8.GetBytes(key)));
        }

        // XORs the payload with key[i % 16], i restarting per message.
        public static void Xor(byte[] payload, byte[] key)
        {
            for (int i = 0; i < payload.Length; i++) payload[i] ^= key[i % key.Length];
        }

        // The 1/3/7-byte length scheme of frames and strings.
        static void WriteLength(List<byte> o, int n)
        {
            if (n > 0 && n < 256) o.Add((byte)n);
            else if (n > 0 && n < 65536) { o.Add(0); o.Add((byte)(n >> 8)); o.Add((byte)n); }
            else { o.Add(0); o.Add(0); o.Add(0); Int(o, n); }
        }

        static void Int(List<byte> o, long v)
        {
            o.Add((byte)(v >> 24)); o.Add((byte)(v >> 16)); o.Add((byte)(v >> 8)); o.Add((byte)v);
        }

        // One typed field of the data file, e.g. {"short":"$groupPort"}; values may be "$name" placeholders.
        public static void Field(List<byte> o, JsonElement field, Func<JsonElement, long> num, Func<JsonElement, string> str)
        {
            foreach (JsonProperty p in field.EnumerateObject())
            {
                JsonElement v = p.Value;
                switch (p.Name)
                {
                    case "byte": case "sbyte": o.Add((byte)num(v)); break;
                    case "bool": o.Add((byte)(v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && num(v) != 0) ? 1 : 0)); break;
                    case "short": long s = num(v); o.Add((byte)(s >> 8)); o.Add((byte)s); break;
                    case "int": Int(o, num(v)); break;
                    case "long": long l = num(v); Int(o, l >> 32); Int(o, l); break;
                    case "number":
                        long n = num(v);
                        if (n != 0 && n >= sbyte.MinValue && n <= sbyte.MaxValue) o.Add((byte)n);
                        else if (n != 0 && n >= short.MinValue && n <= short.MaxValue) { o.Add(0); o.Add((byte)(n >> 8)); o.Add((byte)n); }
                        else { o.Add(0); o.Add(0); o.Add(0); Int(o, n); }
                        break;
                    case "string":
                        string t = str(v);
                        WriteLength(o, t == null ? 0 : t.Length);
                        foreach (char c in t ?? string.Empty) { o.Add((byte)(c >> 8)); o.Add((byte)c); }
                        break;
                    case "sstr":
                        string a = str(v);
                        WriteLength(o, a == null ? 0 : a.Length);
                        foreach (char c in a ?? string.Empty) o.Add((byte)c);
                        break;
                    case "hex":
                        string h = str(v).Replace(" ", string.Empty);
                        for (int i = 0; i + 1 < h.Length; i += 2) o.Add(byte.Parse(h.Substring(i, 2), NumberStyles.HexNumber));
                        break;
                    default: throw new InvalidDataException("unknown field type \"" + p.Name + "\"");
                }
            }
        }

        // Reads a ShortString at pos (1/3/7-byte length, then 1 byte per char); null when the length is 0.
        public static string ReadShortString(byte[] b, ref int pos)
        {
            int length = b[pos++];
            if (length == 0) { length = (b[pos] << 8) | b[pos + 1]; pos += 2; }
            if (length == 0) { length = ReadInt(b, pos); pos += 4; }
            if (length <= 0) return null;
            var sb = new StringBuilder();
            for (int i = 0; i < length; i++) sb.Append((char)b[pos++]);
            return sb.ToString();
        }

        public static int ReadInt(byte[] b, int pos)
        {
            return (b[pos] << 24) | (b[pos + 1] << 16) | (b[pos + 2] << 8) | b[pos + 3];
        }

        public static string Hex(byte[] b)
        {
            return BitConverter.ToString(b).Replace("-", " ");
        }
    }
}
