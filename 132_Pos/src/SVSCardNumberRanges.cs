/*
 * List of SVSCardNumberRange that writes itself to binary as an Int32 count followed by each
 * range. It writes itself to XML as repeated SVSCardNumberRange elements. Read expects the count
 * first.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos
{
    [Serializable]
    public class SVSCardNumberRanges : List<SVSCardNumberRange>, ISerialize, IXmlSerialize
    {
        #region Read & Write Binary & Xml Methods

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list for the Adds below. A negative count makes this setter throw
            // ArgumentOutOfRangeException.
            this.Capacity = count;

            for (int i = 0; i < count; ++i)
            {
                var item = reader.ReadObject<SVSCardNumberRange>();
                // Ranges are appended after any already in the list.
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
            // The element name must match the one Write uses.
            reader.ReadObjectListItems<SVSCardNumberRange>("SVSCardNumberRange", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("SVSCardNumberRange", this);
        }

        #endregion
    }
}
