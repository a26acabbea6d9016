/*
 * A printer group routing override for a list of item ids. The list is serialized after the base
 * fields in both the binary and the XML forms.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PrinterGroupItemOverride : PrinterGroupRoutingOverride
    {
        public IdList ItemIds { get; set; }

        public PrinterGroupItemOverride()
        {
            // Starts with an empty list, so a new override writes an empty id list.
            ItemIds = new IdList();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // In PrinterGroupRoutingOverrides, binary tag 1 selects this type.
            ItemIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(ItemIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ItemIds = reader.ReadInt32List<IdList>("ItemIds", "ItemId", ItemIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32List("ItemIds", "ItemId", ItemIds);
        }
    }
}
