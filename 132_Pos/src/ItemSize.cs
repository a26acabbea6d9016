/*
 * Pairs an item id with a one-byte size, built on SettingsObjectBase, whose fields are read and
 * written before this class's own.
 */
namespace Pos
{
	[System.Serializable]
	public class ItemSize : SettingsObjectBase
	{
		public int ItemId { get; set; }
		public byte Size { get; set; }

		protected override void Read(Syrator.Foundation.IReader reader)
		{
			// The base call must come first in both Read and Write so the two sides agree on field
			// order.
			base.Read(reader);
			ItemId = reader.ReadInt32();
			// Size is a byte, which limits it to 0 through 255.
			Size = reader.ReadByte();
		}

		protected override void Write(Syrator.Foundation.IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(this.ItemId);
			writer.WriteByte(this.Size);
		}

		protected override void Read(Syrator.Foundation.IXmlReader reader)
		{
			base.Read(reader);
			this.ItemId = reader.ReadInt32("ItemId", this.ItemId);
			this.Size = reader.ReadByte("Size", this.Size);
		}

		protected override void Write(Syrator.Foundation.IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("ItemId", this.ItemId);
			writer.WriteByte("Size", this.Size);
		}
	}
}
