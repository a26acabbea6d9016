/*
 * Serializes two surcharge summary reports in binary form. One keys surcharge rows by an Int32 id,
 * and the other keys group rows by a string name. Each is a dictionary subclass that writes its
 * count and then key-and-row pairs, and each row writes its name, count and amount. Both report
 * data classes write the base fields first and then their dictionary as a single object.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.Reports
{
	public class SurchargeSummaryData : ReportData
	{
		public SurchargeSummaryDetails Details { get; set; }

		public SurchargeSummaryData()
		{
			Details = new SurchargeSummaryDetails();
		}

		public SurchargeSummaryData( SurchargeSummaryDetails details )
		{
			Details = details;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );
			Details = reader.ReadObject<SurchargeSummaryDetails>();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );
			writer.WriteObject( Details );
		}
	}

	/// <summary>
	/// Entries are written in the dictionary's enumeration order and added back in stream order on
	/// read.
	/// </summary>
	public sealed class SurchargeSummaryDetails : Dictionary<Int32, SurchargeSummaryDetail>, ISerialize
	{
		void ISerialize.Read( IReader reader )
		{
			// Entries are added to this dictionary as it stands, and a key that is already present
			// or repeats in the stream makes Add throw.
			Int32 count = reader.ReadInt32();

			for ( Int32 i = 0; i < count; i++ )
			{
				Int32 key = reader.ReadInt32();
				SurchargeSummaryDetail value = reader.ReadObject<SurchargeSummaryDetail>();

				Add( key, value );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( Count );

			foreach ( KeyValuePair<Int32, SurchargeSummaryDetail> item in this )
			{
				Int32 key = item.Key;
				SurchargeSummaryDetail value = item.Value;

				writer.WriteInt32( key );
				writer.WriteObject( value );
			}
		}
	}

	public class SurchargeSummaryDetail : ISerialize
	{
		public String Name { get; set; }
		public Int32 Count { get; set; }
		public Decimal Amount { get; set; }

		void ISerialize.Read( IReader reader )
		{
			Name = reader.ReadString();
			Count = reader.ReadInt32();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteString( Name );
			writer.WriteInt32( Count );
			writer.WriteDecimal( Amount );
		}
	}

	public class SurchargeGroupSummaryData : ReportData
	{
		public SurchargeGroupSummaryDetails Details { get; set; }

		public SurchargeGroupSummaryData()
		{
			Details = new SurchargeGroupSummaryDetails();
		}

		public SurchargeGroupSummaryData( SurchargeGroupSummaryDetails details )
		{
			Details = details;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );
			Details = reader.ReadObject<SurchargeGroupSummaryDetails>();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );
			writer.WriteObject( Details );
		}
	}

	/// <summary>
	/// This dictionary is keyed by string rather than by id, and each key goes through WriteString
	/// before its row. It uses the default comparer, so keys that differ only in case are separate
	/// entries.
	/// </summary>
	public sealed class SurchargeGroupSummaryDetails : Dictionary<String, SurchargeGroupSummaryDetail>, ISerialize
	{
		void ISerialize.Read( IReader reader )
		{
			Int32 count = reader.ReadInt32();

			for ( Int32 i = 0; i < count; i++ )
			{
				String key = reader.ReadString();
				SurchargeGroupSummaryDetail value = reader.ReadObject<SurchargeGroupSummaryDetail>();

				Add( key, value );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( Count );

			foreach ( KeyValuePair<String, SurchargeGroupSummaryDetail> item in this )
			{
				String key = item.Key;
				SurchargeGroupSummaryDetail value = item.Value;

				writer.WriteString( key );
				writer.WriteObject( value );
			}
		}
	}

	public class SurchargeGroupSummaryDetail : ISerialize
	{
		/// <summary>
		/// GroupName is stored inside each row and also serves as the outer key, and the two are
		/// written separately.
		/// </summary>
		public String GroupName { get; set; }

		public Int32 Count { get; set; }

		public Decimal Amount { get; set; }

		void ISerialize.Read( IReader reader )
		{
			GroupName = reader.ReadString();
			Count = reader.ReadInt32();
			Amount = reader.ReadDecimal();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteString( GroupName );
			writer.WriteInt32( Count );
			writer.WriteDecimal( Amount );
		}
	}
}
