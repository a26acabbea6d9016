/*
 * A list of printer group routing overrides that can mix three derived types. The binary form
 * writes the count, then for each entry a type tag byte followed by the object. XML reading uses
 * the base class's name-to-type map, and XML writing uses its type-to-name map.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PrinterGroupRoutingOverrides : List<PrinterGroupRoutingOverride>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Reading appends to existing entries. A negative count, or one below the current
            // Count, makes the Capacity setter throw.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                PrinterGroupRoutingOverride obj;
                // The tag picks the concrete type to read: 0 for destination, 1 for item, 2 for
                // item group. For example, a tag of 1 reads a PrinterGroupItemOverride. Any other
                // byte throws InvalidDerivedTypeException.
                var derivedTypeValue = reader.ReadByte();
                switch (derivedTypeValue)
                {
                    case 0:
                        obj = reader.ReadObject<PrinterGroupDestinationOverride>();
                        break;
                    case 1:
                        obj = reader.ReadObject<PrinterGroupItemOverride>();
                        break;
                    case 2:
                        obj = reader.ReadObject<PrinterGroupItemGroupOverride>();
                        break;
                    default:
                        throw new InvalidDerivedTypeException();
                }
                Add(obj);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var printerGroupRoutingOverride in this)
            {
                // These tags must match the reader's switch. A null entry or any other subtype
                // matches none of the checks and throws before its tag is written.
                if (printerGroupRoutingOverride is PrinterGroupDestinationOverride)
                    writer.WriteByte(0);
                else if (printerGroupRoutingOverride is PrinterGroupItemOverride)
                    writer.WriteByte(1);
                else if (printerGroupRoutingOverride is PrinterGroupItemGroupOverride)
                    writer.WriteByte(2);
                else
                    throw new InvalidDerivedTypeException();
                writer.WriteObject(printerGroupRoutingOverride);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectTypedListItems("PrinterGroupRoutingOverride", PrinterGroupRoutingOverride.XmlNameTypeMap, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectTypedListItems("PrinterGroupRoutingOverride", PrinterGroupRoutingOverride.XmlTypeNameMap, this);
        }
    }
}
