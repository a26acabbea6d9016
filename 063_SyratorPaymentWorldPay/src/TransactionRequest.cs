/*
 * Builds the fixed-layout request record by concatenating the TransactionBase fields in order,
 * then the amount and the track data, with no separators.
 */
namespace Syrator.Payment.WorldPay
{
    using System.Text;

    public class TransactionRequest : TransactionBase
    {
        public TransactionRequest()
        {
        }

        public decimal TotalAmount { get; set; }

        public string TrackInformation { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(ApplicationType);

            builder.Append(MessageFormatVersion);

            // Enums are written as numbers. CommunicationsType has no padding, so Sockets gives
            // "4". ProcessingType is padded to two digits, so TerminalCapture gives "10". String
            // fields get no padding, so their lengths decide where every later field lands.
            builder.Append(((short)CommunicationsType).ToString());
            builder.Append(((short)ProcessingType).ToString("00"));
            builder.Append(MerchantNumber);
            builder.Append(TerminalNumber);
            builder.Append(CheckDigit);
            builder.Append(DeviceId);
            builder.Append(MessageNumber);
            builder.Append(TransactionCode);
            builder.Append(AccountType);
            builder.Append(((short)EntryMethod).ToString());

            builder.Append(((short)RequestType).ToString());

            builder.Append(((short)MotoECommerceIndicator).ToString());
            builder.Append(((short)CardHolderIdMethod).ToString());
            builder.Append(SICOverrideFlag);
            builder.Append(OverridingSICCode);
            builder.Append(BatchNumber);
            builder.Append(SequenceNumber);

            // The year is written as years since 2000. Year 2024, month 3, day 15 gives "240315",
            // and 9:05:07 gives "090507".
            builder.Append(string.Format("{0}{1}{2}", (LocalTransactionDate.Year - 2000).ToString("00"), LocalTransactionDate.Month.ToString("00"), LocalTransactionDate.Day.ToString("00")));
            builder.Append(string.Format("{0}{1}{2}", LocalTransactionTime.Hour.ToString("00"), LocalTransactionTime.Minute.ToString("00"), LocalTransactionTime.Second.ToString("00")));

            // The amount is written in cents as eight digits: 12.34 becomes 1234 and then
            // "00001234". The int cast drops fractions of a cent, so 12.345 also gives 1234.
            int amount = (int)(TotalAmount * 100);
            builder.Append(amount.ToString("00000000"));

            builder.Append(TrackInformation);

            return builder.ToString();
        }
    }
}
