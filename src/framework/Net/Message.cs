/*
 * Builds an outgoing packet in a growable byte buffer. The (msghead, msgsub) constructor or
 * newMessage writes two header bytes, the write methods append big-endian values at bufPos, and
 * getBytes copies out the first bufPos bytes. Strings carry the same widening 1/3/7-byte length
 * prefix that DataInputStream.readString and readShortString decode. The buffer starts at
 * bufLength bytes and grows in place through assertLength.
 */
using UnityEngine;
using System;

namespace Assets.valdaren.framework.Net
{
    /**
     * 封包数据
     * */
    public class Message
    {

        private byte[] buffer;
        /// <summary>
        /// This is both the starting capacity and the smallest step by which assertLength grows the
        /// buffer.
        /// </summary>
        private int bufLength = 256;
        /// <summary>
        /// The next index to write, which is also the number of bytes written so far.
        /// </summary>
        private int bufPos;
        private int msghead = 0;
        private int msgsub = 0;

        public Message()
        {
            bufLength = 256;
            init();
            bufPos = 0;
        }

        public Message(int buflength)
        {
            bufLength = buflength;
            init();
            bufPos = 0;
        }

        public Message(int msghead, int msgsub)
        {
            bufLength = 256;
            init();
            this.msghead = msghead;
            this.msgsub = msgsub;
            // Only the low 8 bits of each header value are stored; after these two writes bufPos
            // is 2.
            writeByte(msghead);
            writeByte(msgsub);

        }
        private void init()
        {
            buffer = new byte[bufLength];
        }

        public int Msgsub
        {
            get { return msgsub; }
        }

        public int Msghead
        {
            get { return msghead; }
        }

        public void newMessage(int msghead, int msgsub)
        {
            // The existing buffer is reused without being cleared. Old bytes beyond bufPos stay
            // behind, but getBytes never returns them.
            bufPos = 0;
            this.msghead = msghead;
            this.msgsub = msgsub;
            writeByte(msghead);
            writeByte(msgsub);
        }


        public int getDataLength()
        {
            return bufPos;
        }
        public void writeBoolean(bool f)
        {
            // Because the test uses >=, the buffer grows when a write would exactly fill it. With
            // a 256-byte buffer and bufPos 255, it grows to 512 before the byte is written.
            if (bufPos + 1 >= buffer.Length)
            {
                assertLength(1);
            }
            buffer[bufPos++] = (byte)(f ? 1 : 0);
        }

        public void writeBool(bool f)
        {
            writeBoolean(f);
        }

        public void writeByte(int b)
        {
            if (bufPos + 1 >= buffer.Length)
            {
                assertLength(1);
            }
            buffer[bufPos++] = (byte)b;
        }

        public void write(byte[] buf)
        {
            if (bufPos + buf.Length >= buffer.Length)
            {
                assertLength(buf.Length);
            }
            Array.Copy(buf, 0, buffer, bufPos, buf.Length);
            bufPos += buf.Length;
        }

        public void writeInt(int i)
        {
            if (bufPos + 4 >= buffer.Length)
            {
                assertLength(4);
            }
            // 0x12345678 becomes 12 34 56 78, and -1 becomes FF FF FF FF, because each (byte) cast
            // keeps only the low 8 bits.
            buffer[bufPos++] = (byte)(i >> 24);
            buffer[bufPos++] = (byte)((i & 0xFFFFFF) >> 16);
            buffer[bufPos++] = (byte)((i & 0xFFFF) >> 8);
            buffer[bufPos++] = (byte)(i & 0xFF);
        }

        public void writeShort(int i)
        {
            if (bufPos + 2 >= buffer.Length)
            {
                assertLength(2);
            }
            buffer[bufPos++] = (byte)(i >> 8);
            buffer[bufPos++] = (byte)(i & 0xFF);
        }

        public void writeChar(char c)
        {
            writeShort(c);
        }

        /// <summary>
        /// Writes the char count as 1 byte if it is under 256, as a zero byte plus a 2-byte count
        /// if it is under 65536, or as zero byte, zero short and a 4-byte count otherwise, then
        /// each char as 2 bytes. "hi" becomes 02 00 68 00 69, and a 300-char string starts 00 01
        /// 2C.
        /// </summary>
        public void writeString(String str)
        {
            if (str != null && str.Length > 0)
            {
                char[] tempConvert = str.ToCharArray();
                // lenlen is the size of the prefix (1, 3 or 7 bytes) and is used only to grow the
                // buffer once before writing.
                int lenlen = tempConvert.Length < 256 ? 1 : (tempConvert.Length < 65536 ? 3 : 7);
                if (bufPos + tempConvert.Length * 2 + lenlen >= buffer.Length)
                {
                    assertLength(tempConvert.Length * 2 + lenlen);
                }

                if (tempConvert.Length < 256)
                {
                    writeByte(tempConvert.Length);
                }
                else
                    if (tempConvert.Length < 65536)
                {
                    writeByte(0);
                    writeShort(tempConvert.Length);
                }
                else
                {
                    writeByte(0);
                    writeShort(0);
                    writeInt(tempConvert.Length);
                }
                for (int i = 0; i < tempConvert.Length; i++)
                {
                    writeChar(tempConvert[i]);
                }
            }
            else
            {
                // A null or empty string is written as seven zero bytes, which
                // DataInputStream.readString decodes as null.
                if (bufPos + 7 >= buffer.Length)
                {
                    assertLength(7);
                }
                writeByte(0);
                writeShort(0);
                writeInt(0);

            }
        }

        /// <summary>
        /// Uses the same prefix as writeString but one byte per char, so each char keeps only its
        /// low 8 bits.
        /// </summary>
        public void writeShortString(String str)
        {
            if (str != null && str.Length > 0)
            {
                char[] tempConvert = str.ToCharArray();
                int lenlen = tempConvert.Length < 256 ? 1 : (tempConvert.Length < 65536 ? 3 : 7);
                if (bufPos + tempConvert.Length + lenlen >= buffer.Length)
                {
                    assertLength(tempConvert.Length + lenlen);
                }

                if (tempConvert.Length < 256)
                {
                    writeByte(tempConvert.Length);
                }
                else
                    if (tempConvert.Length < 65536)
                {
                    writeByte(0);
                    writeShort(tempConvert.Length);
                }
                else
                {
                    writeByte(0);
                    writeShort(0);
                    writeInt(tempConvert.Length);
                }
                for (int i = 0; i < tempConvert.Length; i++)
                {
                    writeByte((byte)tempConvert[i]);
                }
            }
            else
            {
                if (bufPos + 7 >= buffer.Length)
                {
                    assertLength(7);
                }
                writeByte(0);
                writeShort(0);
                writeInt(0);

            }
        }



        /// <summary>
        /// Replaces any grown buffer with a fresh 256-byte one. msghead and msgsub are left as they
        /// were.
        /// </summary>
        public void clear()
        {
            bufLength = 256;
            bufPos = 0;
            init();
        }

        /// <summary>
        /// Grows by the larger of addLength and bufLength, not to an exact size. With a 256-byte
        /// buffer and addLength 600, the new size is 856, which covers even bufPos 255 plus 600
        /// bytes.
        /// </summary>
        public void assertLength(int addLength)
        {
            byte[] temp = new byte[buffer.Length
                    + (addLength > bufLength ? addLength : bufLength)];
            Array.Copy(buffer, temp, buffer.Length);
            buffer = temp;

        }

        /// <summary>
        /// Returns a new array of exactly bufPos bytes, header included, so later writes do not
        /// change it.
        /// </summary>
        public byte[] getBytes()
        {
            byte[] temp = new byte[bufPos];
            Array.Copy(buffer, 0, temp, 0, bufPos);
            return temp;
        }

    }
}
