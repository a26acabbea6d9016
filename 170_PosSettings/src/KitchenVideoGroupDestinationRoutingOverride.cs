/*
 * A routing override that matches a single destination id. The constructor fixes the Destination
 * type, and Read and Write add the id after the base override's fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Routes the orders of a destination to other kitchen queues.
	/// </summary>
	[DataContract]
	public class KitchenVideoGroupDestinationRoutingOverride : KitchenVideoGroupRoutingOverride
	{
		int _destinationId;

		[DataMember]
		public int DestinationId
		{
			get { return _destinationId; }
			set { SetProperty(ref _destinationId, value); }
		}

		/// <summary>
		/// Passing Destination here is what makes KitchenVideoGroup write the prefix byte that maps
		/// back to this class when it reads.
		/// </summary>
		public KitchenVideoGroupDestinationRoutingOverride() : base(KitchenVideoGroupRoutingOverrideType.Destination)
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
