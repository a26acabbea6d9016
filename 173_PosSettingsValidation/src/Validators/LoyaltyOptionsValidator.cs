/*
 * Checks a loyalty settings node by switching on its selected provider and running one
 * provider-specific routine over that provider's options object. Problems are recorded through
 * AddSimpleValidationMessage or AddIdNotFoundError. Every check is a separate if, so one pass can
 * report several errors and warnings rather than stopping at the first. Discount ids are resolved
 * with ValidationContext.GetKeyedSettingsObject against the node settings' Discounts collection,
 * and a null result is treated as a missing discount. The helpers CheckForActiveDefaultCard and
 * CheckForRequiredButNotVisibleField are used by ValidateSyratorLoyaltyOptions.
 */
using System;
using System.Linq;
using Syrator;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// Target must be a LoyaltyOptions. The LoyaltyOptions property uses an 'as' cast, and
    /// ValidateCore reads Provider from it without a null check.
    /// </summary>
    internal class LoyaltyOptionsValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Gets the target loyalty options to be validated.
        /// </summary>
        private LoyaltyOptions LoyaltyOptions => Target as LoyaltyOptions;


        public LoyaltyOptionsValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <summary>
        /// Validates an optional default card reference. A null id means no default card and adds
        /// nothing. Otherwise the id is looked up by key in the node settings' LoyaltyCards, and a
        /// missing card or an inactive card each yields an error.
        /// </summary>
        private void CheckForActiveDefaultCard(int? loyaltyCardId)
        {
            if (!loyaltyCardId.HasValue) return;

            var defaultLoyaltyCard = ValidationContext.GetKeyedSettingsObject<LoyaltyCard>(i => i.LoyaltyCards, loyaltyCardId.Value);
            if (defaultLoyaltyCard == null)
            {
                AddSimpleValidationMessage(ValidationMessages.SelectedDefaultCardTypeDoesNotExist, ValidationMessageSeverity.Error);
            }
            // The non-null guard keeps this check from running for a missing card, so at most one
            // of the two errors is added.
            if (defaultLoyaltyCard != null && defaultLoyaltyCard.IsActive == false)
            {
                AddSimpleValidationMessage(ValidationMessages.SelectedDefaultCardTypeIsNotActive, ValidationMessageSeverity.Error);
            }

        }

        /// <summary>
        /// Adds a warning, not an error, when isRequired is true and isDisplayed is false.
        /// fieldCaption is formatted into the message, so a required but hidden Birthdate gives the
        /// FieldIsRequiredButNotVisible text with "Birthdate".
        /// </summary>
        private void CheckForRequiredButNotVisibleField(bool isRequired, bool isDisplayed, string fieldCaption)
        {
            if (isRequired && !isDisplayed)
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.FieldIsRequiredButNotVisible, fieldCaption), ValidationMessageSeverity.Warning);
            }
        }

        /// <summary>
        /// All five fields are mandatory. For each address, the else-if means a blank value gets
        /// only the required message, and the URL format check runs only on non-blank text.
        /// Uri.IsWellFormedUriString with UriKind.Absolute rejects relative text such as "/api".
        /// </summary>
        private void ValidateBeanstalkLoyaltyOptions(BeanstalkLoyaltyProviderOptions providerOptions)
        {
            if (string.IsNullOrWhiteSpace(providerOptions.Address1))
            {
                AddSimpleValidationMessage(ValidationMessages.Address1Required, ValidationMessageSeverity.Error);
            }
            else if (!Uri.IsWellFormedUriString(providerOptions.Address1, UriKind.Absolute))
            {
                // The field name is passed as literal text, so renaming the property does not
                // change what the message says.
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "Address1"), ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.Address2))
            {
                AddSimpleValidationMessage(ValidationMessages.Address2Required, ValidationMessageSeverity.Error);
            }
            else if (!Uri.IsWellFormedUriString(providerOptions.Address2, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "Address2"), ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.CustomerKey))
            {
                AddSimpleValidationMessage(ValidationMessages.CustomerKeyRequired, ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.Password))
            {
                AddSimpleValidationMessage(ValidationMessages.PasswordRequired, ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.Username))
            {
                AddSimpleValidationMessage(ValidationMessages.UsernameRequired, ValidationMessageSeverity.Error);
            }
        }

        /// <summary>
        /// Compares each flag in InStoreRegistrationRequiredFields with the same-named flag in
        /// CustomerDisplayFields. It then checks the default loyalty card and finally the
        /// administrator email.
        /// </summary>
        private void ValidateSyratorLoyaltyOptions(SyratorLoyaltyProviderOptions providerOptions)
        {
            var fields = providerOptions.InStoreRegistrationRequiredFields;
            var displayFields = providerOptions.CustomerDisplayFields;

            //Verify that the field which is required are not hidden.
            CheckForRequiredButNotVisibleField(fields.Address, displayFields.Address, "Address");
            CheckForRequiredButNotVisibleField(fields.Birthdate, displayFields.Birthdate, "Birthdate");
            CheckForRequiredButNotVisibleField(fields.EmailAddress, displayFields.EmailAddress, "Email address");
            CheckForRequiredButNotVisibleField(fields.FirstName, displayFields.FirstName, "First name");
            CheckForRequiredButNotVisibleField(fields.Gender, displayFields.Gender, "Gender");
            CheckForRequiredButNotVisibleField(fields.LastName, displayFields.LastName, "Last name");
            CheckForRequiredButNotVisibleField(fields.Payments, displayFields.Payments, "Payments");
            CheckForRequiredButNotVisibleField(fields.PhoneNumber, displayFields.PhoneNumber, "Phone number");

            CheckForActiveDefaultCard(providerOptions.DefaultLoyaltyCardId);

            // The administrator email is checked only when the email display field is on and the
            // value is not blank. A blank value is allowed, but a non-blank one must pass
            // EmailHelper.ValidateAddress.
            if (displayFields.EmailAddress && !string.IsNullOrWhiteSpace(providerOptions.AdministratorEmail) &&
                !EmailHelper.ValidateAddress(providerOptions.AdministratorEmail))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidEmailAddress, providerOptions.AdministratorEmail), ValidationMessageSeverity.Error);
            }
        }
        /// <summary>
        /// Picks one routine by Provider and casts ProviderOptions to that provider's options type.
        /// The direct cast throws InvalidCastException if the object is of another type; it does
        /// not skip validation.
        /// </summary>
        protected override void ValidateCore()
        {
            switch (LoyaltyOptions.Provider)
            {
                case LoyaltyProvider.Syrator:
                    ValidateSyratorLoyaltyOptions((SyratorLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                // For the Conductor provider, ProviderOptions must be a
                // FenviviaLoyaltyProviderOptions, or the cast throws.
                case LoyaltyProvider.Conductor:
                    ValidateFenviviaLoyaltyOptions((FenviviaLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                case LoyaltyProvider.Givex:
                    ValidateGivexLoyaltyOptions((GivexLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                case LoyaltyProvider.Heartland:
                    ValidateHeartlandLoyaltyOptions((HeartlandLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                case LoyaltyProvider.Fenletec:
                    ValidateFenletecLoyaltyOptions((FenletecLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                case LoyaltyProvider.Relevant:
                    ValidateRelevantLoyaltyOptions((RelevantLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                case LoyaltyProvider.Gardatra:
                    ValidateGardatraLoyaltyOptions((GardatraLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                case LoyaltyProvider.SessionM:
                    ValidateSessionMLoyaltyOptions((SessionMLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                case LoyaltyProvider.Beanstalk:
                    ValidateBeanstalkLoyaltyOptions((BeanstalkLoyaltyProviderOptions)LoyaltyOptions.ProviderOptions);
                    break;
                // A provider value without a case here adds no messages.
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs ValidateChildCollection over LoyaltyDiscounts, keying each entry's DiscountId into
        /// the settings' Discounts collection and passing the property name and
        /// DataType.GivexLoyaltyDiscount for its messages. It then applies rules that depend on
        /// RedemptionType, and finally checks the connection fields.
        /// </summary>
        private void ValidateGivexLoyaltyOptions(GivexLoyaltyProviderOptions providerOptions)
        {
            ValidateChildCollection<GivexLoyaltyDiscount, Discount>(providerOptions.LoyaltyDiscounts,
                (i => i.DiscountId),
                (i => i.Discounts),
                nameof(GivexLoyaltyDiscount.DiscountId), DataType.GivexLoyaltyDiscount);

            // Deleted entries are excluded from every rule below. The list is materialized because
            // it is both counted and enumerated.
            var notDeletedLoyaltyDiscounts = providerOptions.LoyaltyDiscounts.WhereNotDeleted().ToList();

            // Discount redemption allows at most one live discount. Two or more non-deleted
            // entries add a single error, however many there are.
            if (providerOptions.RedemptionType == GivexRedemptionType.Discount && notDeletedLoyaltyDiscounts.Count > 1)
            {
                AddSimpleValidationMessage(ValidationMessages.GivexRedemptionTypeDiscountLimitError, ValidationMessageSeverity.Error);
            }

            foreach (var notDeletedLoyaltyDiscount in notDeletedLoyaltyDiscounts)
            {
                // Point values are range-checked only for PointValue redemption. A value of 0 or
                // below fails, as does any value above GivexLoyaltyDiscount.MaxValuePoint.
                if (providerOptions.RedemptionType == GivexRedemptionType.PointValue)
                {
                    if (notDeletedLoyaltyDiscount.PointValue <= 0)
                    {
                        AddSimpleValidationMessage(ValidationMessages.PointValueZero, ValidationMessageSeverity.Error);
                    }
                    if (notDeletedLoyaltyDiscount.PointValue > GivexLoyaltyDiscount.MaxValuePoint)
                    {
                        AddSimpleValidationMessage(
                            string.Format(ValidationMessages.PointValueIsTooLarge, GivexLoyaltyDiscount.MaxValuePoint),
                            ValidationMessageSeverity.Error);
                    }
                }

                // A DiscountId that matches no discount adds nothing here. A found discount is
                // checked for fit before it is checked for activity.
                var discount = ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, notDeletedLoyaltyDiscount.DiscountId);
                if (discount != null)
                {
                    // The discount's entry mode must match the redemption type. PointValue needs a
                    // discount without an entered amount, Discount needs one with an entered
                    // amount, and neither accepts name or percent entry. Because of the else-if,
                    // an unfit discount that is also inactive reports only
                    // DiscountNotValidForGivex.
                    if ((providerOptions.RedemptionType == GivexRedemptionType.PointValue && discount.MustEnterAmount) ||
                       (providerOptions.RedemptionType == GivexRedemptionType.Discount && discount.MustEnterAmount == false) ||
                        discount.MustEnterName ||
                        discount.MustEnterPercent)
                    {
                        AddSimpleValidationMessage(
                            string.Format(ValidationMessages.DiscountNotValidForGivex, discount.Name),
                            ValidationMessageSeverity.Error);
                    }
                    else if (!discount.IsActive)
                    {
                        AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotActive, discount.Name), ValidationMessageSeverity.Error);
                    }
                }
            }

            // The addresses follow the same rule as in ValidateBeanstalkLoyaltyOptions: required
            // first, then a well-formed absolute URI.
            if (string.IsNullOrWhiteSpace(providerOptions.Address1))
            {
                AddSimpleValidationMessage(ValidationMessages.Address1Required, ValidationMessageSeverity.Error);
            }
            else if (!Uri.IsWellFormedUriString(providerOptions.Address1, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "Address1"), ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.Address2))
            {
                AddSimpleValidationMessage(ValidationMessages.Address2Required, ValidationMessageSeverity.Error);
            }
            else if (!Uri.IsWellFormedUriString(providerOptions.Address2, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "Address2"), ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.Password))
            {
                AddSimpleValidationMessage(ValidationMessages.PasswordRequired, ValidationMessageSeverity.Error);
            }
            // Valid ports are 1 through 65535, so 0 and 65536 both fail. Both ports share the
            // InvalidPort text, so two bad ports add two identical messages.
            if (providerOptions.Port1 <= 0 || providerOptions.Port1 > 65535)
            {
                AddSimpleValidationMessage(ValidationMessages.InvalidPort, ValidationMessageSeverity.Error);
            }
            if (providerOptions.Port2 <= 0 || providerOptions.Port2 > 65535)
            {
                AddSimpleValidationMessage(ValidationMessages.InvalidPort, ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.Username))
            {
                AddSimpleValidationMessage(ValidationMessages.UsernameRequired, ValidationMessageSeverity.Error);
            }
        }

        /// <summary>
        /// Unlike ValidateGivexLoyaltyOptions, every non-deleted discount's point value is
        /// range-checked against HeartlandLoyaltyDiscount.MaxValuePoint. There is no redemption
        /// type and no limit on the number of discounts.
        /// </summary>
        private void ValidateHeartlandLoyaltyOptions(HeartlandLoyaltyProviderOptions providerOptions)
        {
            ValidateChildCollection<HeartlandLoyaltyDiscount, Discount>(providerOptions.LoyaltyDiscounts,
                (i => i.DiscountId),
                (i => i.Discounts),
                nameof(HeartlandLoyaltyDiscount.DiscountId), DataType.HeartlandLoyaltyDiscount);

            foreach (var notDeletedLoyaltyDiscount in providerOptions.LoyaltyDiscounts.WhereNotDeleted())
            {
                if (notDeletedLoyaltyDiscount.PointValue <= 0)
                {
                    AddSimpleValidationMessage(ValidationMessages.PointValueZero, ValidationMessageSeverity.Error);
                }
                if (notDeletedLoyaltyDiscount.PointValue > HeartlandLoyaltyDiscount.MaxValuePoint)
                {
                    AddSimpleValidationMessage(
                        string.Format(ValidationMessages.PointValueIsTooLarge, HeartlandLoyaltyDiscount.MaxValuePoint),
                        ValidationMessageSeverity.Error);
                }
                var discount = ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, notDeletedLoyaltyDiscount.DiscountId);
                if (discount != null)
                {
                    // A discount that requires any manual entry (amount, name or percent) is
                    // rejected. Only a discount that passes this check goes on to the IsActive
                    // check.
                    if (discount.MustEnterAmount || discount.MustEnterName || discount.MustEnterPercent)
                    {
                        AddSimpleValidationMessage(
                            string.Format(ValidationMessages.DiscountNotValidForHeartland, discount.Name),
                            ValidationMessageSeverity.Error);
                    }
                    else if (!discount.IsActive)
                    {
                        AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotActive, discount.Name), ValidationMessageSeverity.Error);
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(providerOptions.Address1))
            {
                AddSimpleValidationMessage(ValidationMessages.Address1Required, ValidationMessageSeverity.Error);
            }
            else if (!Uri.IsWellFormedUriString(providerOptions.Address1, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "Address1"), ValidationMessageSeverity.Error);
            }
            // Address2 is optional and is format-checked only when non-empty. It uses
            // IsNullOrEmpty, unlike the IsNullOrWhiteSpace used for Address1, so whitespace-only
            // text is not treated as blank.
            if (!string.IsNullOrEmpty(providerOptions.Address2) && !Uri.IsWellFormedUriString(providerOptions.Address2, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "Address2"), ValidationMessageSeverity.Error);
            }
            // DeviceId, LicenseId and SiteId must each be positive. Zero or a negative value is
            // treated as not set.
            if (providerOptions.DeviceId <= 0)
            {
                AddSimpleValidationMessage(ValidationMessages.DeviceIdRequired, ValidationMessageSeverity.Error);
            }
            if (providerOptions.LicenseId <= 0)
            {
                AddSimpleValidationMessage(ValidationMessages.LicenseIdRequired, ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.Password))
            {
                AddSimpleValidationMessage(ValidationMessages.PasswordRequired, ValidationMessageSeverity.Error);
            }
            if (providerOptions.SiteId <= 0)
            {
                AddSimpleValidationMessage(ValidationMessages.SiteIdRequired, ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.Username))
            {
                AddSimpleValidationMessage(ValidationMessages.UsernameRequired, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateFenletecLoyaltyOptions(FenletecLoyaltyProviderOptions providerOptions)
        {
            // Fenletec base URLs are only checked for presence, not for URI format.
            if (string.IsNullOrWhiteSpace(providerOptions.BaseUrl1))
            {
                // The URL's index, 1 or 2, is formatted into the shared BaseUrlRequired text so
                // the message names which URL is missing.
                AddSimpleValidationMessage(string.Format(ValidationMessages.BaseUrlRequired, 1), ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.BaseUrl2))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.BaseUrlRequired, 2), ValidationMessageSeverity.Error);
            }

            // The Fenletec discount is mandatory. It must be a loyalty discount, a percent type, and
            // one where the amount is entered, and it must also be active.
            var discount = ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, providerOptions.DiscountId);
            // A DiscountId that resolves to nothing is reported through AddIdNotFoundError, with
            // the id, the property name and DataType.Discount. The three rules below are then
            // skipped.
            if (discount == null)
            {
                AddIdNotFoundError(providerOptions.DiscountId, nameof(FenletecLoyaltyProviderOptions.DiscountId), DataType.Discount);
            }
            else if (discount.IsLoyaltyDiscount == false
                || discount.MustEnterAmount == false
                || discount.Type != DiscountType.Percent)
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotValidForFenletec, discount.Name), ValidationMessageSeverity.Error);
            }
            else if (!discount.IsActive)
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotActive, discount.Name), ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrWhiteSpace(providerOptions.LocationKey))
            {
                AddSimpleValidationMessage(ValidationMessages.LocationKeyRequired, ValidationMessageSeverity.Error);
            }
            // Any non-positive timeout fails. The provider label and the rejected value, such as 0
            // or -5, are formatted into the message.
            if (providerOptions.Timeout <= 0)
            {
                string message = string.Format(ValidationMessages.TimeoutMinimumExceededForLoyalty, "Fenletec Loyalty Provider", providerOptions.Timeout);
                AddSimpleValidationMessage(message, ValidationMessageSeverity.Error);
            }
        }

        /// <summary>
        /// Needs a non-blank base URL, a non-blank API key and a DiscountId that resolves to an
        /// existing discount. A found discount is not checked further for type or activity.
        /// </summary>
        private void ValidateRelevantLoyaltyOptions(RelevantLoyaltyProviderOptions providerOptions)
        {
            if (string.IsNullOrWhiteSpace(providerOptions.BaseUrl))
            {
                // This provider has only one URL, so an empty string fills the index slot that
                // ValidateFenletecLoyaltyOptions fills with 1 or 2.
                AddSimpleValidationMessage(string.Format(ValidationMessages.BaseUrlRequired, string.Empty), ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.ApiKey))
            {
                AddSimpleValidationMessage(ValidationMessages.ApiKeyRequired, ValidationMessageSeverity.Error);
            }

            var discount = ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, providerOptions.DiscountId);
            if (discount == null)
            {
                AddIdNotFoundError(providerOptions.DiscountId, nameof(RelevantLoyaltyProviderOptions.DiscountId), DataType.Discount);
            }
        }

        /// <summary>
        /// Checks only that the base URL and API key are present; neither is format-checked.
        /// </summary>
        private void ValidateGardatraLoyaltyOptions(GardatraLoyaltyProviderOptions providerOptions)
        {
            if (string.IsNullOrWhiteSpace(providerOptions.BaseUrl))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.BaseUrlRequired, string.Empty), ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.ApiKey))
            {
                AddSimpleValidationMessage(ValidationMessages.ApiKeyRequired, ValidationMessageSeverity.Error);
            }
        }

        /// <summary>
        /// BaseUrl must be non-blank and a well-formed absolute URI, and ClientID and StoreID must
        /// be non-blank.
        /// </summary>
        private void ValidateSessionMLoyaltyOptions(SessionMLoyaltyProviderOptions providerOptions)
        {
            if (string.IsNullOrWhiteSpace(providerOptions.BaseUrl))
            {
                AddSimpleValidationMessage(ValidationMessages.SessionMBaseUrlRequired, ValidationMessageSeverity.Error);
            }
            else if (!Uri.IsWellFormedUriString(providerOptions.BaseUrl, UriKind.Absolute))
            {
                AddSimpleValidationMessage(string.Format(ValidationMessages.InvalidUrl, "BaseUrl"), ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.ClientID))
            {
                AddSimpleValidationMessage(ValidationMessages.SessionMClientIdRequired, ValidationMessageSeverity.Error);
            }
            if (string.IsNullOrWhiteSpace(providerOptions.StoreID))
            {
                AddSimpleValidationMessage(ValidationMessages.SessionMStoreIdRequired, ValidationMessageSeverity.Error);
            }

            // A missing discount produces no message here, unlike Fenletec. A discount that is found
            // must be a loyalty discount where the amount is entered.
            var discount = ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, providerOptions.DiscountId);
            if (discount != null)
            {
                if (discount.IsLoyaltyDiscount == false || discount.MustEnterAmount == false)
                {
                    AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotValidForSessionM, discount.Name), ValidationMessageSeverity.Error);
                }
                else if (!discount.IsActive)
                {
                    AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotActive, discount.Name), ValidationMessageSeverity.Error);
                }
            }
            // The offline discount is optional, and an id that finds no discount adds nothing. A
            // found discount must be a loyalty discount and active, but unlike the main discount
            // it need not require an entered amount.
            if (providerOptions.OfflineDiscountId != null)
            {
                var offlineDiscount = ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, providerOptions.OfflineDiscountId.Value);
                if (offlineDiscount != null)
                {
                    if (offlineDiscount.IsLoyaltyDiscount == false)
                    {
                        AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotValidForSessionM, offlineDiscount.Name), ValidationMessageSeverity.Error);
                    }
                    else if (!offlineDiscount.IsActive)
                    {
                        AddSimpleValidationMessage(string.Format(ValidationMessages.DiscountNotActive, offlineDiscount.Name), ValidationMessageSeverity.Error);
                    }
                }
            }
        }

        private void ValidateFenviviaLoyaltyOptions(FenviviaLoyaltyProviderOptions providerOptions)
        {
            return;
        }
    }
}
