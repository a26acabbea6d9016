/*
 * Records how many modifiers from one modifier group are held for one order item, identified by
 * the Int32 id from its base. Clone makes a deep copy by running the object through its binary
 * Write and Read, so any field added to one of those methods must be added to the other, or clones
 * silently lose it.
 */
using System.Diagnostics;
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
	[DebuggerDisplay("[{Id}] {Description} ({Count})")]
	public class DeferredModifier : ObjectBaseInt32, IDeferredModifier
	{
		public int Count { get; set; }

		[SerializeNull]
		public string Description { get; set; }

		public int ModifierGroupId { get; set; }

		public int OrderItemId { get; set; }

		public DeferredModifier()
		{
		}

		public DeferredModifier Clone()
		{
			// The copy keeps the same Id, unlike DeferredModifiers.Clone, which renumbers every
			// copy.
			return BinarySerializer.Clone(this);
		}

		public DeferredModifier(int id, int orderItemId, int modifierGroupId, string desctiption, int count) : base(id)
		{
			Count = count;
			Description = desctiption;
			ModifierGroupId = modifierGroupId;
			OrderItemId = orderItemId;
		}

		public override string ToString()
		{
			// For example, Description "Extra" with Count 2 gives "Extra (2)", and a null
			// description gives " (2)".
			return string.Format("{0} ({1})", Description, Count);
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// These reads must come after base.Read and match the order in Write.
			Count = reader.ReadInt32();
			Description = reader.ReadStringNull();
			ModifierGroupId = reader.ReadInt32();
			OrderItemId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(Count);
			writer.WriteStringNull(Description);
			writer.WriteInt32(ModifierGroupId);
			writer.WriteInt32(OrderItemId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			Count = reader.ReadInt32("Count", Count);
			Description = reader.ReadString("Description", Description);
			ModifierGroupId = reader.ReadInt32("ModifierGroupId", ModifierGroupId);
			OrderItemId = reader.ReadInt32("OrderItemId", OrderItemId);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32("Count", Count);
			writer.WriteString("Description", Description);
			writer.WriteInt32("ModifierGroupId", ModifierGroupId);
			writer.WriteInt32("OrderItemId", OrderItemId);
		}
	}
}
