/*
 * Carries the DrameMex processor's identifiers, category codes and token types, several with an
 * ECommerce counterpart, plus one address line, and converts them to and from the binary and XML
 * forms. The binary pair uses plain string calls for the properties without SerializeNull and the
 * null-capable calls for the rest. CreditCardOptions selects this class with binary tag 0 and the
 * XML name DrameMexOptions. XML Read falls back to each property's current value when its element
 * is missing.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// DrameMex settings. In the binary form, fields are positional and the order in Read and
    /// Write must match.
    /// </summary>
    [Serializable]
    public class DrameMexOptions : ProcessorOptions, ISerialize, IXmlSerialize
    {
        [SerializeNull]
        public string Address1 { get; set; }

        /// <summary>
        /// ApplicationId, DatawireId, MerchantId, ServiceId and TerminalId have no SerializeNull,
        /// and the binary methods use ReadString and WriteString for exactly these five.
        /// </summary>
        [Syrator.Settings.Common.TypingIgnore]
        public string ApplicationId { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public string DatawireId { get; set; }

        /// <summary>
        /// ECommerce counterparts of the in-store identifiers; all of them are null-capable in the
        /// binary form.
        /// </summary>
        [Syrator.Settings.Common.TypingIgnore]
        [SerializeNull]
        public string ECommerceDatawireId { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        [SerializeNull]
        public string ECommerceGroupId { get; set; }

        [SerializeNull]
        public string ECommerceMerchantCategoryCode { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        [SerializeNull]
        public string ECommerceMerchantId { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        [SerializeNull]
        public string ECommerceTerminalId { get; set; }

        [SerializeNull]
        public string ECommerceTokenType { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        [SerializeNull]
        public string GroupId { get; set; }

        [SerializeNull]
        public string MerchantCategoryCode { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public string MerchantId { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public string ServiceId { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public string TerminalId { get; set; }

        [SerializeNull]
        public string TokenType { get; set; }

        /// <summary>
        /// Each position must use the same kind of string call here as in Write: plain where Write
        /// uses WriteString and null-capable where it uses WriteStringNull. A mismatch at one
        /// position misreads it and every field after it.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Address1 = reader.ReadStringNull();
            ApplicationId = reader.ReadString();
            DatawireId = reader.ReadString();
            ECommerceDatawireId = reader.ReadStringNull();
            ECommerceGroupId = reader.ReadStringNull();
            ECommerceMerchantCategoryCode = reader.ReadStringNull();
            ECommerceMerchantId = reader.ReadStringNull();
            ECommerceTerminalId = reader.ReadStringNull();
            ECommerceTokenType = reader.ReadStringNull();
            GroupId = reader.ReadStringNull();
            MerchantCategoryCode = reader.ReadStringNull();
            // MerchantId, ServiceId and TerminalId use the plain string calls, at the same
            // positions where Write emits them.
            MerchantId = reader.ReadString();
            ServiceId = reader.ReadString();
            TerminalId = reader.ReadString();
            TokenType = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(Address1);
            writer.WriteString(ApplicationId);
            writer.WriteString(DatawireId);
            writer.WriteStringNull(ECommerceDatawireId);
            writer.WriteStringNull(ECommerceGroupId);
            writer.WriteStringNull(ECommerceMerchantCategoryCode);
            writer.WriteStringNull(ECommerceMerchantId);
            writer.WriteStringNull(ECommerceTerminalId);
            writer.WriteStringNull(ECommerceTokenType);
            writer.WriteStringNull(GroupId);
            writer.WriteStringNull(MerchantCategoryCode);
            writer.WriteString(MerchantId);
            writer.WriteString(ServiceId);
            writer.WriteString(TerminalId);
            writer.WriteStringNull(TokenType);
        }

        /// <summary>
        /// Every element is optional: a missing one leaves the property at its current value, so
        /// reading into a new instance leaves it null.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Address1 = reader.ReadString("Address1", Address1);
            ApplicationId = reader.ReadString("ApplicationId", ApplicationId);
            DatawireId = reader.ReadString("DatawireId", DatawireId);
            ECommerceDatawireId = reader.ReadString("ECommerceDatawireId", ECommerceDatawireId);
            ECommerceGroupId = reader.ReadString("ECommerceGroupId", ECommerceGroupId);
            ECommerceMerchantCategoryCode = reader.ReadString("ECommerceMerchantCategoryCode", ECommerceMerchantCategoryCode);
            ECommerceMerchantId = reader.ReadString("ECommerceMerchantId", ECommerceMerchantId);
            ECommerceTerminalId = reader.ReadString("ECommerceTerminalId", ECommerceTerminalId);
            ECommerceTokenType = reader.ReadString("ECommerceTokenType", ECommerceTokenType);
            GroupId = reader.ReadString("GroupId", GroupId);
            MerchantCategoryCode = reader.ReadString("MerchantCategoryCode", MerchantCategoryCode);
            MerchantId = reader.ReadString("MerchantId", MerchantId);
            ServiceId = reader.ReadString("ServiceId", ServiceId);
            TerminalId = reader.ReadString("TerminalId", TerminalId);
            TokenType = reader.ReadString("TokenType", TokenType);
        }

        /// <summary>
        /// Element names must be identical to the ones XML Read looks up, since Read finds each
        /// value only by name.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Address1", Address1);
            writer.WriteString("ApplicationId", ApplicationId);
            writer.WriteString("DatawireId", DatawireId);
            writer.WriteString("ECommerceDatawireId", ECommerceDatawireId);
            writer.WriteString("ECommerceGroupId", ECommerceGroupId);
            writer.WriteString("ECommerceMerchantCategoryCode", ECommerceMerchantCategoryCode);
            writer.WriteString("ECommerceMerchantId", ECommerceMerchantId);
            writer.WriteString("ECommerceTerminalId", ECommerceTerminalId);
            writer.WriteString("ECommerceTokenType", ECommerceTokenType);
            writer.WriteString("GroupId", GroupId);
            writer.WriteString("MerchantCategoryCode", MerchantCategoryCode);
            writer.WriteString("MerchantId", MerchantId);
            writer.WriteString("ServiceId", ServiceId);
            writer.WriteString("TerminalId", TerminalId);
            writer.WriteString("TokenType", TokenType);
        }
    }
}
