/*
 * Serializes a list of Qualification objects. In binary form it writes the count and then each
 * object, and Read uses that count to read back exactly that many. In XML form it writes and reads
 * repeated Qualification elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class Qualifications : List<Qualification>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizing from the stored count stops the list regrowing during the loop.
            this.Capacity = count;
            for(int index = 0; index < count; index++)
            {
                this.Add(reader.ReadObject<Qualification>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach(Qualification obj in this)
            {
                writer.WriteObject(obj);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("Qualification", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("Qualification", this);
        }

        #endregion
    }
}
