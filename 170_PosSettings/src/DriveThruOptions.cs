/*
 * Holds the drive-thru settings: an auto-popup flag, a list of vehicle colour buttons and a list
 * of vehicles. Read and Write carry them after the base fields, each list as an object list whose
 * entries serialize themselves.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The drive-thru vehicle types and colours.
	/// </summary>
	[DataContract]
	public class DriveThruOptions : OwnedSettingsObject
	{
		private bool _autoPopup;
		/// <summary>
		/// Both lists start empty, and Read replaces them with the lists built by the reader.
		/// </summary>
		private List<VehicleColorButton> _vehicleColors = new List<VehicleColorButton>();
		private List<Vehicle> _vehicles = new List<Vehicle>();

		[DataMember]
		public bool AutoPopup
		{
			get { return _autoPopup; }
			set { SetProperty(ref _autoPopup, value); }
		}

		[DataMember]
		public List<VehicleColorButton> VehicleColors
		{
			get { return _vehicleColors; }
			set { SetProperty(ref _vehicleColors, value); }
		}

		[DataMember]
		public List<Vehicle> Vehicles
		{
			get { return _vehicles; }
			set { SetProperty(ref _vehicles, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_autoPopup = reader.ReadBoolean();
			// Colours are read before vehicles, matching the order in Write.
			_vehicleColors = reader.ReadObjectList<VehicleColorButton>();
			_vehicles = reader.ReadObjectList<Vehicle>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_autoPopup);
			writer.WriteObjectList(_vehicleColors);
			writer.WriteObjectList(_vehicles);
		}
	}
}
