/*
 * List of ItemChildPrice entries, stored in binary as a count followed by each entry and in XML as
 * ItemChildPrice elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class ItemChildPrices : List<ItemChildPrice>, ISerialize, IXmlSerialize
    {
        #region Implementation of ISerialize

        void ISerialize.Read(IReader reader) {
            var count = reader.ReadInt32();
            // Read appends to whatever the list already holds and does not clear it first.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var unitOfMeasureSetting = reader.ReadObject<ItemChildPrice>();
                Add(unitOfMeasureSetting);
            }
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(Count);
            foreach(var infoToDisplaySetting in this) {
                writer.WriteObject(infoToDisplaySetting);
            }
        }
        #endregion

        #region Implementation of IXmlSerialize

        /// <summary>
        /// Entries stay in list order and are not keyed by Id, so unlike the dictionary
        /// collections, duplicate Ids are accepted.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader) {
            reader.ReadObjectListItems("ItemChildPrice", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObjectListItems("ItemChildPrice", this);
        }
        #endregion
    }
}
