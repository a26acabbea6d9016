/*
 * Holds Syrator loyalty settings, mostly flags, limits and nested field or attribute options, and
 * moves them through the binary and XML formats. The class lists ISerialize and IXmlSerialize
 * again with explicit implementations, so interface calls on an instance land in these methods
 * rather than in the base's forwarding methods. The base's empty virtuals are never replaced.
 * Defaults are stated in four places: the constructor, the XmlSerializeDefault attributes, the
 * literals in the XML read and those in the XML write. The constructor sets only some of them.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class SyratorLoyaltyOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// SerializeNull pairs with the ReadStringNull and WriteStringNull calls, so a null address
        /// is carried through the binary format.
        /// </summary>
        [SerializeNull]
        public string AdministratorEmail { get; set; }
        [XmlSerializeDefault("false")]
        public bool CaptureBirthDateYear { get; set; }
        public CustomerFieldOptions CustomerDisplayFields { get; set; }
        /// <summary>
        /// A byte, so its range is 0 to 255. The attribute default 3 matches the XML read and write
        /// literals, but the constructor does not set this property, so a new instance holds 0.
        /// </summary>
        [XmlSerializeDefault("3")]
        public byte DailyCardUseLimit { get; set; }
        /// <summary>
        /// Default 0 here matches the XML literals and the value a new instance already holds.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int DefaultLoyaltyCardId { get; set; }
        [XmlSerializeDefault("0")]
        public int DefaultLoyaltyPlanId { get; set; }
        [XmlSerializeDefault("false")]
        public bool EnforceDailyCardUseLimit { get; set; }
        /// <summary>
        /// A single options object in both formats, unlike the attribute options on the next line.
        /// </summary>
        public CustomerFieldOptions InStoreRegistrationRequiredFields { get; set; }
        /// <summary>
        /// Handled as one object in the binary format but as a list of CustomerAttributeOption
        /// elements in the XML format.
        /// </summary>
        public CustomerAttributeOptions InStoreRegistrationCustomerAttributes { get; set; }
        /// <summary>
        /// Default 1 is stated in all four places: attribute, constructor, XML read and XML write.
        /// </summary>
        [XmlSerializeDefault("1")]
        public byte NewCardSwipesNeeded { get; set; }
        public GuestCheckMessage NonMemberReceiptMessage { get; set; }
        public CustomerFieldOptions OnlineRegistrationRequiredFields { get; set; }
        public CustomerAttributeOptions OnlineRegistrationCustomerAttributes { get; set; }
        /// <summary>
        /// Default true in all four places, which differs from the Paytronix property of the same
        /// name.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool PrintMemberSummaryOnReceipt { get; set; }
        [XmlSerializeDefault("false")]
        public bool PrintRewardsSeparate { get; set; }
        [XmlSerializeDefault("false")]
        public bool PromptToRedeemRewards { get; set; }
        /// <summary>
        /// Indicates how many days before a card will require registration again.
        /// </summary>
        [XmlSerializeDefault("14")]
        public short RegistrationReminderDays { get; set; }
        /// <summary>
        /// Indicates if the Syrator registration process requires email verification.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool RequireEmailVerification { get; set; }
        /// <summary>
        /// Indicates if swiping a card is required to associate accounts.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool RequireSwipeToAssociateAccount { get; set; }
        /// <summary>
        /// Indicates if swiping a card is required to create an account.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool RequireSwipeToCreateAccount { get; set; }
        /// <summary>
        /// Indicates if Syrator Loyalty uses the multi-reward selection dialogs.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool UseMultiRewardSelectionDialog { get; set; }
        /// <summary>
        /// Indicates whether or not to add the Syrator Footer on email notifications
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool AddFooterToEmails { get; set; }
        #region Base Implementation

        /// <summary>
        /// Initializes a new instance of the <see cref="Pos.SyratorLoyaltyOptions" /> class.
        /// </summary>
        public SyratorLoyaltyOptions()
        {
            // Nested options start as empty instances so none is null before a read. The XML read
            // passes these instances back as fallbacks when their elements are missing.
            CustomerDisplayFields = new CustomerFieldOptions();
            NonMemberReceiptMessage = new GuestCheckMessage();
            OnlineRegistrationRequiredFields = new CustomerFieldOptions();
            OnlineRegistrationCustomerAttributes = new CustomerAttributeOptions();
            InStoreRegistrationRequiredFields = new CustomerFieldOptions();
            InStoreRegistrationCustomerAttributes = new CustomerAttributeOptions();
            // These three match the XmlSerializeDefault values above. DailyCardUseLimit and
            // AddFooterToEmails are left at 0 and false, although their attributes and XML read
            // defaults are 3 and true.
            NewCardSwipesNeeded = 1;
            PrintMemberSummaryOnReceipt = true;
            RegistrationReminderDays = 14;
        }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">The extensible data reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Reached through interface calls only; the base's protected Read is not overridden.
            // The order must match Write exactly, because the stream carries twenty-two unnamed
            // values in sequence.
            this.AdministratorEmail = reader.ReadStringNull();
            this.CaptureBirthDateYear = reader.ReadBoolean();
            // ReadObject's result replaces the instance the constructor created.
            this.CustomerDisplayFields = reader.ReadObject<CustomerFieldOptions>();
            this.DailyCardUseLimit = reader.ReadByte();
            this.DefaultLoyaltyCardId = reader.ReadInt32();
            this.DefaultLoyaltyPlanId = reader.ReadInt32();
            this.EnforceDailyCardUseLimit = reader.ReadBoolean();
            this.InStoreRegistrationRequiredFields = reader.ReadObject<CustomerFieldOptions>();
            // Read as one object here, while the XML read below treats the same property as a
            // list.
            this.InStoreRegistrationCustomerAttributes = reader.ReadObject<CustomerAttributeOptions>();
            this.NewCardSwipesNeeded = reader.ReadByte();
            this.NonMemberReceiptMessage = reader.ReadObject<GuestCheckMessage>();
            this.OnlineRegistrationRequiredFields = reader.ReadObject<CustomerFieldOptions>();
            this.OnlineRegistrationCustomerAttributes = reader.ReadObject<CustomerAttributeOptions>();
            this.PrintMemberSummaryOnReceipt = reader.ReadBoolean();
            this.PrintRewardsSeparate = reader.ReadBoolean();
            this.PromptToRedeemRewards = reader.ReadBoolean();
            // A short in both formats; the write uses WriteInt16 at the same position.
            this.RegistrationReminderDays = reader.ReadInt16();
            this.RequireEmailVerification = reader.ReadBoolean();
            this.RequireSwipeToAssociateAccount = reader.ReadBoolean();
            this.RequireSwipeToCreateAccount = reader.ReadBoolean();
            this.UseMultiRewardSelectionDialog = reader.ReadBoolean();
            this.AddFooterToEmails = reader.ReadBoolean();
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer">The extensible data writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Mirrors Read field for field. Inserting a value here without the matching read
            // shifts every later field, so a boolean could land in a byte or int slot.
            writer.WriteStringNull(this.AdministratorEmail);
            writer.WriteBoolean(this.CaptureBirthDateYear);
            writer.WriteObject(this.CustomerDisplayFields);
            writer.WriteByte(this.DailyCardUseLimit);
            writer.WriteInt32(this.DefaultLoyaltyCardId);
            writer.WriteInt32(this.DefaultLoyaltyPlanId);
            writer.WriteBoolean(this.EnforceDailyCardUseLimit);
            writer.WriteObject(this.InStoreRegistrationRequiredFields);
            writer.WriteObject(this.InStoreRegistrationCustomerAttributes);
            writer.WriteByte(this.NewCardSwipesNeeded);
            writer.WriteObject(this.NonMemberReceiptMessage);
            writer.WriteObject(this.OnlineRegistrationRequiredFields);
            writer.WriteObject(this.OnlineRegistrationCustomerAttributes);
            writer.WriteBoolean(this.PrintMemberSummaryOnReceipt);
            writer.WriteBoolean(this.PrintRewardsSeparate);
            writer.WriteBoolean(this.PromptToRedeemRewards);
            writer.WriteInt16(this.RegistrationReminderDays);
            writer.WriteBoolean(this.RequireEmailVerification);
            writer.WriteBoolean(this.RequireSwipeToAssociateAccount);
            writer.WriteBoolean(this.RequireSwipeToCreateAccount);
            writer.WriteBoolean(this.UseMultiRewardSelectionDialog);
            writer.WriteBoolean(this.AddFooterToEmails);
        }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">The XML data reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // AdministratorEmail and the nested objects fall back to their current values, while
            // scalars fall back to fixed literals. So on an instance with CaptureBirthDateYear
            // true, XML without that element resets it to false.
            this.AdministratorEmail = reader.ReadString("AdministratorEmail", this.AdministratorEmail);
            this.CaptureBirthDateYear = reader.ReadBoolean("CaptureBirthDateYear", false);
            this.CustomerDisplayFields = reader.ReadObject<CustomerFieldOptions>("CustomerDisplayFields", this.CustomerDisplayFields);
            // Example: XML with no DailyCardUseLimit element yields 3, even though a new instance
            // holds 0.
            this.DailyCardUseLimit = reader.ReadByte("DailyCardUseLimit", 3);
            this.DefaultLoyaltyCardId = reader.ReadInt32("DefaultLoyaltyCardId", 0);
            this.DefaultLoyaltyPlanId = reader.ReadInt32("DefaultLoyaltyPlanId", 0);
            this.EnforceDailyCardUseLimit = reader.ReadBoolean("EnforceDailyCardUseLimit", false);
            this.InStoreRegistrationRequiredFields = reader.ReadObject<CustomerFieldOptions>("InStoreRegistrationRequiredFields", this.InStoreRegistrationRequiredFields);
            // Read as a list with an outer element and one inner element per
            // CustomerAttributeOption, passing the current options as the fallback.
            this.InStoreRegistrationCustomerAttributes = reader.ReadObjectList<CustomerAttributeOptions, CustomerAttributeOption>("InStoreRegistrationCustomerAttributes", "InStoreRegistrationCustomerAttribute", this.InStoreRegistrationCustomerAttributes, XmlReadListOptions.None);
            // The byte cast makes the literal fit the byte overload; a missing element yields 1.
            this.NewCardSwipesNeeded = reader.ReadByte("NewCardSwipesNeeded", (byte)1);
            this.NonMemberReceiptMessage = reader.ReadObject<GuestCheckMessage>("NonMemberReceiptMessage", this.NonMemberReceiptMessage);
            this.OnlineRegistrationRequiredFields = reader.ReadObject<CustomerFieldOptions>("OnlineRegistrationRequiredFields", this.OnlineRegistrationRequiredFields);
            this.OnlineRegistrationCustomerAttributes = reader.ReadObjectList<CustomerAttributeOptions, CustomerAttributeOption>("OnlineRegistrationCustomerAttributes", "OnlineRegistrationCustomerAttribute", this.OnlineRegistrationCustomerAttributes, XmlReadListOptions.None);
            this.PrintMemberSummaryOnReceipt = reader.ReadBoolean("PrintMemberSummaryOnReceipt", true);
            this.PrintRewardsSeparate = reader.ReadBoolean("PrintRewardsSeparate", false);
            this.PromptToRedeemRewards = reader.ReadBoolean("PromptToRedeemRewards", false);
            // A missing element yields 14, the same as the constructor default.
            this.RegistrationReminderDays = reader.ReadInt16("RegistrationReminderDays", 14);
            this.RequireEmailVerification = reader.ReadBoolean("RequireEmailVerification", false);
            this.RequireSwipeToAssociateAccount = reader.ReadBoolean("RequireSwipeToAssociateAccount", false);
            this.RequireSwipeToCreateAccount = reader.ReadBoolean("RequireSwipeToCreateAccount", false);
            this.UseMultiRewardSelectionDialog = reader.ReadBoolean("UseMultiRewardSelectionDialog", false);
            // A missing element gives true, while a new instance starts with false.
            this.AddFooterToEmails = reader.ReadBoolean("AddFooterToEmails", true);
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer">The XML data writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // The third-argument defaults below mirror the read literals above and the property
            // attributes, for example 3 for DailyCardUseLimit. Keeping all three equal keeps the
            // stated default consistent.
            writer.WriteString("AdministratorEmail", this.AdministratorEmail);
            writer.WriteBoolean("CaptureBirthDateYear", this.CaptureBirthDateYear, false);
            writer.WriteObject("CustomerDisplayFields", this.CustomerDisplayFields);
            writer.WriteByte("DailyCardUseLimit", this.DailyCardUseLimit, (byte)3);
            writer.WriteInt32("DefaultLoyaltyCardId", this.DefaultLoyaltyCardId, 0);
            writer.WriteInt32("DefaultLoyaltyPlanId", this.DefaultLoyaltyPlanId, 0);
            writer.WriteBoolean("EnforceDailyCardUseLimit", this.EnforceDailyCardUseLimit, false);
            writer.WriteObject("InStoreRegistrationRequiredFields", this.InStoreRegistrationRequiredFields);
            // Uses the same outer and inner element names as the read above. Those names must stay
            // identical for the list to be read back.
            writer.WriteObjectList("InStoreRegistrationCustomerAttributes", "InStoreRegistrationCustomerAttribute", this.InStoreRegistrationCustomerAttributes);
            writer.WriteByte("NewCardSwipesNeeded", this.NewCardSwipesNeeded, (byte)1);
            writer.WriteObject("NonMemberReceiptMessage", this.NonMemberReceiptMessage);            
            writer.WriteObject("OnlineRegistrationRequiredFields", this.OnlineRegistrationRequiredFields);
            writer.WriteObjectList("OnlineRegistrationCustomerAttributes", "OnlineRegistrationCustomerAttribute", this.OnlineRegistrationCustomerAttributes);
            writer.WriteBoolean("PrintMemberSummaryOnReceipt", this.PrintMemberSummaryOnReceipt, true);
            writer.WriteBoolean("PrintRewardsSeparate", this.PrintRewardsSeparate, false);
            writer.WriteBoolean("PromptToRedeemRewards", this.PromptToRedeemRewards, false);
            // The short cast selects the Int16 overload and matches the read default of 14.
            writer.WriteInt16("RegistrationReminderDays", this.RegistrationReminderDays, (short)14);
            writer.WriteBoolean("RequireEmailVerification", this.RequireEmailVerification, false);
            writer.WriteBoolean("RequireSwipeToAssociateAccount", this.RequireSwipeToAssociateAccount, false);
            writer.WriteBoolean("RequireSwipeToCreateAccount", this.RequireSwipeToCreateAccount, false);
            writer.WriteBoolean("UseMultiRewardSelectionDialog", this.UseMultiRewardSelectionDialog, false);
            writer.WriteBoolean("AddFooterToEmails", this.AddFooterToEmails, true);
        }
        #endregion
    }
}
