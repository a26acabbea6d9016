/*
 * Holds a revenue center's active flag and the ids of the taxes that apply to its sales, on top of
 * the shared settings fields. Both the binary and the XML form write the base fields first, then
 * these.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A revenue center and the taxes that apply to its sales.
    /// </summary>
    [Serializable]
    public class RevenueCenter : SettingsObjectBase
    {
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        public IdList TaxIds { get; set; }

        public RevenueCenter()
        {
            // TaxIds starts empty rather than null; binary Read replaces it with the stored list.
            TaxIds = new IdList();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean();
            TaxIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(Active);
            writer.WriteObject(TaxIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean("Active", Active);
            // In XML the taxes form an element with one Id child per tax id.
            TaxIds = reader.ReadInt32List<IdList>("TaxIds", "Id", TaxIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("Active", Active);
            writer.WriteInt32List("TaxIds", "Id", TaxIds);
        }
    }
}
