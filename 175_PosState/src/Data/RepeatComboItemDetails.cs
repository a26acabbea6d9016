/*
 * A list of RepeatComboItemDetail pairs that serializes itself. In binary it is an Int32 count
 * followed by each pair; in XML it is repeated RepeatComboItemDetail items.
 */
namespace Pos.State.Data
{
    using System.Collections.Generic;
    using Syrator.Foundation;

    public class RepeatComboItemDetails : List<RepeatComboItemDetail>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Read adds to whatever is already in the list and sets Capacity to the stored count
        /// first. A count below the current Count, or a negative one, makes that setter throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            this.Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var repeatedComboItemDetail = reader.ReadObject<RepeatComboItemDetail>();
                this.Add(repeatedComboItemDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var repeatedComboItemDetail in this)
            {
                writer.WriteObject(repeatedComboItemDetail);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("RepeatComboItemDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("RepeatComboItemDetail", this);
        }
    }
}
