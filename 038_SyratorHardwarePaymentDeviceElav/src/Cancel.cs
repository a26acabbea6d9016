/*
 * Builds the cancel message, type "80" (the same code as TransactionType.Cancel), stamped with the
 * local time it is created. The date and the time live in two separate string fields, and
 * TransactionDateTime writes and reads them as a pair.
 */
using System;
using System.Globalization;

namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class Cancel : BaseElavonRequestResponse
    {
        #region Properties

        public string TransactionDate
        {
            get => GetField(ElavonFields.TransactionDate);
            protected set => SetField(ElavonFields.TransactionDate, value);
        }

        public string TransactionTime
        {
            get => GetField(ElavonFields.TransactionTime);
            protected set => SetField(ElavonFields.TransactionTime, value);
        }

        /// <summary>
        /// Joins the six-character date and the six-character time and parses the result as
        /// MMddyyHHmmss; a time of 14:05:09, for example, is stored as "140509". If either field is
        /// missing or has another form, ParseExact throws and the getter returns DateTime.MinValue
        /// instead.
        /// </summary>
        public DateTime TransactionDateTime
        {
            get
            {
                try
                {
                    return DateTime.ParseExact(TransactionDate + TransactionTime, "MMddyyHHmmss", CultureInfo.InvariantCulture);
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
            set
            {
                TransactionDate = value.ToString("MMddyy");
                TransactionTime = value.ToString("HHmmss");
            }
        }

        #endregion Properties

        #region Methods

        public Cancel()
        {
            TransactionType = "80";
            // Every new cancel carries its creation time, to the second; fractions of a second are
            // dropped by the formats.
            TransactionDateTime = DateTime.Now;
        }

        #endregion Methods
    }
}
