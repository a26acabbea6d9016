/*
 * Keeps a growable byte buffer in a StringBuilder, with each byte stored as one char whose code is
 * the byte value. Callers append bytes, chars or strings, read ranges back as byte arrays or
 * strings, and drop bytes from the front with RemoveBytes. Most members lock on the builder
 * itself, and LockObject and UnlockObject enter the same monitor, so a caller can hold it across
 * several calls. Monitor is reentrant, so the members' own locks still succeed while the caller
 * holds it.
 */
using System;
using System.Text;
using SELVARA.Console;

namespace SELVARA.Collection{
    public class ArrayByte
    {
        /// <summary>
        /// Must be paired with UnlockObject on the same thread, because Monitor.Exit only releases
        /// a monitor the calling thread entered.
        /// </summary>
        public void LockObject()
        {
            System.Threading.Monitor.Enter(strData);
        }

        public void UnlockObject()
        {
            System.Threading.Monitor.Exit(strData);
        }

        public byte this[int ix]
        {
            get
            {
                // Append(string) and Append(char) can store chars above 255, and the byte cast
                // keeps only the low 8 bits of such a char.
                lock (strData)
                {
                    return (byte)strData[ix];
                }
            }

            set
            {
                // Writing past the end pads with zero chars first. On a 2-byte buffer, index 5
                // appends four zeros to reach length 6 and then overwrites index 5.
                lock (strData)
                {
                    while (ix >= strData.Length) strData.Append('\0');
                    strData[ix] = (char)value;
                }
            }
        }

        public void Clear()
        {
            lock (strData)
            {
                // An empty buffer is left as it is. Otherwise the contents are removed and the
                // capacity is set back to 16.
                if (strData.Length > 0)
                {
                    strData.Remove(0, strData.Length);
                    strData.Length = 0;
                    strData.Capacity = 16;
                }
            }
        }

        public int Count
        {
            get
            {
                lock (strData)
                {
                    return strData.Length;
                }
            }
        }

        public byte[] CopyFromIndex()
        {
            // Copies the whole buffer by passing offset 0 and the current length to the
            // two-argument overload.
            return CopyFromIndex(0, strData.Length);
        }

        public byte[] CopyFromIndex(int start_position, int number_bytes)
        {
            lock (strData)
            {
                byte[] copyBit = null;
                // A range that runs past the end yields null instead of throwing. For example,
                // start 3 with 4 bytes on a 6-byte buffer gives 7 > 6, so the result is null.
                if (start_position + number_bytes <= strData.Length)
                {
                    copyBit = new byte[number_bytes];
                    for (int i = 0; i < number_bytes; i++)
                        copyBit[i] = (byte)strData[i + start_position];
                    return copyBit;
                }
            }
            return null;
        }

        public string GetString(int start_position, int number_bytes)
        {
            lock (strData)
            {
                string copyBit = "";
                // Uses the same range rule as CopyFromIndex, but an out-of-range request yields an
                // empty string.
                if (start_position + number_bytes <= strData.Length)
                    copyBit = strData.ToString(start_position, number_bytes);
                return copyBit;
            }
        }

        public void SetData(byte[] nData)
        {
            // Each SetData overload replaces the contents by calling Clear and then Append, and
            // each of those takes the lock separately.
            Clear();
            Append(nData);
        }

        public void SetData(byte nData)
        {
            Clear();
            Append(nData);
        }

        public void SetData(int nData)
        {
            Clear();
            // The int is narrowed to its low byte before appending, unlike Append(int), which
            // casts it to a char and keeps 16 bits.
            Append((byte)nData);
        }

        public void SetData(string nData)
        {
            Clear();
            Append(nData);
        }

        public  void SetData(byte[] nData, int length)
        {
            Clear();
            Append(nData, length);
        }

        public void Append(string nData)
        {
            lock (strData)
            {
                strData.Append(nData);
            }
        }

        public void Append(int nData)
        {
            lock (strData)
            {
                strData.Append((char)nData);
            }
        }

        public void Append(byte nData)
        {
            lock (strData)
            {
                strData.Append((char)nData);
            }
        }

        public void Append(char nData)
        {
            lock (strData)
            {
                strData.Append(nData);
            }
        }

        public void Append(byte[] nData, int length)
        {
            lock (strData)
            {
                // A length larger than the array throws IndexOutOfRangeException after the bytes
                // before it have already been appended.
                for (int i = 0; i < length; i++)
                    strData.Append((char)nData[i]);
            }
        }

        public void Append(byte[] nData, int ofs, int length)
        {
            lock (strData)
            {
                for (int i = 0; i < length; i++)
                    strData.Append((char)nData[i + ofs]);
            }
        }
        public void Append(byte[] nData, long ofs, long length)
        {
            lock (strData)
            {
                for (int i = 0; i < length; i++)
                    strData.Append((char)nData[i + ofs]);
            }
        }

        public void Append(char[] nData, int ofs, int length)
        {
            lock (strData)
            {
                strData.Append(nData, ofs, length);
            }
        }

        public void Append(byte[] nData)
        {
            lock (strData)
            {
                for (int i = 0; i < nData.Length; i++)
                    strData.Append((char)nData[i]);
            }
        }

        public void RemoveBytes(int start_position, int number_bytes)
        {
            lock (strData)
            {
                // Does nothing when the range runs past the end of the buffer.
                if (start_position + number_bytes <= strData.Length)
                    strData.Remove(start_position, number_bytes);
            }
        }

        public void RemoveBytes(int number_bytes)
        {
            lock (strData)
            {
                // Drops the first number_bytes bytes. A count larger than the buffer is ignored
                // rather than clearing it.
                if (number_bytes <= strData.Length)
                    strData.Remove(0, number_bytes);
            }
        }

        public string ReadAndClear()
        {
            lock (strData)
            {
                // ToString and Clear lock the builder again while this lock is held, which Monitor
                // allows, so no append can slip in between reading and clearing.
                string Values = ToString();
                Clear();
                return Values;
            }
        }

        public int ToInt(int offs, int len, bool throwAlarm)
        {
            lock (strData)
            {
                // When throwAlarm is set, -999999 is passed as atoi's default and a result equal
                // to it raises an exception; without throwAlarm the default is 0.
                // StringBuilder.ToString throws if offs plus len passes the end.
                int Result = SELVARA.Console.BaseRout.atoi(strData.ToString(offs, len), throwAlarm ? -999999 : 0);
                if (throwAlarm && Result == -999999)
                {
                    throw new Exception("IntConversion: Failed to convert to integer");
                }
                return Result;
            }

        }

        /// <summary>
        /// Backing store and lock object for the buffer, holding one char per byte.
        /// </summary>
        private System.Text.StringBuilder  strData = new System.Text.StringBuilder  ();

        public override string ToString()
        {
            lock (strData)
            {
                return strData.ToString();
            }
        }

        public string ToString(int length)
        {
            lock (strData)
            {
                // Unlike GetString, this throws ArgumentOutOfRangeException when length exceeds
                // the buffer.
                return strData.ToString(0, length);
            }
        }

        public string ToString(int startpos, int length)
        {
            lock (strData)
            {
                return strData.ToString(startpos, length);
            }
        }

    }
}
