/*
 * Holds a promotion's order and promotion ids, amount, employee and approver ids, nullable code
 * and name, and an optional customer id. Write and Read carry these fields through ISerialize in
 * one fixed order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    /// <summary>This object represents the state of an I{Syrator.Pos.OrderPromotion} when it was added.</summary>
    public class HistoricalPromotion : ISerialize
    {
        public int OrderPromotionId { get; set; }
        public int PromotionId { get; set; }
        public decimal Amount { get; set; }
        public int EmployeeId { get; set; }
        public int ApproverEmployeeId { get; set; }

        [SerializeNull] public string Code { get; set; }
        [SerializeNull] public string Name { get; set; }
        public Guid? CustomerId { get; set; }

        #region Deserialize and Serialize

        /// <summary>
        /// Fields must be read in exactly the order Write emits them. The stream carries no field
        /// names, so reordering either method alone corrupts every later value.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            OrderPromotionId = reader.ReadInt32();
            PromotionId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
            EmployeeId = reader.ReadInt32();
            ApproverEmployeeId = reader.ReadInt32();
            // Code, Name and CustomerId use the nullable readers to match the null-aware writes,
            // so a null that was written comes back as null.
            Code = reader.ReadStringNull();
            Name = reader.ReadStringNull();
            CustomerId = reader.ReadGuidNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(OrderPromotionId);
            writer.WriteInt32(PromotionId);
            writer.WriteDecimal(Amount);
            writer.WriteInt32(EmployeeId);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteStringNull(Code);
            writer.WriteStringNull(Name);
            writer.WriteGuidNull(CustomerId);
        }

        #endregion
    }
}
