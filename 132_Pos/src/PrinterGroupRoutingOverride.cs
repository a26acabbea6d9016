/*
 * An abstract base for printer routing overrides, each holding a target id, a name and a list of
 * printer ids; the destination variant is also declared here. Attributes register three derived
 * types for polymorphic binary and XML serialization. Two static maps translate between XML
 * element names and those types. The explicit interface methods forward to protected virtual Read
 * and Write overloads, so each derived type overrides them, calls the base first, and appends its
 * own fields.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	/// <summary>Printer routing override for printer group processes. [Serializable]</summary>
	[System.Serializable]
    [SerializeDerived(typeof(PrinterGroupDestinationOverride))]
    [SerializeDerived(typeof(PrinterGroupItemOverride))]
    [SerializeDerived(typeof(PrinterGroupItemGroupOverride))]
    [XmlSerializeDerived(typeof(PrinterGroupDestinationOverride), "Destination")]
    [XmlSerializeDerived(typeof(PrinterGroupItemOverride), "Item")]
    [XmlSerializeDerived(typeof(PrinterGroupItemGroupOverride), "ItemGroup")]
    public abstract class PrinterGroupRoutingOverride : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		/// <summary>Constructor.</summary>
		protected PrinterGroupRoutingOverride()
		{
			// Created so PrinterIds is non-null before any read; XML Read keeps this list when
			// neither printer id lookup returns a list.
			PrinterIds = new IdList();
		}

        #region Properties ...........................

        /// <summary>Identifier of target object.</summary>
		public int Id { get; set; }

		/// <summary>Name of target object.</summary>
		public string Name { get; set; }

		/// <summary>List of printer identifiers to route typed data to.</summary>
		public IdList PrinterIds { get; set; }

        #endregion

        #region isUSBE Memory Methods ....................

        void ISerialize.Read(IReader reader)
        {
            // Resolves to the protected virtual Read(IReader), so the override of the runtime type
            // runs.
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>Reads this object's properties from a reader.</summary>
        protected virtual void Read(IReader reader)
        {
            // The binary order is Id, Name, PrinterIds, and derived fields follow these; Write
            // must keep the same order.
            Id = reader.ReadInt32();
            Name = reader.ReadString();
            PrinterIds = reader.ReadObject<IdList>();
        }

        /// <summary>Writes this object's properties to a writer.</summary>
        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteString(Name);
            writer.WriteObject(PrinterIds);
        }

        #endregion

        #region Xml Methods .................................

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        /// <summary>Reads this object's properties from a reader.</summary>
        protected virtual void Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            Name = reader.ReadString("Name", Name);
            // A null result leads to a second try under the "NewPrinterIds"/"NewPrinterId" names.
            // If that also returns null, the existing PrinterIds list is left unchanged.
            IdList printerIds = reader.ReadInt32List<IdList>("PrinterIds", "PrinterId", null);
            if (printerIds == null)
                printerIds = reader.ReadInt32List<IdList>("NewPrinterIds", "NewPrinterId", null);
            if (printerIds != null)
                PrinterIds = printerIds;
        }

        /// <summary>Writes this object's properties to a writer.</summary>
        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("Name", Name);
            // Write always uses the "PrinterIds" names, so a document read through the
            // "NewPrinterIds" names is written back under "PrinterIds".
            writer.WriteInt32List("PrinterIds", "PrinterId", PrinterIds);
        }

        /// <summary>Map of XML names to serialized types.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap { get { return _xmlNameTypeMap; } }
        /// <summary>
        /// Six entries: the short names "Destination", "Item" and "ItemGroup" and the full type
        /// names each map to a type, so either spelling of an element resolves to the same class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>()
        {
            { "Destination", typeof(PrinterGroupDestinationOverride) },
            { "Item", typeof(PrinterGroupItemOverride) },
            { "ItemGroup", typeof(PrinterGroupItemGroupOverride) },
            { "PrinterGroupDestinationOverride", typeof(PrinterGroupDestinationOverride) },
            { "PrinterGroupItemOverride", typeof(PrinterGroupItemOverride) },
            { "PrinterGroupItemGroupOverride", typeof(PrinterGroupItemGroupOverride) }
        };

        /// <summary>Map of serialized types to XML names.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap { get { return _xmlTypeNameMap; } }
        /// <summary>
        /// Only the short names appear here, so a type written through this map gets "Destination",
        /// "Item" or "ItemGroup", matching the XmlSerializeDerived attributes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>()
        {
            { typeof(PrinterGroupDestinationOverride), "Destination" },
            { typeof(PrinterGroupItemOverride), "Item" },
            { typeof(PrinterGroupItemGroupOverride), "ItemGroup" }
        };

        #endregion
	}

	/// <summary>Printer routing override for data printing, specifically for designated destinations. [Serializable]</summary>
	[System.Serializable]
	public class PrinterGroupDestinationOverride : PrinterGroupRoutingOverride
	{
		#region Properties ...........................

		/// <summary>Destination identifier this override applies to.</summary>
		public int DestinationId { get; set; }

        #endregion

        #region isUSBE Memory Methods ....................

        /// <summary>Reads this object's properties from a reader.</summary>
        protected override void Read(IReader reader)
        {
            // Base fields are read first, so DestinationId follows Id, Name and PrinterIds in the
            // binary stream, as in Write.
            base.Read(reader);

            DestinationId = reader.ReadInt32();
        }

        /// <summary>Writes this object's properties to a writer.</summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(DestinationId);
        }

        #endregion

        #region Xml Methods .................................

        /// <summary>Reads this object's properties from a reader.</summary>
        protected override void Read(IXmlReader reader)
        {
            // Base XML fields are read before DestinationId, which falls back to its current
            // value.
            base.Read(reader);

            DestinationId = reader.ReadInt32("DestinationId", DestinationId);
        }

        /// <summary>Writes this object's properties to a writer.</summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("DestinationId", DestinationId);
        }
        #endregion
	}
}
