/*
 * Loyalty provider options holding an API key, a base URL and a discount id, copied to and from a
 * binary stream and XML through explicit interface methods. Binary Read and Write handle the three
 * fields in one fixed order: ApiKey, BaseUrl, DiscountId. XML Read keeps each property's current
 * value when its element is missing.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
    [Serializable]
    public class RelevantLoyaltyProviderOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
    {
        #region Properties

        public string ApiKey { get; set; }

        public string BaseUrl { get; set; }

        public int DiscountId { get; set; }

        #endregion

        #region Read & Write Binary & Xml Methods

        public RelevantLoyaltyProviderOptions() : base()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            this.ApiKey = reader.ReadString();
            this.BaseUrl = reader.ReadString();
            // DiscountId is last in the stream, matching Write.
            this.DiscountId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(this.ApiKey);
            writer.WriteString(this.BaseUrl);
            // Any new field must be appended here and in Read at the same position.
            writer.WriteInt32(this.DiscountId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.ApiKey = reader.ReadString("ApiKey", this.ApiKey);
            this.BaseUrl = reader.ReadString("BaseUrl", this.BaseUrl);
            // A missing DiscountId element keeps the current value, 0 on a fresh instance.
            this.DiscountId = reader.ReadInt32("DiscountId", this.DiscountId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("ApiKey", this.ApiKey);
            writer.WriteString("BaseUrl", this.BaseUrl);
            // Element names must match those read in Read(IXmlReader).
            writer.WriteInt32("DiscountId", this.DiscountId);
        }

        #endregion
    }
}
