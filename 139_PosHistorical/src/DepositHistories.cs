/*
 * List of DepositHistory entries that supports two formats: binary, as a count followed by each
 * entry, and XML.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class DepositHistories : List<DepositHistory>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var x = reader.ReadObject<DepositHistory>();
                this.Add(x);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var x in this)
            {
                writer.WriteObject(x);
            }
        }
        /// <summary>
        /// The XML form uses the element name DepositHistory for every entry, so Read and Write
        /// must keep the same name to find each other's items.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems<DepositHistory>("DepositHistory", this);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<DepositHistory>("DepositHistory", this);
        }
    }
}
