/*
 * Wraps a SqlDataReader and reads each row's columns strictly left to right through an internal
 * cursor instead of by index. Callers call Read, then one getter per column in select-list order,
 * and each getter advances the cursor by one whether or not the value was NULL. Getters come in
 * three forms: the plain one reads directly, the "Null" one maps NULL to a default such as 0 or
 * false, and the "Nullable" one maps NULL to null.
 */
using System;
using System.Data.SqlClient;

namespace Syrator.Data
{
    public class Reader : IDisposable
    {
        private SqlDataReader _reader;
        /// <summary>
        /// Index of the next column to read; Read resets it to 0 and every getter advances it by
        /// exactly one.
        /// </summary>
        private int _ordinal;

        internal Reader(SqlDataReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// Close and Dispose are the same; a second call does nothing because the field is nulled
        /// after the first.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (_reader == null)
                return;

            _reader.Dispose();
            _reader = null;
        }

        public bool GetBoolean()
        {
            // No NULL check here, so use GetBooleanNull for nullable columns. The postfix
            // increment advances the cursor before the underlying read runs.
            return _reader.GetBoolean(_ordinal++);
        }

        public bool GetBooleanNull()
        {
            // IsDBNull only peeks at the column, so the NULL branch must advance the cursor
            // itself; otherwise the next getter would read this column again.
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return false;
            }
            return GetBoolean();
        }

        public byte GetByte()
        {
            return _reader.GetByte(_ordinal++);
        }

        public byte GetByteNull()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return 0;
            }
            return GetByte();
        }

        public byte? GetByteNullable()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return null;
            }
            return GetByte();
        }

        public byte[] GetBytes()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return null;
            }
            // Read through the indexer and cast, so the whole binary value is returned at once.
            return (byte[])_reader[_ordinal++];
        }

        /// <summary>
        /// Unlike GetInt32, this getter maps NULL itself, to DateTime.MinValue.
        /// </summary>
        public DateTime GetDateTime()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return DateTime.MinValue;
            }
            return _reader.GetDateTime(_ordinal++);
        }

        public DateTime? GetDateTimeNullable()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return null;
            }
            // The NULL check above has already passed, so GetDateTime's own check sees a value and
            // reads it.
            return GetDateTime();
        }

        public DateTimeOffset GetDateTimeOffset()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return DateTimeOffset.MinValue;
            }
            return _reader.GetDateTimeOffset(_ordinal++);
        }

        public DateTimeOffset? GetDateTimeOffsetNullable()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return null;
            }
            return _reader.GetDateTimeOffset(_ordinal++);
        }

        public decimal GetDecimal()
        {
            return _reader.GetDecimal(_ordinal++);
        }

        public decimal GetDecimalNull()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return decimal.Zero;
            }
            return GetDecimal();
        }

        public decimal? GetDecimalNullable()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return null;
            }
            return GetDecimal();
        }

        public double GetDouble()
        {
            return _reader.GetDouble(_ordinal++);
        }

        public double GetDoubleNull()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return 0;
            }
            return GetDouble();
        }

        /// <summary>
        /// NULL becomes Guid.Empty here; use GetGuidNullable to tell NULL apart from an empty Guid.
        /// </summary>
        public Guid GetGuid()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return Guid.Empty;
            }
            return _reader.GetGuid(_ordinal++);
        }

        public Guid? GetGuidNullable()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return null;
            }
            return _reader.GetGuid(_ordinal++);
        }

        public short GetInt16()
        {
            return _reader.GetInt16(_ordinal++);
        }

        public short GetInt16Null()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return 0;
            }
            return GetInt16();
        }

        public short? GetInt16Nullable()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return null;
            }
            return _reader.GetInt16(_ordinal++);
        }

        public int GetInt32()
        {
            return _reader.GetInt32(_ordinal++);
        }

        public int GetInt32Null()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return 0;
            }
            return GetInt32();
        }

        public long GetInt64()
        {
            return _reader.GetInt64(_ordinal++);
        }

        public long GetInt64Null()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return 0;
            }
            return GetInt64();
        }

        public float GetSingle()
        {
            return _reader.GetFloat(_ordinal++);
        }

        /// <summary>
        /// NULL becomes null, so a NULL column and an empty string stay distinguishable.
        /// </summary>
        public string GetString()
        {
            if (_reader.IsDBNull(_ordinal))
            {
                _ordinal++;
                return null;
            }
            return _reader.GetString(_ordinal++);
        }

        public TimeSpan GetTimeSpan()
        {
            return _reader.GetTimeSpan(_ordinal++);
        }

        /// <summary>
        /// The cursor is not reset here; the Read call that must follow before reading the next
        /// result's rows does that.
        /// </summary>
        public bool NextResult()
        {
            return _reader.NextResult();
        }

        public bool Read()
        {
            // Resetting first means each row starts at column 0, even when the previous row was
            // read only partway.
            _ordinal = 0;
            return _reader.Read();
        }
    }
}
