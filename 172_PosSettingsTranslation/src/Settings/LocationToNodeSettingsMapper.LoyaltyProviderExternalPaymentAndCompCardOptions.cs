namespace Pos.Settings.Translation.Settings
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides a mechanism for translation from location settings to node settings.
    /// </summary>
    public partial class LocationToNodeSettingsMapper
    {
        /// <summary>
        /// Creates a <see cref="GivexLoyaltyProviderOptions"/> object that is a clone of the
        /// given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="GivexLoyaltyProviderOptions"/> object that is a clone of the
        /// given <paramref name="setting" />.
        /// </returns>
        private GivexLoyaltyProviderOptions CreateGivexLoyaltyProviderOptions(Pos.GivexLoyaltyProviderOptions setting)
        {
            // The owned factory ties the new object to this mapper. All options objects below are
            // created this way, except the searchable-field and customer-field objects, which are
            // built with new.
            var translated = this.CreateOwnedSettingsObject<GivexLoyaltyProviderOptions>();
            translated.Address1 = setting.Address1;
            translated.Address2 = setting.Address2;
            var loyaltyDiscounts = new List<GivexLoyaltyDiscount>();
            foreach (var loyaltyDiscount in setting.LoyaltyDiscounts)
            {
                // Each discount is created through the keyed factory with the source Id, so the
                // copy keeps the source item's identity. Plain property copying would not do that.
                // An empty source list produces an empty list, not null.
                var clonedLoyaltyDiscount = this.CreateKeyedSettingsObject<GivexLoyaltyDiscount>(loyaltyDiscount.Id);
                clonedLoyaltyDiscount.DiscountId = loyaltyDiscount.DiscountId;
                clonedLoyaltyDiscount.PointValue = loyaltyDiscount.PointValue;
                loyaltyDiscounts.Add(clonedLoyaltyDiscount);
            }

            // A new list is assigned, so the translated options never share the source collection
            // instance.
            translated.LoyaltyDiscounts = loyaltyDiscounts;

            var cardNumberRanges = new List<GivexCardNumberRange>();
            foreach (var cardNumberRange in setting.CardNumberRanges)
            {
                // Ranges are keyed by the source Id just like the discounts. Bottom and Top are
                // copied unchecked, so a range with Bottom greater than Top passes through
                // unchanged.
                var cardNumberRangeTranslation = this.CreateKeyedSettingsObject<GivexCardNumberRange>(cardNumberRange.Id);
                cardNumberRangeTranslation.Bottom = cardNumberRange.Bottom;
                cardNumberRangeTranslation.Top = cardNumberRange.Top;
                cardNumberRanges.Add(cardNumberRangeTranslation);
            }

            translated.CardNumberRanges = cardNumberRanges;
            translated.Password = setting.Password;
            translated.Port1 = setting.Port1;
            translated.Port2 = setting.Port2;
            // An unknown redemption type makes GetGivexRedemptionType throw, so the Givex
            // translation fails as a whole.
            translated.RedemptionType = GetGivexRedemptionType(setting.RedemptionType);
            translated.ShowAccountBalanceOnCustomerAssign = setting.ShowAccountBalanceOnCustomerAssign;
            translated.ShowRewardsOnCustomerAssign = setting.ShowRewardsOnCustomerAssign;
            translated.Username = setting.Username;
            return translated;
        }

        /// <summary>
        /// Creates a <see cref="HeartlandLoyaltyProviderOptions"/> object that is a clone of the
        /// given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="HeartlandLoyaltyProviderOptions"/> object that is a clone of the
        /// given <paramref name="setting" />.
        /// </returns>
        private HeartlandLoyaltyProviderOptions CreateHeartlandLoyaltyProviderOptions(Pos.HeartlandLoyaltyProviderOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<HeartlandLoyaltyProviderOptions>();
            translated.Address1 = setting.Address1;
            translated.Address2 = setting.Address2;
            translated.DeviceId = setting.DeviceId;
            translated.ECommerceDeviceId = setting.ECommerceDeviceId;
            translated.ECommerceLicenseId = setting.ECommerceLicenseId;
            translated.ECommercePassword = setting.ECommercePassword;
            translated.ECommerceSiteId = setting.ECommerceSiteId;
            translated.ECommerceUsername = setting.ECommerceUsername;
            translated.LicenseId = setting.LicenseId;
            var loyaltyDiscounts = new List<HeartlandLoyaltyDiscount>();
            foreach (var loyaltyDiscount in setting.LoyaltyDiscounts)
            {
                // Keyed by the source Id so each translated discount matches its source entry; an
                // empty source list yields an empty list.
                var clonedLoyaltyDiscount = this.CreateKeyedSettingsObject<HeartlandLoyaltyDiscount>(loyaltyDiscount.Id);
                clonedLoyaltyDiscount.DiscountId = loyaltyDiscount.DiscountId;
                clonedLoyaltyDiscount.PointValue = loyaltyDiscount.PointValue;
                loyaltyDiscounts.Add(clonedLoyaltyDiscount);
            }

            translated.LoyaltyDiscounts = loyaltyDiscounts;
            translated.Password = setting.Password;
            translated.ShowAccountBalanceOnCustomerAssign = setting.ShowAccountBalanceOnCustomerAssign;
            translated.ShowRewardsOnCustomerAssign = setting.ShowRewardsOnCustomerAssign;
            translated.SiteId = setting.SiteId;
            translated.Username = setting.Username;
            return translated;
        }

        /// <summary>
        /// Creates a <see cref="PaytronixLoyaltyProviderOptions"/> object that is a clone of the
        /// given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="PaytronixLoyaltyProviderOptions"/> object that is a clone of the
        /// given <paramref name="setting" />.
        /// </returns>
        private PaytronixLoyaltyProviderOptions CreatePaytronixLoyaltyProviderOptions(Pos.PaytronixLoyaltyOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<PaytronixLoyaltyProviderOptions>();
            // This is built with a plain object initializer, not the owned factory, so it is a
            // nested value rather than a settings object created by the mapper.
            translated.SearchableFields = CreateAccountSearchableFields(setting.SearchableFields);
            translated.ApplyAllRewardsPerk = setting.ApplyAllRewardsPerk;
            translated.ApplyStoredValuePerk = setting.ApplyStoredValuePerk;
            translated.DefaultLoyaltyItemId = setting.DefaultLoyaltyItemId;
            translated.MerchantId = setting.MerchantId;
            translated.Password = setting.Password;
            translated.PrintMemberSummaryOnReceipt = setting.PrintMemberSummaryOnReceipt;
            translated.ShowBalanceInquiryWhenAssigned = setting.ShowBalanceInquiryWhenAssigned;
            translated.ShowCheckinsQueryButton = setting.ShowCheckinsQueryButton;
            translated.StoreCode = setting.StoreCode;
            translated.Url = setting.Url;
            translated.Username = setting.Username;
            return translated;
        }

        /// <summary>
        /// Creates a new <see cref="FenletecLoyaltyProviderOptions" /> object that is a
        /// clone of the given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="FenletecLoyaltyProviderOptions" /> object that is a clone of the
        /// given <paramref name="setting" />.
        /// </returns>
        private FenletecLoyaltyProviderOptions CreateFenletecLoyaltyProviderOptions(Pos.FenletecLoyaltyProviderOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<FenletecLoyaltyProviderOptions>();
            translated.BaseUrl1 = setting.BaseUrl1;
            translated.BaseUrl2 = setting.BaseUrl2;
            translated.DiscountId = setting.DiscountId;
            translated.LocationKey = setting.LocationKey;
            // Timeout is copied as it stands; no range or unit conversion is applied here.
            translated.Timeout = setting.Timeout;

            return translated;
        }

        /// <summary>
        /// Creates a new <see cref="RelevantLoyaltyProviderOptions" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="RelevantLoyaltyProviderOptions" />.
        /// </returns>
        private RelevantLoyaltyProviderOptions CreateRelevantLoyaltyProviderOptions(Pos.RelevantLoyaltyProviderOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<RelevantLoyaltyProviderOptions>();
            translated.BaseUrl = setting.BaseUrl;
            translated.ApiKey = setting.ApiKey;
            translated.DiscountId = setting.DiscountId;

            return translated;
        }

        /// <summary>
        /// Creates a new <see cref="GardatraLoyaltyProviderOptions" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="GardatraLoyaltyProviderOptions" />.
        /// </returns>
        private GardatraLoyaltyProviderOptions CreateGardatraLoyaltyProviderOptions(Pos.GardatraLoyaltyProviderOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<GardatraLoyaltyProviderOptions>();
            translated.BaseUrl = setting.BaseUrl;
            translated.ApiKey = setting.ApiKey;

            return translated;
        }

        /// <summary>
        /// Creates a new <see cref="SessionMLoyaltyProviderOptions" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="SessionMLoyaltyProviderOptions" />.
        /// </returns>
        private SessionMLoyaltyProviderOptions CreateSessionMLoyaltyProviderOptions(Pos.SessionMLoyaltyProviderOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<SessionMLoyaltyProviderOptions>();
            translated.BaseUrl = setting.BaseUrl;
            translated.ClientID = setting.ClientID;
            translated.StoreID = setting.StoreID;
            translated.APIKey = setting.APIKey;
            translated.ClientSecret = setting.ClientSecret;
            translated.DiscountId = setting.DiscountId;
            translated.OfflineDiscountId = setting.OfflineDiscountId;
            translated.OfflineDiscountMessage = setting.OfflineDiscountMessage;
            translated.QrCodeUrlOverride = setting.QrCodeUrlOverride;
            return translated;
        }

        /// <summary>
        /// Creates a new <see cref="FenviviaLoyaltyProviderOptions" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="FenviviaLoyaltyProviderOptions" />.
        /// </returns>
        private FenviviaLoyaltyProviderOptions CreateFenviviaLoyaltyProviderOptions(Pos.FenviviaLoyaltyProviderOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<FenviviaLoyaltyProviderOptions>();
            translated.EndpointUrl = setting.EndpointUrl;
            translated.RetailerId = setting.RetailerId;
            translated.StoreId = setting.StoreId;
            translated.DefaultDiscountId = setting.DefaultDiscountId;
            // Retry count and interval are passed through unvalidated, so zero or negative values
            // reach the node as they are.
            translated.MaxRetryAttempts = setting.MaxRetryAttempts;
            translated.RetryIntervalSeconds = setting.RetryIntervalSeconds;

            return translated;
        }

        /// <summary>
        /// Creates an <see cref="AccountSearchableFields"/> object that is a clone
        /// of the given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// An <see cref="AccountSearchableFields"/> object that is a clone
        /// of the given <paramref name="setting" />.
        /// </returns>
        private static AccountSearchableFields CreateAccountSearchableFields(Pos.AccountSearchableFields setting)
        {
            // Every field is copied one-for-one. A new field added to the source type is dropped
            // unless it is added here.
            return new AccountSearchableFields
            {
                CardNumber = setting.CardNumber,
                EmailAddress = setting.EmailAddress,
                FirstName = setting.FirstName,
                LastName = setting.LastName,
                PhoneNumber = setting.PhoneNumber,
                PostalCode = setting.PostalCode,
                Username = setting.Username
            };
        }

        /// <summary>
        /// Creates a new <see cref="CustomerFieldOptions" /> object that is a clone
        /// of the given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A new <see cref="CustomerFieldOptions" /> object that is a clone
        /// of the given <paramref name="setting" />.
        /// </returns>
        private static CustomerFieldOptions CreateCustomerFieldOptions(Pos.CustomerFieldOptions setting)
        {
            // The source BirthDate is copied to a property spelled Birthdate on the target, so a
            // rename search on either name misses the other.
            return new CustomerFieldOptions
            {
                Address = setting.Address,
                Birthdate = setting.BirthDate,
                EmailAddress = setting.EmailAddress,
                FirstName = setting.FirstName,
                Gender = setting.Gender,
                LastName = setting.LastName,
                Payments = setting.Payments,
                PhoneNumber = setting.PhoneNumber
            };
        }

        /// <summary>
        /// Gets the corresponding <see cref="LoyaltyProvider" />
        /// for the given <paramref name="value" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The corresponding <see cref="LoyaltyProvider" />
        /// for the given <paramref name="value" />.
        /// </returns>
        private static LoyaltyProvider GetLoyaltyProvider(Pos.LoyaltyProvider value)
        {
            switch (value)
            {
                case Pos.LoyaltyProvider.Fenvivia:
                    return LoyaltyProvider.Fenvivia;
                case Pos.LoyaltyProvider.Heartland:
                    return LoyaltyProvider.Heartland;
                case Pos.LoyaltyProvider.Paytronix:
                    return LoyaltyProvider.Paytronix;
                case Pos.LoyaltyProvider.Fenletec:
                    return LoyaltyProvider.Fenletec;
                case Pos.LoyaltyProvider.Givex:
                    return LoyaltyProvider.Givex;
                case Pos.LoyaltyProvider.Vouchagraph:
                    return LoyaltyProvider.Vouchagraph;
                case Pos.LoyaltyProvider.None:
                    return LoyaltyProvider.None;
                case Pos.LoyaltyProvider.Relevant:
                    return LoyaltyProvider.Relevant;
                case Pos.LoyaltyProvider.Gardatra:
                    return LoyaltyProvider.Gardatra;
                case Pos.LoyaltyProvider.StoredPaymentFirst:
                    return LoyaltyProvider.StoredPaymentFirst;
                case Pos.LoyaltyProvider.StoredPaymentOnly:
                    return LoyaltyProvider.StoredPaymentOnly;
                case Pos.LoyaltyProvider.Syrator:
                    return LoyaltyProvider.Syrator;
                case Pos.LoyaltyProvider.Beanstalk:
                    return LoyaltyProvider.Beanstalk;
                case Pos.LoyaltyProvider.SessionM:
                    return LoyaltyProvider.SessionM;
                default:
                    // Every source value needs its own case, including None. A value added to
                    // Pos.LoyaltyProvider without a case here fails the whole translation rather
                    // than mapping to None.
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.LoyaltyProvider>(value);
            }
        }
        /// <summary>
        /// Creates an <see cref="ExternalPaymentOptions" />
        /// object that is a clone of the given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// An <see cref="ExternalPaymentOptions" />
        /// object that is a clone of the given <paramref name="setting" />.
        /// </returns>
        private ExternalPaymentOptions CreateExternalPaymentOptions(Pos.ExternalPaymentOptions setting)
        {
            // Processor is translated before the options are built, so an unknown processor throws
            // before any options are cast.
            var translated = this.CreateOwnedSettingsObject<ExternalPaymentOptions>();
            translated.Processor = GetExternalPaymentProcessor(setting.Processor);

            // Processor None leaves this null, so the node settings carry no processor options,
            // whatever the source's ProcessorOptions holds.
            ExternalPaymentProcessorOptions translatedProcessorOptions = default(ExternalPaymentProcessorOptions);
            // This switch is on the source Processor value, not on translated.Processor. Line 319
            // has already thrown for an unknown value, so the default branch here can only be
            // reached if the two switches fall out of step.
            switch (setting.Processor)
            {
                case Pos.ExternalProcessorType.LevelUp:
                    // The cast assumes ProcessorOptions holds the LevelUp type whenever Processor
                    // is LevelUp; any other runtime type makes the cast throw InvalidCastException
                    // instead of the invalid-enum error.
                    translatedProcessorOptions = this.CreateLevelUpExternalPaymentOptions((Pos.LevelUpExternalOptions)setting.ProcessorOptions);
                    break;
                case Pos.ExternalProcessorType.Fenletec:
                    translatedProcessorOptions = CreateFenletecPaymentsExternalOptions((Pos.FenletecExternalPaymentOptions)setting.ProcessorOptions);
                    break;
                case Pos.ExternalProcessorType.None:
                    break;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ExternalProcessorType>(setting.Processor);
            }

            translated.ProcessorOptions = translatedProcessorOptions;
            return translated;
        }
        /// <summary>
        /// Creates a <see cref="LevelUpExternalPaymentOptions" /> object
        /// that is a clone of the given <paramref name="setting" />..
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="LevelUpExternalPaymentOptions" />
        /// object that is a clone of the given <paramref name="setting" />.
        /// </returns>
        private LevelUpExternalPaymentOptions CreateLevelUpExternalPaymentOptions(Pos.LevelUpExternalOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<LevelUpExternalPaymentOptions>();
            translated.DiscountId = setting.DiscountId;
            translated.ExemptedItemGroupId = setting.ExemptedItemGroupId;
            translated.LocationId = setting.LocationId;
            translated.MerchantToken = setting.MerchantToken;
            translated.Url = setting.Url;
            return translated;
        }

        /// <summary>
        /// Builds the Fenletec Payments options for the node. Only PayPalTenderId is carried over.
        /// </summary>
        private FenletecExternalPaymentOptions CreateFenletecPaymentsExternalOptions(Pos.FenletecExternalPaymentOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<FenletecExternalPaymentOptions>();
            translated.PayPalTenderId = setting.PayPalTenderId;
            return translated;
        }

        /// <summary>
        /// Gets the corresponding <see cref="ExternalPaymentProcessor" />
        /// for the given <paramref name="value" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The corresponding <see cref="ExternalPaymentProcessor" />
        /// for the given <paramref name="value" />.
        /// </returns>
        private ExternalPaymentProcessor GetExternalPaymentProcessor(Pos.ExternalProcessorType value)
        {
            switch (value)
            {
                case Pos.ExternalProcessorType.LevelUp:
                    return ExternalPaymentProcessor.LevelUp;
                case Pos.ExternalProcessorType.FenletecPayments:
                    return ExternalPaymentProcessor.FenletecPayments;
                case Pos.ExternalProcessorType.None:
                    return ExternalPaymentProcessor.None;
                case Pos.ExternalProcessorType.Fenletec:
                    return ExternalPaymentProcessor.Fenletec;
                default:
                    // An unknown processor throws here, before CreateExternalPaymentOptions
                    // reaches its own switch.
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.ExternalProcessorType>(value);
            }
        }

        /// <summary>
        /// Creates a <see cref="CompCardOptions" />
        /// object that is a clone of the given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="CompCardOptions" />
        /// object that is a clone of the given <paramref name="setting" />.
        /// </returns>
        internal CompCardOptions CreateCompCardOptions(Pos.CompCardOptions setting)
        {
            // Provider is translated first, and the switch below reads the translated value.
            var translated = this.CreateOwnedSettingsObject<CompCardOptions>();
            translated.Provider = GetCompCardProvider(setting.CompCardProvider);

            // Provider None leaves ProviderOptions null even when the source carries options.
            CompCardProviderOptions translatedProviderOptions = null;
            // Unlike the external payment mapping, this switches on the already translated
            // provider. A source value that GetCompCardProvider does not know has thrown before
            // this point, so the default branch only fires when a target provider is added without
            // a case here.
            switch (translated.Provider)
            {
                case CompCardProvider.Paytronix:
                    // The cast requires ProviderOptions to be the Paytronix comp-card type
                    // whenever the provider is Paytronix; a mismatch throws InvalidCastException.
                    translatedProviderOptions = this.CreatePaytronixCompCardProviderOptions((Pos.PaytronixCompCardProviderOptions)setting.ProviderOptions);
                    break;
                case CompCardProvider.None:
                    break;
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException<CompCardProvider>(translated.Provider);
            }

            translated.ProviderOptions = translatedProviderOptions;
            return translated;
        }

        /// <summary>
        /// Gets the corresponding <see cref="CompCardProvider" />
        /// for the given <paramref name="value" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The corresponding <see cref="CompCardProvider" />
        /// for the given <paramref name="value" />.
        /// </returns>
        private CompCardProvider GetCompCardProvider(Pos.CompCardProvider value)
        {
            switch (value)
            {
                case Pos.CompCardProvider.None:
                    return CompCardProvider.None;
                case Pos.CompCardProvider.Paytronix:
                    return CompCardProvider.Paytronix;
                default:
                    // Only None and Paytronix are accepted. Any other comp-card provider stops the
                    // translation with this exception.
                    throw MapperUtilities.CreateInvalidEnumValueException<Pos.CompCardProvider>(value);
            }
        }

        /// <summary>
        /// Creates a <see cref="PaytronixCompCardProviderOptions" />
        /// object that is a clone of the given <paramref name="setting" />.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <returns>
        /// A <see cref="PaytronixCompCardProviderOptions" />
        /// object that is a clone of the given <paramref name="setting" />.
        /// </returns>
        private PaytronixCompCardProviderOptions CreatePaytronixCompCardProviderOptions(Pos.PaytronixCompCardProviderOptions setting)
        {
            var translated = this.CreateOwnedSettingsObject<PaytronixCompCardProviderOptions>();
            translated.DefaultActivationItemId = setting.DefaultActivationItemId;
            translated.MerchantId = setting.MerchantId;
            translated.Password = setting.Password;
            translated.PrintMemberSummaryOnReceipt = setting.PrintMemberSummaryOnReceipt;
            translated.StoreCode = setting.StoreCode;
            translated.Url = setting.Url;
            translated.Username = setting.Username;
            return translated;
        }
    }
}
