/*
 * A list of deposits that serializes itself. The binary form is an Int32 count followed by each
 * deposit written as an object. The XML form hands the whole list to list-item helpers, naming
 * each item after the deposit type.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Ordering
{
    [Serializable]
    public class FutureDateOrderDeposits : List<FutureDateOrderDeposit>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            // Preallocates room for the incoming count. This expects an empty list, because
            // setting Capacity below the current Count throws.
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var futureDateOrderDeposit = reader.ReadObject<FutureDateOrderDeposit>();
                Add(futureDateOrderDeposit);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var futureDateOrderDeposit in this)
            {
                writer.WriteObject(futureDateOrderDeposit);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems(nameof(FutureDateOrderDeposit), this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems(nameof(FutureDateOrderDeposit), this);
        }
    }
}
