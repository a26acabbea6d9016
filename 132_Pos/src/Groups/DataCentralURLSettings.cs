/*
 * Holds a URL string and an API key string and lets the Syrator.Foundation readers and writers
 * persist them in both binary and XML form. The binary pair handles the two strings in one fixed
 * order and uses the null-aware calls for each. The XML read passes each property's current value
 * as the fallback argument, so an element that is absent leaves that property unchanged.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
    [Serializable]
    public class DataCentralURLSettings : ISerialize, IXmlSerialize
    {
        [SerializeNull]
        public string DataCentralURL { get; set; }

        public string DataCentralAPIKey { get; set; }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Must match the order in Write, URL first and then key, because the binary reader is
            // sequential and a swap would put each value into the other property.
            DataCentralURL = reader.ReadStringNull();
            DataCentralAPIKey = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(DataCentralURL);
            writer.WriteStringNull(DataCentralAPIKey);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            DataCentralURL = reader.ReadString("DataCentralURL", DataCentralURL);
            DataCentralAPIKey = reader.ReadString("DataCentralAPIKey", DataCentralAPIKey);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("DataCentralURL", DataCentralURL);
            writer.WriteString("DataCentralAPIKey", DataCentralAPIKey);
        }

        #endregion
    }
}
