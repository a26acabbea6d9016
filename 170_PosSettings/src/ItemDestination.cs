/*
 * Records one destination an item can be ordered for by holding its destination id. Read and Write
 * append that single 32-bit id after the keyed base object's data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A destination an item may be ordered for.
	/// </summary>
	[DataContract]
	public class ItemDestination : KeyedSettingsObject
	{
		int _destinationId;

		[DataMember]
		public int DestinationId
		{
			get { return _destinationId; }
			set { SetProperty(ref _destinationId, value); }
		}

		public ItemDestination()
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_destinationId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_destinationId);
		}
	}
}
