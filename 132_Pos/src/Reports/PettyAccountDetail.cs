/*
 * Serializes petty cash account entries and their list through the ISerialize binary format, each
 * entry field by field and the list as a count followed by nested objects.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class PettyAccountDetail : ISerialize
	{
		public DateTime TransactionTime { get; set; }
		public string CashDrawerName    { get; set; }
		public string PettyAccountName  { get; set; }
		public PettyAccountType PettyAccountType { get; set; }
		public decimal Amount           { get; set; }
		public string EmployeeName      { get; set; }
		/// <summary>
		/// Unlike the other strings, Description is written with WriteStringNull and read with
		/// ReadStringNull, so both sides must keep using that pair for this field.
		/// </summary>
		[SerializeNull]
		public string Description       { get; set; }

		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			TransactionTime = reader.ReadDateTime();
			CashDrawerName = reader.ReadString();
			PettyAccountName = reader.ReadString();
			// The enum travels as a single byte, cast on both sides, so Read gets back the numeric
			// value Write cast down.
			PettyAccountType = (PettyAccountType) reader.ReadByte();
			Amount = reader.ReadDecimal();
			EmployeeName = reader.ReadString();
			Description = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDateTime(TransactionTime);
			writer.WriteString(CashDrawerName);
			writer.WriteString(PettyAccountName);
			writer.WriteByte((byte) PettyAccountType);
			writer.WriteDecimal(Amount);
			writer.WriteString(EmployeeName);
			writer.WriteStringNull(Description);
		}

		#endregion
	}

	#region PettyAccountDetailCollection class

	public sealed class PettyAccountDetails : List<PettyAccountDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int length = reader.ReadInt32();
			Capacity = length;
			for(int i = 0; i < length; i++)
			{
				Add(reader.ReadObject<PettyAccountDetail>());
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach(ISerialize obj in this)
			{
				writer.WriteObject(obj);
			}
		}

		#endregion
	}

	#endregion
}
