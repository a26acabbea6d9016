using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One destination a price change is limited to.
	/// </summary>
	[DataContract]
	public class PriceChangeDestination : KeyedSettingsObject
	{
		private int _destinationId;
		private string _destinationName;

		[DataMember]
		public int DestinationId
		{
			get { return _destinationId; }
			set { SetProperty(ref _destinationId, value); }
		}

		[DataMember]
		public string DestinationName
		{
			get { return _destinationName; }
			set { SetProperty(ref _destinationName, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_destinationId = reader.ReadInt32();
			_destinationName = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_destinationId);
			writer.WriteStringNull(_destinationName);
		}
	}
}
