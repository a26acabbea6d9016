/*
 * Builds a reversal request, message type 0400, using its own layout instead of the financial one:
 * it has no processing code, amount or track field. It carries the account number, timestamps,
 * terminal identifiers, clerk and trace data. Group data follows, ending with the original
 * authorization reference when one is set.
 */
using System.Text;
using Syrator.Credit.Core.Attributes;
using Syrator.Payment.Vantiv;

namespace Syrator.Gift.Vantiv
{
    [Mask(false)]
    internal class GiftCardReversal : GiftCardRequest
    {
        #region Properties

        [Mask]
        public string AccountNumber { get; set; }

        public int ClerkNumber { get; set; }

        public OriginalAuthorizationRetrievalReferenceNumber OriginalAuthorizationRetrievalReferenceNumber { get; set; }

        public string Stan { get; set; }

        public string TraceData { get; set; }

        #endregion

        #region Methods

        public override string GetBitMapType()
        {
            return "80";
        }

        public override string GetMessageTypeIdentifier()
        {
            return "0400";
        }

        public override string ToString()
        {
            var str = base.ToString();

            var track = new StringBuilder();
            // AccountNumber is left-aligned in 19 characters with trailing spaces, so a
            // 16-character number gets three. Longer values are kept whole, and a null value
            // throws.
            track.Append(AccountNumber);
            if (AccountNumber.Length < 19)
                track.Append(' ', 19 - AccountNumber.Length);
            str += track.ToString();

            // Transmission time is taken from the clock at serialization, not from
            // LocalTransactionDateTime.
            str += FormatHelper.DateTimeToTenDigits(System.DateTime.Now);

            str += Stan;

            str += LocalTransactionDateTime.ToString("MMddyy");

            str += LocalTransactionDateTime.ToString("HHmmss");

            str += BankId;
            str += TerminalId;

            str += MerchantId.PadLeft(12, '0');

            str += LaneId;

            str += "00000000";

            str += ClerkNumber.ToString("D8");

            str += "000";

            str += "00000000";

            str += "42";

            track.Clear();
            // TraceData is right-aligned in 16 characters with leading spaces. A value longer than
            // 16 is kept whole, and a null value throws.
            if (TraceData.Length < 16)
                track.Append(' ', 16 - TraceData.Length);
            track.Append(TraceData);
            str += track.ToString();

            str += "    ";

            // AuthCharIndicatorInformation
            str += new string(' ', 12);

            str += Define.GroupDataRecordSeparator;

            // OPI
            str += OptionalProcessingIndicators;

            // With no reference set, nothing is appended, and the record ends with the optional
            // processing indicators.
            if (OriginalAuthorizationRetrievalReferenceNumber != null)
                str += OriginalAuthorizationRetrievalReferenceNumber;

            return str;
        }

        #endregion
    }
}
