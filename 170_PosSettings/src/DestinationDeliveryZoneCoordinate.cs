/*
 * Holds one latitude and longitude pair as a keyed settings object. Both doubles are streamed
 * after the base class's data, in the same order in Read and Write.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract()]
	public class DestinationDeliveryZoneCoordinate : KeyedSettingsObject
	{
		private double _latitude;
		private double _longitude;

    [DataMember]
		public double Latitude
		{
			get { return _latitude; }
			set { SetProperty(ref _latitude, value, nameof(Latitude)); }
		}

    [DataMember]
		public double Longitude
		{
			get { return _longitude; }
			set { SetProperty(ref _longitude, value, nameof(Longitude)); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// The fields are assigned directly, so SetProperty is not called while reading;
			// latitude must stay first to match Write.
			_latitude					= reader.ReadDouble();
			_longitude					= reader.ReadDouble();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDouble(_latitude);
			writer.WriteDouble(_longitude);
		}
	}
}
