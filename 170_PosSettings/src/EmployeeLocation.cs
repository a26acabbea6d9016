/*
 * Names one location by Guid as a keyed entry of Employee.ValidLocations; Read and Write stream
 * that Guid after the base data, in matching order.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract()]
	public class EmployeeLocation : KeyedSettingsObject
	{
		private Guid _locationId;

    [DataMember]
		public Guid LocationId
		{
			get { return _locationId; }
			set { SetProperty(ref _locationId, value, nameof(LocationId)); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_locationId					= reader.ReadGuid();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteGuid(_locationId);
		}
	}
}
