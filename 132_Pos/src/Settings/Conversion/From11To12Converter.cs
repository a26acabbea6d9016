/*
 * Reads the stored settings XML into Options11, a local copy of the options tree whose Loyalty
 * section is LoyaltyOptions11. It then builds a SyratorLoyaltyOptions from that section and
 * installs it on the live settings. Execute loads the XML and hands the reader to
 * UpdateLoyaltyOptions, which reads the whole Options element but uses only Loyalty. Both nested
 * classes also implement a positional binary form (ISerialize) next to the named XML form
 * (IXmlSerialize). The conversion in this file goes only through the XML form.
 */
using Syrator.Foundation;

namespace Pos.Settings.Conversion
{
    using CustomerAttributeOption = Pos.CustomerAttributeOption;
    using CustomerDisplayOptions = Pos.CustomerDisplayOptions;
    using CustomerFieldOptions = Pos.CustomerFieldOptions;
    using CustomerOptions = Pos.CustomerOptions;
    using CustomerPortalOptions = Pos.CustomerPortalOptions;
    using FutureOrderingOptions = Pos.FutureOrderingOptions;
    using GuestCheckMessage = Pos.GuestCheckMessage;
    using LoyaltyProvider = Pos.LoyaltyProvider;
    using LoyaltyProviderOptions = Pos.LoyaltyProviderOptions;
    using OnlineOrderingOptions = Pos.OnlineOrderingOptions;
    using OrderingOptions = Pos.OrderingOptions;
    using PaymentOptions = Pos.PaymentOptions;
    using PrintingOptions = Pos.PrintingOptions;
    using SmsOptions = Pos.SmsOptions;
    using SystemOptions = Pos.SystemOptions;

    internal class From11To12Converter : ISettingsConverter
    {
        /// <summary>
        /// Returns true exactly when UpdateLoyaltyOptions replaced the loyalty settings. Settings
        /// is only written to on this path; no existing value in it is read.
        /// </summary>
        public bool Execute(ILocationSettings settings, string xml)
        {
            // A new reader is made per call, and it is loaded with the whole xml argument before
            // any element is looked up.
            XmlReader reader = new XmlReader();
            reader.Load(xml);

            return UpdateLoyaltyOptions(settings, reader);
        }

        private bool UpdateLoyaltyOptions(ILocationSettings settings, IXmlReader xmlReader)
        {
            // The new instance already has every section constructed and is passed as the starting
            // value. The result is reassigned because ReadObject returns the object to use.
            Options11 options = new Options11();
            options = xmlReader.ReadObject("Options", options);

            // A null result skips the conversion and returns false, so settings stay as they were.
            if (options != null)
            {
                // Only this section is used. The other fourteen sections of Options11 are read
                // along with it, but nothing here looks at them.
                var loyaltyOptions11 = options.Loyalty;

                // New Loyalty Options
                SyratorLoyaltyOptions loyaltyOptions = new SyratorLoyaltyOptions();

                // Basic Options
                loyaltyOptions.AddFooterToEmails = loyaltyOptions11.AddFooterToEmails;
                // Field-by-field copy. The older LoyaltyProvider and ProviderOptions are not
                // carried over, so every converted location ends up on the Syrator provider with the
                // copied basic options.
                loyaltyOptions.AdministratorEmail = loyaltyOptions11.AdministratorEmail;
                loyaltyOptions.CustomerDisplayFields = loyaltyOptions11.CustomerDisplayFields;
                loyaltyOptions.DailyCardUseLimit = loyaltyOptions11.DailyCardUseLimit;
                loyaltyOptions.DefaultLoyaltyCardId = loyaltyOptions11.DefaultLoyaltyCardId;
                loyaltyOptions.EnforceDailyCardUseLimit = loyaltyOptions11.EnforceDailyCardUseLimit;
                loyaltyOptions.InStoreRegistrationCustomerAttributes = loyaltyOptions11.InStoreRegistrationCustomerAttributes;
                loyaltyOptions.InStoreRegistrationRequiredFields = loyaltyOptions11.InStoreRegistrationRequiredFields;
                loyaltyOptions.NewCardSwipesNeeded = loyaltyOptions11.NewCardSwipesNeeded;
                loyaltyOptions.NonMemberReceiptMessage = loyaltyOptions11.NonMemberReceiptMessage;
                loyaltyOptions.OnlineRegistrationCustomerAttributes = loyaltyOptions11.OnlineRegistrationCustomerAttributes;
                loyaltyOptions.OnlineRegistrationRequiredFields = loyaltyOptions11.OnlineRegistrationRequiredFields;
                loyaltyOptions.PrintMemberSummaryOnReceipt = loyaltyOptions11.PrintMemberSummaryOnReceipt;
                loyaltyOptions.PrintRewardsSeparate = loyaltyOptions11.PrintRewardsSeparate;
                loyaltyOptions.PromptToRedeemRewards = loyaltyOptions11.PromptToRedeemRewards;
                loyaltyOptions.RegistrationReminderDays = loyaltyOptions11.RegistrationReminderDays;
                loyaltyOptions.RequireSwipeToAssociateAccount = loyaltyOptions11.RequireSwipeToAssociateAccount;
                // Each value is what LoyaltyOptions11's XML Read produced. Where the reader used
                // its fallback, that is the literal Read passed, for example 3 for
                // DailyCardUseLimit or 14 for RegistrationReminderDays.
                loyaltyOptions.RequireSwipeToCreateAccount = loyaltyOptions11.RequireSwipeToCreateAccount;

                // Update master options
                settings.Options.Loyalty.LoyaltyProvider = LoyaltyProvider.Syrator;
                // Both settings assignments come after the copy. An exception thrown while reading
                // the XML therefore leaves the loyalty settings untouched.
                settings.Options.Loyalty.ProviderOptions = loyaltyOptions;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Fifteen option sections. Loyalty is the LoyaltyOptions11 defined below, and the others
        /// are types defined elsewhere, several brought in by the using aliases above.
        /// </summary>
        public class Options11 : Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
        {
            public AccountingOptions Accounting { get; set; }
            public CustomerOptions Customer { get; set; }
            public CustomerDisplayOptions CustomerDisplay { get; set; }
            public CustomerPortalOptions CustomerPortal { get; set; }
            public FutureOrderingOptions FutureOrdering { get; set; }
            public KitchenOptions Kitchen { get; set; }
            public LaborOptions Labor { get; set; }
            public LocationOptions Location { get; set; }
            public LoyaltyOptions11 Loyalty { get; set; }
            public OnlineOrderingOptions OnlineOrdering { get; set; }
            public OrderingOptions Ordering { get; set; }
            public PaymentOptions Payment { get; set; }
            public PrintingOptions Printing { get; set; }
            public SmsOptions Sms { get; set; }
            public SystemOptions System { get; set; }

            /// <summary>
            /// Every section starts non-null, which gives the XML Read a current value to pass for
            /// each element.
            /// </summary>
            public Options11()
            {
                Customer = new CustomerOptions();
                CustomerDisplay = new CustomerDisplayOptions();
                CustomerPortal = new CustomerPortalOptions();
                FutureOrdering = new FutureOrderingOptions();
                Accounting = new AccountingOptions();
                Kitchen = new KitchenOptions();
                Labor = new LaborOptions();
                Location = new LocationOptions();
                Loyalty = new LoyaltyOptions11();
                OnlineOrdering = new OnlineOrderingOptions();
                Ordering = new OrderingOptions();
                Payment = new PaymentOptions();
                Printing = new PrintingOptions();
                Sms = new SmsOptions();
                System = new SystemOptions();
            }

            /// <summary>
            /// Positional read: sections come in the exact order Write emits them, Accounting first
            /// and System last, which is not the constructor's order. Reordering either method
            /// alone shifts every later section onto the wrong type.
            /// </summary>
            void ISerialize.Read (IReader reader)
            {
                Accounting = reader.ReadObject<AccountingOptions>();
                Customer = reader.ReadObject<CustomerOptions>();
                CustomerDisplay = reader.ReadObject<CustomerDisplayOptions>();
                CustomerPortal = reader.ReadObject<CustomerPortalOptions>();
                FutureOrdering = reader.ReadObject<FutureOrderingOptions>();
                Kitchen = reader.ReadObject<KitchenOptions>();
                Labor = reader.ReadObject<LaborOptions>();
                Location = reader.ReadObject<LocationOptions>();
                Loyalty = reader.ReadObject<LoyaltyOptions11>();
                OnlineOrdering = reader.ReadObject<OnlineOrderingOptions>();
                Ordering = reader.ReadObject<OrderingOptions>();
                Payment = reader.ReadObject<PaymentOptions>();
                Printing = reader.ReadObject<PrintingOptions>();
                Sms = reader.ReadObject<SmsOptions>();
                System = reader.ReadObject<SystemOptions>();
            }

            /// <summary>
            /// Must list the sections in the same order as ISerialize.Read.
            /// </summary>
            void ISerialize.Write (IWriter writer)
            {
                writer.WriteObject(Accounting);
                writer.WriteObject(Customer);
                writer.WriteObject(CustomerDisplay);
                writer.WriteObject(CustomerPortal);
                writer.WriteObject(FutureOrdering);
                writer.WriteObject(Kitchen);
                writer.WriteObject(Labor);
                writer.WriteObject(Location);
                writer.WriteObject(Loyalty);
                writer.WriteObject(OnlineOrdering);
                writer.WriteObject(Ordering);
                writer.WriteObject(Payment);
                writer.WriteObject(Printing);
                writer.WriteObject(Sms);
                writer.WriteObject(System);
            }

            /// <summary>
            /// Each section is found by an element name equal to its property name. It is given its
            /// current value, the constructor's fresh instance, as the starting point.
            /// </summary>
            void IXmlSerialize.Read (IXmlReader reader)
            {
                Accounting = reader.ReadObject("Accounting", Accounting);
                Customer = reader.ReadObject("Customer", Customer);
                CustomerDisplay = reader.ReadObject("CustomerDisplay", CustomerDisplay);
                CustomerPortal = reader.ReadObject("CustomerPortal", CustomerPortal);
                FutureOrdering = reader.ReadObject("FutureOrdering", FutureOrdering);
                Kitchen = reader.ReadObject("Kitchen", Kitchen);
                Labor = reader.ReadObject("Labor", Labor);
                Location = reader.ReadObject("Location", Location);
                Loyalty = reader.ReadObject("Loyalty", Loyalty);
                OnlineOrdering = reader.ReadObject("OnlineOrdering", OnlineOrdering);
                Ordering = reader.ReadObject("Ordering", Ordering);
                Payment = reader.ReadObject("Payment", Payment);
                Printing = reader.ReadObject("Printing", Printing);
                Sms = reader.ReadObject("Sms", Sms);
                System = reader.ReadObject("System", System);
            }

            /// <summary>
            /// Writes the same element names that the XML Read looks up, in the same order.
            /// </summary>
            void IXmlSerialize.Write (IXmlWriter writer)
            {
                writer.WriteObject("Accounting", Accounting);
                writer.WriteObject("Customer", Customer);
                writer.WriteObject("CustomerDisplay", CustomerDisplay);
                writer.WriteObject("CustomerPortal", CustomerPortal);
                writer.WriteObject("FutureOrdering", FutureOrdering);
                writer.WriteObject("Kitchen", Kitchen);
                writer.WriteObject("Labor", Labor);
                writer.WriteObject("Location", Location);
                writer.WriteObject("Loyalty", Loyalty);
                writer.WriteObject("OnlineOrdering", OnlineOrdering);
                writer.WriteObject("Ordering", Ordering);
                writer.WriteObject("Payment", Payment);
                writer.WriteObject("Printing", Printing);
                writer.WriteObject("Sms", Sms);
                writer.WriteObject("System", System);
            }
        }

        /// <summary>
        /// Loyalty section with the basic fields plus LoyaltyProvider and ProviderOptions. The
        /// converter reads those two but does not copy them. XmlSerializeDefault gives each scalar
        /// field's default as text.
        /// </summary>
        public class LoyaltyOptions11 : Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
        {
            // Basic Options
            [SerializeNull]
            public string AdministratorEmail { get; set; }

            public CustomerFieldOptions CustomerDisplayFields { get; set; }

            /// <summary>
            /// Declared default 3, the same literal the XML Read falls back to and the XML Write is
            /// given.
            /// </summary>
            [XmlSerializeDefault("3")]
            public byte DailyCardUseLimit { get; set; }

            [XmlSerializeDefault("0")]
            public int DefaultLoyaltyCardId { get; set; }

            [XmlSerializeDefault("false")]
            public bool EnforceDailyCardUseLimit { get; set; }

            public CustomerFieldOptions InStoreRegistrationRequiredFields { get; set; }
            /// <summary>
            /// In XML each attribute list is a container element holding one
            /// InStoreRegistrationCustomerAttribute (or OnlineRegistrationCustomerAttribute)
            /// element per CustomerAttributeOption.
            /// </summary>
            public CustomerAttributeOptions InStoreRegistrationCustomerAttributes { get; set; }

            /// <summary>
            /// This default is written as a string, while the XML Read and Write use the enum value
            /// LoyaltyProvider.Syrator directly.
            /// </summary>
            [XmlSerializeDefault("LoyaltyProvider.Syrator")]
            public LoyaltyProvider LoyaltyProvider { get; set; }
            /// <summary>
            /// Declared as the base type, though an instance may be PaytronixLoyaltyOptions. The
            /// binary form records which of the two it is with a type byte, and the XML form uses a
            /// typed read and write.
            /// </summary>
            public LoyaltyProviderOptions ProviderOptions { get; set; }

            /// <summary>
            /// Defaults to 1 here, in the constructor, and in both XML methods.
            /// </summary>
            [XmlSerializeDefault("1")]
            public byte NewCardSwipesNeeded { get; set; }

            public GuestCheckMessage NonMemberReceiptMessage { get; set; }
            public CustomerFieldOptions OnlineRegistrationRequiredFields { get; set; }
            public CustomerAttributeOptions OnlineRegistrationCustomerAttributes { get; set; }

            [XmlSerializeDefault("true")]
            public bool PrintMemberSummaryOnReceipt { get; set; }

            [XmlSerializeDefault("false")]
            public bool PrintRewardsSeparate { get; set; }

            [XmlSerializeDefault("false")]
            public bool PromptToRedeemRewards { get; set; }

            /// <summary>
            /// A short, so the binary form carries it as Int16. Its default of 14 appears in the
            /// attribute, the constructor and both XML methods.
            /// </summary>
            [XmlSerializeDefault("14")]
            public short RegistrationReminderDays { get; set; }

            [XmlSerializeDefault("false")]
            public bool RequireSwipeToAssociateAccount { get; set; }

            [XmlSerializeDefault("false")]
            public bool RequireSwipeToCreateAccount { get; set; }

            [XmlSerializeDefault("true")]
            public bool AddFooterToEmails { get; set; }

            /// <summary>
            /// Creates every object-valued field so none is null before reading. Also sets
            /// NewCardSwipesNeeded to 1, PrintMemberSummaryOnReceipt to true and
            /// RegistrationReminderDays to 14.
            /// </summary>
            public LoyaltyOptions11()
            {
                CustomerDisplayFields = new CustomerFieldOptions();
                NonMemberReceiptMessage = new GuestCheckMessage();
                OnlineRegistrationRequiredFields = new CustomerFieldOptions();
                OnlineRegistrationCustomerAttributes = new CustomerAttributeOptions();
                InStoreRegistrationRequiredFields = new CustomerFieldOptions();
                InStoreRegistrationCustomerAttributes = new CustomerAttributeOptions();

                // Starts as a plain base instance, which the binary Read keeps when the provider
                // is None or Syrator.
                ProviderOptions = new LoyaltyProviderOptions();

                NewCardSwipesNeeded = 1;
                PrintMemberSummaryOnReceipt = true;
                RegistrationReminderDays = 14;
            }

            /// <summary>
            /// Fields are read in the same order Write emits them, and the provider block is
            /// present only for providers other than None and Syrator.
            /// </summary>
            void ISerialize.Read(IReader reader)
            {
                // AdministratorEmail is the one field marked SerializeNull, and it is read with
                // the StringNull call that matches WriteStringNull.
                AdministratorEmail = reader.ReadStringNull();
                CustomerDisplayFields = reader.ReadObject<CustomerFieldOptions>();
                DailyCardUseLimit = reader.ReadByte();
                DefaultLoyaltyCardId = reader.ReadInt32();
                EnforceDailyCardUseLimit = reader.ReadBoolean();
                InStoreRegistrationRequiredFields = reader.ReadObject<CustomerFieldOptions>();
                InStoreRegistrationCustomerAttributes = reader.ReadObject<CustomerAttributeOptions>();
                // Any Int32 casts to the enum without error. A stored number that names no member
                // is neither None nor Syrator, so it takes the type-byte branch.
                LoyaltyProvider = (LoyaltyProvider)reader.ReadInt32();
                // For None and Syrator no type byte and no provider object are in the stream, so
                // ProviderOptions keeps its constructor value.
                if (LoyaltyProvider != LoyaltyProvider.None && LoyaltyProvider != LoyaltyProvider.Syrator)
                {
                    // Example: type byte 0 yields PaytronixLoyaltyOptions and 1 yields the base
                    // LoyaltyProviderOptions. Any other value, such as 2, throws
                    // InvalidDerivedTypeException before the remaining fields are read.
                    byte derivedType = reader.ReadByte();
                    switch (derivedType)
                    {
                        // Derived type: PaytronixLoyaltyOptions.
                        case 0:
                            ProviderOptions = reader.ReadObject<PaytronixLoyaltyOptions>();
                            break;

                        // Derived type: LoyaltyProviderOptions.
                        case 1:
                            ProviderOptions = reader.ReadObject<LoyaltyProviderOptions>();
                            break;

                        default:
                            throw new Syrator.Foundation.InvalidDerivedTypeException();
                    }
                }

                // Reading resumes here whether or not the provider block was present, because
                // Write skips the block under the same condition.
                NewCardSwipesNeeded = reader.ReadByte();
                NonMemberReceiptMessage = reader.ReadObject<GuestCheckMessage>();
                OnlineRegistrationRequiredFields = reader.ReadObject<CustomerFieldOptions>();
                OnlineRegistrationCustomerAttributes = reader.ReadObject<CustomerAttributeOptions>();
                PrintMemberSummaryOnReceipt = reader.ReadBoolean();
                PrintRewardsSeparate = reader.ReadBoolean();
                PromptToRedeemRewards = reader.ReadBoolean();
                RegistrationReminderDays = reader.ReadInt16();
                RequireSwipeToAssociateAccount = reader.ReadBoolean();
                RequireSwipeToCreateAccount = reader.ReadBoolean();
                AddFooterToEmails = reader.ReadBoolean();
            }

            /// <summary>
            /// Each field is written in the same order ISerialize.Read consumes it. Shifting one
            /// line makes every later value land in the wrong field on reading.
            /// </summary>
            void ISerialize.Write(IWriter writer)
            {
                writer.WriteStringNull(AdministratorEmail);
                writer.WriteObject(CustomerDisplayFields);
                writer.WriteByte(DailyCardUseLimit);
                writer.WriteInt32(DefaultLoyaltyCardId);
                writer.WriteBoolean(EnforceDailyCardUseLimit);
                writer.WriteObject(InStoreRegistrationRequiredFields);
                writer.WriteObject(InStoreRegistrationCustomerAttributes);
                writer.WriteInt32((int)LoyaltyProvider);
                if (LoyaltyProvider != LoyaltyProvider.None && LoyaltyProvider != LoyaltyProvider.Syrator)
                {
                    // The Paytronix test must come before the non-null test. A
                    // PaytronixLoyaltyOptions is also non-null, so with the checks swapped it
                    // would be tagged 1 and read back as the base type.
                    if (ProviderOptions is PaytronixLoyaltyOptions)
                    {
                    // Derived type: PaytronixLoyaltyOptions.
                        writer.WriteByte(0);
                    }
                    else if (ProviderOptions != null)
                    {
                    // Derived type: LoyaltyProviderOptions.
                        writer.WriteByte(1);
                    }
                    else
                    {
                        // For a provider other than None or Syrator, a null ProviderOptions cannot
                        // be written, because Read expects a type byte and an object to follow.
                        throw new Syrator.Foundation.InvalidDerivedTypeException();
                    }
                    // Written after the type byte so that Read can choose the class before reading
                    // the object.
                    writer.WriteObject(ProviderOptions);
                }
                // When the provider is None or Syrator, ProviderOptions is not written at all, so
                // its contents do not survive a binary round trip.
                writer.WriteByte(NewCardSwipesNeeded);
                writer.WriteObject(NonMemberReceiptMessage);
                writer.WriteObject(OnlineRegistrationRequiredFields);
                writer.WriteObject(OnlineRegistrationCustomerAttributes);
                writer.WriteBoolean(PrintMemberSummaryOnReceipt);
                writer.WriteBoolean(PrintRewardsSeparate);
                writer.WriteBoolean(PromptToRedeemRewards);
                writer.WriteInt16(RegistrationReminderDays);
                writer.WriteBoolean(RequireSwipeToAssociateAccount);
                writer.WriteBoolean(RequireSwipeToCreateAccount);
                writer.WriteBoolean(AddFooterToEmails);
            }

            /// <summary>
            /// Each field is found by element name. Scalar fields fall back to literals that match
            /// their XmlSerializeDefault attributes, and object fields fall back to their current
            /// instances.
            /// </summary>
            void Syrator.Foundation.IXmlSerialize.Read (Syrator.Foundation.IXmlReader reader)
            {
                AdministratorEmail = reader.ReadString("AdministratorEmail", AdministratorEmail);
                CustomerDisplayFields = reader.ReadObject<CustomerFieldOptions>("CustomerDisplayFields", CustomerDisplayFields);
                DailyCardUseLimit = reader.ReadByte("DailyCardUseLimit", 3);
                DefaultLoyaltyCardId = reader.ReadInt32("DefaultLoyaltyCardId", 0);
                EnforceDailyCardUseLimit = reader.ReadBoolean("EnforceDailyCardUseLimit", false);
                InStoreRegistrationRequiredFields = reader.ReadObject<CustomerFieldOptions>("InStoreRegistrationRequiredFields", InStoreRegistrationRequiredFields);
                // The container and item element names must match those passed to WriteObjectList
                // in the XML Write.
                InStoreRegistrationCustomerAttributes = reader.ReadObjectList<CustomerAttributeOptions, CustomerAttributeOption>("InStoreRegistrationCustomerAttributes", "InStoreRegistrationCustomerAttribute", InStoreRegistrationCustomerAttributes, Syrator.Foundation.XmlReadListOptions.None);
                LoyaltyProvider = reader.ReadEnum<LoyaltyProvider>("LoyaltyProvider", LoyaltyProvider.Syrator);
                // Unlike the binary form, this read does not depend on the provider value, so
                // ProviderOptions is read even for None or Syrator. Read is given XmlNameTypeMap,
                // and Write is given XmlTypeNameMap.
                ProviderOptions = reader.ReadObjectTyped("ProviderOptions", LoyaltyProviderOptions.XmlNameTypeMap, ProviderOptions);
                NewCardSwipesNeeded = reader.ReadByte("NewCardSwipesNeeded", 1);
                NonMemberReceiptMessage = reader.ReadObject<GuestCheckMessage>("NonMemberReceiptMessage", NonMemberReceiptMessage);
                OnlineRegistrationRequiredFields = reader.ReadObject<CustomerFieldOptions>("OnlineRegistrationRequiredFields", OnlineRegistrationRequiredFields);
                OnlineRegistrationCustomerAttributes = reader.ReadObjectList<CustomerAttributeOptions, CustomerAttributeOption>("OnlineRegistrationCustomerAttributes", "OnlineRegistrationCustomerAttribute", OnlineRegistrationCustomerAttributes, Syrator.Foundation.XmlReadListOptions.None);
                PrintMemberSummaryOnReceipt = reader.ReadBoolean("PrintMemberSummaryOnReceipt", true);
                PrintRewardsSeparate = reader.ReadBoolean("PrintRewardsSeparate", false);
                PromptToRedeemRewards = reader.ReadBoolean("PromptToRedeemRewards", false);
                RegistrationReminderDays = reader.ReadInt16("RegistrationReminderDays", 14);
                RequireSwipeToAssociateAccount = reader.ReadBoolean("RequireSwipeToAssociateAccount", false);
                RequireSwipeToCreateAccount = reader.ReadBoolean("RequireSwipeToCreateAccount", false);
                AddFooterToEmails = reader.ReadBoolean("AddFooterToEmails", true);
            }

            /// <summary>
            /// Passes the same default literal as the XML Read for every scalar field, for example
            /// 1 for NewCardSwipesNeeded. Keep these literals, the Read literals and the attributes
            /// in step.
            /// </summary>
            void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
            {
                writer.WriteString("AdministratorEmail", AdministratorEmail);
                writer.WriteObject("CustomerDisplayFields", CustomerDisplayFields);
                writer.WriteByte("DailyCardUseLimit", DailyCardUseLimit, 3);
                writer.WriteInt32("DefaultLoyaltyCardId", DefaultLoyaltyCardId, 0);
                writer.WriteBoolean("EnforceDailyCardUseLimit", EnforceDailyCardUseLimit, false);
                writer.WriteObject("InStoreRegistrationRequiredFields", InStoreRegistrationRequiredFields);
                writer.WriteObjectList("InStoreRegistrationCustomerAttributes", "InStoreRegistrationCustomerAttribute", InStoreRegistrationCustomerAttributes);
                writer.WriteEnum("LoyaltyProvider", LoyaltyProvider, LoyaltyProvider.Syrator);
                // Written whatever the provider is, matching the unconditional typed read.
                writer.WriteObjectTyped("ProviderOptions", LoyaltyProviderOptions.XmlTypeNameMap, ProviderOptions);
                writer.WriteByte("NewCardSwipesNeeded", NewCardSwipesNeeded, 1);
                writer.WriteObject("NonMemberReceiptMessage", NonMemberReceiptMessage);
                writer.WriteObject("OnlineRegistrationRequiredFields", OnlineRegistrationRequiredFields);
                writer.WriteObjectList("OnlineRegistrationCustomerAttributes", "OnlineRegistrationCustomerAttribute", OnlineRegistrationCustomerAttributes);
                writer.WriteBoolean("PrintMemberSummaryOnReceipt", PrintMemberSummaryOnReceipt, true);
                writer.WriteBoolean("PrintRewardsSeparate", PrintRewardsSeparate, false);
                writer.WriteBoolean("PromptToRedeemRewards", PromptToRedeemRewards, false);
                writer.WriteInt16("RegistrationReminderDays", RegistrationReminderDays, 14);
                writer.WriteBoolean("RequireSwipeToAssociateAccount", RequireSwipeToAssociateAccount, false);
                writer.WriteBoolean("RequireSwipeToCreateAccount", RequireSwipeToCreateAccount, false);
                writer.WriteBoolean("AddFooterToEmails", AddFooterToEmails, true);
            }
        }
    }
}
