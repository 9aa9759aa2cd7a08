/*
 * Reads big-endian values from an in-memory byte array, and every read advances the cursor pos.
 * The array comes from the byte[] constructor, from setBuffer, or from all the bytes of a
 * FileInputStream's stream. readNumber, readString and readShortString share a widening length
 * prefix: one byte, then two bytes if that was zero, then four bytes if that was zero as well.
 * This matches what Message writes and what TcpClientConnection frames. The parameterless
 * constructor leaves buf null, so setBuffer has to come before any read.
 */
using UnityEngine;
using System;

namespace Assets.valdaren.framework.IO
{
		public class DataInputStream
		{
						private byte[] buf;
						private int pos;

						public DataInputStream ()
						{
						}

						public DataInputStream (byte[] p)
						{
								buf = p;
								pos = 0;
						}

						public DataInputStream (FileInputStream fis)
						{
								if (fis != null && fis.fs != null) {
										buf = new byte[fis.fs.Length];
										fis.fs.Read (buf, 0, (int)fis.fs.Length);
								}
								pos = 0;
						}

						public void setBuffer (byte[] b)
						{
								buf = b;
								pos = 0;
						}

						public byte[] read (int offset, int len)
						{
								// When too few bytes remain, this returns null and leaves pos
								// unchanged. offset counts from the cursor and is not added to
								// pos: with pos 4, offset 2 and len 3, it copies buf[6..8] and pos
								// becomes 7.
								if (offset + pos + len > buf.Length) {
										return null;
								}
								byte[] bytes = new byte[len];
								Array.Copy (buf, offset + pos, bytes, 0, len);
								pos += len;
								return bytes;
						}

						public long readLong ()
						{
								// Only the first byte is sign-extended. Eight 0xFF bytes give -1,
								// and 00 00 00 00 00 00 01 00 gives 256.
								long n = (sbyte)readByte ();

								for (int i = 0; i < 7; i++) {
										n = n << 8 | readByte ();
								}
								return n;
						}
	
						public void close ()
						{
								buf = null;
								pos = 0;
						}

						public void setPosition (int pos)
						{
								this.pos = pos;
						}

						public int position ()
						{
								return pos;
						}

						public int size ()
						{
								return buf.Length;
						}

						public void skip (int length)
						{
								pos += length;
						}

						public byte readByte ()
						{
								// Nothing here checks the bounds; reading past the end throws
								// IndexOutOfRangeException from the array.
								return (byte)buf [pos++];
						}

						public sbyte readSByte ()
						{
								return (sbyte)buf [pos++];
						}

						public bool readBool ()
						{
                                byte n = readByte();
                                if (n == 0)
                                {
										return false;
								}
								return true;
						}

						public short readShort ()
						{
								short n = (short)(readByte () << 8);
								n += readByte ();
								return n;
						}

						public int readNumber ()
						{
								// A nonzero first byte is the value itself, in the range
								// -128..127. Bytes 00 01 2C give 300. A zero first byte followed
								// by a zero short falls through to a 4-byte int.
								int n = readSByte ();
								if (n == 0) {
										n = readShort ();
								}
								if (n == 0) {
										n = readInt ();
								}
								return n;
						}

						public char readChar ()
						{
							ushort n = (ushort)readShort();
							return Convert.ToChar(n);
						}

						public int readInt ()
						{
								int n = ((sbyte)readByte ()) << 24;
								n += (readByte () << 16);
								n += (readByte () << 8);
								n += readByte ();

								return n;
						}

						public string readUTF ()
						{
								short length = readShort ();
								byte[] b = read (0, length);
								return System.Text.Encoding.UTF8.GetString (b);
						}

						/// <summary>
						/// This reads the length prefix and then that many 2-byte chars: 02 00 68
						/// 00 69 gives "hi". If the length is still zero or negative after all
						/// three steps, it returns null, so the seven zero bytes that
						/// Message.writeString writes for an empty string come back as null.
						/// </summary>
						public string readString ()
						{
								int length = 0;
								if (length == 0) {
										length = readByte ();
								}

								if (length == 0) {
										// The ushort cast keeps lengths from 0x8000 to 0xFFFF
										// positive.
										length = (ushort)readShort ();
								}

								if (length == 0) {
										length = readInt ();
								}

								if (length > 0) {
										
										string tempString = string.Empty;
										char[] tempChar = new char[length];
										for (int i = 0; i < length; i++) {
				
												tempChar [i] = readChar ();
												tempString += tempChar [i];
										}
					    
										return tempString;
								} else {
										return null;
								}
						}
						
						/// <summary>
						/// Same prefix as readString, but each char is a single byte, so only
						/// values 0 to 255 can come back.
						/// </summary>
						public string readShortString ()
						{
								int length = 0;
								if (length == 0) {
										length = readByte ();
								} 

								if (length == 0) {
										length = (ushort)readShort ();
								} 

								if (length == 0) {
										length = readInt ();
								} 


								if (length > 0) {
										
										string tempString = string.Empty;
										char[] tempChar = new char[length];
										for (int i = 0; i < length; i++) {
				
												tempChar [i] = (char)readByte ();
												tempString += tempChar [i];
										}
					    
										return tempString;
								} else {
										return null;
								}
						}


				


		}
}
