/*
 * The abstract base for routing overrides. It holds the fixed override type and the queue list
 * that matched orders are sent to. Derived classes call base Read and Write first and then handle
 * their own field, so on the stream the order is: base named fields, queue list, derived field.
 * KnownType lets the data contract serializer accept the three derived classes wherever this base
 * type is declared.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Sends what it matches to its own kitchen queues instead of those of its kitchen video group.
	/// The type is fixed by each derived class.
	/// </summary>
	[DataContract]
	[KnownType(typeof(KitchenVideoGroupDestinationRoutingOverride))]
	[KnownType(typeof(KitchenVideoGroupItemGroupRoutingOverride))]
	[KnownType(typeof(KitchenVideoGroupItemRoutingOverride))]
	[SerializeDerived(typeof(KitchenVideoGroupDestinationRoutingOverride))]
	[SerializeDerived(typeof(KitchenVideoGroupItemGroupRoutingOverride))]
	[SerializeDerived(typeof(KitchenVideoGroupItemRoutingOverride))]
	public abstract class KitchenVideoGroupRoutingOverride : NamedSettingsObject
	{
		/// <summary>
		/// Readonly and set only by the constructor. Neither Read nor Write touches it, because
		/// KitchenVideoGroup stores it as the prefix byte and picks the class to construct from
		/// that byte.
		/// </summary>
		private readonly KitchenVideoGroupRoutingOverrideType _type;
		private List<KitchenVideoGroupQueue> _kitchenQueues;

		protected KitchenVideoGroupRoutingOverride(KitchenVideoGroupRoutingOverrideType type)
		{
			_type = type;
			// Starts empty so that a new override has a list to fill. Read replaces it.
			_kitchenQueues = new List<KitchenVideoGroupQueue>();
		}

		[DataMember]
		public KitchenVideoGroupRoutingOverrideType Type
		{
			get { return _type; }
		}

		[DataMember]
		public List<KitchenVideoGroupQueue> KitchenQueues
		{
			get { return _kitchenQueues; }
			set { SetProperty(ref _kitchenQueues, value); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Runs before each derived class reads its own field, which is why derived classes
			// must call base.Read first.
			_kitchenQueues = reader.ReadObjectList<KitchenVideoGroupQueue>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_kitchenQueues);
		}
	}
}
