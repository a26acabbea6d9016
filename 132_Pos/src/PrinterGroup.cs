/*
 * Defines a printer group settings object, which holds a list of printer ids and a list of routing
 * overrides, and a dictionary of groups keyed by int. Both types serialize through the library's
 * binary and XML interfaces. In XML the overrides are written with a type-name map so that each
 * element's concrete override type can be restored on read. The dictionary also produces new
 * override ids that are larger than any id already used in any group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class PrinterGroup : SettingsObjectBase
	{
		
		public PrinterGroup() {
			PrinterIds = new IdList();
			Overrides = new PrinterGroupRoutingOverrides();
		}
		
		public IdList PrinterIds { get; set; }
		
		public PrinterGroupRoutingOverrides Overrides { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PrinterIds = reader.ReadObject<IdList>();
            Overrides = reader.ReadObject<PrinterGroupRoutingOverrides>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(PrinterIds);
            writer.WriteObject(Overrides);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            PrinterIds = reader.ReadInt32List("PrinterIds", "PrinterId", PrinterIds);
            // XmlNameTypeMap maps element names to override types for reading, while
            // Write(IXmlWriter) uses XmlTypeNameMap for the reverse direction.
            Overrides = reader.ReadObjectTypedList<PrinterGroupRoutingOverrides, PrinterGroupRoutingOverride>("Overrides", "Override", PrinterGroupRoutingOverride.XmlNameTypeMap, Overrides);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32List("PrinterIds", "PrinterId", PrinterIds);
            writer.WriteObjectTypedList<PrinterGroupRoutingOverride>("Overrides", "Override", PrinterGroupRoutingOverride.XmlTypeNameMap, Overrides);
        }
    }

	[Serializable, XmlSerializeKey("Id")]
	public class PrinterGroups : Dictionary<int, PrinterGroup>, ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Gathers the override ids from every group and returns the largest plus one, or 1 when no
		/// group has overrides. For example, ids 2, 7 and 4 give 8.
		/// </summary>
		public int GetNextItemRoutingOverrideId()
		{
			var ids = Values.SelectMany(i => i.Overrides).Select(i => i.Id).ToList();
			return (ids.Count == 0 ? 0 : ids.Max()) + 1;
		}

        #region Serialization

        public PrinterGroups()
		{
		}

		public PrinterGroups(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
			for(var i = 0; i < count; ++i)
			{
                // Unlike MenuCategories, the binary form stores each key ahead of its group, so
                // the key survives even if it differs from the group's Id. Add throws if the
                // stream repeats a key.
                var printerId = reader.ReadInt32();
                var printerGroup = reader.ReadObject<PrinterGroup>();
				Add(printerId, printerGroup);
			}
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach(var pair in this)
            {
                var key = pair.Key;
                writer.WriteInt32(key);
                var printer = pair.Value;
                writer.WriteObject(printer);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("PrinterGroup", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("PrinterGroup", this);
        }

        #endregion
	}
}
