/*
 * Reads big-endian values from a BinaryReader by putting them together byte by byte instead of
 * using the reader's own multi-byte methods. readUTF expects a 2-byte length followed by that many
 * UTF-8 bytes and reads them through read(0, length).
 */
using System;
using System.Text;
using System.IO;

namespace Assets.valdaren.framework.IO
{
    /** 字节流读取工具类 */
    public class BinaryReaderHelper
    {
        private BinaryReader br;

        public BinaryReaderHelper(BinaryReader br)
        {
            this.br = br;
        }

        public byte[] read(int offset, int len)
        {
            byte[] bytes = new byte[len];
            br.Read(bytes, offset, len);
            return bytes;
        }

        public byte readByte()
        {
            return br.ReadByte();
        }

        public bool readBool()
        {
            byte n = readByte();
            if (n == 0)
            {
                return false;
            }
            return true;
        }

        public short readShort()
        {
            // Bytes 0x01, 0x02 give 0x0102 = 258.
            short n = (short)(readByte() << 8);
            n += readByte();
            return n;
        }

        public char readChar()
        {
            ushort n = (ushort)readShort();
            return Convert.ToChar(n);
        }

        public int readInt()
        {
            // The first byte is shifted into the sign bit: bytes FF 00 00 01 give 0xFF000001 =
            // -16777215.
            int n = (readByte() << 24);
            n += (readByte() << 16);
            n += (readByte() << 8);
            n += readByte();

            return n;
        }

        public string readUTF()
        {
            // A length of 0x8000 or more comes back negative as a short.
            short length = readShort();
            byte[] b = read(0, length);
            return Encoding.UTF8.GetString(b);
        }
    }
}
