/*
 * Groups void records under the employee who made them. EmployeeVoids writes the name, the id and
 * a count, then each EmployeeVoidDetail as a nested object. Read rebuilds the list from that
 * count. Each detail records the order, the item, the void reason, the approver, a time and an
 * amount.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
	public class EmployeeVoids : ISerialize
	{
		public string EmployeeName { set; get; }
		public int EmployeeId { set; get; }
		public List<EmployeeVoidDetail> Details { set; get; }

		public EmployeeVoids()
		{
			Details = new List<EmployeeVoidDetail>();
		}

		void ISerialize.Read(IReader reader)
		{
			EmployeeName = reader.ReadString();
			EmployeeId = reader.ReadInt32();
			// The count written by Write sizes a new list, which replaces any details set before
			// Read, including the one made by the constructor.
			var count = reader.ReadInt32();
			Details = new List<EmployeeVoidDetail>(count);
			for (var i = 0; i < count; i++)
			{
				var item = reader.ReadObject<EmployeeVoidDetail>();
				Details.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(EmployeeName);
			writer.WriteInt32(EmployeeId);
			// Details must not be null here, because its Count is read before any item is written.
			writer.WriteInt32(Details.Count);
			foreach (var item in Details)
			{
				writer.WriteObject(item);
			}
		}
	}

	public class EmployeeVoidDetail : ISerialize
	{
		public long OrderId { set; get; }
		public string OrderIdFormatted { set; get; }
		public string ItemName { set; get; }
		public string VoidReasonName { set; get; }
		public int VoidReasonId { set; get; }
		public string ApproverEmployeeName { set; get; }
		public System.DateTime Time { set; get; }
		public decimal Amount { set; get; }

		/// <summary>
		/// Read order must match Write: an Int64 order id, three strings, an int reason id, the
		/// approver string, the time, then the amount.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			OrderId = reader.ReadInt64();
			OrderIdFormatted = reader.ReadString();
			ItemName = reader.ReadString();
			VoidReasonName = reader.ReadString();
			VoidReasonId = reader.ReadInt32();
			ApproverEmployeeName = reader.ReadString();
			Time = reader.ReadDateTime();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt64(OrderId);
			writer.WriteString(OrderIdFormatted);
			writer.WriteString(ItemName);
			writer.WriteString(VoidReasonName);
			writer.WriteInt32(VoidReasonId);
			writer.WriteString(ApproverEmployeeName);
			writer.WriteDateTime(Time);
			writer.WriteDecimal(Amount);
		}
	}
}
