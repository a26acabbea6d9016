/*
 * One entry in a payment's history, such as an initial charge, an adjustment, a transfer or change
 * given. It holds the amount and tip, reference strings, the employee and till, and timing, and is
 * serialized with null-aware calls for the optional strings and nullable values.
 */
using System;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalPaymentDetail : ISerialize
    {
        [SerializeNull]
        public string AcquirerReferenceData { get; set; }

        /// <summary>
        /// HistoricalPayment.CalculateTotals switches on this value and throws for any type it does
        /// not list. It is stored as a single byte.
        /// </summary>
        public PaymentDetailAdjustmentType AdjustmentType { get; set; }

        public decimal Amount { get; set; }

        [SerializeNull]
        public string AuthorizationCode { get; set; }

        [SerializeNull]
        public string CardToken { get; set; }

        public int DetailId { get; set; }

        public int EmployeeId { get; set; }

        /// <summary>
        /// Nullable values use ReadBooleanNull and ReadInt32Null and their Write partners, so the
        /// null state survives a round trip.
        /// </summary>
        public bool? IsSignaturePersisted { get; set; }

        public DateTime PaymentTime { get; set; }

        [SerializeNull]
        public string ProcessData { get; set; }

        public int ProcessTime { get; set; }

        [SerializeNull]
        public string RecordNumber { get; set; }

        [SerializeNull]
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// HistoricalPayment.GetDetails filters on this value when totals are requested for one
        /// till.
        /// </summary>
        public int TillNumber { get; set; }

        /// <summary>
        /// Counted into the tip total for Initial, Adjust and transfer details, but a Change
        /// detail's tip is ignored.
        /// </summary>
        public decimal TipAmount { get; set; }

        public int? TipPaidOutTillNumber { get; set; }

        /// <summary>
        /// The order follows the property names alphabetically and must match Write exactly.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AcquirerReferenceData = reader.ReadStringNull();
            AdjustmentType = (PaymentDetailAdjustmentType)reader.ReadByte();
            Amount = reader.ReadDecimal();
            AuthorizationCode = reader.ReadStringNull();
            CardToken = reader.ReadStringNull();
            DetailId = reader.ReadInt32();
            EmployeeId = reader.ReadInt32();
            IsSignaturePersisted = reader.ReadBooleanNull();
            PaymentTime = reader.ReadDateTime();
            ProcessData = reader.ReadStringNull();
            ProcessTime = reader.ReadInt32();
            RecordNumber = reader.ReadStringNull();
            ReferenceNumber = reader.ReadStringNull();
            TillNumber = reader.ReadInt32();
            TipAmount = reader.ReadDecimal();
            TipPaidOutTillNumber = reader.ReadInt32Null();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(AcquirerReferenceData);
            writer.WriteByte((byte)AdjustmentType);
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(AuthorizationCode);
            writer.WriteStringNull(CardToken);
            writer.WriteInt32(DetailId);
            writer.WriteInt32(EmployeeId);
            writer.WriteBooleanNull(IsSignaturePersisted);
            writer.WriteDateTime(PaymentTime);
            writer.WriteStringNull(ProcessData);
            writer.WriteInt32(ProcessTime);
            writer.WriteStringNull(RecordNumber);
            writer.WriteStringNull(ReferenceNumber);
            writer.WriteInt32(TillNumber);
            writer.WriteDecimal(TipAmount);
            writer.WriteInt32Null(TipPaidOutTillNumber);
        }
    }
}
