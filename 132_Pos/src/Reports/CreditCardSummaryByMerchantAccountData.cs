using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>The data for the Credit Card Summary By Merchant Account report.</summary>
    [XmlSerializeIgnore]
    public class CreditCardSummaryByMerchantAccountData : ReportData
    {
        /// <summary>Gets or sets the details.</summary>
        /// <value>The details.</value>
        public CreditCardSummaryByMerchantAccountDetails Details { get; set; }

        /// <summary>Create a new instance of <see cref="CreditCardSummaryByMerchantAccountData"/>.</summary>
        public CreditCardSummaryByMerchantAccountData()
        {
            // An empty Details list is created so a fresh report never holds null.
            Details = new CreditCardSummaryByMerchantAccountDetails();
        }

        /// <summary>Create a new instance of <see cref="CreditCardSummaryByMerchantAccountData"/>.</summary>
        /// <param name="details"></param>
        public CreditCardSummaryByMerchantAccountData(CreditCardSummaryByMerchantAccountDetails details)
        {
            Details = details;
        }

        /// <summary>Deserialize from a stream</summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // Base report fields precede Details in the stream; this order must mirror Write.
            base.Read(reader);
            Details = reader.ReadObject<CreditCardSummaryByMerchantAccountDetails>();
        }

        /// <summary>Serialize to a stream</summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    /// <summary>The details for the <see cref="CreditCardSummaryByMerchantAccountData"/> class.</summary>
    [XmlSerializeIgnore]
    public class CreditCardSummaryByMerchantAccountDetail : ISerialize
    {
        /// <summary>Gets or sets the card type.</summary>
        /// <value>The card type.</value>
        [SerializeNull]
        public string CardType { get; set; }

        /// <summary>Gets or sets the count of cards.</summary>
        /// <value>The count.</value>
        public int Count { get; set; }

        /// <summary>Gets or sets the merchant account.</summary>
        /// <value>The merchant account.</value>
        [SerializeNull]
        public string MerchantAccount { get; set; }

        /// <summary>Gets or sets the total amount..</summary>
        /// <value>The total amount.</value>
        public decimal Total { get; set; }

        /// <summary>
        /// CardType and MerchantAccount use the null-aware string calls, matching their
        /// SerializeNull marking, so null round-trips as null; Count and Total sit between them and
        /// the order must match Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            CardType = reader.ReadStringNull();
            Count = reader.ReadInt32();
            MerchantAccount = reader.ReadStringNull();
            Total = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            // The null-aware writes pair with ReadStringNull in Read; switching one side to the
            // plain string call would break the format.
            writer.WriteStringNull(CardType);
            writer.WriteInt32(Count);
            writer.WriteStringNull(MerchantAccount);
            writer.WriteDecimal(Total);
        }
    }

    /// <summary>The details for the entire  <see cref="CreditCardSummaryByMerchantAccountData" /> class.</summary>
    [XmlSerializeIgnore]
    public sealed class CreditCardSummaryByMerchantAccountDetails : List<CreditCardSummaryByMerchantAccountDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizing to the read count avoids growth during the loop; a negative count throws
            // here.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var value = reader.ReadObject<CreditCardSummaryByMerchantAccountDetail>();
                Add(value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var value in this)
            {
                writer.WriteObject(value);
            }
        }
    }
}
