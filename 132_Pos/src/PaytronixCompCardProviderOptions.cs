#region Using Directives

using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

#endregion

namespace Pos
{
    /// <summary>
    ///     Represents the defaults to be used for Paytronix reads
    /// </summary>
    [Serializable]
    public class PaytronixCompCardProviderOptions : CompCardProviderOptions, ISerialize, IXmlSerialize
    {
        /// <summary>
        ///     Gets or sets the Default Activation Item Id value
        /// </summary>
        public int? DefaultActivationItemId { get; set; }

        /// <summary>
        ///     Gets or sets Merchant Identification value of a particular MerchantId
        /// </summary>
        [TypingIgnore]
        public int MerchantId { get; set; }

        /// <summary>
        ///     Gets or sets Password value of a particular Paytronix
        /// </summary>
        [SerializeNull]
        public string Password { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the member summary is printed on the receipt
        /// </summary>
        public bool PrintMemberSummaryOnReceipt { get; set; }

        /// <summary>
        ///     Gets or sets Store Code of a particular Paytronix
        /// </summary>
        [SerializeNull]
        public string StoreCode { get; set; }

        /// <summary>
        ///     Gets or sets Url of a particular Paytronix
        /// </summary>
        [SerializeNull]
        public string Url { get; set; }

        /// <summary>
        ///     Gets or sets Username value of a particular Paytronix
        /// </summary>
        [SerializeNull]
        public string Username { get; set; }

        #region ISerialize

        /// <summary>
        ///     Read Implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        /// <summary>
        ///     Write Implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        ///     Read method for inheriting classes
        /// </summary>
        /// <param name="reader">The reader</param>
        protected override void Read(IReader reader)
        {
            // Fields are read in the same order Write writes them; reordering or adding a field
            // changes the binary layout for both methods.
            DefaultActivationItemId = reader.ReadInt32Null();
            MerchantId = reader.ReadInt32();
            // The nullable string reads keep null apart from an empty string, in line with the
            // SerializeNull markers on these properties.
            Password = reader.ReadStringNull();
            PrintMemberSummaryOnReceipt = reader.ReadBoolean();
            StoreCode = reader.ReadStringNull();
            Url = reader.ReadStringNull();
            Username = reader.ReadStringNull();
        }

        /// <summary>
        ///     Write method for inheriting classes
        /// </summary>
        /// <param name="writer">The writer</param>
        protected override void Write(IWriter writer)
        {
            // The order here must match Read exactly, since the binary form holds no field names.
            writer.WriteInt32Null(DefaultActivationItemId);
            writer.WriteInt32(MerchantId);
            writer.WriteStringNull(Password);
            writer.WriteBoolean(PrintMemberSummaryOnReceipt);
            writer.WriteStringNull(StoreCode);
            writer.WriteStringNull(Url);
            writer.WriteStringNull(Username);
        }

        #endregion

        #region IXmlSerialize

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="reader">Reader object.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each current value is the fallback, so a missing element keeps what the object
            // already held.
            DefaultActivationItemId = reader.ReadInt32Null("DefaultActivationItemId", DefaultActivationItemId);
            MerchantId = reader.ReadInt32("MerchantId", MerchantId);
            Password = reader.ReadString("Password", Password);
            PrintMemberSummaryOnReceipt = reader.ReadBoolean("PrintMemberSummaryOnReceipt", PrintMemberSummaryOnReceipt);
            StoreCode = reader.ReadString("StoreCode", StoreCode);
            Url = reader.ReadString("Url", Url);
            Username = reader.ReadString("Username", Username);
        }

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="writer">Writer object.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32Null("DefaultActivationItemId", DefaultActivationItemId);
            writer.WriteInt32("MerchantId", MerchantId);
            writer.WriteString("Password", Password);
            writer.WriteBoolean("PrintMemberSummaryOnReceipt", PrintMemberSummaryOnReceipt);
            writer.WriteString("StoreCode", StoreCode);
            writer.WriteString("Url", Url);
            writer.WriteString("Username", Username);
        }

        #endregion
    }
}
