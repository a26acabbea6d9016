/*
 * Snapshots a till for a business date: drawer ids, assigned employee, public and virtual flags,
 * starting bank, declared cash, over/short, assignment and checkout times, the checking-out
 * employee, and its paid-ins and paid-outs. Checkout is inferred from CheckoutTime rather than
 * stored as a flag. Read and Write move all fields in one fixed order that differs from the
 * declaration order, with LocationId last.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalTill : ISerialize
    {
        public DateTime BusinessDate { get; set; }

        public int NoSaleCount { get; set; }

        public int TillNumber { get; set; }

        public int CashDrawerId { get; set; }

        public int MostRecentCashDrawerId { get; set; }

        public int EmployeeId { get; set; }

        public bool IsPublic { get; set; }

        public bool IsVirtual { get; set; }

        /// <summary>
        /// True once CheckoutTime holds anything other than DateTime.MinValue, the default for an
        /// unset DateTime. A till counts as not checked out until a checkout time is assigned.
        /// </summary>
        public bool IsCheckedOut => this.CheckoutTime != DateTime.MinValue;

        public Guid LocationId { get; set; }

        public decimal StartingBank { get; set; }

        public decimal DeclaredCash { get; set; }

        public decimal OverShort { get; set; }

        public DateTime AssignedTime { get; set; }

        public DateTime CheckoutTime { get; set; }

        public int CheckoutByEmployeeId { get; set; }

        public HistoricalPaidInOuts PaidInOuts { get; set; }

        #region Deserialize and Serialize

        /// <summary>
        /// This sequence must match Write exactly. LocationId is read last even though it is
        /// declared earlier, so moving it in only one method shifts every later field.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.BusinessDate = reader.ReadDateTime();
            this.NoSaleCount = reader.ReadInt32();
            this.TillNumber = reader.ReadInt32();
            this.CashDrawerId = reader.ReadInt32();
            this.MostRecentCashDrawerId = reader.ReadInt32();
            this.EmployeeId = reader.ReadInt32();
            this.IsPublic = reader.ReadBoolean();
            this.IsVirtual = reader.ReadBoolean();
            this.StartingBank = reader.ReadDecimal();
            this.DeclaredCash = reader.ReadDecimal();
            this.OverShort = reader.ReadDecimal();
            this.AssignedTime = reader.ReadDateTime();
            this.CheckoutTime = reader.ReadDateTime();
            this.CheckoutByEmployeeId = reader.ReadInt32();
            // PaidInOuts is read as a nested object, so its own format is embedded inside the
            // till's stream.
            this.PaidInOuts = reader.ReadObject<HistoricalPaidInOuts>();
            this.LocationId = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteInt32(this.NoSaleCount);
            writer.WriteInt32(this.TillNumber);
            writer.WriteInt32(this.CashDrawerId);
            writer.WriteInt32(this.MostRecentCashDrawerId);
            writer.WriteInt32(this.EmployeeId);
            writer.WriteBoolean(this.IsPublic);
            writer.WriteBoolean(this.IsVirtual);
            writer.WriteDecimal(this.StartingBank);
            writer.WriteDecimal(this.DeclaredCash);
            writer.WriteDecimal(this.OverShort);
            writer.WriteDateTime(this.AssignedTime);
            writer.WriteDateTime(this.CheckoutTime);
            writer.WriteInt32(this.CheckoutByEmployeeId);
            writer.WriteObject(this.PaidInOuts);
            writer.WriteGuid(this.LocationId);
        }
        #endregion
    }
}
