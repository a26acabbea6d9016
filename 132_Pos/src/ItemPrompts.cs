/*
 * A list of ItemPrompt entries that hands out new ids and serializes either as a count-prefixed
 * binary sequence or as repeated ItemPrompt XML elements.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

#endregion

namespace Pos
{
    [Serializable]
    public class ItemPrompts : List<ItemPrompt>, ISerialize, IXmlSerialize
    {
        #region Methods

        /// <summary>
        /// Returns one more than the largest id, or 1 for an empty list. For example, ids 3 and 7
        /// give 8, and the gap below 7 is not reused.
        /// </summary>
        public int GetNextId()
        {
            return (Count == 0 ? 0 : this.Max(i => i.Id)) + 1;
        }

        /// <summary>
        /// Appends to the list rather than clearing it. Setting Capacity below a non-empty list's
        /// Count throws, so this expects an empty list.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                ItemPrompt itemPrompt = reader.ReadObject<ItemPrompt>();
                Add(itemPrompt);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (ItemPrompt itemPrompt in this)
            {
                writer.WriteObject(itemPrompt);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("ItemPrompt", this, default(XmlReadListOptions));
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("ItemPrompt", this);
        }

        #endregion
    }
}
