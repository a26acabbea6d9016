/*
 * Extends the card payment detail with gift-card data: a process time, an optional reference
 * number and optional extra name/value data. These three fields travel through the JSON
 * constructor, binary Read/Write and XML Read/Write. Each of those paths calls the base class
 * first, so the card fields always come before the gift-card ones.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class GiftCardPaymentDetail : CardPaymentDetail
    {
        public int ProcessTime { get; internal set; }

        [SerializeNative, SerializeNull, XmlSerializeNative]
        public NameValuePairs AdditionalData { get; internal set; }

        [SerializeNull]
        public string ReferenceNumber { get; internal set; }

        public GiftCardPaymentDetail()
        {
        }

        /// <summary>
        /// Passes the shared detail values up to the card base class and then sets the three
        /// gift-card fields. finalized defaults to true for callers that omit it.
        /// </summary>
        [JsonConstructor]
        public GiftCardPaymentDetail(PaymentDetailAdjustmentType adjustmentType, int id, Decimal amount,
                                     int employeeId, DateTime paymentTime, int tillNumber, Decimal tipAmount,
                                     string authorizationCode, int processTime, string referenceNumber,
                                     NameValuePairs additionalData, string cardToken, Boolean finalized = true)
            : base(adjustmentType, id, amount, employeeId, paymentTime, tillNumber, tipAmount, authorizationCode, cardToken, finalized)
        {
            AdditionalData = additionalData;
            ProcessTime = processTime;
            ReferenceNumber = referenceNumber;
        }

        /// <summary>
        /// Reads after the base fields, in the same sequence Write emits them. AdditionalData and
        /// ReferenceNumber use null-aware calls, so either may be absent. Read and Write must
        /// change together to keep the stream aligned.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            AdditionalData = SerializeHelper.ReadNameValuePairsNull(reader);
            ProcessTime = reader.ReadInt32();
            ReferenceNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            SerializeHelper.WriteNameValuePairsNull(writer, AdditionalData);
            writer.WriteInt32(ProcessTime);
            writer.WriteStringNull(ReferenceNumber);
        }

        /// <summary>
        /// Element names must match those used by the XML Write below, or the values will not be
        /// found when reading.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            AdditionalData = reader.ReadNameValuePairs("AdditionalData", AdditionalData);
            ProcessTime = reader.ReadInt32("ProcessTime", ProcessTime);
            ReferenceNumber = reader.ReadString("ReferenceNumber", ReferenceNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteNameValuePairs("AdditionalData", AdditionalData);
            writer.WriteInt32("ProcessTime", ProcessTime);
            writer.WriteString("ReferenceNumber", ReferenceNumber);
        }
    }
}
