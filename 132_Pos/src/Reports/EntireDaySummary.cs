/*
 * Holds per-hour report figures in three shapes and moves them through the ISerialize binary
 * format. EntireDaySummary maps int keys to EntireDayDetailRecord totals. EntireDaySales maps int
 * keys to EntireDaySalesRecord entries, each of which maps revenue-center keys to a net sales
 * figure. EntireDayPerformance maps int keys to EntireDayPerformanceDetail figures. Every
 * dictionary is written as a count, then each int key followed by its value as a nested object,
 * and Read rebuilds a fresh dictionary from that layout; because reads are purely positional, each
 * Read and Write pair must keep identical order and types.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	#region EntireDaySummary class

	[XmlSerializeIgnore]
	public class EntireDaySummary : ISerialize
	{
		#region Public Properties

		/// <summary>
		/// The key is written separately from the record's own Hour, and nothing here checks that
		/// the two agree.
		/// </summary>
		public Dictionary<int, EntireDayDetailRecord> Hours { get; set; }

		#endregion
		#region Constructors

		public EntireDaySummary()
		{
			Hours = new Dictionary<int, EntireDayDetailRecord>();
		}

		#endregion
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int length = reader.ReadInt32();
			// Replaces the dictionary rather than adding to it, so entries set by the constructor
			// or earlier use are dropped; the count only presizes it, and a negative count makes
			// the Dictionary constructor throw ArgumentOutOfRangeException.
			Hours = new Dictionary<int, EntireDayDetailRecord>(length);
			for (int i = 0; i < length; i++)
			{
				int key = reader.ReadInt32();
				EntireDayDetailRecord obj = reader.ReadObject<EntireDayDetailRecord>();
				// Dictionary.Add throws ArgumentException if the stream repeats a key, so a
				// readable stream carries distinct keys.
				Hours.Add(key, obj);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Hours.Count);

			// Dictionary enumeration order isn't fixed, but each key travels with its value, so
			// Read rebuilds the same pairs whatever order they were written in; for keys 9 and 10
			// the stream is 2, 9, record, 10, record.
			foreach (KeyValuePair<int, EntireDayDetailRecord> hours in Hours)
			{
				int key = hours.Key;
				writer.WriteInt32(key);
				EntireDayDetailRecord record = hours.Value;
				writer.WriteObject(record);
			}
		}

		#endregion
	}	

	[XmlSerializeIgnore]
	public class EntireDayDetailRecord : ISerialize
	{
		#region Public Properties

		public int Hour { get; set; }				//military time hour
		public decimal Guests { get; set; }			//total number of guests served
		public int Orders { get; set; }				//total number of orders served
		public int LaborMinutes { get; set; }		//total number of labor minutes
		public decimal GrossSales { get; set; }		//total sales, with taxes
		public decimal NetSales { get; set; }		//total sales, without taxes
		public decimal LaborDollars { get; set; }	//total dollars earned
		public decimal Discounts { get; set; }		//total dolloar discounts applied
		public decimal Promotions { get; set; }     //total dollars promotioned
		public decimal Surcharges { get; set; }		//total dollars surcharged
		public decimal Voids { get; set; }			//total dollars voided
		public Dictionary<int, DayPartCountAmount> Destinations { get; set; }

		#endregion
		#region Constructors

		/// <summary>
		/// Starts with an empty Destinations so Write can enumerate it on a fresh record; Read
		/// later replaces it.
		/// </summary>
		public EntireDayDetailRecord()
			: base()
		{
			Destinations = new Dictionary<int, DayPartCountAmount>();
		}

		#endregion
		#region ISerialize Members

		/// <summary>
		/// Layout is Hour as Int32, Guests as decimal, Orders and LaborMinutes as Int32, the seven
		/// money totals as decimal, then the Destinations count and pairs; Write must emit exactly
		/// this sequence.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Hour = reader.ReadInt32();
			Guests = reader.ReadDecimal();
			Orders = reader.ReadInt32();
			LaborMinutes = reader.ReadInt32();
			GrossSales = reader.ReadDecimal();
			NetSales = reader.ReadDecimal();
			LaborDollars = reader.ReadDecimal();
			Discounts = reader.ReadDecimal();
			Promotions = reader.ReadDecimal();
			Surcharges = reader.ReadDecimal();
			Voids = reader.ReadDecimal();

			int length = reader.ReadInt32();
			// Destinations is rebuilt like the outer dictionaries: a count, then a key and a
			// nested DayPartCountAmount for each entry, with a repeated key making Add throw.
			Destinations = new Dictionary<int, DayPartCountAmount>(length);
			for (int i = 0; i < length; i++)
			{
				int key = reader.ReadInt32();
				DayPartCountAmount record = reader.ReadObject<DayPartCountAmount>();
				Destinations.Add(key, record);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Hour);
			writer.WriteDecimal(Guests);
			writer.WriteInt32(Orders);
			writer.WriteInt32(LaborMinutes);
			writer.WriteDecimal(GrossSales);
			writer.WriteDecimal(NetSales);
			writer.WriteDecimal(LaborDollars);
			writer.WriteDecimal(Discounts);
			writer.WriteDecimal(Promotions);
			writer.WriteDecimal(Surcharges);
			writer.WriteDecimal(Voids);
			writer.WriteInt32(Destinations.Count);

			foreach (KeyValuePair<int, DayPartCountAmount> destinations in Destinations)
			{
				int key = destinations.Key;
				writer.WriteInt32(key);
				DayPartCountAmount record = destinations.Value;
				writer.WriteObject(record);
			}
		}

		#endregion
	}

	#endregion
	#region EntireDaySales class

	[XmlSerializeIgnore]
	public class EntireDaySales : ISerialize
	{
		#region Public Properties

		public Dictionary<int, EntireDaySalesRecord> Hours { get; set; }

		#endregion
		#region Constructors

		public EntireDaySales()
		{
			Hours = new Dictionary<int, EntireDaySalesRecord>();
		}

		#endregion
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int length = reader.ReadInt32();
			Hours = new Dictionary<int, EntireDaySalesRecord>(length);
			for (int i = 0; i < length; i++)
			{
				int key = reader.ReadInt32();
				EntireDaySalesRecord hours = reader.ReadObject<EntireDaySalesRecord>();
				Hours.Add(key, hours);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Hours.Count);

			foreach (KeyValuePair<int, EntireDaySalesRecord> hours in Hours)
			{
				int key = hours.Key;
				writer.WriteInt32(key);
				EntireDaySalesRecord record = hours.Value;
				writer.WriteObject(record);
			}
		}

		#endregion
	}

	[XmlSerializeIgnore]
	public class EntireDaySalesRecord : ISerialize
	{
		#region Public Properties

		public int Hour { get; set; }
		public Dictionary<int, EntireDaySalesRecordRevenueCenter> RevenueCenters { get; set; }

		#endregion
		#region Constructors

		public EntireDaySalesRecord()
			: base()
		{
			RevenueCenters = new Dictionary<int, EntireDaySalesRecordRevenueCenter>();
		}

		#endregion
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Hour = reader.ReadInt32();

			int length = reader.ReadInt32();
			RevenueCenters = new Dictionary<int, EntireDaySalesRecordRevenueCenter>(length);
			for (int i = 0; i < length; i++)
			{
				// Each revenue center is identified twice, as the dictionary key and as
				// RevenueCenterId inside the nested object, and the two are stored independently.
				int key = reader.ReadInt32();
				EntireDaySalesRecordRevenueCenter recordRevenueCenter = reader.ReadObject<EntireDaySalesRecordRevenueCenter>();
				RevenueCenters.Add(key, recordRevenueCenter);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Hour);
			writer.WriteInt32(RevenueCenters.Count);

			foreach (KeyValuePair<int, EntireDaySalesRecordRevenueCenter> records in RevenueCenters)
			{
				int key = records.Key;
				writer.WriteInt32(key);
				EntireDaySalesRecordRevenueCenter record = records.Value;
				writer.WriteObject(record);
			}
		}

		#endregion
	}

	[XmlSerializeIgnore]
	public class EntireDaySalesRecordRevenueCenter : ISerialize
	{
		#region Public Properties

		public decimal NetSales { get; set; }
		public int RevenueCenterId { get; set; }

		#endregion
		#region ISerialize Members

		/// <summary>
		/// NetSales precedes RevenueCenterId in the stream; changing the order on only one side
		/// would misread both values.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			NetSales = reader.ReadDecimal();
			RevenueCenterId = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDecimal(NetSales);
			writer.WriteInt32(RevenueCenterId);
		}

		#endregion
	}

	#endregion
	#region EntireDayPerformance class

	[XmlSerializeIgnore]
	public class EntireDayPerformance : ISerialize
	{
		#region Public Properties

		public Dictionary<int, EntireDayPerformanceDetail> Hours { get; set; }

		#endregion
		#region Constructors

		public EntireDayPerformance()
		{
			Hours = new Dictionary<int, EntireDayPerformanceDetail>();
		}

		#endregion
		#region ISerialize Members

		/// <summary>
		/// Same count-then-key-and-object layout as EntireDaySummary, so an empty dictionary
		/// serializes as a single zero count.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			int length = reader.ReadInt32();
			Hours = new Dictionary<int, EntireDayPerformanceDetail>(length);
			for (int i = 0; i < length; i++)
			{
				int key = reader.ReadInt32();
				EntireDayPerformanceDetail performanceDetail = reader.ReadObject<EntireDayPerformanceDetail>();
				Hours.Add(key, performanceDetail);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Hours.Count);

			foreach (KeyValuePair<int, EntireDayPerformanceDetail> hours in Hours)
			{
				int key = hours.Key;
				writer.WriteInt32(key);
				EntireDayPerformanceDetail performanceDetail = hours.Value;
				writer.WriteObject(performanceDetail);
			}
		}

		#endregion
	}

	#endregion
	#region EntireDayPerformanceDetail class

	[XmlSerializeIgnore]
	public class EntireDayPerformanceDetail : ISerialize
	{
		#region Public Properties

		public int Hour { get; set; }					//military time hour
		public decimal StraightSales { get; set; }
		public decimal SalesToGuest { get; set; }
		public decimal SalesPerHour { get; set; }
		public decimal SalesToSales { get; set; }
		public decimal SalesPerOrder { get; set; }

		#endregion
		#region ISerialize Members

		/// <summary>
		/// Hour, then the five decimals in declaration order; the values are taken as stored, with
		/// nothing recomputed on read.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Hour = reader.ReadInt32();
			StraightSales = reader.ReadDecimal();
			SalesToGuest = reader.ReadDecimal();
			SalesPerHour = reader.ReadDecimal();
			SalesToSales = reader.ReadDecimal();
			SalesPerOrder = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Hour);
			writer.WriteDecimal(StraightSales);
			writer.WriteDecimal(SalesToGuest);
			writer.WriteDecimal(SalesPerHour);
			writer.WriteDecimal(SalesToSales);
			writer.WriteDecimal(SalesPerOrder);
		}

		#endregion
	}

	#endregion
}
