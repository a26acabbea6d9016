namespace Pos.Settings.Validation {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class for the validators' messages (ValidationMessages.resx).
    /// </summary>
    internal class ValidationMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ValidationMessages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pos.Settings.Validation.ValidationMessages", typeof(ValidationMessages).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Address1Required => ResourceManager.GetString("Address1Required", resourceCulture);
        internal static string Address2Required => ResourceManager.GetString("Address2Required", resourceCulture);
        internal static string AllowModifierSelectionIsNotEnabled => ResourceManager.GetString("AllowModifierSelectionIsNotEnabled", resourceCulture);
        internal static string Any => ResourceManager.GetString("Any", resourceCulture);
        internal static string ApiKeyRequired => ResourceManager.GetString("ApiKeyRequired", resourceCulture);
        internal static string ApiUrlInvalid => ResourceManager.GetString("ApiUrlInvalid", resourceCulture);
        internal static string ApiUrlRequired => ResourceManager.GetString("ApiUrlRequired", resourceCulture);
        internal static string BaseUrlRequired => ResourceManager.GetString("BaseUrlRequired", resourceCulture);
        internal static string BaudRateRequired => ResourceManager.GetString("BaudRateRequired", resourceCulture);
        internal static string ButtonAndParametersBehaviorMismatch => ResourceManager.GetString("ButtonAndParametersBehaviorMismatch", resourceCulture);
        internal static string CellNumberRequired => ResourceManager.GetString("CellNumberRequired", resourceCulture);
        internal static string CharityDuplicateRoundUpItemId => ResourceManager.GetString("CharityDuplicateRoundUpItemId", resourceCulture);
        internal static string CharityWithItemsPercentZero => ResourceManager.GetString("CharityWithItemsPercentZero", resourceCulture);
        internal static string ComPortRequired => ResourceManager.GetString("ComPortRequired", resourceCulture);
        internal static string ComboComponentDoesNotHaveAnyActiveItems => ResourceManager.GetString("ComboComponentDoesNotHaveAnyActiveItems", resourceCulture);
        internal static string ComboComponentPositionIsNotValid => ResourceManager.GetString("ComboComponentPositionIsNotValid", resourceCulture);
        internal static string ComboItemComponentLoop => ResourceManager.GetString("ComboItemComponentLoop", resourceCulture);
        internal static string ComboItemConfiguredWithSelectionPanelAndComponentPanels => ResourceManager.GetString("ComboItemConfiguredWithSelectionPanelAndComponentPanels", resourceCulture);
        internal static string ComponentsRequired => ResourceManager.GetString("ComponentsRequired", resourceCulture);
        internal static string CompositeComponentItemsDuplicateItem => ResourceManager.GetString("CompositeComponentItemsDuplicateItem", resourceCulture);
        internal static string CompositeComponentItemsMoreThanOneDefault => ResourceManager.GetString("CompositeComponentItemsMoreThanOneDefault", resourceCulture);
        internal static string ContentFieldReqired => ResourceManager.GetString("ContentFieldReqired", resourceCulture);
        internal static string ContentIdNotValid => ResourceManager.GetString("ContentIdNotValid", resourceCulture);
        internal static string CustomerKeyRequired => ResourceManager.GetString("CustomerKeyRequired", resourceCulture);
        internal static string DefaultOnlineOrderingDestinationNotActive => ResourceManager.GetString("DefaultOnlineOrderingDestinationNotActive", resourceCulture);
        internal static string DeliveryZoneSurchargeCannotBeAutomaticallyApplied => ResourceManager.GetString("DeliveryZoneSurchargeCannotBeAutomaticallyApplied", resourceCulture);
        internal static string DeliveryZoneSurchargeMustBeServiceCharge => ResourceManager.GetString("DeliveryZoneSurchargeMustBeServiceCharge", resourceCulture);
        internal static string DestinationRequiredForFutureOrdering => ResourceManager.GetString("DestinationRequiredForFutureOrdering", resourceCulture);
        internal static string DeviceIdRequired => ResourceManager.GetString("DeviceIdRequired", resourceCulture);
        internal static string DiscountIsDeleted => ResourceManager.GetString("DiscountIsDeleted", resourceCulture);
        internal static string DiscountMustBeComp => ResourceManager.GetString("DiscountMustBeComp", resourceCulture);
        internal static string DiscountMustBeForOrder => ResourceManager.GetString("DiscountMustBeForOrder", resourceCulture);
        internal static string DiscountMustBeLoyaltyDiscount => ResourceManager.GetString("DiscountMustBeLoyaltyDiscount", resourceCulture);
        internal static string DiscountMustBeMustEnterAmount => ResourceManager.GetString("DiscountMustBeMustEnterAmount", resourceCulture);
        internal static string DiscountNotActive => ResourceManager.GetString("DiscountNotActive", resourceCulture);
        internal static string DiscountNotFound => ResourceManager.GetString("DiscountNotFound", resourceCulture);
        internal static string DiscountNotValidForFenletec => ResourceManager.GetString("DiscountNotValidForFenletec", resourceCulture);
        internal static string DiscountNotValidForGivex => ResourceManager.GetString("DiscountNotValidForGivex", resourceCulture);
        internal static string DiscountNotValidForHeartland => ResourceManager.GetString("DiscountNotValidForHeartland", resourceCulture);
        internal static string DiscountNotValidForSessionM => ResourceManager.GetString("DiscountNotValidForSessionM", resourceCulture);
        internal static string DisplayName => ResourceManager.GetString("DisplayName", resourceCulture);
        internal static string DrameMexOptionsApplicationIdRequired => ResourceManager.GetString("DrameMexOptionsApplicationIdRequired", resourceCulture);
        internal static string DrameMexOptionsDatawireIdRequired => ResourceManager.GetString("DrameMexOptionsDatawireIdRequired", resourceCulture);
        internal static string DrameMexOptionsMerchantIdRequired => ResourceManager.GetString("DrameMexOptionsMerchantIdRequired", resourceCulture);
        internal static string DrameMexOptionsServiceIdRequired => ResourceManager.GetString("DrameMexOptionsServiceIdRequired", resourceCulture);
        internal static string DrameMexOptionsTerminalIdRequired => ResourceManager.GetString("DrameMexOptionsTerminalIdRequired", resourceCulture);
        internal static string DuplicateCompoundTaxPriorities => ResourceManager.GetString("DuplicateCompoundTaxPriorities", resourceCulture);
        internal static string DuplicateSortPositions => ResourceManager.GetString("DuplicateSortPositions", resourceCulture);
        internal static string EmployeeNamePropertyRequired => ResourceManager.GetString("EmployeeNamePropertyRequired", resourceCulture);
        internal static string EmployeeValidLocationInvalidId => ResourceManager.GetString("EmployeeValidLocationInvalidId", resourceCulture);
        internal static string ErrorParsingParameters => ResourceManager.GetString("ErrorParsingParameters", resourceCulture);
        internal static string FailTransactionOnCvvMismatchInvalid => ResourceManager.GetString("FailTransactionOnCvvMismatchInvalid", resourceCulture);
        internal static string FailTransactionOnZipMismatchInvalid => ResourceManager.GetString("FailTransactionOnZipMismatchInvalid", resourceCulture);
        internal static string FenletecLoyaltyProviderRequired => ResourceManager.GetString("FenletecLoyaltyProviderRequired", resourceCulture);
        internal static string FieldIsRequiredButNotVisible => ResourceManager.GetString("FieldIsRequiredButNotVisible", resourceCulture);
        internal static string FirstName => ResourceManager.GetString("FirstName", resourceCulture);
        internal static string GivexRedemptionTypeDiscountLimitError => ResourceManager.GetString("GivexRedemptionTypeDiscountLimitError", resourceCulture);
        internal static string HandshakeRequired => ResourceManager.GetString("HandshakeRequired", resourceCulture);
        internal static string IdNotFound => ResourceManager.GetString("IdNotFound", resourceCulture);
        internal static string InCommOptionsAccessIDRequired => ResourceManager.GetString("InCommOptionsAccessIDRequired", resourceCulture);
        internal static string InCommOptionsPrivateAccessKeyRequired => ResourceManager.GetString("InCommOptionsPrivateAccessKeyRequired", resourceCulture);
        internal static string InCommOptionsRetailerNameRequired => ResourceManager.GetString("InCommOptionsRetailerNameRequired", resourceCulture);
        internal static string InCommOptionsStoreIdRequired => ResourceManager.GetString("InCommOptionsStoreIdRequired", resourceCulture);
        internal static string InactiveDefaultCashTender => ResourceManager.GetString("InactiveDefaultCashTender", resourceCulture);
        internal static string IntegrationConfigJSONValidation => ResourceManager.GetString("IntegrationConfigJSONValidation", resourceCulture);
        internal static string IntegrationConfigRequired => ResourceManager.GetString("IntegrationConfigRequired", resourceCulture);
        internal static string IntegrationNameRequired => ResourceManager.GetString("IntegrationNameRequired", resourceCulture);
        internal static string IntegrationTypeRequired => ResourceManager.GetString("IntegrationTypeRequired", resourceCulture);
        internal static string InterfaceTypeRequired => ResourceManager.GetString("InterfaceTypeRequired", resourceCulture);
        internal static string InvalidBankAccountNumber => ResourceManager.GetString("InvalidBankAccountNumber", resourceCulture);
        internal static string InvalidButtonBehavior => ResourceManager.GetString("InvalidButtonBehavior", resourceCulture);
        internal static string InvalidEmailAddress => ResourceManager.GetString("InvalidEmailAddress", resourceCulture);
        internal static string InvalidGuestCountItemGroupAllocationsCount => ResourceManager.GetString("InvalidGuestCountItemGroupAllocationsCount", resourceCulture);
        internal static string InvalidItemComponent => ResourceManager.GetString("InvalidItemComponent", resourceCulture);
        internal static string InvalidKitchenLabelPrinter => ResourceManager.GetString("InvalidKitchenLabelPrinter", resourceCulture);
        internal static string InvalidKitchenPrinterChitType => ResourceManager.GetString("InvalidKitchenPrinterChitType", resourceCulture);
        internal static string InvalidModifiedItemIndicator => ResourceManager.GetString("InvalidModifiedItemIndicator", resourceCulture);
        internal static string InvalidModifierCodeChargeType => ResourceManager.GetString("InvalidModifierCodeChargeType", resourceCulture);
        internal static string InvalidOverrideSelectedForChangeKitchenLoadBalancingButton => ResourceManager.GetString("InvalidOverrideSelectedForChangeKitchenLoadBalancingButton", resourceCulture);
        internal static string InvalidPort => ResourceManager.GetString("InvalidPort", resourceCulture);
        internal static string InvalidPrinterChitType => ResourceManager.GetString("InvalidPrinterChitType", resourceCulture);
        internal static string InvalidPrinterGroupPrinterPrinterId => ResourceManager.GetString("InvalidPrinterGroupPrinterPrinterId", resourceCulture);
        internal static string InvalidPromotionQualificationItemQuantityAmount => ResourceManager.GetString("InvalidPromotionQualificationItemQuantityAmount", resourceCulture);
        internal static string InvalidPropertyValue => ResourceManager.GetString("InvalidPropertyValue", resourceCulture);
        internal static string InvalidReportType => ResourceManager.GetString("InvalidReportType", resourceCulture);
        internal static string InvalidRoutingNumber => ResourceManager.GetString("InvalidRoutingNumber", resourceCulture);
        internal static string InvalidUrl => ResourceManager.GetString("InvalidUrl", resourceCulture);
        internal static string InvalidUrlQrCode => ResourceManager.GetString("InvalidUrlQrCode", resourceCulture);
        internal static string IsAutomaticallyAppliedPromotion => ResourceManager.GetString("IsAutomaticallyAppliedPromotion", resourceCulture);
        internal static string IssueReloadManualGiftCardMaximumShouldBeGreaterThanZero => ResourceManager.GetString("IssueReloadManualGiftCardMaximumShouldBeGreaterThanZero", resourceCulture);
        internal static string ItemGroupRequired => ResourceManager.GetString("ItemGroupRequired", resourceCulture);
        internal static string ItemIsInactive => ResourceManager.GetString("ItemIsInactive", resourceCulture);
        internal static string ItemPriceTwoDecimalPlacesOnly => ResourceManager.GetString("ItemPriceTwoDecimalPlacesOnly", resourceCulture);
        internal static string ItemShouldNotBelongToRevenueCenterWithTax => ResourceManager.GetString("ItemShouldNotBelongToRevenueCenterWithTax", resourceCulture);
        internal static string ItemShouldNotHaveAnyDiscount => ResourceManager.GetString("ItemShouldNotHaveAnyDiscount", resourceCulture);
        internal static string ItemShouldNotHaveAnyPromotion => ResourceManager.GetString("ItemShouldNotHaveAnyPromotion", resourceCulture);
        internal static string ItemShouldNotHaveAnyTax => ResourceManager.GetString("ItemShouldNotHaveAnyTax", resourceCulture);
        internal static string ItemUsedInOtherItemSizeGroup => ResourceManager.GetString("ItemUsedInOtherItemSizeGroup", resourceCulture);
        internal static string ItemsRequired => ResourceManager.GetString("ItemsRequired", resourceCulture);
        internal static string JobDuplicateAlternateIds => ResourceManager.GetString("JobDuplicateAlternateIds", resourceCulture);
        internal static string KeypadUniqueKeys => ResourceManager.GetString("KeypadUniqueKeys", resourceCulture);
        internal static string KitchenViewForOverrideIsNotInQueue => ResourceManager.GetString("KitchenViewForOverrideIsNotInQueue", resourceCulture);
        internal static string LabelHeightRequired => ResourceManager.GetString("LabelHeightRequired", resourceCulture);
        internal static string LabelMarginRequired => ResourceManager.GetString("LabelMarginRequired", resourceCulture);
        internal static string LabelOrientationRequired => ResourceManager.GetString("LabelOrientationRequired", resourceCulture);
        internal static string LabelTemplateCannotStartLineWithClosingTag => ResourceManager.GetString("LabelTemplateCannotStartLineWithClosingTag", resourceCulture);
        internal static string LabelTemplateClosingBottomOnWrongLine => ResourceManager.GetString("LabelTemplateClosingBottomOnWrongLine", resourceCulture);
        internal static string LabelTemplateDuplicateOpenTags => ResourceManager.GetString("LabelTemplateDuplicateOpenTags", resourceCulture);
        internal static string LabelTemplateInvalidCloseTag => ResourceManager.GetString("LabelTemplateInvalidCloseTag", resourceCulture);
        internal static string LabelTemplateInvalidNestedTags => ResourceManager.GetString("LabelTemplateInvalidNestedTags", resourceCulture);
        internal static string LabelTemplateInvalidTagWithCenterTag => ResourceManager.GetString("LabelTemplateInvalidTagWithCenterTag", resourceCulture);
        internal static string LabelTemplateInvalidTextAfterCurrentTag => ResourceManager.GetString("LabelTemplateInvalidTextAfterCurrentTag", resourceCulture);
        internal static string LabelTemplateMissingCloseBracket => ResourceManager.GetString("LabelTemplateMissingCloseBracket", resourceCulture);
        internal static string LabelTemplateRequired => ResourceManager.GetString("LabelTemplateRequired", resourceCulture);
        internal static string LabelTemplateTagWrapShouldEncloseEntireLine => ResourceManager.GetString("LabelTemplateTagWrapShouldEncloseEntireLine", resourceCulture);
        internal static string LabelTemplateUnclosedTag => ResourceManager.GetString("LabelTemplateUnclosedTag", resourceCulture);
        internal static string LabelTypeRequired => ResourceManager.GetString("LabelTypeRequired", resourceCulture);
        internal static string LabelWidthRequired => ResourceManager.GetString("LabelWidthRequired", resourceCulture);
        internal static string LastName => ResourceManager.GetString("LastName", resourceCulture);
        internal static string LevelUpExternalOptionsMerchantTokenRequired => ResourceManager.GetString("LevelUpExternalOptionsMerchantTokenRequired", resourceCulture);
        internal static string LevelUpExternalOptionsUrlRequired => ResourceManager.GetString("LevelUpExternalOptionsUrlRequired", resourceCulture);
        internal static string LicenseIdRequired => ResourceManager.GetString("LicenseIdRequired", resourceCulture);
        internal static string LocationKeyRequired => ResourceManager.GetString("LocationKeyRequired", resourceCulture);
        internal static string LocationNameRequired => ResourceManager.GetString("LocationNameRequired", resourceCulture);
        internal static string LoyaltyPlanRewardRequired => ResourceManager.GetString("LoyaltyPlanRewardRequired", resourceCulture);
        internal static string NoBehaviorParametersDefined => ResourceManager.GetString("NoBehaviorParametersDefined", resourceCulture);
        internal static string NoCreditCardProcessor => ResourceManager.GetString("NoCreditCardProcessor", resourceCulture);
        internal static string NoOposForPrinterWithCashDrawers => ResourceManager.GetString("NoOposForPrinterWithCashDrawers", resourceCulture);
        internal static string NoOposPrinterForCashDrawer => ResourceManager.GetString("NoOposPrinterForCashDrawer", resourceCulture);
        internal static string NonRevenueItemsRequired => ResourceManager.GetString("NonRevenueItemsRequired", resourceCulture);
        internal static string ObjectRequired => ResourceManager.GetString("ObjectRequired", resourceCulture);
        internal static string ObjectUsedMoreThanOnce => ResourceManager.GetString("ObjectUsedMoreThanOnce", resourceCulture);
        internal static string ObjectWithIdNotFound => ResourceManager.GetString("ObjectWithIdNotFound", resourceCulture);
        internal static string OneOrMoreImagesRequired => ResourceManager.GetString("OneOrMoreImagesRequired", resourceCulture);
        internal static string OneRepeatingTaxBracketRequired => ResourceManager.GetString("OneRepeatingTaxBracketRequired", resourceCulture);
        internal static string OnlineOrderingDestinationRequired => ResourceManager.GetString("OnlineOrderingDestinationRequired", resourceCulture);
        internal static string OnlyAlphaNumericCharactersAllowed => ResourceManager.GetString("OnlyAlphaNumericCharactersAllowed", resourceCulture);
        internal static string OpenPricePLUIsRequired => ResourceManager.GetString("OpenPricePLUIsRequired", resourceCulture);
        internal static string OrderConfirmationDisplayBaudRateInvalid => ResourceManager.GetString("OrderConfirmationDisplayBaudRateInvalid", resourceCulture);
        internal static string OrderConfirmationDisplayComPortInvalid => ResourceManager.GetString("OrderConfirmationDisplayComPortInvalid", resourceCulture);
        internal static string OrderConfirmationDisplayIPAddressInvalid => ResourceManager.GetString("OrderConfirmationDisplayIPAddressInvalid", resourceCulture);
        internal static string OrderConfirmationDisplayIPPortInvalid => ResourceManager.GetString("OrderConfirmationDisplayIPPortInvalid", resourceCulture);
        internal static string OrderConfirmationDisplayInterfaceTypeCannotBeSetForNoModel => ResourceManager.GetString("OrderConfirmationDisplayInterfaceTypeCannotBeSetForNoModel", resourceCulture);
        internal static string OrderConfirmationDisplayInterfaceTypeIsNotSet => ResourceManager.GetString("OrderConfirmationDisplayInterfaceTypeIsNotSet", resourceCulture);
        internal static string OrderConfirmationDisplayLimitedRegistersListIsEmpty => ResourceManager.GetString("OrderConfirmationDisplayLimitedRegistersListIsEmpty", resourceCulture);
        internal static string OrderConfirmationDisplayLimitedRegistersListMissingDefaultTerminal => ResourceManager.GetString("OrderConfirmationDisplayLimitedRegistersListMissingDefaultTerminal", resourceCulture);
        internal static string OrderConfirmationDisplayLimitedRegistersListShouldBeEmpty => ResourceManager.GetString("OrderConfirmationDisplayLimitedRegistersListShouldBeEmpty", resourceCulture);
        internal static string OrderConfirmationDisplayLimitedRegistersListShouldOnlyContainDefaultTerminal => ResourceManager.GetString("OrderConfirmationDisplayLimitedRegistersListShouldOnlyContainDefaultTerminal", resourceCulture);
        internal static string OrderConfirmationDisplayNameInvalid => ResourceManager.GetString("OrderConfirmationDisplayNameInvalid", resourceCulture);
        internal static string OrderConfirmationDisplayTerminalIdInvalid => ResourceManager.GetString("OrderConfirmationDisplayTerminalIdInvalid", resourceCulture);
        internal static string PanelsRequired => ResourceManager.GetString("PanelsRequired", resourceCulture);
        internal static string ParityRequired => ResourceManager.GetString("ParityRequired", resourceCulture);
        internal static string PartyLabelOverrideCannotBeEmptySpace => ResourceManager.GetString("PartyLabelOverrideCannotBeEmptySpace", resourceCulture);
        internal static string PartyLabelOverrideTooLong => ResourceManager.GetString("PartyLabelOverrideTooLong", resourceCulture);
        internal static string PasswordRequired => ResourceManager.GetString("PasswordRequired", resourceCulture);
        internal static string PaymentDeviceAddressIsNotWellFormed => ResourceManager.GetString("PaymentDeviceAddressIsNotWellFormed", resourceCulture);
        internal static string PaymentDeviceAddressRequired => ResourceManager.GetString("PaymentDeviceAddressRequired", resourceCulture);
        internal static string PaymentDeviceComPortInvalid => ResourceManager.GetString("PaymentDeviceComPortInvalid", resourceCulture);
        internal static string PaymentDeviceComPortRequired => ResourceManager.GetString("PaymentDeviceComPortRequired", resourceCulture);
        internal static string PaymentDeviceDoesntSupportShowLineItems => ResourceManager.GetString("PaymentDeviceDoesntSupportShowLineItems", resourceCulture);
        internal static string PaymentDeviceGetCustomerInformationTypeRequired => ResourceManager.GetString("PaymentDeviceGetCustomerInformationTypeRequired", resourceCulture);
        internal static string PaymentDeviceHostListRequired => ResourceManager.GetString("PaymentDeviceHostListRequired", resourceCulture);
        internal static string PaymentDeviceInvalidHostListEntryFound => ResourceManager.GetString("PaymentDeviceInvalidHostListEntryFound", resourceCulture);
        internal static string PaymentDeviceInvalidMerchantId => ResourceManager.GetString("PaymentDeviceInvalidMerchantId", resourceCulture);
        internal static string PaymentDeviceInvalidProcessorType => ResourceManager.GetString("PaymentDeviceInvalidProcessorType", resourceCulture);
        internal static string PaymentDeviceInvalidTerminalId => ResourceManager.GetString("PaymentDeviceInvalidTerminalId", resourceCulture);
        internal static string PaymentDeviceModelRequired => ResourceManager.GetString("PaymentDeviceModelRequired", resourceCulture);
        internal static string PaymentDevicePortRequired => ResourceManager.GetString("PaymentDevicePortRequired", resourceCulture);
        internal static string PaymentDeviceProcessorTypeRequired => ResourceManager.GetString("PaymentDeviceProcessorTypeRequired", resourceCulture);
        internal static string PaymentDeviceSecureDeviceRequired => ResourceManager.GetString("PaymentDeviceSecureDeviceRequired", resourceCulture);
        internal static string PaymentDeviceTerminalIdExceedsMaximumLength => ResourceManager.GetString("PaymentDeviceTerminalIdExceedsMaximumLength", resourceCulture);
        internal static string PaymentDeviceTimeoutRequired => ResourceManager.GetString("PaymentDeviceTimeoutRequired", resourceCulture);
        internal static string PaymentMethodConfig_MustSelectAPaymentMethod => ResourceManager.GetString("PaymentMethodConfig_MustSelectAPaymentMethod", resourceCulture);
        internal static string PointValueIsTooLarge => ResourceManager.GetString("PointValueIsTooLarge", resourceCulture);
        internal static string PointValueZero => ResourceManager.GetString("PointValueZero", resourceCulture);
        internal static string PrepaidItemSkuRequired => ResourceManager.GetString("PrepaidItemSkuRequired", resourceCulture);
        internal static string PrepaidItemTypeRequired => ResourceManager.GetString("PrepaidItemTypeRequired", resourceCulture);
        internal static string PrepaidItemsCannotBeComboComponent => ResourceManager.GetString("PrepaidItemsCannotBeComboComponent", resourceCulture);
        internal static string PrepaidItemsCannotBeUsedAsModifiers => ResourceManager.GetString("PrepaidItemsCannotBeUsedAsModifiers", resourceCulture);
        internal static string PrepaidItemsCannotBeUsedWithKitchenVideoGroups => ResourceManager.GetString("PrepaidItemsCannotBeUsedWithKitchenVideoGroups", resourceCulture);
        internal static string PrepaidItemsCannotBeUsedWithPrinterGroups => ResourceManager.GetString("PrepaidItemsCannotBeUsedWithPrinterGroups", resourceCulture);
        internal static string PrepaidItemsNoChildPrices => ResourceManager.GetString("PrepaidItemsNoChildPrices", resourceCulture);
        internal static string PrepaidItemsNoComponents => ResourceManager.GetString("PrepaidItemsNoComponents", resourceCulture);
        internal static string PrepaidItemsNoIncludedModifiers => ResourceManager.GetString("PrepaidItemsNoIncludedModifiers", resourceCulture);
        internal static string PrepaidItemsNoIngredients => ResourceManager.GetString("PrepaidItemsNoIngredients", resourceCulture);
        internal static string PrepaidItemsNoModifierGroups => ResourceManager.GetString("PrepaidItemsNoModifierGroups", resourceCulture);
        internal static string PrepaidItemsNoModifyPanels => ResourceManager.GetString("PrepaidItemsNoModifyPanels", resourceCulture);
        internal static string PrepaidItemsNoSelectionPanels => ResourceManager.GetString("PrepaidItemsNoSelectionPanels", resourceCulture);
        internal static string PriceChangeDateRequired => ResourceManager.GetString("PriceChangeDateRequired", resourceCulture);
        internal static string PriceChangeDayRequired => ResourceManager.GetString("PriceChangeDayRequired", resourceCulture);
        internal static string PriceChangeTimeRequired => ResourceManager.GetString("PriceChangeTimeRequired", resourceCulture);
        internal static string PriceShouldBeZero => ResourceManager.GetString("PriceShouldBeZero", resourceCulture);
        internal static string PrimaryKitchenViewOrderMode => ResourceManager.GetString("PrimaryKitchenViewOrderMode", resourceCulture);
        internal static string PrinterInterfaceRequired => ResourceManager.GetString("PrinterInterfaceRequired", resourceCulture);
        internal static string PrinterInvalidBackupPrinterId => ResourceManager.GetString("PrinterInvalidBackupPrinterId", resourceCulture);
        internal static string PrinterMessageFrequencyMaxMin => ResourceManager.GetString("PrinterMessageFrequencyMaxMin", resourceCulture);
        internal static string PromotionBarcodeAlreadyInUse => ResourceManager.GetString("PromotionBarcodeAlreadyInUse", resourceCulture);
        internal static string PromotionCanSpanMultipleSeatsInvalid => ResourceManager.GetString("PromotionCanSpanMultipleSeatsInvalid", resourceCulture);
        internal static string PromotionCodeAlreadyInUse => ResourceManager.GetString("PromotionCodeAlreadyInUse", resourceCulture);
        internal static string PromotionDiscountGroupMissing => ResourceManager.GetString("PromotionDiscountGroupMissing", resourceCulture);
        internal static string PromotionDiscountItemOrGroupMissing => ResourceManager.GetString("PromotionDiscountItemOrGroupMissing", resourceCulture);
        internal static string PromotionItemGroupMissing => ResourceManager.GetString("PromotionItemGroupMissing", resourceCulture);
        internal static string PromotionNoComboComponents => ResourceManager.GetString("PromotionNoComboComponents", resourceCulture);
        internal static string PromotionNoZeroMaximumAmount => ResourceManager.GetString("PromotionNoZeroMaximumAmount", resourceCulture);
        internal static string PromotionNotComboPromotion => ResourceManager.GetString("PromotionNotComboPromotion", resourceCulture);
        internal static string PromotionQualificationItemGroupMissing => ResourceManager.GetString("PromotionQualificationItemGroupMissing", resourceCulture);
        internal static string PromotionQualificationsMustNotBeZero => ResourceManager.GetString("PromotionQualificationsMustNotBeZero", resourceCulture);
        internal static string PromotionQualifyMustBeEnabled => ResourceManager.GetString("PromotionQualifyMustBeEnabled", resourceCulture);
        internal static string PromptForTipMustBeNull => ResourceManager.GetString("PromptForTipMustBeNull", resourceCulture);
        internal static string PromptForTipRequired => ResourceManager.GetString("PromptForTipRequired", resourceCulture);
        internal static string PropertyValueUsedMoreThanOnce => ResourceManager.GetString("PropertyValueUsedMoreThanOnce", resourceCulture);
        internal static string RefundPolicyRequired => ResourceManager.GetString("RefundPolicyRequired", resourceCulture);
        internal static string RegisterRequired => ResourceManager.GetString("RegisterRequired", resourceCulture);
        internal static string RevenueCenterDoesNotExist => ResourceManager.GetString("RevenueCenterDoesNotExist", resourceCulture);
        internal static string RoundingNoRoundToValue => ResourceManager.GetString("RoundingNoRoundToValue", resourceCulture);
        internal static string RoundingNoRoundingMethod => ResourceManager.GetString("RoundingNoRoundingMethod", resourceCulture);
        internal static string RoundingRoundToExcessDecimalPlaces => ResourceManager.GetString("RoundingRoundToExcessDecimalPlaces", resourceCulture);
        internal static string RoundingRoundToTooHigh => ResourceManager.GetString("RoundingRoundToTooHigh", resourceCulture);
        internal static string RoundingRoundToTooLow => ResourceManager.GetString("RoundingRoundToTooLow", resourceCulture);
        internal static string SeatLabelOverrideCannotBeEmptySpace => ResourceManager.GetString("SeatLabelOverrideCannotBeEmptySpace", resourceCulture);
        internal static string SeatLabelOverrideTooLong => ResourceManager.GetString("SeatLabelOverrideTooLong", resourceCulture);
        internal static string SecondaryKitchenViewOrderMode => ResourceManager.GetString("SecondaryKitchenViewOrderMode", resourceCulture);
        internal static string SelectedDefaultCardTypeDoesNotExist => ResourceManager.GetString("SelectedDefaultCardTypeDoesNotExist", resourceCulture);
        internal static string SelectedDefaultCardTypeIsNotActive => ResourceManager.GetString("SelectedDefaultCardTypeIsNotActive", resourceCulture);
        internal static string SessionMBaseUrlRequired => ResourceManager.GetString("SessionMBaseUrlRequired", resourceCulture);
        internal static string SessionMClientIdRequired => ResourceManager.GetString("SessionMClientIdRequired", resourceCulture);
        internal static string SessionMStoreIdRequired => ResourceManager.GetString("SessionMStoreIdRequired", resourceCulture);
        internal static string SiteIdRequired => ResourceManager.GetString("SiteIdRequired", resourceCulture);
        internal static string SmartItemsRequired => ResourceManager.GetString("SmartItemsRequired", resourceCulture);
        internal static string SvsGiftOptionsMerchantNumberRequired => ResourceManager.GetString("SvsGiftOptionsMerchantNumberRequired", resourceCulture);
        internal static string SvsGiftOptionsStoreNumberRequired => ResourceManager.GetString("SvsGiftOptionsStoreNumberRequired", resourceCulture);
        internal static string TaxAmountTwoDecimalPlacesOnly => ResourceManager.GetString("TaxAmountTwoDecimalPlacesOnly", resourceCulture);
        internal static string TaxBracketDuplicateAmount => ResourceManager.GetString("TaxBracketDuplicateAmount", resourceCulture);
        internal static string TaxBracketFirstEntryNonZero => ResourceManager.GetString("TaxBracketFirstEntryNonZero", resourceCulture);
        internal static string TaxBracketGapsOverlaps => ResourceManager.GetString("TaxBracketGapsOverlaps", resourceCulture);
        internal static string TaxBracketInvalidTaxType => ResourceManager.GetString("TaxBracketInvalidTaxType", resourceCulture);
        internal static string TaxBracketMinimumRequirement => ResourceManager.GetString("TaxBracketMinimumRequirement", resourceCulture);
        internal static string TaxBracketNoPattern => ResourceManager.GetString("TaxBracketNoPattern", resourceCulture);
        internal static string TaxCompoundInclusiveAndExclusiveError => ResourceManager.GetString("TaxCompoundInclusiveAndExclusiveError", resourceCulture);
        internal static string TaxDisplayNameIsTooLong => ResourceManager.GetString("TaxDisplayNameIsTooLong", resourceCulture);
        internal static string TaxExemptionOrderAmountRequired => ResourceManager.GetString("TaxExemptionOrderAmountRequired", resourceCulture);
        internal static string TaxPercentageAmountFourDecimalPlacesOnly => ResourceManager.GetString("TaxPercentageAmountFourDecimalPlacesOnly", resourceCulture);
        internal static string TaxUseLocationSpecifcRulesWhenNoneExist => ResourceManager.GetString("TaxUseLocationSpecifcRulesWhenNoneExist", resourceCulture);
        internal static string TccClientLocationIdIsRequired => ResourceManager.GetString("TccClientLocationIdIsRequired", resourceCulture);
        internal static string TccClientLocationIdMustBePositive => ResourceManager.GetString("TccClientLocationIdMustBePositive", resourceCulture);
        internal static string TcpIPAddressRequired => ResourceManager.GetString("TcpIPAddressRequired", resourceCulture);
        internal static string TcpIPPortRequired => ResourceManager.GetString("TcpIPPortRequired", resourceCulture);
        internal static string TenderNotValidForEODTender => ResourceManager.GetString("TenderNotValidForEODTender", resourceCulture);
        internal static string TimeZoneRequired => ResourceManager.GetString("TimeZoneRequired", resourceCulture);
        internal static string TimeoutMinimumExceededForLoyalty => ResourceManager.GetString("TimeoutMinimumExceededForLoyalty", resourceCulture);
        internal static string TsysDeviceIdRequired => ResourceManager.GetString("TsysDeviceIdRequired", resourceCulture);
        internal static string TsysInvalidTransactionKeyLength => ResourceManager.GetString("TsysInvalidTransactionKeyLength", resourceCulture);
        internal static string TsysTransactionKeyRequired => ResourceManager.GetString("TsysTransactionKeyRequired", resourceCulture);
        internal static string Unknown => ResourceManager.GetString("Unknown", resourceCulture);
        internal static string UnreferencedSmartSelect => ResourceManager.GetString("UnreferencedSmartSelect", resourceCulture);
        internal static string UsePriceTierRequiresTiers => ResourceManager.GetString("UsePriceTierRequiresTiers", resourceCulture);
        internal static string UsernameRequired => ResourceManager.GetString("UsernameRequired", resourceCulture);
        internal static string ValidateDuplicateKitchenKeyIngredientLocations => ResourceManager.GetString("ValidateDuplicateKitchenKeyIngredientLocations", resourceCulture);
        internal static string ValidateDuplicateKitchenKeyIngredients => ResourceManager.GetString("ValidateDuplicateKitchenKeyIngredients", resourceCulture);
        internal static string ValidateMasterBumpLocationError => ResourceManager.GetString("ValidateMasterBumpLocationError", resourceCulture);
        internal static string ValidateMasterRegister => ResourceManager.GetString("ValidateMasterRegister", resourceCulture);
        internal static string ValidateRegisterWithNumber1 => ResourceManager.GetString("ValidateRegisterWithNumber1", resourceCulture);
        internal static string ValidateTipAndSignatureOptionsLimitByDestination => ResourceManager.GetString("ValidateTipAndSignatureOptionsLimitByDestination", resourceCulture);
        internal static string Where => ResourceManager.GetString("Where", resourceCulture);
    }
}
