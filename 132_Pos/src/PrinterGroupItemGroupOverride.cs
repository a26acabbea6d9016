/*
 * A printer group routing override tied to one item group id. Each override runs the base first,
 * so the item group id follows the base fields in both formats.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PrinterGroupItemGroupOverride : PrinterGroupRoutingOverride
    {
        public int ItemGroupId { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // In PrinterGroupRoutingOverrides, binary tag 2 selects this type.
            ItemGroupId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ItemGroupId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ItemGroupId = reader.ReadInt32("ItemGroupId", ItemGroupId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ItemGroupId", ItemGroupId);
        }
    }
}
