/*
 * A list of SingleUsePromotionCode objects that persists in binary form as a count followed by
 * each code, and is excluded from XML.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Groups
{
    [XmlSerializeIgnore]
    public class SingleUsePromotionCodes : List<SingleUsePromotionCode>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes storage for the incoming codes. Read appends to any items already present,
            // and setting Capacity below the current Count throws ArgumentOutOfRangeException.
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var code = reader.ReadObject<SingleUsePromotionCode>();
                Add(code);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var code in this)
            {
                writer.WriteObject(code);
            }
        }
    }
}
