/*
 * Runs a TCP connection on background threads and exchanges length-prefixed, optionally XOR-masked
 * messages with a TcpClientHandler. The constructor starts ConnectOper on a thread. ConnectOper
 * connects, calls onConnected, sends anything already queued, and then starts ReadOper. ReadOper
 * gathers incoming bytes in bufReader, cuts complete frames, unmasks them and passes each one to
 * onData. writeMessage masks, frames and queues a message, then flushes on the caller's thread.
 * Errors set isNetError and are reported through onError or onConnectError, and DisConnect stops
 * the loops by clearing isRunning.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Assets.valdaren.framework.IO;
using UnityEngine;
namespace Assets.valdaren.framework.Net
{
		public class TcpClientConnection
		{
			
				public TcpClientHandler client;


				/// <summary>
				/// The size of each socket read, and the smallest size and growth step of
				/// bufReader.
				/// </summary>
				const int buffSize = 4096;
			
				public TcpClient mSocket = null;
				private string host = null;
				private int port = 0;
				private string code = null;
				/// <summary>
				/// Once set, ReadOper's loop ends, and the finally block skips onDisconnected.
				/// </summary>
				private bool isNetError = false;

				private NetworkStream ns = null;
				/// <summary>
				/// The number of received bytes at the start of bufReader that are not yet
				/// consumed.
				/// </summary>
				private int bufpos = 0;
				/// <summary>
				/// Counts zero-length reads over the connection's life. After the eleventh,
				/// ReadOper reports an error and stops.
				/// </summary>
				private int errortime = 0;

				private byte[] bufReader = new byte[buffSize];
				private bool isRunning = true;
				/// <summary>
				/// Framed messages waiting to be written. Adding and removing happen inside
				/// lock(writeQueue).
				/// </summary>
				private LinkedList<byte[]> writeQueue = new LinkedList<byte[]>();
				private bool _needXOREncrypt = false;
				private string encyptKey = null;
				/// <summary>
				/// A 16-byte double MD5 of encyptKey, or null when no key is set.
				/// </summary>
				private byte[] encyptKeyData;

				/// <summary>
				/// Returns at once and connects on another thread, so the handler's callbacks
				/// arrive off the caller's thread.
				/// </summary>
				public TcpClientConnection (string host, int port, TcpClientHandler client, string code = null)
				{
					 UnityEngine.Debug.Log ((code != null ? code : string.Empty) + " connect to " + host + ":" + port);
						this.host = host;
						this.port = port;
						this.code = code == null ? "tcpclientconnection" : code;
						this.client = client;
						System.Threading.Thread connectThread = new System.Threading.Thread (new System.Threading.ThreadStart (ConnectOper));
						connectThread.Start ();
				}

				public string Host {
						get { return host; }
				}

				public int Port {
						get { return port; }
				}

				override public string ToString ()
				{
						return this.GetHashCode () + " " + code + ":";
				}

				/// <summary>
				/// Only the first call does anything, because it clears isRunning, and nothing sets
				/// it back to true. It closes the socket and stream and drops any messages still
				/// queued.
				/// </summary>
				public void DisConnect ()
				{
						if (isRunning) {
								isRunning = false;
								Debug.LogWarning (this + ":closing connection... isruning =" + isRunning);
								if (mSocket != null && mSocket.Connected) {
										mSocket.Close ();
								}
								if (ns != null) {
										ns.Close ();
										ns = null;
								}
				writeQueue.Clear();
						}
				}
		
				/// <summary>
				/// The stream is obtained before onConnected so the handler can write. Messages
				/// queued earlier are sent by the flush after it, since writeMessage's own flush
				/// skips while there is no connection. Any exception here calls onConnectError and
				/// no read thread starts.
				/// </summary>
				public void ConnectOper ()
				{
						try {
								mSocket = new System.Net.Sockets.TcpClient ();
			        			mSocket.Connect (host, port);
			        
								ns = mSocket.GetStream ();
			        
								// Disables Nagle's algorithm, so small frames go out without
								// waiting to be coalesced.
								mSocket.NoDelay = true;
			        		client.onConnected();
			        
						
								flush ();
			        
								System.Threading.Thread readThread = new System.Threading.Thread (new System.Threading.ThreadStart (ReadOper));
								readThread.Start ();
				
						} catch (Exception e) {
								Debug.LogWarning (this + ":ConnectError ----> " + e.Message);
								isNetError = true;
								client.onConnectError();
						}
				}

				/// <summary>
				/// Setting a key turns masking on for later frames in both directions, using
				/// MD5(MD5(UTF-8 key)); setting null turns it off.
				/// </summary>
				public string EncyptKey {
						get { return encyptKey; }
						set {
				
								encyptKey = value;
								_needXOREncrypt = encyptKey != null;
								encyptKeyData = _needXOREncrypt ? HashHelper.md5value (HashHelper.md5value (encyptKey)) : null;
						}
				}

				public void ReadOper ()
				{
						byte[] buffer = new byte[buffSize];
						DataInputStream readerBuf = new DataInputStream ();
						try {
								while (isRunning && !isNetError) {
										// This blocks until data arrives. A return of 0 means the
										// stream has ended.
										int readResult = ns.Read (buffer, 0, buffSize);
										Debug.Log (this + " Recive data " + readResult);
										if (readResult < 0) {
												if (isRunning) {
														Debug.LogWarning (this + " end of the stream");
														isNetError = true;
									client.onError(this+":end of the stream");
										                return;
										
										
												}
										} else if (readResult == 0) {
												if (++errortime > 10 && isRunning) {
														Debug.LogWarning (this + " end of the stream");
							
														isNetError = true;
									client.onError(this+":to many errortimes in readOper "+isRunning);
														return;
												}
										}
					
										// One buffSize step is always enough, since bufpos is at
										// most the buffer length and readResult is at most
										// buffSize.
										if (bufpos + readResult > bufReader.Length) {
												Debug.LogWarning ("bufReBuffer");
												byte[] newbuf = new byte[bufReader.Length + buffSize];
												Array.Copy (bufReader, newbuf, bufReader.Length);
												bufReader = newbuf;
										}
					
					
										Array.Copy (buffer, 0, bufReader, bufpos, readResult);
										bufpos += readResult;
					
										// Frame layout: the first byte is the length L with offset
										// 1. If it is 0, the next 2 bytes give L with offset 3,
										// and if that is also 0, the next 4 bytes give L with
										// offset 7. 05 plus five bytes needs bufpos 6, and 00 01
										// 2C needs 303. An incomplete frame exits the loop to wait
										// for more data.
										while (bufpos > 1) {
												// The cursor is reset to 0 on each pass because
												// every consumed frame is shifted out of the start
												// of bufReader.
												readerBuf.setBuffer (bufReader);
												int length = readerBuf.readByte ();
												byte offset = 1;
												if (length == 0) {
														if (bufpos < 3) {
																break;
														} else {
																// The mask keeps lengths from 32768 to 65535
																// positive.
																length = readerBuf.readShort () & 0xFFFF;
																offset = 3;
														}
												} 

												if (length == 0) {
														if (bufpos < 7) {
																break;
														} else {
																length = readerBuf.readInt ();
																offset = 7;
														}
												}

												// After the log, a zero length still satisfies the
												// check below with offset 7. The result is an empty
												// frame passed to onData and seven bytes dropped.
												if (length == 0) {
														Debug.Log (this + " got  a errorData!");
												}
					  
												if (length + offset <= bufpos) {
							
							
														// The read starts right after the prefix. It cannot
														// return null here because length + offset fits
														// inside bufpos.
														byte[] messageData = readerBuf.read (0, length);

														// The key is applied in blocks from payload byte 0.
														// With a 16-byte key and a 20-byte payload, bytes
														// 0–15 use key bytes 0–15 and bytes 16–19 use key
														// bytes 0–3. writeMessage uses the same routine, so
														// XOR on both ends restores the data.
														if (_needXOREncrypt) {
																int i = 0;
																while (i < messageData.Length) {
																		for (int j = 0; j < encyptKeyData.Length && i + j < messageData.Length; j++) {
																				messageData [i + j] ^= encyptKeyData [j];
																		}
																		i += encyptKeyData.Length;
																}
														}
							
						
														client.onData(messageData);
							
														// Leftover bytes move to the start of a new buffer
														// of at least buffSize bytes, which also shrinks a
														// grown buffer back. When nothing is left, the old
														// buffer stays and bufpos becomes 0.
														int leftLength = bufpos - length - offset;
														if (leftLength > 0) {
																byte[] nwb = new byte[Math.Max (buffSize, leftLength)];
																Array.Copy (bufReader, length + offset, nwb, 0, leftLength);
																bufReader = nwb;
														} 
										bufpos = leftLength;
												} else {
														break;
												}
						
										}
					
								}
						} catch (Exception exc) {
								// When DisConnect closes the socket while Read is blocked,
								// isRunning is already false and nothing is reported here. The
								// finally block then sees isNetError still false and calls
								// onDisconnected.
								if (isRunning) {
							DisConnect ();
										isNetError = true;
										Debug.LogWarning (exc.ToString ());
										Debug.LogWarning ("断开连接");
							client.onError(code+":"+exc.Message);
								} 
								return;
						} finally {
					Debug.Log("finally");
					if(!isNetError){
						client.onDisconnected();
					}
								DisConnect ();
						}

				}
	
				/// <summary>
				/// Called from writeMessage with writeQueue already locked, and from ConnectOper
				/// without the lock, taking it for each item. It does nothing while unconnected, so
				/// messages stay queued. A write error stops the loop, and DisConnect clears the
				/// rest.
				/// </summary>
				private void flush ()
				{ 
						if (mSocket != null && mSocket.Connected && ns != null && ns.CanWrite) {
								while (isRunning && writeQueue.Count > 0) {
										byte[] item = null;
					lock (writeQueue) {
						item = writeQueue.First.Value;
						writeQueue.RemoveFirst ();
											
					}
										try {
												ns.Write (item, 0, item.Length);
						} catch (Exception exc) {
							if (isRunning) {
																Debug.LogWarning (this + " write Error " + exc.ToString ());
																isNetError = true;
								client.onError(this+"writeerror " + exc.Message);
																DisConnect ();
                               
							}
							break;
						}
								}
						}
				}

				/// <summary>
				/// Masks a copy, so the caller's array is not changed. The frame prefix matches
				/// what ReadOper parses: a 300-byte message gets 00 01 2C. The socket write happens
				/// on the caller's thread.
				/// </summary>
				public void writeMessage (byte[] buf)
				{
						byte[] temp = buf;
						if (_needXOREncrypt) {
								temp = new byte[buf.Length];
								Array.Copy (buf, 0, temp, 0, buf.Length);
								int i = 0;
								while (i < buf.Length) {
										for (int j = 0; j < encyptKeyData.Length && i + j < buf.Length; j++) {
												temp [i + j] ^= encyptKeyData [j];
										}
										i += encyptKeyData.Length;
								}
						}

						byte[] wbuf =null;
						if(temp.Length < 256)
						{
							wbuf = new byte[temp.Length + 1];
							wbuf[0] = (byte)temp.Length;
							Array.Copy(temp,0,wbuf,1, temp.Length);
						}
						else if(temp.Length < 65536){
							wbuf = new byte[temp.Length + 3];
							// wbuf[0] stays zero because new arrays start zeroed, and that zero
							// signals the wider prefix. In the 7-byte case, bytes 0–2 stay zero.
							wbuf[1] = (byte)(temp.Length  >> 8);
							wbuf[2] = (byte)(temp.Length  & 0xFF);
							Array.Copy(temp,0,wbuf,3, temp.Length);
						}
						else{
							wbuf = new byte[temp.Length + 7];
							wbuf[3] = (byte)(temp.Length  >> 24);
							wbuf[4] = (byte)((temp.Length & 0xFFFFFF) >> 16);
							wbuf[5] = (byte)((temp.Length & 0xFFFF) >> 8);
							wbuf[6] = (byte)(temp.Length  & 0xFF);
							Array.Copy(temp,0,wbuf,7, temp.Length);
						}
						lock (writeQueue) {
								if (buf != null) {
										writeQueue.AddLast (wbuf);
								}
								flush ();
				}
						
				}

			
		}
}
