/*
 * Holds a kitchen video group's background color, its queue list and its routing overrides, and
 * serializes them after the base named fields. Routing overrides come in several derived classes,
 * so Write puts each one's Type byte in front of it. Read uses that byte to construct the matching
 * class, which then reads its own fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A group of kitchen video displays, the queues it sends to and the overrides that route orders elsewhere.
	/// </summary>
	[DataContract]
	public class KitchenVideoGroup : NamedSettingsObject
	{
		Color _kitchenBackgroundColor;
		List<KitchenVideoGroupQueue> _kitchenQueues;
		List<KitchenVideoGroupRoutingOverride> _routingOverrides;

		[DataMember]
		public Color KitchenBackgroundColor
		{
			get { return _kitchenBackgroundColor; }
			set { SetProperty(ref _kitchenBackgroundColor, value); }
		}

		[DataMember]
		public List<KitchenVideoGroupQueue> KitchenQueues
		{
			get { return _kitchenQueues; }
			set { SetProperty(ref _kitchenQueues, value); }
		}

		[DataMember]
		public List<KitchenVideoGroupRoutingOverride> RoutingOverrides
		{
			get { return _routingOverrides; }
			set { SetProperty(ref _routingOverrides, value); }
		}

		/// <summary>
		/// Every field gets a value here, so a group built in code can be written at once. Read
		/// overwrites all three.
		/// </summary>
		public KitchenVideoGroup()
		{
			_kitchenBackgroundColor = new Color();
			_kitchenQueues = new List<KitchenVideoGroupQueue>();
			_routingOverrides = new List<KitchenVideoGroupRoutingOverride>();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The color uses the Null variant pair, so unlike the two lists it may come back null.
			_kitchenBackgroundColor = reader.ReadObjectNull<Color>();
			_kitchenQueues = reader.ReadObjectList<KitchenVideoGroupQueue>();
			// Each override is preceded by its type, which picks the derived class to read.
			int count = reader.ReadInt32();
			// The count that Write stored sizes the list. Zero gives an empty list, and a negative
			// count would make the List constructor throw.
			_routingOverrides = new List<KitchenVideoGroupRoutingOverride>(count);
			for (int i = 0; i < count; i++)
			{
				// For example, a Destination override followed by an Item override is read as:
				// count 2, the Destination byte, that object's fields, the Item byte, and then its
				// fields.
				switch ((KitchenVideoGroupRoutingOverrideType)reader.ReadByte())
				{
					case KitchenVideoGroupRoutingOverrideType.Destination:
						_routingOverrides.Add(reader.ReadObject<KitchenVideoGroupDestinationRoutingOverride>());
						break;
					case KitchenVideoGroupRoutingOverrideType.Item:
						_routingOverrides.Add(reader.ReadObject<KitchenVideoGroupItemRoutingOverride>());
						break;
					case KitchenVideoGroupRoutingOverrideType.ItemGroup:
						_routingOverrides.Add(reader.ReadObject<KitchenVideoGroupItemGroupRoutingOverride>());
						break;
					default:
						// Any byte other than the three known types stops the read with this
						// exception, and the rest of the stream stays unread.
						throw new InvalidDerivedTypeException();
				}
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectNull(_kitchenBackgroundColor);
			writer.WriteObjectList(_kitchenQueues);
			// Count is read directly, so RoutingOverrides must not be null when Write runs.
			writer.WriteInt32(_routingOverrides.Count);
			foreach (var routingOverride in _routingOverrides)
			{
				// Each derived class fixes Type in its constructor, so this byte always matches
				// the class that WriteObject writes next.
				writer.WriteByte((byte)routingOverride.Type);
				writer.WriteObject(routingOverride);
			}
		}
	}
}
