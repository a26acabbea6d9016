/*
 * Holds one entry of the older gift card payment layout, adding an authorization code, processing
 * time and reference number to the base detail. GiftCardPayment reads and sets those values
 * through its first detail. Both the binary and the XML forms add the three fields after the base
 * fields, and each read must keep the order of its write.
 */
using Syrator.Foundation;
using Pos.State.Ordering;
using System;

namespace Pos.State.Persistence.Conversion.V22
{
    [SerializeIgnore]
    public class GiftCardPaymentDetail : PaymentDetail
    {
        [SerializeNull]
        public string AuthorizationCode { get; set; }

        /// <summary>
        /// The internal setters let GiftCardPayment, in this assembly, change the value through
        /// SetValueOfFirstDetail.
        /// </summary>
        public int ProcessTime { get; internal set; }

        [SerializeNull]
        public string ReferenceNumber { get; internal set; }

        public GiftCardPaymentDetail()
        {
        }

        #region Constructors

        /// <summary>
        /// finalized defaults to true, so details built by GiftCardPayment's constructor are
        /// finalized; CreatePaymentDetail passes its own flag.
        /// </summary>
        public GiftCardPaymentDetail(PaymentDetailAdjustmentType adjustmentType, int id, decimal amount,
            int employeeId, DateTime paymentTime, int tillNumber, decimal tipAmount, string authorizationCode, int processTime, string referenceNumber, bool finalized = true)
            : base(adjustmentType, id, amount, employeeId, paymentTime, tillNumber, tipAmount, finalized)
        {
            AuthorizationCode = authorizationCode;
            ProcessTime = processTime;
            ReferenceNumber = referenceNumber;
        }

        #endregion

        #region ISerialize Members

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AuthorizationCode = reader.ReadStringNull();
            ProcessTime = reader.ReadInt32();
            ReferenceNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(AuthorizationCode);
            writer.WriteInt32(ProcessTime);
            writer.WriteStringNull(ReferenceNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Each field falls back to its current value, which is null or 0 for a detail built
            // with the parameterless constructor.
            AuthorizationCode = reader.ReadString("AuthorizationCode", AuthorizationCode);
            ProcessTime = reader.ReadInt32("ProcessTime", ProcessTime);
            ReferenceNumber = reader.ReadString("ReferenceNumber", ReferenceNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("AuthorizationCode", AuthorizationCode);
            writer.WriteInt32("ProcessTime", ProcessTime);
            writer.WriteString("ReferenceNumber", ReferenceNumber);
        }
        #endregion
    }
}
