/*
 * Holds an optional integer client id and a client unique id string, with binary and XML
 * persistence. Both binary calls are null-aware, so absent values round-trip as null. The XML read
 * passes the current values as fallbacks, so absent elements leave the properties unchanged.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
    [Serializable]
    public class TccSettings : ISerialize, IXmlSerialize
    {
        public int? ClientId { get; set; }

        [SerializeNull]
        public string ClientUniqueId { get; set; }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            ClientId = reader.ReadInt32Null();
            ClientUniqueId = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32Null(ClientId);
            writer.WriteStringNull(ClientUniqueId);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The null-aware read keeps a missing or empty ClientId as null rather than zero.
            ClientId = reader.ReadInt32Null("ClientId", ClientId);
            ClientUniqueId = reader.ReadString("ClientUniqueId", ClientUniqueId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32Null("ClientId", ClientId);
            writer.WriteString("ClientUniqueId", ClientUniqueId);
        }

        #endregion
    }
}
