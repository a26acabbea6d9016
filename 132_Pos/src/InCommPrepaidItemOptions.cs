/*
 * Holds the four InComm prepaid item strings and copies them in one fixed order to a binary stream
 * and to named XML values.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Lists ISerialize and IXmlSerialize again in its own base list, so calls through those
    /// interfaces reach the explicit methods below and never the base class's protected virtual
    /// Read and Write.
    /// </summary>
    [Serializable]
    public class InCommPrepaidItemOptions : PrepaidItemProcessorOptions, ISerialize, IXmlSerialize
    {
        public string AccessId { get; set; }
        public string PrivateAccessKey { get; set; }
        public string RetailerName { get; set; }
        public string StoreId { get; set; }

        void ISerialize.Read (IReader reader)
        {
            // Same order as Write; all four use the non-null string calls in both directions.
            this.AccessId = reader.ReadString ();
            this.PrivateAccessKey = reader.ReadString ();
            this.RetailerName = reader.ReadString ();
            this.StoreId = reader.ReadString ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteString (this.AccessId);
            writer.WriteString (this.PrivateAccessKey);
            writer.WriteString (this.RetailerName);
            writer.WriteString (this.StoreId);
        }

        void IXmlSerialize.Read (IXmlReader reader)
        {
            this.AccessId = reader.ReadString ("AccessId", this.AccessId);
            this.PrivateAccessKey = reader.ReadString ("PrivateAccessKey", this.PrivateAccessKey);
            this.RetailerName = reader.ReadString ("RetailerName", this.RetailerName);
            this.StoreId = reader.ReadString ("StoreId", this.StoreId);
        }

        void IXmlSerialize.Write (IXmlWriter writer)
        {
            writer.WriteString ("AccessId", this.AccessId);
            writer.WriteString ("PrivateAccessKey", this.PrivateAccessKey);
            writer.WriteString ("RetailerName", this.RetailerName);
            writer.WriteString ("StoreId", this.StoreId);
        }
    }
}
