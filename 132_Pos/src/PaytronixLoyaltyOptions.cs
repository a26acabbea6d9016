/*
 * Holds Paytronix loyalty settings and converts them to and from the binary and XML formats. On
 * the binary side, the explicit ISerialize methods call Read and Write, which resolve to the
 * protected overrides here, so the base's interface methods reach the same code. On the XML side,
 * only the explicit IXmlSerialize methods here carry the field handling. The base's XML virtuals
 * are not overridden and stay empty for this type. The constructor creates SearchableFields, which
 * the XML read then uses as its fallback.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{    
    /// <summary>
    /// Unlike SyratorLoyaltyOptions, this type overrides the base virtuals, so both entry points run
    /// the same code.
    /// </summary>
    [Serializable]
    public class PaytronixLoyaltyOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
    {
        #region Properties
        //Search Settings
        public AccountSearchableFields SearchableFields { get; set; }

        /// <summary>
        /// No constructor default, so a new instance starts with false.
        /// </summary>
        public bool ShowBalanceInquiryWhenAssigned { get; set; }

        public bool ShowCheckinsQueryButton { get; set; }

        //Perks
        public int? ApplyAllRewardsPerk { get; set; }

        /// <summary>
        /// Nullable, so an unset perk stays distinct from 0; both formats carry null through the
        /// Int32Null reader and writer calls.
        /// </summary>
        public int? ApplyStoredValuePerk { get; set; }

        //Top Settings
        public int? DefaultLoyaltyItemId { get; set; }

        /// <summary>
        /// TypingIgnore marks MerchantId for the Syrator.Foundation typing logic, which is not shown
        /// here.
        /// </summary>
        [TypingIgnore]
        public int MerchantId { get; set; }

        /// <summary>
        /// SerializeNull pairs with the ReadStringNull and WriteStringNull calls used for this
        /// property in the binary format.
        /// </summary>
        [SerializeNull]
        public string Password { get; set; }

        /// <summary>
        /// Not set in the constructor, so it starts false, while SyratorLoyaltyOptions starts its
        /// property of the same name at true.
        /// </summary>
        public bool PrintMemberSummaryOnReceipt { get; set; }

        [SerializeNull]
        public string StoreCode { get; set; }

        [SerializeNull]
        public string Url { get; set; }

        [SerializeNull]
        public string Username { get; set; }


        #endregion

        #region Base Implementation

        /// <summary>
        /// Creates SearchableFields so it is not null before any read. The XML read passes this
        /// instance as its fallback, and the binary read replaces it with a freshly read object.
        /// </summary>
        public PaytronixLoyaltyOptions()
        {
            SearchableFields = new AccountSearchableFields();
        }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">The extensible data reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Resolves to the protected override below, not to the base's empty virtual.
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            // Resolves to the protected Write override below, so both the base and the explicit
            // entry point emit the same twelve values.
            Write(writer);
        }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">The extensible data reader.</param>
        protected override void Read(IReader reader)
        {
            // The binary stream has no field names, so values must be read in exactly the order
            // Write emits them. For example, the two booleans after SearchableFields are
            // ShowBalanceInquiryWhenAssigned and then ShowCheckinsQueryButton; swapping them in
            // only one method would put each value in the other property.
            this.SearchableFields = reader.ReadObject<AccountSearchableFields>();
            this.ShowBalanceInquiryWhenAssigned = reader.ReadBoolean();
            this.ShowCheckinsQueryButton = reader.ReadBoolean();
            this.ApplyAllRewardsPerk = reader.ReadInt32Null();
            this.ApplyStoredValuePerk = reader.ReadInt32Null();
            this.DefaultLoyaltyItemId = reader.ReadInt32Null();
            // MerchantId is a plain int, so it uses ReadInt32 rather than the nullable variant
            // used for the perk and item ids.
            this.MerchantId = reader.ReadInt32();
            this.Password = reader.ReadStringNull();
            this.PrintMemberSummaryOnReceipt = reader.ReadBoolean();
            this.StoreCode = reader.ReadStringNull();
            this.Url = reader.ReadStringNull();
            this.Username = reader.ReadStringNull();
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer">The extensible data writer.</param>
        protected override void Write(IWriter writer)
        {
            // Any field added here needs a matching read at the same position in Read above;
            // otherwise every later value shifts by one slot.
            writer.WriteObject(this.SearchableFields);
            writer.WriteBoolean(this.ShowBalanceInquiryWhenAssigned);
            writer.WriteBoolean(this.ShowCheckinsQueryButton);
            writer.WriteInt32Null(this.ApplyAllRewardsPerk);
            writer.WriteInt32Null(this.ApplyStoredValuePerk);
            writer.WriteInt32Null(this.DefaultLoyaltyItemId);
            writer.WriteInt32(this.MerchantId);
            writer.WriteStringNull(this.Password);
            writer.WriteBoolean(this.PrintMemberSummaryOnReceipt);
            writer.WriteStringNull(this.StoreCode);
            writer.WriteStringNull(this.Url);
            writer.WriteStringNull(this.Username);
        }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">The XML data reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each element is looked up by name, with the current value passed as the default. A
            // missing element therefore leaves the property as it was; for example,
            // SearchableFields keeps the instance from the constructor.
            this.SearchableFields = reader.ReadObject<AccountSearchableFields>("SearchableFields", this.SearchableFields);
            this.ShowBalanceInquiryWhenAssigned = reader.ReadBoolean("ShowBalanceInquiryWhenAssigned", this.ShowBalanceInquiryWhenAssigned);
            this.ShowCheckinsQueryButton = reader.ReadBoolean("ShowCheckinsQueryButton", this.ShowCheckinsQueryButton);
            this.ApplyAllRewardsPerk = reader.ReadInt32Null("ApplyAllRewardsPerk", this.ApplyAllRewardsPerk);
            this.ApplyStoredValuePerk = reader.ReadInt32Null("ApplyStoredValuePerk", this.ApplyStoredValuePerk);
            this.DefaultLoyaltyItemId = reader.ReadInt32Null("DefaultLoyaltyItemId", this.DefaultLoyaltyItemId);
            // Falls back to the current MerchantId, so a missing element keeps 0 on a new
            // instance.
            this.MerchantId = reader.ReadInt32("MerchantId", this.MerchantId);
            this.Password = reader.ReadString("Password", this.Password);
            this.PrintMemberSummaryOnReceipt = reader.ReadBoolean("PrintMemberSummaryOnReceipt", this.PrintMemberSummaryOnReceipt);
            this.StoreCode = reader.ReadString("StoreCode", this.StoreCode);
            this.Url = reader.ReadString("Url", this.Url);
            this.Username = reader.ReadString("Username", this.Username);
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer">The XML data writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // Unlike SyratorLoyaltyOptions, no default-value arguments are passed. The element
            // names must match those the XML read above looks up.
            writer.WriteObject("SearchableFields", this.SearchableFields);
            writer.WriteBoolean("ShowBalanceInquiryWhenAssigned", this.ShowBalanceInquiryWhenAssigned);
            writer.WriteBoolean("ShowCheckinsQueryButton", this.ShowCheckinsQueryButton);
            writer.WriteInt32Null("ApplyAllRewardsPerk", this.ApplyAllRewardsPerk);
            writer.WriteInt32Null("ApplyStoredValuePerk", this.ApplyStoredValuePerk);
            writer.WriteInt32Null("DefaultLoyaltyItemId", this.DefaultLoyaltyItemId);
            writer.WriteInt32("MerchantId", this.MerchantId);
            writer.WriteString("Password", this.Password);
            writer.WriteBoolean("PrintMemberSummaryOnReceipt", this.PrintMemberSummaryOnReceipt);
            writer.WriteString("StoreCode", this.StoreCode);
            writer.WriteString("Url", this.Url);
            writer.WriteString("Username", this.Username);
        }
        #endregion        
    }    
}
