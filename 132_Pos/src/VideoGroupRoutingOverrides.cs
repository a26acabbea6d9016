/*
 * A list of routing overrides of mixed concrete types, serialized polymorphically. The binary form
 * is an Int32 count, then for each item a one-byte OverrideType tag followed by that item's own
 * data, and Read uses the tag to choose which subclass to construct. XML goes through typed-list
 * helpers driven by the element-name maps on VideoGroupRoutingOverride.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

// ReSharper disable RedundantExtendsListEntry
// ReSharper disable once CheckNamespace - DO NOT CHANGE

namespace Pos
{
    /// <summary>
    /// Represents a serializable VideoGroupRoutingOverrideList object.
    /// </summary>
    [Serializable]
    public class VideoGroupRoutingOverrides : List<VideoGroupRoutingOverride>,
        ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                VideoGroupRoutingOverride item;
                // A tag precedes every item, so a list of one Item and one Destination override is
                // stored as count 2, tag, item data, tag, item data.
                byte type = reader.ReadByte();
                if (type == (byte)OverrideType.Item)
                {
                    item = reader.ReadObject<VideoGroupItemOverride>();
                }
                else if (type == (byte)OverrideType.ItemGroup)
                {
                    item = reader.ReadObject<VideoGroupItemGroupOverride>();
                }
                else if (type == (byte)OverrideType.Destination)
                {
                    item = reader.ReadObject<VideoGroupDestinationOverride>();
                }
                else
                {
                    // An unknown tag aborts the whole read, and any items added before it stay in
                    // the list.
                    throw new InvalidDerivedTypeException();
                }
                //Just read the types in the order the serializable file is written
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            int count = Count;

            writer.WriteInt32(count);

            foreach (var item in this)
            {
                // The tag comes from the runtime type, so a subclass without a branch here fails
                // to write rather than producing an untagged record.
                if (item is VideoGroupItemOverride)
                {
                    writer.WriteByte((byte)OverrideType.Item);
                }
                else if (item is VideoGroupItemGroupOverride)
                {
                    writer.WriteByte((byte)OverrideType.ItemGroup);
                }
                else if (item is VideoGroupDestinationOverride)
                {
                    writer.WriteByte((byte)OverrideType.Destination);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }

                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Reading accepts both short element names and full class names through
            // XmlNameTypeMap, while writing uses XmlTypeNameMap, which emits only the short names.
            reader.ReadObjectTypedListItems("VideoGroupRoutingOverride", VideoGroupRoutingOverride.XmlNameTypeMap, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectTypedListItems("VideoGroupRoutingOverride", VideoGroupRoutingOverride.XmlTypeNameMap, this);
        }
    }
}
