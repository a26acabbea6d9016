/*
 * Holds one surcharge applied to an order, with its tax lines and the employees who applied or
 * approved it. It converts to and from a positional binary form and a named-element XML form.
 * GetTaxTotalsByType folds the tax lines into one amount per tax id. Clone copies the surcharge
 * through the library's binary serializer.
 */
namespace Pos.State.Ordering
{
	using System;
	using System.Collections.Generic;
	using Syrator.Foundation;

	public class OrderSurcharge : ObjectBaseInt32
	{
		public decimal Amount { get; set; }
		public int ApproverEmployeeId { get; set; }
		public DateTime BusinessDate { get; set; }
		public int DestinationId { get; set; }
		public int EmployeeId { get; set; }
		public bool IsSystemApplied { get; set; }
		public SurchargeMethod Method { get; set; }
		public string Name { get; set; }
		public long OrderId { get; set; }
		public int SurchargeId { get; set; }
		public int OrderItemId { get; set; }
		/// <summary>
		/// Taxes is written and read with the null-aware calls and may come back null.
		/// GetTaxTotalsByType checks for that, and the constructor starts it as an empty
		/// collection.
		/// </summary>
		[SerializeNull]
		public OrderSurchargeTaxes Taxes { get; set; }
		public decimal UserAmount { get; set; }

		public OrderSurcharge()
		{
			Taxes = new OrderSurchargeTaxes();
		}

		public OrderSurcharge Clone()
		{
			return Syrator.Foundation.Serialization.BinarySerializer.Clone<OrderSurcharge>(this);
		}

		/// <summary>
		/// Sums tax amounts per TaxId. Taxes (1, 0.50), (1, 0.25) and (2, 0.10) give {1: 0.75, 2:
		/// 0.10}, and a null Taxes gives an empty dictionary.
		/// </summary>
		public Dictionary<int, decimal> GetTaxTotalsByType()
		{
			Dictionary<int, decimal> taxTotalsByType = new Dictionary<int, decimal>();

			if (Taxes == null)
			{
				return taxTotalsByType;
			}

			foreach (var tax in Taxes)
			{
				if (taxTotalsByType.ContainsKey(tax.TaxId))
				{
					taxTotalsByType[tax.TaxId] += tax.Amount;
				}
				else
				{
					taxTotalsByType[tax.TaxId] = tax.Amount;
				}
			}

			return taxTotalsByType;
		}

		/// <summary>
		/// Fields are read by position with no names, so this order must match Write exactly.
		/// Moving or inserting a field shifts every later read and breaks data written before the
		/// change.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			Amount = reader.ReadDecimal();
			ApproverEmployeeId = reader.ReadInt32();
			BusinessDate = reader.ReadDateTime();
			DestinationId = reader.ReadInt32();
			EmployeeId = reader.ReadInt32();
			IsSystemApplied = reader.ReadBoolean();
			// Method travels as a single byte, so only enum values from 0 to 255 survive the round
			// trip.
			Method = (SurchargeMethod)reader.ReadByte();
			Name = reader.ReadString();
			OrderId = reader.ReadInt64();
			SurchargeId = reader.ReadInt32();
			OrderItemId = reader.ReadInt32();
			Taxes = reader.ReadObjectNull<OrderSurchargeTaxes>();
			UserAmount = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal(Amount);
			writer.WriteInt32(ApproverEmployeeId);
			writer.WriteDateTime(BusinessDate);
			writer.WriteInt32(DestinationId);
			writer.WriteInt32(EmployeeId);
			writer.WriteBoolean(IsSystemApplied);
			writer.WriteByte((byte)Method);
			writer.WriteString(Name);
			writer.WriteInt64(OrderId);
			writer.WriteInt32(SurchargeId);
			writer.WriteInt32(OrderItemId);
			writer.WriteObjectNull(Taxes);
			writer.WriteDecimal(UserAmount);
		}

		/// <summary>
		/// Unlike the binary form, each value is fetched by element name, and the property's
		/// current value is passed in alongside the name.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			Amount = reader.ReadDecimal("Amount", Amount);
			ApproverEmployeeId = reader.ReadInt32("ApproverEmployeeId", ApproverEmployeeId);
			BusinessDate = reader.ReadDateTime("BusinessDate", BusinessDate);
			DestinationId = reader.ReadInt32("DestinationId", DestinationId);
			EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
			IsSystemApplied = reader.ReadBoolean("IsSystemApplied", IsSystemApplied);
			Method = reader.ReadEnum<SurchargeMethod>("Method", Method);
			Name = reader.ReadString("Name", Name);
			OrderId = reader.ReadInt64("OrderId", OrderId);
			SurchargeId = reader.ReadInt32("SurchargeId", SurchargeId);
			OrderItemId = reader.ReadInt32("OrderItemId", OrderItemId);
			// Taxes is read as Tax elements inside a Taxes element, the same names Write uses.
			Taxes = reader.ReadObjectList<OrderSurchargeTaxes, OrderSurchargeTax>("Taxes", "Tax", Taxes);
			UserAmount = reader.ReadDecimal("UserAmount", UserAmount);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal("Amount", Amount);
			writer.WriteInt32("ApproverEmployeeId", ApproverEmployeeId);
			writer.WriteDateTime("BusinessDate", BusinessDate);
			writer.WriteInt32("DestinationId", DestinationId);
			writer.WriteInt32("EmployeeId", EmployeeId);
			writer.WriteBoolean("IsSystemApplied", IsSystemApplied);
			writer.WriteEnum("Method", Method);
			writer.WriteString("Name", Name);
			writer.WriteInt64("OrderId", OrderId);
			writer.WriteInt32("SurchargeId", SurchargeId);
			writer.WriteInt32("OrderItemId", OrderItemId);
			writer.WriteObjectList("Taxes", "Tax", Taxes);
			writer.WriteDecimal("UserAmount", UserAmount);
		}
	}
}
