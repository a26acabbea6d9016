/*
 * Holds one deposit and reads and writes it as binary or XML: business date, number, type id, bag,
 * time, amount, notes, its DepositTransactions and whether it was taken to the bank. Bag, Notes
 * and DepositTransactions may be null, and the binary format uses null-aware calls for them.
 */
using System;
using Syrator.Foundation;
using Pos.DataModels;

namespace Pos
{
	[Serializable]
	public class Deposit : ISerialize, IXmlSerialize
	{
		[XmlSerializeDate]
		public DateTime BusinessDate { get; set; }

		[XmlSerializeDefault("0")]
		public int Number { get; set; }

		[XmlSerializeDefault("0")]
		public int DepositTypeId { get; set; }

		[SerializeNull]
		public string Bag { get; set; }

		public DateTime Time { get; set; }
		public decimal Amount { get; set; }

		[SerializeNull]
		public string Notes { get; set; }

		public Int32 Id { get; set; }

		public bool IsTakenToBank { get; set; }

		public DepositTransactions DepositTransactions { get; set; }

		/// <summary>
		/// Binary order starts with Id, even though Id is declared later, and it must match Write
		/// field for field.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadInt32();
			BusinessDate = reader.ReadDateTime();
			Number = reader.ReadInt32();
			DepositTypeId = reader.ReadInt32();
			Bag = reader.ReadStringNull();
			Time = reader.ReadDateTime();
			Amount = reader.ReadDecimal();
			Notes = reader.ReadStringNull();
			// Uses the null-aware form so it pairs with WriteObjectNull in Write.
			DepositTransactions = reader.ReadObjectNull<DepositTransactions>();
			IsTakenToBank = reader.ReadBoolean();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteDateTime(BusinessDate);
			writer.WriteInt32(Number);
			writer.WriteInt32(DepositTypeId);
			writer.WriteStringNull(Bag);
			writer.WriteDateTime(Time);
			writer.WriteDecimal(Amount);
			writer.WriteStringNull(Notes);
			writer.WriteObjectNull(DepositTransactions);
			writer.WriteBoolean(IsTakenToBank);
		}

		/// <summary>
		/// Number, DepositTypeId and IsTakenToBank fall back to fixed defaults when absent, while
		/// every other field keeps its current value. BusinessDate is read as a date only, and Time
		/// as a full date and time.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			Id = reader.ReadInt32(nameof(Id), Id);
			BusinessDate = reader.ReadDate(nameof(BusinessDate), BusinessDate);
			Number = reader.ReadInt32(nameof(Number), 0);
			DepositTypeId = reader.ReadInt32(nameof(DepositTypeId), 0);
			Bag = reader.ReadString(nameof(Bag), Bag);
			Time = reader.ReadDateTime(nameof(Time), Time);
			Amount = reader.ReadDecimal(nameof(Amount), Amount);
			Notes = reader.ReadString(nameof(Notes), Notes);
			DepositTransactions = reader.ReadObject(nameof(DepositTransactions), DepositTransactions);
			IsTakenToBank = reader.ReadBoolean(nameof(IsTakenToBank), false);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32(nameof(Id), Id);
			// Written with WriteDate to match ReadDate above, while Time keeps its time of day
			// through WriteDateTime.
			writer.WriteDate(nameof(BusinessDate), BusinessDate);
			writer.WriteInt32(nameof(Number), Number, 0);
			writer.WriteInt32(nameof(DepositTypeId), DepositTypeId, 0);
			writer.WriteString(nameof(Bag), Bag);
			writer.WriteDateTime(nameof(Time), Time);
			writer.WriteDecimal(nameof(Amount), Amount);
			writer.WriteString(nameof(Notes), Notes);
			writer.WriteObject(nameof(DepositTransactions), DepositTransactions);
			writer.WriteBoolean(nameof(IsTakenToBank), IsTakenToBank);
		}
	}
}
