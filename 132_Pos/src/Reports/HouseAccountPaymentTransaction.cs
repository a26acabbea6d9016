/*
 * Serializes house account payment entries positionally, each as an account id, a time and an
 * amount. Their list is written as a count followed by each entry as a nested object.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class HouseAccountPaymentTransaction : ISerialize
	{
		#region Public Properties

		public int AccountId { get; set; }
		public DateTime TransactionTime { get; set; }
		public decimal Amount { get; set; } //not Payment, to avoid confusion with payment methods

		#endregion
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			AccountId = reader.ReadInt32();
			TransactionTime = reader.ReadDateTime();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(AccountId);
			writer.WriteDateTime(TransactionTime);
			writer.WriteDecimal(Amount);
		}

		#endregion
	}

	#region HouseAccountPaymentTransactionRecordCollection class

	public class HouseAccountPaymentTransactions : List<HouseAccountPaymentTransaction>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int length = reader.ReadInt32();
			// Count-prefixed like the other report lists, so an empty collection writes only a
			// zero and reads back with no items.
			Capacity = length;
			for (int i = 0; i < length; i++)
			{
				Add(reader.ReadObject<HouseAccountPaymentTransaction>());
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
