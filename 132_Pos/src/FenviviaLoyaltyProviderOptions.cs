#region Using Directives

using System;
using Syrator.Foundation;

#endregion

namespace Pos
{
    /// <summary>
    ///     FENVIVIA Loyalty Provider Options
    /// </summary>
    [Serializable]
    public class FenviviaLoyaltyProviderOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
    {
        /// <summary>
        ///     Gets or sets the url for the FENVIVIA service
        /// </summary>
        public string EndpointUrl { get; set; }

        /// <summary>
        ///     Gets or sets the retailer ID for FENVIVIA requests
        /// </summary>
        public string RetailerId { get; set; }

        /// <summary>
        ///     Gets or sets the store ID for FENVIVIA requests
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        ///     Gets or sets the default discount id for FENVIVIA loyalty
        /// </summary>
        public int DefaultDiscountId { get; set; }

        /// <summary>
        ///     Gets or sets the maximum number of retry attempts
        /// </summary>
        public int MaxRetryAttempts { get; set; }

        /// <summary>
        ///     Gets or sets the interval between retries (in seconds)
        /// </summary>
        public int RetryIntervalSeconds { get; set; }

        /// <summary>
        ///     Initializes a new instance of the FenviviaLoyaltyProviderOptions class.
        /// </summary>
        public FenviviaLoyaltyProviderOptions()
        {
        }

        #region ISerialize

        /// <summary>
        ///     Read Implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // The binary order is three nullable strings then three integers, and must match
            // Write.
            EndpointUrl = reader.ReadStringNull();
            RetailerId = reader.ReadStringNull();
            StoreId = reader.ReadStringNull();
            DefaultDiscountId = reader.ReadInt32();
            MaxRetryAttempts = reader.ReadInt32();
            // The retry interval is a number of seconds.
            RetryIntervalSeconds = reader.ReadInt32();
        }

        /// <summary>
        ///     Write Implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            // The order here must match Read, since the binary form holds no field names.
            writer.WriteStringNull(EndpointUrl);
            writer.WriteStringNull(RetailerId);
            writer.WriteStringNull(StoreId);
            writer.WriteInt32(DefaultDiscountId);
            writer.WriteInt32(MaxRetryAttempts);
            writer.WriteInt32(RetryIntervalSeconds);
        }

        #endregion

        #region IXmlSerialize

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="reader">Reader object.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each current value is the fallback when its element is missing.
            EndpointUrl = reader.ReadString("EndpointUrl", EndpointUrl);
            RetailerId = reader.ReadString("RetailerId", RetailerId);
            StoreId = reader.ReadString("StoreId", StoreId);
            DefaultDiscountId = reader.ReadInt32("DefaultDiscountId", DefaultDiscountId);
            MaxRetryAttempts = reader.ReadInt32("MaxRetryAttempts", MaxRetryAttempts);
            RetryIntervalSeconds = reader.ReadInt32("RetryIntervalSeconds", RetryIntervalSeconds);
        }

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="writer">Writer object.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("EndpointUrl", EndpointUrl);
            writer.WriteString("RetailerId", RetailerId);
            writer.WriteString("StoreId", StoreId);
            writer.WriteInt32("DefaultDiscountId", DefaultDiscountId);
            writer.WriteInt32("MaxRetryAttempts", MaxRetryAttempts);
            writer.WriteInt32("RetryIntervalSeconds", RetryIntervalSeconds);
        }

        #endregion
    }
}
