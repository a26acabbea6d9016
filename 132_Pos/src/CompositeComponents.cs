/*
 * List of CompositeComponent settings, stored in binary as an Int32 count followed by each
 * component as an object, and in XML as a sequence of CompositeComponent elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class CompositeComponents : List<CompositeComponent>, ISerialize, IXmlSerialize
    {
        #region Implementation of ISerialize

        void ISerialize.Read(IReader reader) {
            var count = reader.ReadInt32();
            // Sized from the stored count, then exactly count objects are read and appended. A
            // count that disagrees with what was written misaligns everything read after it.
            Capacity = count;
            for(var i = 0; i < count; i++) {
                var infoToDisplaySetting = reader.ReadObject<CompositeComponent>();
                Add(infoToDisplaySetting);
            }
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(Count);
            foreach(var compositeComponentSetting in this) {
                writer.WriteObject(compositeComponentSetting);
            }
        }
        #endregion

        #region Implementation of IXmlSerialize

        /// <summary>
        /// The element name must match the one Write uses, or a written list reads back empty or
        /// fails.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("CompositeComponent", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("CompositeComponent", this);
        }
        #endregion
    }
}
