/*
 * Carries house account charge entries through the ISerialize binary format. HouseAccountCharge
 * writes its seven values in a fixed order, with OrderId as a 64-bit integer to match its long
 * type. HouseAccountCharges writes a count followed by each charge as a nested object. Read must
 * mirror Write position for position.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class HouseAccountCharge : ISerialize
	{
		#region Public Properties

		public DateTime TransactionTime { get; set; }
		public decimal Amount { get; set; }
		public string Name { get; set; }
		public string Number { get; set; }
		public long OrderId { get; set; }       //required
		public int PaymentId { get; set; }      //required
		public int AccountId { get; set; }   //required: not useful in the customer activity report, useful in the account summary report

		#endregion
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			TransactionTime = reader.ReadDateTime();
			Amount = reader.ReadDecimal();
			Name = reader.ReadString();
			Number = reader.ReadString();
			OrderId = reader.ReadInt64();
			PaymentId = reader.ReadInt32();
			AccountId = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDateTime(TransactionTime);
			writer.WriteDecimal(Amount);
			writer.WriteString(Name);
			writer.WriteString(Number);
			writer.WriteInt64(OrderId);
			writer.WriteInt32(PaymentId);
			writer.WriteInt32(AccountId);
		}

		#endregion
	}

	#region HouseAccountChargeRecordCollection class

	public class HouseAccountCharges : List<HouseAccountCharge>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int length = reader.ReadInt32();
			// Presizes the list from the count; a negative count makes the Capacity setter throw
			// before anything is read.
			Capacity = length;
			for (int i = 0; i < length; i++)
			{
				Add(reader.ReadObject<HouseAccountCharge>());
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (ISerialize obj in this)
			{
				writer.WriteObject(obj);
			}
		}

		#endregion
	}

	#endregion
}
