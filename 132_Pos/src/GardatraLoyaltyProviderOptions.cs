/*
 * Loyalty provider options holding an API key and base URL, copied to and from a binary stream and
 * XML through explicit interface methods. Binary Read and Write handle only these two strings,
 * always in the same order. XML Read falls back to each property's current value when its element
 * is missing.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
    [Serializable]
    public class GardatraLoyaltyProviderOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
    {
        #region Properties

        public string ApiKey { get; set; }

        public string BaseUrl { get; set; }

        #endregion

        #region Read & Write Binary & Xml Methods

        public GardatraLoyaltyProviderOptions() : base()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            // The order here must match Write: ApiKey first, then BaseUrl.
            this.ApiKey = reader.ReadString();
            this.BaseUrl = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(this.ApiKey);
            writer.WriteString(this.BaseUrl);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // If the ApiKey element is absent, the value already in the property is kept.
            this.ApiKey = reader.ReadString("ApiKey", this.ApiKey);
            this.BaseUrl = reader.ReadString("BaseUrl", this.BaseUrl);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("ApiKey", this.ApiKey);
            writer.WriteString("BaseUrl", this.BaseUrl);
        }

        #endregion
    }
}
