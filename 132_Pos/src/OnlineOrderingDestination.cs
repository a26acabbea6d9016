/*
 * Describes one online-ordering destination entry with its own Id, a DestinationId, a default flag
 * and optional instructions, and serializes it in binary and XML.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;

namespace Pos
{
	[Serializable]
	public class OnlineOrderingDestination : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		public int DestinationId { get; set; }

		public int Id { get; set; }

		/// <summary>
		/// Gets a value indicating whether this destination is the default.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if this destination is the default; otherwise, <see langword="false"/>.
		/// </value>
		[XmlSerializeDefault("false"), XmlSerializeName("Default")]
		public bool IsDefault { get; set; }

		/// <summary>
		/// May be null; the binary form uses the null-aware string calls.
		/// </summary>
		[SerializeNull]
		public string Instructions { get; set; }

		public OnlineOrderingDestination() { }

		/// <summary>
		/// Leaves Id at 0 and IsDefault false; only the destination and the instructions are set.
		/// </summary>
		public OnlineOrderingDestination(int destinationId, string instructions)
		{
			this.DestinationId = destinationId;
			this.Instructions = instructions;
		}

		void ISerialize.Read(IReader reader)
		{
			// Binary order is DestinationId, Id, IsDefault, Instructions. Write follows the same
			// order, and the two methods must change together.
			this.DestinationId = reader.ReadInt32();
			this.Id = reader.ReadInt32();
			this.IsDefault = reader.ReadBoolean();
			this.Instructions = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.DestinationId);
			writer.WriteInt32(this.Id);
			writer.WriteBoolean(this.IsDefault);
			writer.WriteStringNull(this.Instructions);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Missing elements keep the values already on the object, except Default, which falls
			// back to false.
			this.DestinationId = reader.ReadInt32("DestinationId", this.DestinationId);
			this.Id = reader.ReadInt32("Id", this.Id);
			this.IsDefault = reader.ReadBoolean("Default", false);
			this.Instructions = reader.ReadString("Instructions", this.Instructions);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32("DestinationId", this.DestinationId);
			writer.WriteInt32("Id", this.Id);
			writer.WriteBoolean("Default", this.IsDefault, false);
			writer.WriteString("Instructions", this.Instructions);
		}
	}
}
