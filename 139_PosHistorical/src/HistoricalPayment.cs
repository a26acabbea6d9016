/*
 * Records one payment against a tender, holding card, check or house account data plus a list of
 * adjustment details. It computes amount, tip and change totals from those details, optionally for
 * a single till. GetTotals filters the details through GetDetails and folds them in
 * CalculateTotals. The object loads from JSON through the annotated constructor and from the
 * binary store through Read, and ExpirationDate passes through Encryptor in both directions.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Pos.Historical
{
    public class HistoricalPayment : ISerialize
    {
        public MerchantAccountType AccountType { get; set; }

        public NameValuePairs AdditionalData { get; set; }

        public DateTime BusinessDate { get; set; }

        [SerializeNull]
        public string CardHolderName { get; set; }

        [SerializeNull]
        public string CardNumber { get; set; }

        public bool CardPresent { get; set; }

        public CardType CardType { get; set; }

        [SerializeNull]
        public string CheckNumber { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// Details has a private setter, so it is assigned only by the constructors and Read.
        /// </summary>
        public HistoricalPaymentDetails Details { get; private set; }

        [SerializeNull]
        public string ExpirationDate { get; set; }

        public int HouseAccountId { get; set; }

        public int PaymentId { get; set; }

        public PaymentSource Source { get; set; }

        public int TenderId { get; set; }

        /// <summary>
        /// Starts Details as an empty list and leaves AdditionalData and the string fields null;
        /// those are written with the null-aware calls.
        /// </summary>
        public HistoricalPayment()
        {
            Details = new HistoricalPaymentDetails();
        }

        /// <summary>
        /// The attribute makes Newtonsoft.Json use this constructor and match its parameters to
        /// JSON properties by name. This is how the privately set Details gets its value from JSON.
        /// </summary>
        [JsonConstructor]
        public HistoricalPayment(MerchantAccountType accountType, NameValuePairs additionalData, DateTime businessDate, string cardHolderName, string cardNumber, bool cardPresent, CardType cardType, string checkNumber, bool deleted, HistoricalPaymentDetails details, string expirationDate, int houseAccountId, int paymentId, PaymentSource source, int tenderId)
        {
            AccountType = accountType;
            AdditionalData = additionalData;
            BusinessDate = businessDate;
            CardHolderName = cardHolderName;
            CardNumber = cardNumber;
            CardPresent = cardPresent;
            CardType = cardType;
            CheckNumber = checkNumber;
            Deleted = deleted;
            Details = details;
            ExpirationDate = expirationDate;
            HouseAccountId = houseAccountId;
            PaymentId = paymentId;
            Source = source;
            TenderId = tenderId;
        }

        /// <summary>
        /// Folds the details into one total. Initial, Adjust and both transfer types add to Amount
        /// and TipAmount, while Change subtracts its Amount from Change. Example, assuming a new
        /// total starts at zero: Initial 20.00 with tip 3.00, Adjust -2.00 and Change 4.00 give
        /// Amount 18.00, TipAmount 3.00 and Change -4.00.
        /// </summary>
        private HistoricalPaymentTotal CalculateTotals(IEnumerable<HistoricalPaymentDetail> details)
        {
            var totals = new HistoricalPaymentTotal();
            foreach (var detail in details)
            {
                switch (detail.AdjustmentType)
                {
                    case PaymentDetailAdjustmentType.Initial:
                    case PaymentDetailAdjustmentType.Adjust:
                    case PaymentDetailAdjustmentType.TransferFrom:
                    case PaymentDetailAdjustmentType.TransferTo:
                        totals.Amount += detail.Amount;
                        totals.TipAmount += detail.TipAmount;
                        break;

                    case PaymentDetailAdjustmentType.Change:
                        totals.Change -= detail.Amount;
                        break;

                    // Any other adjustment type stops the whole calculation with
                    // InvalidOperationException, so a new type needs its own case here.
                    default:
                        throw new InvalidOperationException();
                }
            }
            return totals;
        }

        /// <summary>
        /// A null till returns the whole list. Otherwise the Where filter is lazy and runs only
        /// when CalculateTotals enumerates it.
        /// </summary>
        private IEnumerable<HistoricalPaymentDetail> GetDetails(int? tillNumber)
        {
            if (tillNumber == null)
                return Details;
            else
                return Details.Where(i => i.TillNumber == tillNumber.Value);
        }

        /// <summary>
        /// Omitting tillNumber totals every till, while GetTotals(3) counts only details whose
        /// TillNumber is 3.
        /// </summary>
        public HistoricalPaymentTotal GetTotals(int? tillNumber = null)
        {
            return CalculateTotals(GetDetails(tillNumber));
        }


        /// <summary>
        /// Read and Write share one field order, and the enums travel as single bytes.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AccountType = (MerchantAccountType)reader.ReadByte();
            AdditionalData = reader.ReadNameValuePairsNull();
            BusinessDate = reader.ReadDateTime();
            CardHolderName = reader.ReadStringNull();
            CardNumber = reader.ReadStringNull();
            CardPresent = reader.ReadBoolean();
            CardType = (CardType)reader.ReadByte();
            CheckNumber = reader.ReadStringNull();
            Deleted = reader.ReadBoolean();
            Details = reader.ReadObject<HistoricalPaymentDetails>();
            // The expiration date is stored as the nullable byte array that Encryptor.Encrypt
            // produces in Write, so it must be decrypted at this same position.
            ExpirationDate = Encryptor.Decrypt(reader.ReadByteArrayNull());
            HouseAccountId = reader.ReadInt32();
            PaymentId = reader.ReadInt32();
            Source = (PaymentSource)reader.ReadByte();
            TenderId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte((byte)AccountType);
            writer.WriteNameValuePairsNull(AdditionalData);
            writer.WriteDateTime(BusinessDate);
            writer.WriteStringNull(CardHolderName);
            writer.WriteStringNull(CardNumber);
            writer.WriteBoolean(CardPresent);
            writer.WriteByte((byte)CardType);
            writer.WriteStringNull(CheckNumber);
            writer.WriteBoolean(Deleted);
            writer.WriteObject(Details);
            writer.WriteByteArrayNull(Encryptor.Encrypt(ExpirationDate));
            writer.WriteInt32(HouseAccountId);
            writer.WriteInt32(PaymentId);
            writer.WriteByte((byte)Source);
            writer.WriteInt32(TenderId);
        }
    }
}
