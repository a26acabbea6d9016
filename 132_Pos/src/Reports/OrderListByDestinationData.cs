/*
 * Groups order rows under destinations for binary transport. The report data maps destination ids
 * to OrderDestination objects, and each destination holds a name and a list of orders. Each order
 * carries its ids, name, time and total, plus a list of Fraction quantities. Every level writes a
 * count before its items and reads that count back to size the collection it builds, so Read and
 * Write must keep the same order at each level.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

using Pos.MathEntities;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
	public class OrderListByDestinationData : ReportData
	{
		/// <summary>
		/// This type and the two below are all marked XmlSerializeIgnore, so only the binary form
		/// is defined.
		/// </summary>
		public Dictionary<Int32, OrderDestination> Destinations { get; set; }

		public OrderListByDestinationData()
		{
			Destinations = new Dictionary<Int32, OrderDestination>();
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );

			Int32 numberOfRows = reader.ReadInt32();

			// A fresh dictionary replaces any existing one, and a destination id that repeats in
			// the stream makes Add throw.
			Destinations = new Dictionary<Int32, OrderDestination>( numberOfRows );

			for ( Int32 i = 0; i < numberOfRows; i++ )
			{
				Int32 destinationId = reader.ReadInt32();
				OrderDestination orderDestination = reader.ReadObject<OrderDestination>();

				Destinations.Add( destinationId, orderDestination );
			}
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );

			writer.WriteInt32( Destinations.Count );

			foreach ( KeyValuePair<Int32, OrderDestination> keyValuePair in Destinations )
			{
				Int32 destinationId = keyValuePair.Key;
				writer.WriteInt32( destinationId );

				OrderDestination orderDestination = keyValuePair.Value;
				writer.WriteObject( orderDestination );
			}
		}
	}

	[XmlSerializeIgnore]
	public class OrderDestination : ISerialize
	{
		public String Name { get; set; }

		public List<OrderListByDestinationDetail> Orders { get; set; }

		public OrderDestination()
		{
			Orders = new List<OrderListByDestinationDetail>();
		}

		void ISerialize.Read( IReader reader )
		{
			Name = reader.ReadString();

			Int32 numberOfOrders = reader.ReadInt32();
			// The Orders list is rebuilt from scratch and presized to the count read from the
			// stream.
			Orders = new List<OrderListByDestinationDetail>( numberOfOrders );

			for ( Int32 i = 0; i < numberOfOrders; i++ )
			{
				OrderListByDestinationDetail orderListByDestinationDetail = reader.ReadObject<OrderListByDestinationDetail>();
				Orders.Add( orderListByDestinationDetail );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteString( Name );

			writer.WriteInt32( Orders.Count );

			foreach ( OrderListByDestinationDetail orderListByDestinationDetail in Orders )
			{
				writer.WriteObject( orderListByDestinationDetail );
			}
		}
	}

	[XmlSerializeIgnore]
	public class OrderListByDestinationDetail : ISerialize
	{
		public Int64 OrderId { get; set; }
		
		public String OrderIdFormatted { get; set; }
		
		public String OrderName { get; set; }
		
		public DateTime OrderTime { get; set; }
		
		public Decimal OrderTotal { get; set; }
		
		/// <summary>
		/// Quantities are Fraction objects from Pos.MathEntities, and each is written with
		/// WriteObject rather than as a plain number.
		/// </summary>
		public List<Fraction> Quantities { get; set; }

		public OrderListByDestinationDetail()
		{
			Quantities = new List<Fraction>();
		}

		void ISerialize.Read( IReader reader )
		{
			OrderId = reader.ReadInt64();
			OrderIdFormatted = reader.ReadString();
			OrderName = reader.ReadString();
			OrderTime = reader.ReadDateTime();
			OrderTotal = reader.ReadDecimal();
			
			// The quantity list follows the fixed fields in the stream; for example, two
			// quantities are stored as the count 2 followed by two Fraction objects.
			Int32 numberOfQuantities = reader.ReadInt32();
			Quantities = new List<Fraction>( numberOfQuantities );
			for ( Int32 i = 0; i < numberOfQuantities; i++ )
			{
				Fraction quantity = reader.ReadObject<Fraction>();
				Quantities.Add( quantity );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt64( OrderId );
			writer.WriteString( OrderIdFormatted );
			writer.WriteString( OrderName );
			writer.WriteDateTime( OrderTime );
			writer.WriteDecimal( OrderTotal );
			writer.WriteInt32( Quantities.Count );
			foreach ( Fraction quantity in Quantities )
			{
				writer.WriteObject( quantity );
			}
		}
	}
}
