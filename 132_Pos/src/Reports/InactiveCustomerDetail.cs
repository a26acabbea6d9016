/*
 * Carries an inactive-customer report as a list of customer contact records, each with its last
 * transaction date. The report writes its base fields and then the list. The list writes its count
 * and then each record. Every contact string is written with WriteStringNull and read with
 * ReadStringNull, matching the SerializeNull marks on those properties, while the date uses the
 * DateTime calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class InactiveCustomerDetailData : ReportData
	{
		public InactiveCustomerDetailDetails Details { get; set; }

		public InactiveCustomerDetailData()
		{
			this.Details = new InactiveCustomerDetailDetails();
		}

		public InactiveCustomerDetailData(InactiveCustomerDetailDetails details) 
        {
			this.Details = details;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			this.Details = reader.ReadObject<InactiveCustomerDetailDetails>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteObject(this.Details);
		}
	}

	[XmlSerializeIgnore]
	public class InactiveCustomerDetailDetail : ISerialize
	{
        /// <summary>
        /// Each of the nine fields marked SerializeNull is read with ReadStringNull and written
        /// with WriteStringNull, at the same position in both methods.
        /// </summary>
        [SerializeNull]
        public string CardNumber { get; set; }
        [SerializeNull]
        public string FirstName { get; set; }
        [SerializeNull]
        public string LastName { get; set; }
        [SerializeNull]
        public string Address { get; set; }
        [SerializeNull]
        public string City { get; set; }
        [SerializeNull]
        public string State { get; set; }
        [SerializeNull]
        public string PostalCode { get; set; }
        [SerializeNull]
        public string Email { get; set; }
        [SerializeNull]
        public string Phone { get; set; }

		/// <summary>
		/// This is the only non-string field, and it is read and written last, after Phone.
		/// </summary>
		public DateTime LastTransactionDate { get; set; }

		void ISerialize.Read(IReader reader)
		{
			//Read the data.
			this.CardNumber = reader.ReadStringNull();
			this.FirstName = reader.ReadStringNull();
            this.LastName = reader.ReadStringNull();
            this.Address = reader.ReadStringNull();
            this.City = reader.ReadStringNull();
            this.State = reader.ReadStringNull();
            this.PostalCode = reader.ReadStringNull();
            this.Email = reader.ReadStringNull();
            this.Phone = reader.ReadStringNull();
            this.LastTransactionDate = reader.ReadDateTime();
		}

		/// <summary>
		/// The write order defines the stream layout: card number, first and last name, address
		/// parts, email, phone, then the date.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			//Write the data.
			writer.WriteStringNull(this.CardNumber);
			writer.WriteStringNull(this.FirstName);
            writer.WriteStringNull(this.LastName);
            writer.WriteStringNull(this.Address);
            writer.WriteStringNull(this.City);
            writer.WriteStringNull(this.State);
            writer.WriteStringNull(this.PostalCode);
            writer.WriteStringNull(this.Email);
            writer.WriteStringNull(this.Phone);
            writer.WriteDateTime(this.LastTransactionDate);
		}
	}

	[XmlSerializeIgnore]
	public sealed class InactiveCustomerDetailDetails : List<InactiveCustomerDetailDetail>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			// This is the count prefix from Write. It sizes the list before the records are read,
			// and a count of 0 yields an empty list.
			int count = reader.ReadInt32();
			this.Capacity = count;
			for (int i = 0; i < count; i++)
			{
				var detail = reader.ReadObject<InactiveCustomerDetailDetail>();
				this.Add(detail);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);
			foreach (InactiveCustomerDetailDetail detail in this)
			{
				writer.WriteObject(detail);
			}
		}
	}
}
