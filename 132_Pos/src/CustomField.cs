/*
 * Keeps a list of named string values, each with an integer Id, and serializes them in a binary
 * stream and in XML. CustomFields writes a count and then each item, and on read it takes the
 * count first and reads that many items, so the two methods must stay in step. Each CustomField
 * writes Id, FieldName and then Value in that order. Value goes through the null-aware calls, so a
 * null value survives the binary round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Core;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class CustomFields: List<CustomField>, ISerialize, IXmlSerialize
    {
        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            // Read appends to the list without clearing it, so any items already present stay
            // ahead of the ones read.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                CustomField item = reader.ReadObject<CustomField>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Read and write both use CustomField as the element name for each item; changing one
            // without the other breaks the round trip.
            reader.ReadObjectListItems("CustomField", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("CustomField", this);
        }
        #endregion
    }

    /// <summary>
    /// Custom field.
    /// </summary>
    [Serializable]
    public class CustomField : IUniqueKeyInt32, ISerialize, IXmlSerialize
    {
        #region Properties
        public int Id { get; set; }

        public string FieldName { get; set; }

        [SerializeNull]
        public string Value { get; set; }
        #endregion Properties

        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            // This order must match Write exactly, because the binary stream has no field names to
            // realign on.
            this.Id = reader.ReadInt32();
            this.FieldName = reader.ReadString();
            this.Value = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteString(this.FieldName);
            writer.WriteStringNull(this.Value);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each XML read passes the current value as its fallback, so an absent element leaves
            // that property unchanged.
            this.Id = reader.ReadInt32("Id", this.Id);
            this.FieldName = reader.ReadString("FieldName", this.FieldName);
            this.Value = reader.ReadString("Value", this.Value);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", this.Id);
            writer.WriteString("FieldName", this.FieldName);
            writer.WriteString("Value", this.Value);
        }
        #endregion Interface Implementation
    }
}
