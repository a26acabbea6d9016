/*
 * A list of RepeatComboDetail that serializes in binary as an Int32 count followed by that many
 * objects, and in XML as repeated RepeatComboDetail elements.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    /// <summary />
    public sealed class RepeatComboDetails : List<RepeatComboDetail>, ISerialize, IXmlSerialize
    {
        /// <summary />
        public RepeatComboDetails() { }

        /// <summary />
        public RepeatComboDetails(int capacity) : base(capacity) { }

        /// <summary />
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            // Presizes the list to the read count; a negative count, or one below the items
            // already held, makes this assignment throw.
            Capacity = count;

            for (var ix = 0; ix < count; ix++)
            {
                var repeatOrderDetail = reader.ReadObject<RepeatComboDetail>();
                Add(repeatOrderDetail);
            }
        }

        /// <summary />
        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many objects follow; an empty list writes
            // only zero.
            writer.WriteInt32(Count);

            foreach (var detail in this)
            {
                writer.WriteObject(detail);
            }
        }

        /// <summary />
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The element name must match the one Write uses.
            reader.ReadObjectListItems("RepeatComboDetail", this);
        }

        /// <summary />
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("RepeatComboDetail", this);
        }
    }
}
