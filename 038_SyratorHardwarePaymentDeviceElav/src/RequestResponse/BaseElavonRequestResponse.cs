/*
 * Holds one device message as a map from field number to text, plus a raw copy of each line and of
 * the whole message. Typed properties and derived classes read and write through GetField and
 * SetField. Each new instance takes a transaction reference number from a static counter shared by
 * every instance, so numbers within one process never repeat or go backwards. RawText is
 * serialized on first read when no text was loaded, and it is not rebuilt after later field
 * changes.
 */
using System;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    public abstract class BaseElavonRequestResponse
    {
        public string TransactionType
        {
            get => GetField(ElavonFields.TransactionType);
            set => SetField(ElavonFields.TransactionType, value);
        }

        public int TransactionReferenceNumber
        {
            get => GetFieldInt(ElavonFields.TransactionReferenceNumber);
            set => SetField(ElavonFields.TransactionReferenceNumber, value);
        }

        public int UniqueDeviceId
        {
            get => GetFieldInt(ElavonFields.UniqueDeviceId);
            // Only the last eight digits are kept: for example, 123456789 is stored as 23456789.
            set => SetField(ElavonFields.UniqueDeviceId, value % 100000000);
        }

        public string CustomerTransactionReportingId
        {
            get => GetField(ElavonFields.CustomerTransactionReportingId);
            set => SetField(ElavonFields.CustomerTransactionReportingId, value);
        }

        private string _rawText;

        /// <summary>
        /// Once set or computed, the cached text is kept, so SetField calls made afterwards do not
        /// show up in RawText.
        /// </summary>
        public string RawText
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_rawText))
                {
                    _rawText = new ElavonSerializer().Serialize(this);
                }

                return _rawText;
            }
            private set => _rawText = value;
        }

        public Dictionary<int, string> Values { get; private set; } = new Dictionary<int, string>();

        /// <summary>
        /// Filled only by LoadFields, with whole "number,value" lines from parsed text; objects
        /// built in code have no raw values.
        /// </summary>
        private Dictionary<int, string> _rawValues = new Dictionary<int, string>();

        public BaseElavonRequestResponse()
        {
            TransactionReferenceNumber = GetTransactionRefNumber();
        }

        private static int _maxTransactionReferenceNum = 0; //track in-memory

        /// <summary>
        /// The number is (day of year + 100) followed by the seconds since midnight, padded to five
        /// digits. For example, day 32 at 01:00:05 gives "132" + "03605" = 13203605. If the counter
        /// is already at or above that value, the counter plus one is used instead, so a second
        /// call in the same second returns 13203606.
        /// </summary>
        public int GetTransactionRefNumber(DateTime? when = null)
        {
            DateTime whenToReference = when ?? DateTime.Now;
            DateTime refTime = new DateTime(whenToReference.Year, whenToReference.Month, whenToReference.Day);

            int dayOfYear = whenToReference.DayOfYear + 100;
            int seconds = (int)((whenToReference - refTime).TotalMilliseconds / 1000d);

            int formId = int.Parse($"{dayOfYear}{seconds:00000}");
            if (_maxTransactionReferenceNum >= formId)
            {
                _maxTransactionReferenceNum++;
                formId = _maxTransactionReferenceNum;
            }
            else
            {
                _maxTransactionReferenceNum = formId;
            }

            return formId;
        }

        /// <summary>
        /// Returns the stored value trimmed, or "" when the field is absent.
        /// </summary>
        public string GetField(int fieldNumber)
        {
            string val;
            if (this.Values.TryGetValue(fieldNumber, out val))
            {
                return val.Trim();
            }

            return string.Empty;
        }

        public string GetFieldRaw(int fieldNumber)
        {
            string val;
            if (this._rawValues.TryGetValue(fieldNumber, out val))
            {
                return val.Trim();
            }

            return string.Empty;
        }

        /// <summary>
        /// The field number text may carry leading zeros or spaces: "0003" reads field 3. A blank,
        /// all-zero or non-numeric number gives "".
        /// </summary>
        public string GetField(string fieldNumber)
        {
            fieldNumber = fieldNumber?.Trim().TrimStart('0');

            int number;
            if (int.TryParse(fieldNumber, out number))
            {
                return GetField(number);
            }
            else
            {
                return String.Empty;
            }
        }

        public string GetFieldRaw(string fieldNumber)
        {
            fieldNumber = fieldNumber?.Trim().TrimStart('0');

            int number;
            if (int.TryParse(fieldNumber, out number))
            {
                return GetFieldRaw(number);
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// A missing or unparseable value gives 0, and parsing uses the current culture's number
        /// format.
        /// </summary>
        public decimal GetFieldDecimal(int fieldNumber)
        {
            string val;
            this.Values.TryGetValue(fieldNumber, out val);
            decimal decVal;
            decimal.TryParse(val, out decVal);

            return decVal;
        }

        public int GetFieldInt(int fieldNumber)
        {
            string val;
            this.Values.TryGetValue(fieldNumber, out val);
            int intVal;
            int.TryParse(val, out intVal);

            return intVal;
        }

        /// <summary>
        /// Replaces all three stores wholesale instead of merging, so fields set before loading are
        /// discarded.
        /// </summary>
        internal void LoadFields(Dictionary<int, string> values, Dictionary<int, string> rawValues, string rawText)
        {
            this.Values = values;
            this._rawValues = rawValues;
            this.RawText = rawText;
        }

        public void LoadFromString(string serialized)
        {
            Dictionary<int, string> values, rawvalues;
            values = new ElavonSerializer().GetFieldsFromString(serialized, out rawvalues);

            this.LoadFields(values, rawvalues, serialized);
        }

        /// <summary>
        /// A blank value removes the field, so it is left out of Serialize.
        /// </summary>
        public void SetField(int fieldNumber, string val)
        {
            if (!string.IsNullOrWhiteSpace(val))
            {
                this.Values[fieldNumber] = val.Trim();
            }
            else
            {
                Values.Remove(fieldNumber);
            }
        }

        /// <summary>
        /// Decimal and int overloads always store a value, so zero amounts are still written, as
        /// "0.00" or "0".
        /// </summary>
        public void SetField(int fieldNumber, decimal val)
        {
            this.Values[fieldNumber] = val.ToString("0.00");
        }

        public void SetField(int fieldNumber, int val)
        {
            this.Values[fieldNumber] = val.ToString();
        }

        /// <summary>
        /// A field number that does not parse is ignored without error.
        /// </summary>
        public void SetField(string fieldNumber, string val)
        {
            fieldNumber = fieldNumber?.Trim().TrimStart('0');

            int number;
            if (int.TryParse(fieldNumber, out number))
            {
                SetField(number, val);
            }
        }

        public void UnsetField(int fieldNumber)
        {
            if (this.Values.ContainsKey(fieldNumber))
            {
                this.Values.Remove(fieldNumber);
            }
        }
    }
}
