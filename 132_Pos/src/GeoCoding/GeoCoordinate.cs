/*
 * Holds a latitude/longitude point with an integer Id, stored as doubles. It saves and loads in a
 * binary form and an XML form. Both are explicit interface implementations, so they are reached
 * only through ISerialize or IXmlSerialize.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.GeoCoding
{
	[Serializable]
	public class GeoCoordinate : ISerialize, IXmlSerialize, IUniqueKeyInt32
	{
		/// <summary>
		/// Coordinate Id
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Latitude
		/// </summary>
		public double Latitude { get; set; }

		/// <summary>
		/// Longitude
		/// </summary>
		public double Longitude { get; set; }

		public GeoCoordinate()
		{
		}

		/// <summary>
		/// Leaves Id at its default of zero.
		/// </summary>
		public GeoCoordinate(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}
		void ISerialize.Read(IReader reader)
		{
			// Reads Id, then Latitude, then Longitude, which is the order Write uses. Changing
			// either method alone would misread stored data.
			Id = reader.ReadInt32();
			Latitude = reader.ReadDouble();
			Longitude = reader.ReadDouble();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteDouble(Latitude);
			writer.WriteDouble(Longitude);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each XML read passes the property's current value as its second argument.
			Id = reader.ReadInt32("Id", Id);
			Latitude = reader.ReadDouble("Latitude", Latitude);
			Longitude = reader.ReadDouble("Longitude", Longitude);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32("Id", Id);
			writer.WriteDouble("Latitude", Latitude);
			writer.WriteDouble("Longitude", Longitude);
		}
	}
}
