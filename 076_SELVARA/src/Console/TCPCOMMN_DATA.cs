/*
 * Buffers bytes arriving on a connected socket and cuts them into messages using a chosen framing,
 * and wraps outgoing messages in the matching frame. After Create has set the socket, the owning
 * TCPCommN and the thresholds, Connected starts a background thread that polls the socket and
 * appends bytes to circBytes at nxWrite. Callers of ReadBytes or ReadPacket take bytes from nxRead
 * through GetData. Both sides lock on circBytes, and unread data is slid back to index 0 once
 * nxRead passes half the buffer. Each nested subclass overrides ReadBytes and SendBytes for one
 * framing: a binary or ASCII length prefix, start and end bytes, a delimiter or a fixed size, and
 * some take extra settings in SetParms.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Collections;

namespace SELVARA.Console
{
    /// <summary>
    /// Base framing with no framing at all: every unread byte counts as one message, and outgoing
    /// bytes go out unchanged. Subclasses reuse its buffer, receive thread and GetData, and replace
    /// only how a message is found and built.
    /// </summary>
    public class TCPCOMMN_DATA
    {

        /// <summary>
        /// Received bytes live between nxRead (first unread) and nxWrite (first free slot). The
        /// buffer never wraps: CheckThreshold and the receive loop's read limit keep every write
        /// inside its 10000 bytes. The array also serves as the lock object shared by the receive
        /// thread and readers.
        /// </summary>
        public byte[] circBytes = new byte[10000];
        /// <summary>
        /// Index of the next byte a reader will consume; always at or below nxWrite.
        /// </summary>
        public int nxRead = 0;
        /// <summary>
        /// Index where the receive thread stores the next byte; only the receive thread raises it,
        /// and only compaction or Connected lowers it.
        /// </summary>
        public int nxWrite = 0;

        public Socket sHnd;
        private Thread SocketThread;
        /// <summary>
        /// Set by Create to 80% of the buffer (8000 for 10000 bytes); the receive loop stops
        /// reading from the socket while nxWrite is at or above it.
        /// </summary>
        public int thresholdRead = 0;
        /// <summary>
        /// Set by Create to 50% of the buffer (5000 for 10000 bytes); once nxRead passes it, unread
        /// bytes are copied back to index 0.
        /// </summary>
        public int thresholdMOveWritePointer = 0;

        /// <summary>
        /// Handler settings as a flat array; the NODEID handling reads it as name/value pairs, with
        /// each value right after its name.
        /// </summary>
        public string[] mTCPhandlerType;
        public TCPCommN mTCPCommn;
        /// <summary>
        /// Cleared when the receive loop starts and set only when the loop ends because the socket
        /// reports it is no longer connected.
        /// </summary>
        public bool finishedAborting;

        public TCPCOMMN_DATA()
        {
        }

        /// <summary>
        /// True only when a socket has been given and reports Connected.
        /// </summary>
        public virtual bool isConnected()
        {
            if (sHnd == null)
                return false;
            if (!sHnd.Connected)
                return false;
            return true;
        }

        /// <summary>
        /// Must run before Connected or any read or send, because the receive loop and every send
        /// use sHnd and mTCPCommn. With the 10000-byte buffer the thresholds come out as 10000*8/10
        /// = 8000 and 10000*5/10 = 5000.
        /// </summary>
        public virtual void Create(TCPCommN sTCPCommn, Socket mHnd, String[] TCPhandlerType)
        {
            mTCPCommn = sTCPCommn;
            sHnd = mHnd;
            mTCPhandlerType = TCPhandlerType;
            thresholdRead = circBytes.Length * 8 / 10;
            thresholdMOveWritePointer = circBytes.Length * 5 / 10;
        }
        /// <summary>
        /// Hook for subclasses that read framing settings from the owning TCPCommN; the base
        /// framing needs none.
        /// </summary>
        public virtual void SetParms()
        {
        }

        /// <summary>
        /// Clears both indexes, so any buffered bytes are dropped, and starts the receive thread
        /// only if none is recorded. SocketThread stays set until Abort, so a second call resets
        /// the indexes but starts no second thread. Subclasses call this after their own
        /// connect-time sends.
        /// </summary>
        public virtual bool Connected()
        {
            nxRead = 0;
            nxWrite = 0;

            if (SocketThread == null)
            {
                // The second argument is the thread's maximum stack size in bytes. As a background
                // thread it does not keep the process alive on exit.
                SocketThread = new Thread(new ThreadStart(StartReceive), 262144);
                SocketThread.IsBackground = true;
                SocketThread.Name = "Socket Th";
                SocketThread.Start();
            }
            return sHnd.Connected;
        }

        /// <summary>
        /// The options table is ignored; this overload exists so callers can pass options to
        /// framings that might use them.
        /// </summary>
        public virtual String ReadPacket(Hashtable options)
        {
            return ReadPacket();
        }
        public virtual String ReadPacket()
        {
            // This local hides the circBytes field and holds one message from the subclass's
            // ReadBytes, or null when no complete message is buffered yet.
            byte[] circBytes = ReadBytes();
            if (circBytes == null)
                return null;

            // The message bytes become a string through BaseRout.GetString.
            return BaseRout.GetString(circBytes, 0, circBytes.Length);
        }
        /// <summary>
        /// Reclaims consumed space by moving the unread tail to index 0. Example: nxRead = 5200 and
        /// nxWrite = 5300 copy 100 bytes to the front and leave nxRead = 0, nxWrite = 100. The only
        /// caller in this class is GetData, which already holds the circBytes lock.
        /// </summary>
        public void CheckThreshold()
        {
            if (nxRead > thresholdMOveWritePointer)
            {
                Array.Copy(circBytes, nxRead, circBytes, 0, nxWrite - nxRead);
                nxWrite -= nxRead;
                nxRead = 0;
            }
        }

        /// <summary>
        /// Copies len bytes from readStart and advances nxRead by movePointer. The two may differ,
        /// so a framing can return only the payload while consuming header and trailer too.
        /// Example: readStart = nxRead + 2, len = 10 and movePointer = 12 return 10 payload bytes
        /// and consume a 2-byte prefix with them. When the copy range or the advance would fall
        /// outside nxRead..nxWrite, or a count is negative, it returns null and consumes nothing.
        /// </summary>
        public virtual byte[] GetData(int readStart, int len, int movePointer)
        {
            byte[] respBuffer;
            lock (circBytes)
            {
                // This range check is what stops a partly received frame from being read. Several
                // subclasses rely on it instead of checking the full frame length themselves.
                if (len < 0 || movePointer < 0 || readStart < nxRead
                    || readStart + len > nxWrite || nxRead + movePointer > nxWrite)
                    return null;
                respBuffer = new byte[len];
                Array.Copy(circBytes, readStart, respBuffer, 0, len);
                nxRead += movePointer;
                // Compaction runs inside the lock so the receive thread cannot append while the
                // tail moves.
                CheckThreshold();
            }

            return respBuffer;
        }

        /// <summary>
        /// Number of unread bytes. Framings use it as a lower bound before parsing a header.
        /// </summary>
        public virtual int Count()
        {
            if (nxRead == nxWrite)
                return (0);

            return nxWrite - nxRead;
        }
        public virtual byte[] ReadBytes(Hashtable options)
        {
            return ReadBytes();
        }
        /// <summary>
        /// Takes every unread byte as one message and consumes it all, returning null when nothing
        /// is buffered.
        /// </summary>
        public virtual byte[] ReadBytes()
        {
            int len = Count();
            if (len < 1)
                return null;
            byte[] respBuffer = new byte[len];
            return GetData(nxRead, len, len);
        }

        /// <summary>
        /// The cast keeps only the low 8 bits of each char. The bytes go to RawSendBytes, which the
        /// framing subclasses leave alone, so no frame is added. Returns true when at least one
        /// byte was sent.
        /// </summary>
        public virtual bool RawSendPacket(string sData)
        {
            byte[] sendData = new byte[sData.Length];
            for (int i = 0; i < sData.Length; i++)
                sendData[i] = (byte)sData[i];

            if (RawSendBytes(sendData) > 0)
                return (true);

            return (false);
        }
        /// <summary>
        /// Sends the array as-is through RawSendBytes, skipping any framing.
        /// </summary>
        public virtual bool RawSendPacket(byte[] sData)
        {
            if (RawSendBytes(sData) > 0)
                return (true);

            return (false);
        }
        /// <summary>
        /// The options table is ignored.
        /// </summary>
        public virtual bool SendPacket(string sData, Hashtable options)
        {
            return SendPacket(sData);
        }
        /// <summary>
        /// Same char-to-byte narrowing as RawSendPacket, but goes through SendBytes, which
        /// subclasses override to add their frame.
        /// </summary>
        public virtual bool SendPacket(string sData)
        {
            byte[] sendData = new byte[sData.Length];
            for (int i = 0; i < sData.Length; i++)
                sendData[i] = (byte)sData[i];

            if (SendBytes(sendData) > 0)
                return (true);

            return (false);
        }
        public virtual bool SendPacket(byte[] sData)
        {
            if (SendBytes(sData) > 0)
                return (true);

            return false;
        }

        /// <summary>
        /// Returns the count Socket.Send reports. On any exception the socket is closed and 0 is
        /// returned, so the bool wrappers report false.
        /// </summary>
        public virtual int RawSendBytes(byte[] sData)
        {
            int cnt = 0;
            try
            {
                cnt = sHnd.Send(sData, sData.Length, SocketFlags.None);
            }
            catch
            {
                sHnd.Close();
            }
            return (cnt);
        }

        /// <summary>
        /// Base send with no framing. Subclass overrides build a framed array and end by calling
        /// this. Failure handling is the same as RawSendBytes.
        /// </summary>
        public virtual int SendBytes(byte[] sData)
        {
            int cnt = 0;
            try
            {
                cnt = sHnd.Send(sData, sData.Length, SocketFlags.None);
            }
            catch
            {
                sHnd.Close();
            }
            return (cnt);
        }

        /// <summary>
        /// Polls with a zero timeout, so it never waits. Poll in read mode is true when data is
        /// waiting or the connection has closed, and in the closed case Receive returns 0 and the
        /// socket is closed here. Returns the number of bytes stored at the start of RecvBytes, or
        /// 0 on no data or any error.
        /// </summary>
        public int socketReceive(ref byte[] RecvBytes, int maxRead)
        {
            int bytes = 0;
            try
            {
                if (sHnd.Poll(0, SelectMode.SelectRead))
                {
                    bytes = sHnd.Receive(RecvBytes, maxRead, SocketFlags.None);
                    if (bytes == 0)
                    {
                        sHnd.Close();
                    }
                }
            }
            catch (SocketException e)
            {
                // Socket errors other than these two codes are logged through the owning TCPCommN.
                // Every exception yields 0 bytes.
                if (e.ErrorCode != 10035 && e.ErrorCode != 10053)
                    mTCPCommn.Log("User: " + e.Message + " Error #" + e.ErrorCode);
                bytes = 0;
            }
            catch
            {
                bytes = 0;
            }

            return bytes;
        }
        /// <summary>
        /// Receive loop run on SocketThread until the socket stops reporting Connected. Each pass
        /// reads into a scratch array and appends to circBytes, or sleeps about 30 units through
        /// BaseRout.ProcessMessageAndSleep when nothing came in or the buffer is above
        /// thresholdRead.
        /// </summary>
        public void StartReceive()
        {
            byte[] temp = new byte[10000];
            finishedAborting = false;
            while (sHnd.Connected)
            {
                int readTemp = 0;
                // At or above thresholdRead the loop reads nothing and waits for a reader to
                // consume and compact. The read is capped at temp.Length - nxWrite, and temp
                // matches circBytes in size, so the copy always fits. Example: nxWrite = 7900
                // allows at most 2100 bytes, ending at index 10000.
                if (nxWrite < thresholdRead)
                    readTemp = socketReceive(ref temp, temp.Length - nxWrite);
                if (readTemp > 0)
                {
                    // The append and the nxWrite update are done under the lock so GetData never
                    // sees nxWrite past bytes that have not been copied yet.
                    lock (circBytes)
                    {
                        Array.Copy(temp, 0, circBytes, nxWrite, readTemp);
                        nxWrite += readTemp;
                    }
                }
                else
                    BaseRout.ProcessMessageAndSleep(30);
            }
            finishedAborting = true;
        }

        /// <summary>
        /// Stops the receive thread and forgets it, so the next Connected call starts a new one.
        /// </summary>
        public virtual void Abort()
        {
            if (SocketThread != null)
            {
                SocketThread.Abort();
                SocketThread = null;
            }
        }

        /// <summary>
        /// Frame: two 0x02 bytes, a 2-byte little-endian payload length, two zero bytes, then the
        /// payload. When the owner's SecureMode is "*SEC", payloads pass through SELVARA_encode and
        /// SELVARA_decode.
        /// </summary>
        public class TCP_AJBFIPAY : TCPCOMMN_DATA
        {
            public TCP_AJBFIPAY()
            {
            }

            /// <summary>
            /// Before the receiver starts, each NODEID entry sends a 15-byte block: 0xfd, then the
            /// value's chars as bytes, then zeros. SendBytes is not overridden here, so the block
            /// goes out without the 6-byte frame.
            /// </summary>
            public override bool Connected()
            {
                for (int i = 0; i < mTCPhandlerType.Length; i++)
                {
                    switch (mTCPhandlerType[i].ToUpper())
                    {
                        case "NODEID":
                            byte[] sData = new byte[15];
                            sData[0] = 0xfd;
                            for (int j = 0; j < mTCPhandlerType[i + 1].Length; j++)
                                sData[j + 1] = (byte)mTCPhandlerType[i + 1][j];
                            SendBytes(sData);
                            break;
                    }
                    // With the loop's own increment this moves i by two, so only names are tested
                    // and the value after NODEID is skipped.
                    i++;
                }
                base.Connected();
                return sHnd.Connected;
            }

            /// <summary>
            /// Same as the base ReadPacket, but its ReadBytes call dispatches to this class's
            /// framing.
            /// </summary>
            public override String ReadPacket()
            {
                byte[] circBytes = ReadBytes();
                if (circBytes == null)
                    return null;

                return BaseRout.GetString(circBytes, 0, circBytes.Length);
            }
            /// <summary>
            /// Skips bytes one by one until one equals 0x02, as long as at least 6 unread bytes
            /// remain. Skipped bytes are consumed for good. It then reports the unread count only
            /// if the next byte is 0x02 as well; otherwise it reports 0. Fewer than 6 unread bytes
            /// give 0 with nothing skipped.
            /// </summary>
            public override int Count()
            {
                if (nxRead == nxWrite)
                    return (0);

                for (; ; )
                {
                    int len = nxWrite - nxRead;
                    if (len < 6)
                        return (0);

                    if (circBytes[nxRead] == 0x02)
                        break;
                    nxRead++;
                }

                if (circBytes[nxRead] != 0x02 || circBytes[nxRead + 1] != 0x02)
                    return 0;
                else
                    return (nxWrite - nxRead);
            }

            /// <summary>
            /// Resynchronizes on the 0x02 pair the same way as Count, then reads the payload length
            /// with byte 2 as the low part and byte 3 as the high part. Example: 02 02 0A 00 00 00
            /// means 10 payload bytes, so 16 bytes must be buffered. Otherwise null is returned and
            /// only the skipped bytes are consumed.
            /// </summary>
            public override byte[] ReadBytes()
            {
                if (nxRead == nxWrite)
                    return null;

                for (; ; )
                {
                    int len = nxWrite - nxRead;
                    if (len < 6)
                        return null;

                    if (circBytes[nxRead] == 0x02)
                        break;
                    nxRead++;
                }

                if (circBytes[nxRead] != 0x02 || circBytes[nxRead + 1] != 0x02)
                    return null;
                else
                {
                    int iresp = circBytes[nxRead + 3] * 256 + circBytes[nxRead + 2];
                    if (iresp + 6 > nxWrite - nxRead)
                        return null;
                    byte[] respBuffer = new byte[iresp];
                    Array.Copy(circBytes, nxRead + 6, respBuffer, 0, iresp);
                    nxRead += 6;
                    nxRead += iresp;
                    // SELVARA_decode's return value is not used, so only changes it makes to
                    // respBuffer itself take effect.
                    if (mTCPCommn.SecureMode == "*SEC")
                        mTCPCommn.SELVARA_decode(respBuffer.Length, null, respBuffer);

                    // Compacts here the same way as CheckThreshold does, with the lock taken by
                    // hand, because this method moves nxRead without going through GetData.
                    if (nxRead > thresholdMOveWritePointer)
                    {
                        Monitor.Enter(circBytes);
                        Array.Copy(circBytes, nxRead, circBytes, 0, nxWrite - nxRead);
                        nxWrite -= nxRead;
                        nxRead = 0;
                        Monitor.Exit(circBytes);
                    }
                    return respBuffer;
                }
            }

            /// <summary>
            /// Unlike the base cast, Convert.ToByte throws OverflowException for a char above 255
            /// instead of truncating it.
            /// </summary>
            public override bool SendPacket(string sData)
            {
                byte[] sendData = new byte[sData.Length];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i] = System.Convert.ToByte(sData[i]);

                return SendPacket(sendData);
            }
            /// <summary>
            /// Builds the 6-byte header from the length before any encoding. Example: a 300-byte
            /// payload gives 02 02 2C 01 00 00, since 300 % 256 = 44 and 300 / 256 = 1. The frame
            /// then goes to the unframed base SendBytes.
            /// </summary>
            public override bool SendPacket(byte[] sData)
            {
                byte[] sendData = new byte[sData.Length + 6];
                sendData[0] = 0x02;
                sendData[1] = 0x02;
                sendData[2] = (byte)(sData.Length % 256);
                sendData[3] = (byte)(sData.Length / 256);
                sendData[4] = 0x00;
                sendData[5] = 0x00;
                // Encoding happens after the header is written, so the length field holds the
                // payload's length before encoding.
                if (mTCPCommn.SecureMode == "*SEC")
                    sData = mTCPCommn.SELVARA_encode(sData.Length, null, sData, 0);
                Array.Copy(sData, 0, sendData, 6, sData.Length);

                if (SendBytes(sendData) > 0)
                    return (true);

                return (false);
            }
        }

        /// <summary>
        /// Frame: 2-byte little-endian length, then the body. An offset taken from the owner's
        /// Packetization setting is added to the length field's value to get the body size.
        /// </summary>
        public class TCP_INTLEH : TCPCOMMN_DATA
        {
            private int offset = 0;

            public TCP_INTLEH()
            {
            }

            public override bool Connected()
            {
                if (mTCPCommn.Packetization != null)
                {
                    // The second space-separated token of Packetization becomes the offset.
                    // int.Parse throws if it is missing or not a number.
                    String[] spack = mTCPCommn.Packetization.Split(' ');
                    offset = int.Parse(spack[1]);
                }
                base.Connected();
                return sHnd.Connected;
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < 2)
                    return null;

                // Low byte first. Example: 05 00 with offset 0 means a 5-byte body, 7 bytes in
                // all. With offset 2 the same header means a 7-byte body, 9 bytes in all.
                int iresp = circBytes[nxRead] + circBytes[nxRead + 1] * 256;
                if (iresp + 2 + offset > len)
                    return null;

                // Returns the body without the 2-byte prefix and consumes prefix plus body.
                return GetData(nxRead + 2, iresp + offset, iresp + offset + 2);
            }
            /// <summary>
            /// Writes the payload length minus the offset as the prefix, low byte first.
            /// Convert.ToByte throws OverflowException when a byte value falls outside 0 to 255,
            /// for example when the payload is shorter than the offset.
            /// </summary>
            public override int SendBytes(byte[] sData)
            {
                byte[] sendData = new byte[sData.Length + 2];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + 2] = sData[i];
                sendData[1] = System.Convert.ToByte((sData.Length - offset) / 256);
                sendData[0] = System.Convert.ToByte((sData.Length - offset) % 256);
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Same as the little-endian variant above, but the 2-byte length is big-endian.
        /// </summary>
        public class TCP_INTNOH : TCPCOMMN_DATA
        {
            private int offset = 0;

            public TCP_INTNOH()
            {
            }

            public override bool Connected()
            {
                if (mTCPCommn.Packetization != null)
                {
                    String[] spack = mTCPCommn.Packetization.Split(' ');
                    offset = int.Parse(spack[1]);
                }
                base.Connected();
                return sHnd.Connected;
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < 2)
                    return null;

                // High byte first. Example: 01 2C gives 256 + 44 = 300.
                int iresp = circBytes[nxRead] * 256 + circBytes[nxRead + 1];
                if (iresp + 2 + offset > len)
                    return null;

                return GetData(nxRead + 2, iresp + offset, iresp + offset + 2);
            }
            public override int SendBytes(byte[] sData)
            {
                byte[] sendData = new byte[sData.Length + 2];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + 2] = sData[i];
                // High byte first, the mirror of the read side.
                sendData[0] = System.Convert.ToByte((sData.Length - offset) / 256);
                sendData[1] = System.Convert.ToByte((sData.Length - offset) % 256);
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: bytes 02 'F' 'D' 02, a 2-byte big-endian payload length, the payload, then 03 'F'
        /// 'D' 03, so 10 bytes of overhead.
        /// </summary>
        public class TCP_NABANCO_ISO : TCPCOMMN_DATA
        {
            public TCP_NABANCO_ISO()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < 6)
                    return null;

                // The length sits at bytes 4 and 5. The whole frame, iresp + 10 bytes, must be
                // buffered; the trailer bytes are consumed but not checked.
                int iresp = circBytes[nxRead + 4] * 256 + circBytes[nxRead + 5];
                if (iresp + 10 > len)
                    return null;

                // Returns only the payload and consumes header, payload and trailer. Example: a
                // 20-byte payload consumes 30 bytes.
                return GetData(nxRead + 6, iresp, iresp + 10);
            }

            public override int SendBytes(byte[] sData)
            {
                byte[] sendData = new byte[sData.Length + 10];
                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + 6] = sData[i];
                // Leading marker, then the length, high byte at index 4 and low byte at index 5.
                sendData[0] = System.Convert.ToByte(2); sendData[1] = System.Convert.ToByte('F'); sendData[2] = System.Convert.ToByte('D');
                sendData[3] = System.Convert.ToByte(2); sendData[4] = System.Convert.ToByte(sData.Length / 256);
                sendData[5] = System.Convert.ToByte(sData.Length % 256);

                // The trailer starts right after the payload, at index payload length + 6.
                i = sData.Length + 6;
                sendData[i++] = System.Convert.ToByte(3); sendData[i++] = System.Convert.ToByte('F'); sendData[i++] = System.Convert.ToByte('D');
                sendData[i++] = System.Convert.ToByte(3);

                return base.SendBytes(sendData);
            }
        }
        /// <summary>
        /// Frame: the ASCII text "NB" followed by a 4-digit decimal total length that counts the
        /// 6-byte header itself.
        /// </summary>
        public class TCP_NABANCO_SOUTH : TCPCOMMN_DATA
        {
            private int bufOffs = 6;
            public TCP_NABANCO_SOUTH()
            {
            }

            public override bool Connected()
            {
                base.Connected();
                if (sHnd.Connected)
                {
                    // Once connected, this text is sent through SendPacket, so it goes out framed
                    // like any other message.
                    String s = "OPEN DATE / TIME";
                    SendPacket(s);
                }
                return sHnd.Connected;
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // The length is taken from the digits at indexes 3, 4 and 5; the byte at index 2
                // is not used. Example: "NB0042" gives 0*100 + 4*10 + 2 = 42 bytes in all, so 36
                // payload bytes.
                int iresp = (circBytes[nxRead + 3] - '0') * 100 + (circBytes[nxRead + 4] - '0') * 10 + circBytes[nxRead + 5] - '0';
                if (iresp > len)
                    return null;

                // The parsed value is the total frame size, so the payload is that value minus the
                // 6-byte header.
                return GetData(nxRead + bufOffs, iresp - bufOffs, iresp);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];

                iLen += bufOffs;
                // Example: a 16-byte payload makes iLen 22 and the header "NB0022".
                String uslen = "NB" + iLen.ToString("D4");
                i = 0;
                for (; i < 6; i++)
                    sendData[i] = System.Convert.ToByte(uslen[i]);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: a 2-byte big-endian length that counts the 2 length bytes themselves, then the
        /// payload.
        /// </summary>
        public class TCP_EQUIFAX_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 2;
            public TCP_EQUIFAX_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // The value is the total frame size. Example: 00 0C is a 12-byte frame holding 10
                // payload bytes.
                int iresp = circBytes[nxRead] * 256 + circBytes[nxRead + 1];
                if (iresp > len)
                    return null;

                return GetData(nxRead + 2, iresp - bufOffs, iresp);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];

                iLen += 2;

                // Example: a 10-byte payload gives iLen 12, written as 00 0C.
                sendData[0] = System.Convert.ToByte(iLen / 256);
                sendData[1] = System.Convert.ToByte(iLen % 256);
                return base.SendBytes(sendData);
            }
        }
        /// <summary>
        /// Frame: a 2-byte big-endian total length, the payload, then two 0xff bytes. The length
        /// counts all 4 overhead bytes.
        /// </summary>
        public class TCP_TNS_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 4;
            public TCP_TNS_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // The value is the total frame size. The payload starts after the 2 length bytes
                // and is iresp - 4 bytes long; consuming iresp bytes also takes the two trailing
                // bytes.
                int iresp = circBytes[nxRead] * 256 + circBytes[nxRead + 1];
                if (iresp > len)
                    return null;

                return GetData(nxRead + 2, iresp - bufOffs, iresp);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + 2] = sData[i];
                // After the copy loop i equals the payload length, so adding 2 points just past
                // the payload, where the trailer goes.
                i += 2;
                sendData[i++] = 0xff;
                sendData[i++] = 0xff;

                iLen += 4;

                // Example: a 10-byte payload gives iLen 14, written as 00 0E, and the frame is 14
                // bytes.
                sendData[0] = System.Convert.ToByte(iLen / 256);
                sendData[1] = System.Convert.ToByte(iLen % 256);
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: a 2-byte little-endian length. The owner's MODI_HEADER is added to its value to
        /// get the frame size. On read, the length is taken at position MODI_OFF_LEN.
        /// </summary>
        public class TCP_INTMOD_BASED_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 2;
            public TCP_INTMOD_BASED_DATA()
            {
            }

            public override void SetParms()
            {
                // MODI_OFF_LEN comes from the second Packetization token and is stored on the
                // shared TCPCommN, so every user of that owner sees it.
                mTCPCommn.MODI_OFF_LEN = int.Parse(mTCPCommn.PacketizationSplit[1]);
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // Low byte at MODI_OFF_LEN, high byte at the next position. The frame is iresp +
                // MODI_HEADER bytes long.
                int iresp = circBytes[nxRead + 1 + mTCPCommn.MODI_OFF_LEN] * 256 + circBytes[nxRead + mTCPCommn.MODI_OFF_LEN];
                if (iresp + mTCPCommn.MODI_HEADER > len)
                    return null;

                // Returns everything after the first 2 bytes up to the frame end and consumes the
                // whole frame.
                return GetData(nxRead + bufOffs, iresp + mTCPCommn.MODI_HEADER - bufOffs, iresp + mTCPCommn.MODI_HEADER);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];
                iLen += bufOffs;

                // The length is always written at bytes 0 and 1, as payload + 2 - MODI_HEADER.
                // Example: MODI_HEADER 2 and a 10-byte payload write 0A 00; a reader with offset 0
                // then expects 12 bytes and returns 10.
                sendData[0] = System.Convert.ToByte((iLen - mTCPCommn.MODI_HEADER) % 256);
                sendData[1] = System.Convert.ToByte((iLen - mTCPCommn.MODI_HEADER) / 256);
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Same layout as the little-endian variant above, but the length is big-endian on both
        /// read and send.
        /// </summary>
        public class TCP_INT_BASED_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 2;
            public TCP_INT_BASED_DATA()
            {
            }

            public override void SetParms()
            {
                mTCPCommn.MODI_OFF_LEN = int.Parse(mTCPCommn.PacketizationSplit[1]);
            }


            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // High byte at MODI_OFF_LEN, low byte after it.
                int iresp = circBytes[nxRead + mTCPCommn.MODI_OFF_LEN] * 256 + circBytes[nxRead + 1 + mTCPCommn.MODI_OFF_LEN];
                if (iresp + mTCPCommn.MODI_HEADER > len)
                    return null;

                return GetData(nxRead + bufOffs, iresp + mTCPCommn.MODI_HEADER - bufOffs, iresp + mTCPCommn.MODI_HEADER);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];
                iLen += bufOffs;

                sendData[0] = System.Convert.ToByte((iLen - mTCPCommn.MODI_HEADER) / 256);
                sendData[1] = System.Convert.ToByte((iLen - mTCPCommn.MODI_HEADER) % 256);
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: a 2-byte big-endian length at the start. The body that follows is the length plus
        /// MODI_HEADER bytes. MODI_OFF_LEN is read in SetParms but not used for parsing here.
        /// </summary>
        public class TCP_INT_NOHEADER_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 2;
            public TCP_INT_NOHEADER_DATA()
            {
            }

            public override void SetParms()
            {
                mTCPCommn.MODI_OFF_LEN = int.Parse(mTCPCommn.PacketizationSplit[1]);
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // The whole frame is 2 + iresp + MODI_HEADER bytes. Example: MODI_HEADER 0 and 00
                // 0A need 12 buffered bytes and return the 10 after the prefix.
                int iresp = circBytes[nxRead] * 256 + circBytes[nxRead + 1];
                if (iresp + bufOffs + mTCPCommn.MODI_HEADER > len)
                    return null;

                return GetData(nxRead + bufOffs, iresp + mTCPCommn.MODI_HEADER, iresp + mTCPCommn.MODI_HEADER + bufOffs);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];

                // Writes the payload length minus MODI_HEADER, so the reader above gets back
                // exactly the payload.
                sendData[0] = System.Convert.ToByte((iLen - mTCPCommn.MODI_HEADER) / 256);
                sendData[1] = System.Convert.ToByte((iLen - mTCPCommn.MODI_HEADER) % 256);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Every message is exactly MODI_OUT_LEN bytes, with no header.
        /// </summary>
        public class TCP_FIXEDLEN_DATA : TCPCOMMN_DATA
        {
            public TCP_FIXEDLEN_DATA()
            {
            }

            public override void SetParms()
            {
                mTCPCommn.MODI_OUT_LEN = int.Parse(mTCPCommn.PacketizationSplit[1]);
            }

            public override byte[] ReadBytes()
            {

                int len = Count();
                if (len < mTCPCommn.MODI_OUT_LEN)
                    return null;

                // Returns and consumes exactly one fixed-size block once that many bytes are
                // buffered.
                return GetData(nxRead, mTCPCommn.MODI_OUT_LEN, mTCPCommn.MODI_OUT_LEN);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                // With MODI_HEADER above zero the payload is sent at its own length. Otherwise it
                // is zero-padded up to MODI_OUT_LEN.
                byte[] sendData = new byte[(mTCPCommn.MODI_HEADER > 0 ? iLen : mTCPCommn.MODI_OUT_LEN)];

                for (int i = 0; i < sData.Length; i++)
                    sendData[i] = sData[i];

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Uses the base behavior unchanged: all buffered bytes are one message, and sends are not
        /// framed.
        /// </summary>
        public class TCP_RAW_DATA : TCPCOMMN_DATA
        {
            public TCP_RAW_DATA()
            {
            }
        }

        /// <summary>
        /// Unframed like the raw variant, but bytes are converted by the owner's ConvertFromEBC on
        /// read and ConvertToEBC on send.
        /// </summary>
        public class TCP_RAW_EBC_DATA : TCPCOMMN_DATA
        {
            public TCP_RAW_EBC_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len <= 0)
                    return null;

                byte[] sData = GetData(nxRead, len, len);
                // Its return value is ignored, so only changes it makes to sData itself take
                // effect.
                mTCPCommn.ConvertFromEBC(sData);
                return sData;
            }
            public override int SendBytes(byte[] sData)
            {
                byte[] sendData = new byte[sData.Length];
                // Converts a copy so the caller's array is left unchanged.
                Array.Copy(sData, 0, sendData, 0, sData.Length);
                mTCPCommn.ConvertToEBC(sendData);
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Messages end at a single delimiter byte whose value, MODI_WAIT_CHAR, comes from the
        /// second Packetization token.
        /// </summary>
        public class TCP_WAITCHAR_DATA : TCPCOMMN_DATA
        {
            public TCP_WAITCHAR_DATA()
            {
            }

            public override void SetParms()
            {
                mTCPCommn.MODI_WAIT_CHAR = int.Parse(mTCPCommn.PacketizationSplit[1]);
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                // Nothing is scanned until at least 6 bytes are buffered, so a shorter message
                // stays buffered until more bytes arrive.
                if (len < 6)
                    return null;

                for (int i = nxRead; i < nxRead + len; i++)
                {
                    // Returns the bytes before the first delimiter and consumes the delimiter as
                    // well. Example: "ABC" plus the delimiter returns 3 bytes and consumes 4.
                    if (circBytes[i] == mTCPCommn.MODI_WAIT_CHAR)
                        return GetData(nxRead, i - nxRead, i - nxRead + 1);
                }

                return null;
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[(iLen + 1)];

                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i] = sData[i];

                // Convert.ToByte throws OverflowException when MODI_WAIT_CHAR is above 255.
                sendData[i] = System.Convert.ToByte(mTCPCommn.MODI_WAIT_CHAR);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: a 4-byte header with a big-endian payload length in bytes 2 and 3, then the
        /// payload. Bytes 0 and 1 are sent as zero.
        /// </summary>
        public class TCP_LONGINT_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 4;
            public TCP_LONGINT_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // Only iresp is checked against the buffered count. When fewer than iresp + 4
                // bytes are present, GetData's range check returns null and nothing is consumed.
                int iresp = circBytes[nxRead + 2] * 256 + circBytes[nxRead + 3];
                if (iresp > len)
                    return null;

                return GetData(nxRead + bufOffs, iresp, iresp + bufOffs);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];

                // Writes the payload length minus MODI_HEADER.
                sendData[2] = System.Convert.ToByte((iLen - mTCPCommn.MODI_HEADER) / 256);
                sendData[3] = System.Convert.ToByte((iLen - mTCPCommn.MODI_HEADER) % 256);
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: start byte 0x02, payload, end byte 0x03. The owner's MODI_EVEN_PARITY, set to 1
        /// on Create, turns on parity conversion on both the read and the send side.
        /// </summary>
        public class TCP_STXETX_NOLRC_DATA : TCPCOMMN_DATA
        {
            private byte stxcharp = 0x02;
            private byte usstx = 0x02;
            private byte etxchar = 0x03;
            private int bufOffs = 1;

            public TCP_STXETX_NOLRC_DATA()
            {
            }

            public override void Create(TCPCommN sTCPCommn, Socket mHnd, String[] TCPhandlerType)
            {
                base.Create(sTCPCommn, mHnd, TCPhandlerType);
                // Runs after base.Create because mTCPCommn must be set first. The values are
                // written to the shared TCPCommN and can be changed later by whatever configures
                // it.
                mTCPCommn.MODI_EVEN_PARITY = 1;
                mTCPCommn.MODI_WAIT_HERALD = 1;
            }

            public override bool Connected()
            {
                bool bRet = base.Connected();
                if (bRet)
                    if (mTCPCommn.MODI_WAIT_HERALD > 0)
                    {
                        // When MODI_WAIT_HERALD is set, a single 0x05 byte goes out raw, without
                        // the frame, right after the receiver starts.
                        String ss = "\x05";
                        RawSendPacket(ss);
                    }
                return bRet;
            }

            public override void SetParms()
            {
                // With parity on, the incoming start byte is matched against 0x82, which is 0x02
                // with bit 7 set.
                if (mTCPCommn.MODI_EVEN_PARITY == 1)
                    usstx = 0x82;
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // Drops bytes one at a time until the expected start byte sits at nxRead. If none
                // is found, everything buffered is discarded and null is returned.
                while (Count() > 0 && circBytes[nxRead] != usstx)
                    GetData(nxRead, 1, 1);

                if (Count() <= 0)
                    return null;

                // The scan bound uses the count taken before discarding, so it can reach past the
                // bytes now unread; GetData's range check still keeps the copy inside the valid
                // range.
                for (int i = nxRead; i < nxRead + len; i++)
                {
                    if (circBytes[i] == etxchar)
                    {
                        // Returns the bytes between the start and end bytes and consumes both
                        // markers. Example: start, "AB", end returns 2 bytes and consumes 4.
                        byte[] sData = GetData(nxRead + 1, i - nxRead - 1, i - nxRead + 1);
                        // The end byte is found by its raw value before conversion. Only the
                        // payload is converted back.
                        mTCPCommn.ConvertFromEvenParity(sData);
                        return sData;
                    }
                }
                return null;
            }

            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs + 1];

                bool evenParity = false;
                if (mTCPCommn.MODI_EVEN_PARITY > 0)
                    evenParity = true;

                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];
                // The start byte is always 0x02 here; the conversion on the next lines is applied
                // to the whole frame, markers included.
                sendData[0] = stxcharp;
                sendData[i + bufOffs] = etxchar;
                if (evenParity)
                    mTCPCommn.ConvertToEvenParity(sendData);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: start byte 0x02, payload, end byte 0x03, sent without conversion. Received
        /// payloads go through the owner's ConvertFromEvenParity.
        /// </summary>
        public class TCP_PRIVOZO_DATA : TCPCOMMN_DATA
        {
            private byte stxcharp = 0x02;
            private byte usstx = 0x02;
            private byte etxchar = 0x03;
            private int bufOffs = 1;
            public TCP_PRIVOZO_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // When the buffer does not begin with the start byte, this call only discards
                // bytes and returns null, and a later call parses the frame.
                if (circBytes[nxRead] != usstx)
                {
                    int i = 0;
                    i = nxRead;
                    for (; i < nxRead + len; i++)
                    {
                        if (circBytes[i] == usstx)
                        {
                            // Drops everything before the first start byte.
                            GetData(nxRead, i - nxRead, i - nxRead);
                            return null;
                        }
                    }
                    // No start byte was found: all but the last buffered byte are dropped.
                    GetData(nxRead, i - nxRead - 1, i - nxRead - 1);
                    return null;
                }

                // Looks for the first end byte from the start byte onward. Without one the bytes
                // stay buffered.
                for (int i = nxRead; i < nxRead + len; i++)
                {
                    if (circBytes[i] == etxchar)
                    {
                        byte[] resp = GetData(nxRead + 1, i - nxRead - 1, i - nxRead + 1);
                        // Its return value is ignored, so only changes it makes to resp itself
                        // take effect.
                        mTCPCommn.ConvertFromEvenParity(resp);
                        return resp;
                    }
                }
                return null;
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs + 1];
                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];
                sendData[0] = stxcharp;
                sendData[i + bufOffs] = etxchar;
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame for reading: a 4-byte header with a big-endian payload length in bytes 2 and 3.
        /// Sends use the base, unframed SendBytes.
        /// </summary>
        public class TCP_GECC_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 4;
            public TCP_GECC_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                int iresp = circBytes[nxRead + 2] * 256 + circBytes[nxRead + 3];
                if (iresp + bufOffs > len)
                    return null;

                // Returns the payload and consumes header plus payload. Example: 00 00 00 0A needs
                // 14 bytes buffered and returns 10.
                return GetData(nxRead + bufOffs, iresp, iresp + bufOffs);
            }
        }

        /// <summary>
        /// Frame: an ASCII decimal length prefix whose digit widths come from configuration. It can
        /// optionally send node id blocks on connect.
        /// </summary>
        public class TCP_ASCII_LEN_DATA : TCPCOMMN_DATA
        {
            private bool Send_NodeId = false;
            public TCP_ASCII_LEN_DATA()
            {
            }

            /// <summary>
            /// Reads the three widths from Packetization tokens 1 to 3 into the shared TCPCommN;
            /// int.Parse throws if a token is missing or not a number. The node id flag is set only
            /// here, so this must run before Connected for node ids to be sent.
            /// </summary>
            public override void SetParms()
            {
                mTCPCommn.MODI_OUT_LEN = int.Parse(mTCPCommn.PacketizationSplit[1]);
                mTCPCommn.MODI_OFF_LEN = int.Parse(mTCPCommn.PacketizationSplit[2]);
                mTCPCommn.MODI_INP_LEN = int.Parse(mTCPCommn.PacketizationSplit[3]);
                if (mTCPCommn.Packetization.IndexOf("*SEND_FD_NODEID") >= 0)
                {
                    Send_NodeId = true;
                }
            }

            public override bool Connected()
            {
                if (Send_NodeId)
                {
                    // Same pair walk as the first framing's NODEID handling. Each NODEID value is
                    // sent as 0xfd, then its chars as bytes, then zeros up to 15 bytes, through
                    // RawSendBytes so it is not framed.
                    for (int i = 0; i < mTCPhandlerType.Length; i++)
                    {
                        switch (mTCPhandlerType[i].ToUpper())
                        {
                            case "NODEID":
                                byte[] sData = new byte[15];
                                sData[0] = 0xfd;
                                for (int j = 0; j < mTCPhandlerType[i + 1].Length; j++)
                                    sData[j + 1] = (byte)mTCPhandlerType[i + 1][j];
                                RawSendBytes(sData);
                                break;
                        }
                        i++;
                    }
                }
                base.Connected();
                return sHnd.Connected;
            }
    
            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < mTCPCommn.MODI_INP_LEN)
                    return null;

                // The first MODI_INP_LEN buffered bytes are taken as text through
                // BaseRout.Get_From_Buffer and parsed as decimal; Int32.Parse throws
                // FormatException if they are not digits.
                String uslen = BaseRout.Get_From_Buffer(circBytes, nxRead, mTCPCommn.MODI_INP_LEN);
                int iresp = Int32.Parse(uslen);
                // With MODI_HEADER at 0 the number counts only the body, so the prefix width is
                // added to get the frame size.
                if (mTCPCommn.MODI_HEADER == 0)
                    iresp += mTCPCommn.MODI_INP_LEN;

                // Returns the body after the prefix and consumes the frame. Example: MODI_INP_LEN
                // and MODI_OUT_LEN of 4, MODI_HEADER 0 and "0025" give 29 total, so 25 bytes from
                // offset 4.
                return GetData(nxRead + mTCPCommn.MODI_INP_LEN, iresp - mTCPCommn.MODI_OUT_LEN, iresp);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                // The written number counts the prefix only when MODI_HEADER is above zero,
                // matching the read side.
                int iTot = (mTCPCommn.MODI_HEADER > 0 ? iLen + mTCPCommn.MODI_OUT_LEN : iLen);

                byte[] sendData = new byte[iLen + mTCPCommn.MODI_OUT_LEN];

                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + mTCPCommn.MODI_OUT_LEN] = sData[i];

                // Zero-padded to MODI_OUT_LEN digits. Example: width 4 and 25 give "0025".
                String uslen = iTot.ToString("D" + mTCPCommn.MODI_OUT_LEN);
                for (i = 0; i < uslen.Length; i++)
                    sendData[i] = System.Convert.ToByte(uslen[i]);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: the ASCII text "N3" followed by a 4-digit total length that counts the 6-byte
        /// header.
        /// </summary>
        public class TCP_FEPBBY : TCPCOMMN_DATA
        {
            private int bufOffs = 4;
            public TCP_FEPBBY()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < 6)
                    return null;

                String uslen = BaseRout.Get_From_Buffer(circBytes, nxRead, 6);
                // Takes the four digits after the first two characters. Example: "N30020" is a
                // 20-byte frame with 14 payload bytes.
                int iresp = Int32.Parse(uslen.Substring(2));

                if (iresp > len)
                    return null;

                return GetData(nxRead + 6, iresp - 6, iresp);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                int iTot = iLen + 6;

                byte[] sendData = new byte[iTot];

                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + 6] = sData[i];

                // Example: a 14-byte payload gives iTot 20 and the header "N30020".
                sendData[0] = System.Convert.ToByte('N');
                sendData[1] = System.Convert.ToByte('3');
                String uslen = iTot.ToString("D4".ToString());
                for (i = 0; i < uslen.Length; i++)
                    sendData[i + 2] = System.Convert.ToByte(uslen[i]);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Same frame as the previous class: "N3" followed by a 4-digit total length that includes
        /// the 6-byte header.
        /// </summary>
        public class TCP_FEPJAS : TCPCOMMN_DATA
        {
            private int bufOffs = 4;
            public TCP_FEPJAS()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < 6)
                    return null;

                String uslen = BaseRout.Get_From_Buffer(circBytes, nxRead, 6);
                // Parses the four digits after the first two characters as the total frame size.
                int iresp = Int32.Parse(uslen.Substring(2));

                if (iresp > len)
                    return null;

                return GetData(nxRead + 6, iresp - 6, iresp);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                int iTot = iLen + 6;

                byte[] sendData = new byte[iTot];

                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + 6] = sData[i];

                sendData[0] = System.Convert.ToByte('N');
                sendData[1] = System.Convert.ToByte('3');
                String uslen = iTot.ToString("D4".ToString());
                for (i = 0; i < uslen.Length; i++)
                    sendData[i + 2] = System.Convert.ToByte(uslen[i]);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Same ASCII length prefix as the earlier configurable variant, without the node id
        /// option.
        /// </summary>
        public class TCP_RASCII_LEN_DATA : TCPCOMMN_DATA
        {
            public TCP_RASCII_LEN_DATA()
            {
            }

            public override void SetParms()
            {
                mTCPCommn.MODI_OUT_LEN = int.Parse(mTCPCommn.PacketizationSplit[1]);
                mTCPCommn.MODI_OFF_LEN = int.Parse(mTCPCommn.PacketizationSplit[2]);
                mTCPCommn.MODI_INP_LEN = int.Parse(mTCPCommn.PacketizationSplit[3]);
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < mTCPCommn.MODI_INP_LEN)
                    return null;

                // Int32.Parse throws FormatException when the prefix bytes are not digits.
                String uslen = BaseRout.Get_From_Buffer(circBytes, nxRead, mTCPCommn.MODI_INP_LEN);
                int iresp = Int32.Parse(uslen);

                // Adds the prefix width when MODI_HEADER is 0, because the number then counts only
                // the body.
                if (mTCPCommn.MODI_HEADER == 0)
                    iresp += mTCPCommn.MODI_INP_LEN;

                return GetData(nxRead + mTCPCommn.MODI_INP_LEN, iresp - mTCPCommn.MODI_OUT_LEN, iresp);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                int iTot = (mTCPCommn.MODI_HEADER > 0 ? iLen + mTCPCommn.MODI_OUT_LEN : iLen);

                byte[] sendData = new byte[iLen + mTCPCommn.MODI_OUT_LEN];

                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + mTCPCommn.MODI_OUT_LEN] = sData[i];

                // The prefix is iTot padded with zeros to MODI_OUT_LEN digits.
                String uslen = iTot.ToString("D" + mTCPCommn.MODI_OUT_LEN);
                for (i = 0; i < uslen.Length; i++)
                    sendData[i] = System.Convert.ToByte(uslen[i]);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: an ASCII decimal length of MODI_ALL_LEN digits placed MODI_ALL_OFF bytes into the
        /// frame. Send leaves the bytes before it at zero. The number counts the whole frame, and
        /// MODI_HEADER is added on read.
        /// </summary>
        public class TCP_ALLIANCE_DATA : TCPCOMMN_DATA
        {
            public TCP_ALLIANCE_DATA()
            {
            }

            public override void SetParms()
            {
                mTCPCommn.MODI_ALL_LEN = int.Parse(mTCPCommn.PacketizationSplit[1]);
                mTCPCommn.MODI_ALL_OFF = int.Parse(mTCPCommn.PacketizationSplit[2]);
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                // Enough bytes must be buffered to cover the bytes before the length field and the
                // field itself.
                if (len < mTCPCommn.MODI_ALL_LEN + mTCPCommn.MODI_ALL_OFF)
                    return null;

                String uslen = BaseRout.Get_From_Buffer(circBytes, nxRead + mTCPCommn.MODI_ALL_OFF, mTCPCommn.MODI_ALL_LEN);
                int iresp = Int32.Parse(uslen);

                if (iresp + mTCPCommn.MODI_HEADER > len)
                    return null;

                // Returns the bytes after the length field and consumes iresp + MODI_HEADER.
                // Example: offset 2, width 4 and "0016" with MODI_HEADER 0 return 10 bytes from
                // index 6.
                return GetData(nxRead + mTCPCommn.MODI_ALL_OFF + mTCPCommn.MODI_ALL_LEN,
                    iresp + mTCPCommn.MODI_HEADER - mTCPCommn.MODI_ALL_OFF - mTCPCommn.MODI_ALL_LEN,
                    iresp + mTCPCommn.MODI_HEADER);
            }

            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[iLen + mTCPCommn.MODI_ALL_OFF + mTCPCommn.MODI_ALL_LEN];

                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + mTCPCommn.MODI_ALL_OFF + mTCPCommn.MODI_ALL_LEN] = sData[i];

                // The written number counts the leading bytes, the length field and the payload.
                // Example: offset 2, width 4 and a 10-byte payload write "0016".
                iLen += mTCPCommn.MODI_ALL_OFF + mTCPCommn.MODI_ALL_LEN;

                String uslen = iLen.ToString("D" + mTCPCommn.MODI_ALL_LEN);
                for (i = 0; i < uslen.Length; i++)
                    sendData[i + mTCPCommn.MODI_ALL_OFF] = System.Convert.ToByte(uslen[i]);

                return base.SendBytes(sendData);
            }
        }
        /// <summary>
        /// Send builds a 32-byte header with a big-endian total length in bytes 0 and 1 and fixed
        /// values at indexes 4, 5, 7, 8, 9 and 15. Read takes the first two bytes as the total
        /// frame size and the payload as starting at index 36.
        /// </summary>
        public class TCP_ADSZ_DATA : TCPCOMMN_DATA
        {
            public TCP_ADSZ_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < 2)
                    return null;

                // iresp is the total frame size. Example: 100 returns 64 bytes from offset 36 and
                // consumes 100.
                int iresp = circBytes[nxRead] * 256 + circBytes[nxRead + 1];
                if (iresp > len)
                    return null;

                return GetData(nxRead + 36, iresp - 36, iresp);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + 32];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + 32] = sData[i];

                // The length is 32 + payload, so it counts the header.
                sendData[0] = System.Convert.ToByte((32 + iLen) / 256);
                sendData[1] = System.Convert.ToByte((32 + iLen) % 256);

                sendData[4] = System.Convert.ToByte('R');
                sendData[5] = System.Convert.ToByte('H');

                sendData[7] = System.Convert.ToByte(2);
                sendData[8] = System.Convert.ToByte(32);
                sendData[9] = System.Convert.ToByte(0x10);
                sendData[15] = System.Convert.ToByte(2);

                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: 0xAA 0x55, a little-endian length, a byte 49 at index 4, the payload from index
        /// 14, and a final 0x03. That is 15 bytes of overhead, and the length value is the frame
        /// size minus 2.
        /// </summary>
        public class TCP_NOVA_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 15;
            public TCP_NOVA_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < 15)
                    return null;

                // Low byte at index 2, high byte at index 3. The frame is iresp + 2 bytes.
                int iresp = circBytes[nxRead + 3] * 256 + circBytes[nxRead + 2];
                if (iresp + 2 > len)
                    return null;

                // Returns iresp - 13 bytes from index 14 and consumes the whole frame. Example: a
                // length of 23 means a 25-byte frame with 10 payload bytes.
                return GetData(nxRead + 14, iresp - 13, iresp + 2);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + 14] = sData[i];

                sendData[0] = System.Convert.ToByte(0xAA);
                sendData[1] = System.Convert.ToByte(0x55);
                sendData[4] = System.Convert.ToByte(49);

                // Example: a 10-byte payload writes 23 (0x17, 0x00), and the frame is 25 bytes.
                sendData[2] = System.Convert.ToByte((13 + iLen) % 256);
                sendData[3] = System.Convert.ToByte((13 + iLen) / 256);
                sendData[sendData.Length - 1] = 0x03;

                return base.SendBytes(sendData);
            }
        }
        /// <summary>
        /// Frame: the ASCII text "H", a 4-digit payload length, then "D", followed by the payload.
        /// </summary>
        public class TCP_MPS_DATA : TCPCOMMN_DATA
        {
            private int bufOffs = 6;
            public TCP_MPS_DATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < bufOffs)
                    return null;

                // Parses the four digits after the leading character. The whole frame, iresp + 6
                // bytes, must be buffered.
                String uslen = BaseRout.Get_From_Buffer(circBytes, nxRead + 1, 4);
                int iresp = Int32.Parse(uslen);
                if (iresp + bufOffs > len)
                    return null;

                return GetData(nxRead + bufOffs, iresp, iresp + bufOffs);
            }
            public override int SendBytes(byte[] sData)
            {
                int iLen = sData.Length;
                byte[] sendData = new byte[sData.Length + bufOffs];
                int i = 0;
                for (; i < sData.Length; i++)
                    sendData[i + bufOffs] = sData[i];

                // Example: a 42-byte payload gives the header "H0042D".
                String uslen = "H" + iLen.ToString("D4") + "D";
                for (i = 0; i < uslen.Length; i++)
                    sendData[i] = System.Convert.ToByte(uslen[i]);
                return base.SendBytes(sendData);
            }
        }

        /// <summary>
        /// Frame: a 2-byte big-endian length, the payload, then a 0x03 byte. The length counts the
        /// payload plus that final byte.
        /// </summary>
        public class TCP_GPSDATA : TCPCOMMN_DATA
        {
            private int bufOffs = 3;
            public TCP_GPSDATA()
            {
            }

            public override byte[] ReadBytes()
            {
                int len = Count();
                if (len < 2)
                    return null;

                // The frame is iresp + 2 bytes.
                int iresp = circBytes[nxRead] * 256 + circBytes[nxRead + 1];
                if (iresp + 2 > len)
                    return null;

                // Returns iresp - 1 bytes after the prefix, leaving out the final byte, and
                // consumes the whole frame. Example: 00 0B gives 10 payload bytes in a 13-byte
                // frame.
                return GetData(nxRead + 2, iresp - 1, iresp + 2);
            }
            public override int SendBytes(byte[] sData)
            {
                byte[] sendData = new byte[sData.Length + bufOffs];
                for (int i = 0; i < sData.Length; i++)
                    sendData[i + 2] = sData[i];

                // The length is payload + 1, which counts the trailing 0x03.
                sendData[0] = System.Convert.ToByte((sData.Length + 1) / 256);
                sendData[1] = System.Convert.ToByte((sData.Length + 1) % 256);

                sendData[sendData.Length- 1] = 0x03;

                return base.SendBytes(sendData);
            }
        }
        /// <summary>
        /// Inert variant: it stores the socket and owner but never starts a receiver, never reads
        /// and never sends.
        /// </summary>
        public class TCP_REALCOMPORT_DATA : TCPCOMMN_DATA
        {
            private byte stxcharp = 0x02;
            private byte usstx = 0x02;
            private byte etxchar = 0x03;
            private int bufOffs = 1;
            public TCP_REALCOMPORT_DATA()
            {
            }
            /// <summary>
            /// Sets the same fields and thresholds as the base Create without calling it.
            /// </summary>
            public override void Create(TCPCommN sTCPCommn, Socket mHnd, String[] TCPhandlerType)
            {
                mTCPCommn = sTCPCommn;
                sHnd = mHnd;
                mTCPhandlerType = TCPhandlerType;
                thresholdRead = circBytes.Length * 8 / 10;
                thresholdMOveWritePointer = circBytes.Length * 5 / 10;
            }

            /// <summary>
            /// Always reports connected, whatever the socket state.
            /// </summary>
            public override bool isConnected()
            {
                return true;
            }

            public override void SetParms()
            {
            }

            /// <summary>
            /// Starts no receive thread and always returns false.
            /// </summary>
            public override bool Connected()
            {
                return false;
            }

            /// <summary>
            /// Sends nothing and returns 0, so RawSendPacket on this class always returns false.
            /// </summary>
            public override int RawSendBytes(byte[] sData)
            {
                return 0;
            }
            public override void Abort()
            {
            }

            /// <summary>
            /// Always reports nothing buffered.
            /// </summary>
            public override int Count()
            {
                return 0;
            }
            public override byte[] ReadBytes()
            {
                return null;
            }
            /// <summary>
            /// Sends nothing and returns 0, so SendPacket on this class always returns false.
            /// </summary>
            public override int SendBytes(byte[] sData)
            {
                return 0;
            }
        }
    }
}
