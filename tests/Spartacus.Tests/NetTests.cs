/*
 * Checks the client's wire format from both ends. Message bytes are read back field by field
 * through DataInputStream, and a TcpClientConnection talks to a loopback listener that plays the
 * server, so frames are written raw one way and read raw the other. Lengths grow like readNumber's
 * values: one byte, or a zero then two bytes, or three zeros then four bytes. With EncyptKey set,
 * payloads both ways are XORed while the length prefix stays plain.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Xunit;

namespace Spartacus.Tests
{
    public class NetTests
    {
        [Fact]
        public void MessageReadsBackThroughDataInputStream()
        {
            string mid = new string('b', 300);
            string big = new string('c', 70000);
            // The two constructor arguments come back as the first two bytes of getBytes.
            Message m = new Message(1, 53);
            m.writeBool(true);
            m.writeShort(-2);
            m.writeInt(-70000);
            m.writeByte(5);
            // A zero byte escapes to a two-byte value, and a further zero short escapes to a
            // four-byte one, so readNumber below gets 1000 and 100000 from these writes.
            m.writeByte(0); m.writeShort(1000);
            m.writeByte(0); m.writeShort(0); m.writeInt(100000);
            m.writeString("名字");
            m.writeString(mid);
            m.writeString(big);
            m.writeString(null);
            m.writeShortString("abc");
            m.writeShortString(mid);

            DataInputStream dis = new DataInputStream(m.getBytes());
            Assert.Equal(1, dis.readByte());
            Assert.Equal(53, dis.readByte());
            Assert.True(dis.readBool());
            Assert.Equal(-2, dis.readShort());
            Assert.Equal(-70000, dis.readInt());
            Assert.Equal(5, dis.readNumber());
            Assert.Equal(1000, dis.readNumber());
            Assert.Equal(100000, dis.readNumber());
            Assert.Equal("名字", dis.readString());
            Assert.Equal(mid, dis.readString());
            Assert.Equal(big, dis.readString());
            Assert.Null(dis.readString());
            Assert.Equal("abc", dis.readShortString());
            Assert.Equal(mid, dis.readShortString());
            // The read position must equal getDataLength, so every byte written was consumed by
            // the reads.
            Assert.Equal(m.getDataLength(), dis.position());
        }

        /// <summary>
        /// Callbacks arrive off the test thread. The blocking collections queue them so the test
        /// can Take each in order, and each Take is cancelled after five seconds instead of
        /// hanging.
        /// </summary>
        class Handler : TcpClientHandler
        {
            public BlockingCollection<string> events = new BlockingCollection<string>();
            public BlockingCollection<byte[]> data = new BlockingCollection<byte[]>();
            public void onConnected() { events.Add("connected"); }
            public void onConnectError() { events.Add("connecterror"); }
            public void onError(string reason) { events.Add("error"); }
            public void onData(byte[] d) { data.Add(d); }
            public void onDisconnected() { events.Add("disconnected"); }
        }

        static byte[] Frame(byte[] payload)
        {
            MemoryStream ms = new MemoryStream();
            // Builds the prefix the reader expects. 10 bytes give the single byte 10, and 300
            // gives 0, 1, 44 (300 = 1 × 256 + 44). 70000 gives 0, 0, 0 and then 0, 1, 17, 112,
            // big-endian.
            if (payload.Length < 256) ms.WriteByte((byte)payload.Length);
            else if (payload.Length < 65536) ms.Write(new byte[] { 0, (byte)(payload.Length >> 8), (byte)payload.Length });
            else ms.Write(new byte[] { 0, 0, 0, (byte)(payload.Length >> 24), (byte)(payload.Length >> 16), (byte)(payload.Length >> 8), (byte)payload.Length });
            ms.Write(payload);
            return ms.ToArray();
        }

        static byte[] Xor(byte[] data, byte[] key)
        {
            // The key repeats over the data, so with a 16-byte key, data byte 20 is combined with
            // key byte 4.
            return data.Select((b, i) => (byte)(b ^ key[i % key.Length])).ToArray();
        }

        /// <summary>
        /// NetworkStream.Read may return fewer bytes than asked, so this loops until n have
        /// arrived.
        /// </summary>
        static byte[] ReadExactly(NetworkStream ns, int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            while (got < n) got += ns.Read(buf, got, n - got);
            return buf;
        }

        [Fact]
        public void TcpClientConnectionFramesBothWaysAndAppliesTheXorKey()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Handler handler = new Handler();
            TcpClientConnection conn = new TcpClientConnection("127.0.0.1", port, handler, "test");
            using TcpClient server = listener.AcceptTcpClient();
            NetworkStream ns = server.GetStream();
            Assert.Equal("connected", handler.events.Take(new System.Threading.CancellationTokenSource(5000).Token));

            byte[] small = Enumerable.Range(0, 10).Select(i => (byte)i).ToArray();
            byte[] mid = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            byte[] large = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();
            // all three in one write, so the reader must split them by their length forms
            ns.Write(Frame(small).Concat(Frame(mid)).Concat(Frame(large)).ToArray());
            Assert.Equal(small, handler.data.Take(new System.Threading.CancellationTokenSource(5000).Token));
            Assert.Equal(mid, handler.data.Take(new System.Threading.CancellationTokenSource(5000).Token));
            Assert.Equal(large, handler.data.Take(new System.Threading.CancellationTokenSource(5000).Token));

            conn.writeMessage(mid);
            Assert.Equal(new byte[] { 0, 1, 44 }, ReadExactly(ns, 3));
            Assert.Equal(mid, ReadExactly(ns, 300));

            conn.EncyptKey = "key";
            // The expected key is MD5 applied twice to the UTF-8 bytes of the key text, 16 bytes
            // in all.
            byte[] key = MD5.HashData(MD5.HashData(Encoding.UTF8.GetBytes("key")));
            conn.writeMessage(mid);
            // The prefix stays the plain 0, 1, 44; only the 300 payload bytes are XORed.
            Assert.Equal(new byte[] { 0, 1, 44 }, ReadExactly(ns, 3));
            Assert.Equal(Xor(mid, key), ReadExactly(ns, 300));
            // A frame XORed on the server side must reach the handler decrypted.
            ns.Write(Frame(Xor(small, key)));
            Assert.Equal(small, handler.data.Take(new System.Threading.CancellationTokenSource(5000).Token));

            conn.DisConnect();
            listener.Stop();
        }
    }
}
