/*
 * Holds one delivery zone: a polygon given as an ordered list of coordinates, plus an optional
 * surcharge id. It saves and loads in both a binary and an XML form by overriding the base Read
 * and Write methods. Each override handles the base fields first, then the coordinate list, then
 * the surcharge.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.GeoCoding
{
	[Serializable]
	public class DeliveryZone : SettingsObjectBase
	{
		public List<GeoCoordinate> Coordinates { get; set; }

        /// <summary>
        /// Surcharge id
        /// </summary>
        [XmlSerializeDefault("null")]
		public int? SurchargeId { get; set; }

		public DeliveryZone()
		{
			Coordinates = new List<GeoCoordinate>();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// The coordinate count, written first by Write, tells Read how many coordinate objects
			// follow. A count of zero leaves an empty list.
			var coordinatesCount = reader.ReadInt32();
			Coordinates = new List<GeoCoordinate>(coordinatesCount);

			for (var i = 0; i < coordinatesCount; ++i)
			{
				var coordinate = reader.ReadObject<GeoCoordinate>();
				Coordinates.Add(coordinate);
			}

		    // The surcharge comes after the coordinates because Write stores it in that same
		    // order. A null surcharge round-trips as null.
		    SurchargeId = reader.ReadInt32Null();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(Coordinates.Count);

			foreach (var coordinate in Coordinates)
			{
				writer.WriteObject(coordinate);
			}

			writer.WriteInt32Null(SurchargeId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			Coordinates = reader.ReadObjectList<List<GeoCoordinate>, GeoCoordinate>("Coordinates", "Coordinate", Coordinates);

		    SurchargeId = reader.ReadInt32Null("SurchargeId", null);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteObjectList("Coordinates", "Coordinate", Coordinates);

			writer.WriteInt32Null("SurchargeId", SurchargeId, null);
		}
	}
}
