/*
 * Translates a location's settings model (the Pos.Settings types) into the Pos runtime objects. It
 * covers promotions, register terminals, scheduled events, tender and payment controls, payment
 * options, SMS options and printing options. Setter methods fill target objects that the caller
 * has already created, while the Create methods build and return new ones. The payment and SMS
 * builders branch on a processor or sender enum. They cast the general options object to the
 * concrete settings class for that enum value, return null for None, and throw through
 * MapperUtilities for any value they have no case for. The methods keep no state between calls, so
 * each result depends only on its arguments.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Translation.Settings
{
    using Settings = Pos.Settings;
	/// <summary>
	/// A class that maps between the business tier and the data layer.
	/// </summary>
	public static partial class NodeToLocationSettingsMapper
	{
		#region Promotion Methods

		/// <summary>
		/// Copies every promotion setting onto an existing Pos.Promotion, overwriting the target's
		/// current values. Flags and strings are copied as they are. Days, dates and times go
		/// through converters. Nullable numbers are flattened to plain values. Child lists are
		/// rebuilt with ProcessChildList, so the target gets new collections built from the
		/// setting's lists.
		/// </summary>
		private static void SetPromotionProperties(Pos.Promotion promotion, Promotion setting)
		{
			promotion.Active = setting.IsActive;
			promotion.AllowLaterOrderReductions = setting.AllowLaterOrderReductions;
			promotion.AllowPriorOrderReductions = setting.AllowPriorOrderReductions;
			promotion.AllowPriorItemPromotions = setting.AllowPriorItemPromotions;
			promotion.AllowPriorModifierPromotions = setting.AllowPriorModifierPromotions;
			promotion.Priority = setting.Priority;
			promotion.ApprovalNeeded = setting.IsApprovalNeeded;
			promotion.BarCode = setting.BarCode;
			promotion.Code = setting.Code;
			promotion.CodeRequired = setting.IsCodeRequired;
			// The day selection is converted by SettingsEnumMapper and not copied directly,
			// because the setting and the promotion use different types for it.
			promotion.Days = SettingsEnumMapper.GetDays(setting.Days);
			promotion.EndDate = GetDate(setting.EndDate);
			promotion.EndTime = GetDateTime(setting.EndTime);
			promotion.EnforceDateRanges = setting.EnforceDateRange;
			promotion.EnforceDays = setting.EnforceDays;
			promotion.EnforceMaximumAmount = setting.EnforceMaximumAmount;
			promotion.EnforceMaximumPerOrder = setting.EnforceMaximumPerOrder;
			promotion.EnforceTimeRanges = setting.EnforceTimeRange;
			promotion.LimitDestinations = setting.LimitDestinations;
			promotion.LimitSections = setting.LimitSections;
			promotion.LimitTerminals = setting.LimitTerminals;
			// GetValueOrDefault turns an unset value into the type's default, for example null
			// becomes 0 for a numeric type. For MarketingCampaignId, MaximumAmount and
			// MaximumPerOrder, the target therefore cannot tell an unset value from a real zero.
			// The Enforce flags above are copied separately, so they decide whether these numbers
			// are used.
			promotion.MarketingCampaignId = setting.MarketingCampaignId.GetValueOrDefault();
			promotion.MaximumAmount = setting.MaximumAmount.GetValueOrDefault();
			promotion.MaximumPerOrder = setting.MaximumPerOrder.GetValueOrDefault();
			promotion.PrintedName = setting.PrintedName;
			// Each custom field and each qualification is converted one by one by its Create
			// method, which ProcessChildList receives as the converter.
			promotion.CustomFields = ProcessChildList<Pos.CustomFields, Pos.CustomField, CustomField>(setting.CustomFields, CreateCustomField);
			promotion.Qualifications = ProcessChildList<Pos.Qualifications, Pos.Qualification, PromotionQualification>(setting.Qualifications, CreateQualification);
			promotion.Qualify = setting.Qualify;
			promotion.RequireSingleUseCode = setting.RequireSingleUseCode;
			promotion.StartDate = GetDate(setting.StartDate);
			promotion.StartTime = GetDateTime(setting.StartTime);
			// For destinations and sections the converter keeps only the id of each child, so the
			// promotion gets a plain list of ints and not the child objects. For example, children
			// with DestinationId 3 and 7 give an id list of 3 and 7.
			promotion.ValidDestinationIds = ProcessChildList<Pos.IdList, int, PromotionDestination>(setting.ValidDestinations, i => i.DestinationId);
			promotion.ValidSectionIds = ProcessChildList<Pos.IdList, int, PromotionSection>(setting.ValidSections, i => i.SectionId);
			promotion.ValidTerminalTypes = setting.ValidTerminalTypes;
			promotion.AlternateId = setting.AlternateId;
		}

		/// <summary>
		/// Only the promotion id is carried over to the reward.
		/// </summary>
		private static void SetPromotionRewardProperties(Pos.PromotionReward reward, Pos.Settings.PromotionReward setting)
		{
			reward.PromotionId = setting.PromotionId;
		}

		#endregion

		#region Terminal Methods

		/// <summary>
		/// The shared ordering-terminal fields are set first through SetOrderingTerminalProperties,
		/// and the register-only fields are then written on top. Any field set by both calls keeps
		/// the value assigned here.
		/// </summary>
		private static void SetRegisterTerminalProperties(Pos.Clients.RegisterTerminal terminal, Pos.Settings.RegisterTerminal setting)
		{
			SetOrderingTerminalProperties(terminal, setting);

			terminal.AllowMaster = setting.AllowMaster;
			terminal.CoinDispenserName = setting.CoinDispenserName;
			terminal.CoinDispenserType = GetCoinDispenserType(setting.CoinDispenserType);
			terminal.CustomerDisplayName = setting.CustomerDisplayName;
			// An unset display port becomes the default value, for example 0 for a numeric port.
			// The label printer port below is handled the same way.
			terminal.CustomerDisplayPort = setting.CustomerDisplayPort.GetValueOrDefault();
			terminal.CustomerDisplayType = GetCustomerDisplayType(setting.CustomerDisplayType);
			terminal.DialogPlacementType = GetDialogPlacementType(setting.DialogPlacementType);
			terminal.ExcludeFromTopology = setting.ExcludeFromTopology;
			terminal.FingerprintReaderName = setting.FingerprintReaderName;
			terminal.FingerprintReaderType = GetFingerprintReaderType(setting.FingerprintReaderType);
			terminal.LabelPrinterPort = setting.LabelPrinterPort.GetValueOrDefault();
			terminal.LabelPrinterType = GetLabelPrinterType(setting.LabelPrinterType);
			terminal.MinBillAmount = setting.MinBillAmount;
			terminal.PlayKitchenSounds = setting.PlayKitchenSounds;
			terminal.ScreenSaverImageId = setting.ScreenSaverImageId;
			// The default screen schedule is rebuilt as a new List, with each item converted by
			// CreateDefaultScreenScheduleItem.
			terminal.DefaultScreenScheduleItems = ProcessChildList<List<Pos.DefaultScreenScheduleItem>, Pos.DefaultScreenScheduleItem, DefaultScreenScheduleItem>(setting.DefaultScreenScheduleItems, CreateDefaultScreenScheduleItem);
		}

		#endregion

		#region ScheduledEvent Methods

		/// <summary>
		/// MonthDay and WeekDay are both copied no matter which one the event uses. An unset value
		/// becomes the default, for example 0.
		/// </summary>
		private static void SetScheduledEventProperties(Pos.ScheduledEvent scheduledEvent, Pos.Settings.ScheduledEvent setting)
		{
			scheduledEvent.Active = setting.IsActive;
			scheduledEvent.MonthDay = setting.MonthDay.GetValueOrDefault();
			scheduledEvent.ScheduledTime = GetDateTime(setting.Time);
			scheduledEvent.WeekDay = setting.WeekDay.GetValueOrDefault();
		}

		#endregion

		#region TenderControl Methods

		/// <summary>
		/// Colors go through CreateColorInfo, and the button template goes through
		/// CreatePanelButtonTemplate.
		/// </summary>
		private static void SetTenderControlProperties(Pos.TenderControl tenderControl, Pos.Settings.TenderControl setting)
		{
			tenderControl.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
			// An unset BackgroundOpacity falls back to its default with GetValueOrDefault, like the
			// other nullable settings in this file.
			tenderControl.BackgroundOpacity = setting.BackgroundOpacity.GetValueOrDefault();
			tenderControl.BorderColor = CreateColorInfo(setting.BorderColor);
			tenderControl.ButtonTemplate = CreatePanelButtonTemplate(setting.ButtonTemplate);
		}

		#endregion

		#region TippablePayments Methods

		/// <summary>
		/// Colors are converted, while Opacity is copied directly with no default handling. The
		/// refundable-payments setter below works the same way.
		/// </summary>
		private static void SetTippablePaymentsProperties(Pos.TippablePayments tippablePayments, Pos.Settings.TippablePaymentsControl setting)
		{
			tippablePayments.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
			tippablePayments.BorderColor = CreateColorInfo(setting.BorderColor);
			tippablePayments.Opacity = setting.Opacity;
		}

		#endregion

		#region RefundablePayments Methods

		/// <summary>
		/// This is the same mapping as the tippable-payments setter, applied to the
		/// refundable-payments control.
		/// </summary>
		private static void SetRefundablePaymentsProperties(Pos.RefundablePayments refundablePayments, Pos.Settings.RefundablePaymentsControl setting)
		{
			refundablePayments.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
			refundablePayments.BorderColor = CreateColorInfo(setting.BorderColor);
			refundablePayments.Opacity = setting.Opacity;
		}

		#endregion

		#region PaymentOptions

		/// <summary>
		/// Builds the payment options from six sub-sections. Each sub-section is handed to its own
		/// builder, which reads it directly, so every sub-section is expected to be present.
		/// </summary>
		internal static Pos.PaymentOptions CreatePaymentOptions(Pos.Settings.PaymentOptions setting)
		{
			return new Pos.PaymentOptions
			{
				CreditCard = CreateCreditCardOptions(setting.CreditCard),
				ExternalPayment = CreateExternalPaymentOptions(setting.ExternalPayment),
				GiftCard = CreateGiftCardOptions(setting.GiftCard),
				PayAtTable = CreatePayAtTableOptions(setting.PayAtTable),
				Rounding = CreateRoundingOptions(setting.Rounding),
				TipAndSignature = CreateTipAndSignatureOptions(setting.TipAndSignature)
			};
		}

		#region GiftCardOptions

		/// <summary>
		/// Builds gift card options by copying the manual and swiped limits and their Enforce flags
		/// one to one. It also resolves the processor type and the processor-specific options from
		/// the same Processor value.
		/// </summary>
		private static Pos.GiftCardOptions CreateGiftCardOptions(Pos.Settings.GiftCardOptions setting)
		{
			// Object initializers run in written order, so GetGiftProcessorType runs before
			// CreateGiftProcessorOptions. An undefined processor value therefore throws from the
			// type mapping before any options cast is tried.
			return new Pos.GiftCardOptions
			{
				DisplayCvvForManualEntry = setting.DisplayCvvForManualEntry,
				DisplaySecurityCodeForManualEntry = setting.DisplaySecurityCodeForManualEntry,
				EnforceIssueReloadManualGiftCardMaximum = setting.EnforceIssueReloadManualGiftCardMaximum,
				EnforceIssueReloadSwipedGiftCardMaximum = setting.EnforceIssueReloadSwipedGiftCardMaximum,
				EnforceTenderManualGiftCardMaximum = setting.EnforceTenderManualGiftCardMaximum,
				EnforceTenderSwipedGiftCardMaximum = setting.EnforceTenderSwipedGiftCardMaximum,
				IssueReloadManualGiftCardMaximum = setting.IssueReloadManualGiftCardMaximum,
				IssueReloadSwipedGiftCardMaximum = setting.IssueReloadSwipedGiftCardMaximum,
				ProcessorType = GetGiftProcessorType(setting.Processor),
				ProcessorOptions = CreateGiftProcessorOptions(setting.ProcessorOptions, setting.Processor),
				PromptForCashoutAmount = setting.PromptForCashoutAmount,
				RequireCvvForManualEntry = setting.RequireCvvForManualEntry,
				RequireSecurityCodeForManualEntry = setting.RequireSecurityCodeForManualEntry,
				TenderManualGiftCardMaximum = setting.TenderManualGiftCardMaximum,
				TenderSwipedGiftCardMaximum = setting.TenderSwipedGiftCardMaximum,
				AllowGiftCardMaximumCashout = setting.AllowGiftCardMaximumCashout,
				GiftCardMaximumCashoutAmount = setting.GiftCardMaximumCashoutAmount
			};
		}

		/// <summary>
		/// Picks the builder for the configured gift processor. The processor argument decides
		/// which concrete settings class the options object must be, so the two values have to
		/// match.
		/// </summary>
		private static Pos.GiftProcessorOptions CreateGiftProcessorOptions(Pos.Settings.GiftProcessorOptions setting, GiftProcessor processor)
		{
			switch (processor)
			{
				// Each cast requires the options object to be of the concrete class for this case.
				// If it is not, the cast throws InvalidCastException.
				case GiftProcessor.DrameMex:
					return CreateDrameMexGiftOptions((DrameMexGiftOptions)setting);
				case GiftProcessor.Givex:
					return CreateGivexGiftOptions((GivexGiftOptions)setting);
				case GiftProcessor.Heartland:
					return CreateHeartlandGiftOptions((HeartlandGiftOptions)setting);
				case GiftProcessor.Mercury:
					return CreateMercuryGiftOptions((MercuryGiftOptions)setting);
				// With no processor, the result is null, and whatever options object the setting
				// holds is ignored.
				case GiftProcessor.None:
					return null;
				case GiftProcessor.Paytronix:
					return CreatePaytronixGiftOptions((PaytronixGiftOptions)setting);
				case GiftProcessor.Svs:
					return CreateSvsGiftOptions((SvsGiftOptions)setting);
				case GiftProcessor.Tcc:
					return CreateTccGiftOptions((TccGiftOptions)setting);
				case GiftProcessor.Valutec:
					return CreateValutecGiftOptions((ValutecGiftOptions)setting);
				case GiftProcessor.Vantiv:
					return CreateVantivGiftOptions((VantivGiftOptions)setting);
				case GiftProcessor.WorldPay:
					return CreateWorldPayGiftOptions((WorldPayGiftOptions)setting);
				// Any processor value without a case ends up here and throws the invalid-enum
				// exception built by MapperUtilities.
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(setting.Processor);
			}
		}

		/// <summary>
		/// Copies the gift options field by field. The field set is close to the credit counterpart
		/// further down, plus the alternate merchant ids and the retry count and delay.
		/// </summary>
		private static Pos.DrameMexGiftOptions CreateDrameMexGiftOptions(Pos.Settings.DrameMexGiftOptions setting)
		{
			return new Pos.DrameMexGiftOptions
			{
				Address1 = setting.Address1,
				AlternateMerchantId = setting.AlternateMerchantId,
				ApplicationId = setting.ApplicationId,
				DatawireId = setting.DatawireId,
				ECommerceAlternateMerchantId = setting.ECommerceAlternateMerchantId,
				ECommerceDatawireId = setting.ECommerceDatawireId,
				ECommerceGroupId = setting.ECommerceGroupId,
				ECommerceMerchantCategoryCode = setting.ECommerceMerchantCategoryCode,
				ECommerceMerchantId = setting.ECommerceMerchantId,
				ECommerceTerminalId = setting.ECommerceTerminalId,
				ECommerceTokenType = setting.ECommerceTokenType,
				GroupId = setting.GroupId,
				MerchantCategoryCode = setting.MerchantCategoryCode,
				MerchantId = setting.MerchantId,
				ServiceId = setting.ServiceId,
				TerminalId = setting.TerminalId,
				TokenType = setting.TokenType,
				RetryCount = setting.RetryCount,
				RetryDelay = setting.RetryDelay,
			};
		}

		/// <summary>
		/// The card number ranges are rebuilt item by item through CreateCardNumberRange, and the
		/// remaining fields are copied as they are.
		/// </summary>
		private static Pos.GivexGiftOptions CreateGivexGiftOptions(GivexGiftOptions setting)
		{
			return new Pos.GivexGiftOptions
			{
				CardNumberRanges = ProcessChildList<Pos.GivexCardNumberRanges, Pos.GivexCardNumberRange, GivexCardNumberRange>(setting.CardNumberRanges, CreateCardNumberRange),
				Address1 = setting.Address1,
				Address2 = setting.Address2,
				Password = setting.Password,
				Token = setting.Token,
				UserId = setting.UserId
			};
		}

		/// <summary>
		/// This copies the same set of fields as the credit-processor counterpart
		/// CreateHeartlandOptions.
		/// </summary>
		private static Pos.HeartlandGiftOptions CreateHeartlandGiftOptions(Pos.Settings.HeartlandGiftOptions setting)
		{
			return new Pos.HeartlandGiftOptions
			{
				Address1 = setting.Address1,
				Address2 = setting.Address2,
				DeviceId = setting.DeviceId,
				ECommerceDeviceId = setting.ECommerceDeviceId,
				ECommerceLicenseId = setting.ECommerceLicenseId,
				ECommercePassword = setting.ECommercePassword,
				ECommerceSiteId = setting.ECommerceSiteId,
				ECommerceUsername = setting.ECommerceUsername,
				LicenseId = setting.LicenseId,
				Password = setting.Password,
				SiteId = setting.SiteId,
				Username = setting.Username
			};
		}

		/// <summary>
		/// This copies the same set of fields as the credit-processor counterpart
		/// CreateMercuryOptions.
		/// </summary>
		private static Pos.MercuryGiftOptions CreateMercuryGiftOptions(Pos.Settings.MercuryGiftOptions setting)
		{
			return new Pos.MercuryGiftOptions
			{
				Address1 = setting.Address1,
				Address2 = setting.Address2,
				ECommerceMerchantId = setting.ECommerceMerchantId,
				ECommercePassword = setting.ECommercePassword,
				MerchantId = setting.MerchantId,
				Password = setting.Password,
				UseDialBackup = setting.UseDialBackup,
				WebServiceAddress1 = setting.WebServiceAddress1,
				WebServiceAddress2 = setting.WebServiceAddress2
			};
		}

		/// <summary>
		/// Copies the connection and account fields one to one.
		/// </summary>
		private static Pos.PaytronixGiftOptions CreatePaytronixGiftOptions(PaytronixGiftOptions setting)
		{
			return new Pos.PaytronixGiftOptions
			{
				MerchantId = setting.MerchantId,
				Password = setting.Password,
				StoreCode = setting.StoreCode,
				Url = setting.Url,
				Username = setting.Username
			};
		}

		/// <summary>
		/// The card number ranges are rebuilt item by item through CreateSVSCardNumberRange, and
		/// the store identifiers are copied as they are.
		/// </summary>
		private static Pos.SvsGiftOptions CreateSvsGiftOptions(Pos.Settings.SvsGiftOptions setting)
		{
			return new Pos.SvsGiftOptions
			{
				DivisionNumber = setting.DivisionNumber,
				MerchantNumber = setting.MerchantNumber,
				StoreNumber = setting.StoreNumber,
				SVSCardNumberRanges = ProcessChildList<Pos.SVSCardNumberRanges, Pos.SVSCardNumberRange, SVSCardNumberRange>(setting.SVSCardNumberRanges, CreateSVSCardNumberRange)
			};
		}

		/// <summary>
		/// Copies only the client location id and the receipt-lines flag.
		/// </summary>
		private static Pos.TccGiftOptions CreateTccGiftOptions(Pos.Settings.TccGiftOptions setting)
		{
			return new Pos.TccGiftOptions
			{
				ClientLocationId = setting.ClientLocationId,
				PrintReceiptLines = setting.PrintReceiptLines
			};
		}

		/// <summary>
		/// Copies the addresses, the key and both terminal ids one to one.
		/// </summary>
		private static Pos.ValutecGiftOptions CreateValutecGiftOptions(ValutecGiftOptions setting)
		{
			return new Pos.ValutecGiftOptions
			{
				Address1 = setting.Address1,
				Address2 = setting.Address2,
				ClientKey = setting.ClientKey,
				ECommerceTerminalId = setting.ECommerceTerminalId,
				TerminalId = setting.TerminalId
			};
		}

		/// <summary>
		/// This copies the same set of fields as the credit-processor counterpart
		/// CreateVantivOptions.
		/// </summary>
		private static Pos.VantivGiftOptions CreateVantivGiftOptions(Pos.Settings.VantivGiftOptions setting)
		{
			return new Pos.VantivGiftOptions
			{
				BankId = setting.BankId,
				ECommerceBankId = setting.ECommerceBankId,
				ECommerceMerchantId = setting.ECommerceMerchantId,
				ECommerceTerminalId = setting.ECommerceTerminalId,
				MerchantId = setting.MerchantId,
				Password = setting.Password,
				TerminalId = setting.TerminalId,
				Url = setting.Url,
				Username = setting.Username
			};
		}

		/// <summary>
		/// This copies the same set of fields as the credit-processor counterpart
		/// CreateWorldPayOptions.
		/// </summary>
		private static Pos.WorldPayGiftOptions CreateWorldPayGiftOptions(Pos.Settings.WorldPayGiftOptions setting)
		{
			return new Pos.WorldPayGiftOptions
			{
				ECommerceStoreId = setting.ECommerceStoreId,
				ECommerceTerminalId = setting.ECommerceTerminalId,
				MerchantId = setting.MerchantId,
				Port = setting.Port,
				StoreId = setting.StoreId,
				TerminalId = setting.TerminalId,
				Url = setting.Url
			};
		}

		/// <summary>
		/// Maps each reduction type to the member of the same name in the target enum. A value with
		/// no named case, such as one cast from an integer outside the declared members, throws the
		/// invalid-enum exception.
		/// </summary>
		private static Pos.GiftCardPromotionReductionType GetGiftCardPromotionReductionType(Pos.Settings.GiftCardPromotionReductionType value)
		{
			switch (value)
			{
				case GiftCardPromotionReductionType.None:
					return Pos.GiftCardPromotionReductionType.None;
				case GiftCardPromotionReductionType.Orders:
					return Pos.GiftCardPromotionReductionType.Orders;
				case GiftCardPromotionReductionType.TotalDue:
					return Pos.GiftCardPromotionReductionType.TotalDue;
				case GiftCardPromotionReductionType.Percentage:
					return Pos.GiftCardPromotionReductionType.Percentage;
				case GiftCardPromotionReductionType.Amount:
					return Pos.GiftCardPromotionReductionType.Amount;
				case GiftCardPromotionReductionType.NewPrice:
					return Pos.GiftCardPromotionReductionType.NewPrice;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		/// <summary>
		/// The cases here are the same set as in CreateGiftProcessorOptions. As a result,
		/// ProcessorType and ProcessorOptions on the gift card options always describe the same
		/// processor.
		/// </summary>
		private static Pos.GiftProcessorType GetGiftProcessorType(Pos.Settings.GiftProcessor value)
		{
			switch (value)
			{
				case GiftProcessor.DrameMex:
					return Pos.GiftProcessorType.DrameMex;
				case GiftProcessor.Givex:
					return Pos.GiftProcessorType.Givex;
				case GiftProcessor.Heartland:
					return Pos.GiftProcessorType.Heartland;
				case GiftProcessor.Mercury:
					return Pos.GiftProcessorType.Mercury;
				case GiftProcessor.None:
					return Pos.GiftProcessorType.None;
				case GiftProcessor.Paytronix:
					return Pos.GiftProcessorType.Paytronix;
				case GiftProcessor.Svs:
					return Pos.GiftProcessorType.Svs;
				case GiftProcessor.Tcc:
					return Pos.GiftProcessorType.Tcc;
				case GiftProcessor.Valutec:
					return Pos.GiftProcessorType.Valutec;
				case GiftProcessor.Vantiv:
					return Pos.GiftProcessorType.Vantiv;
				case GiftProcessor.WorldPay:
					return Pos.GiftProcessorType.WorldPay;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion

		#region CreditCardOptions

		/// <summary>
		/// Builds credit card options by copying the swipe, ceiling and mismatch flags and the
		/// swipe scripts. It resolves the processor options and type from setting.Processor, and
		/// converts the two terminal-type selections through SettingsEnumMapper.
		/// </summary>
		private static Pos.CreditCardOptions CreateCreditCardOptions(Pos.Settings.CreditCardOptions setting)
		{
			// ProcessorOptions is listed before ProcessorType. Because initializers run in order,
			// the options cast is tried first, and for a processor value with no case here the
			// exception comes from the options builder.
			return new Pos.CreditCardOptions
			{
				AllowUnsolicitedSwipes = setting.AllowUnsolicitedSwipes,
				ApplyCeilingToManualCards = setting.ApplyCeilingToManualCards,
				ApplyCeilingToSwipedCards = setting.ApplyCeilingToSwipedCards,
				CardSwipePostProcessScript = setting.CardSwipePostProcessScript,
				CardSwipePreProcessScript = setting.CardSwipePreProcessScript,
				EnableStoredCreditCards = setting.EnableStoredCreditCards,
				FailTransactionsOnCvvMismatch = setting.FailTransactionsOnCvvMismatch,
				FailTransactionsOnZipMismatch = setting.FailTransactionsOnZipMismatch,
				ProcessorOptions = CreateCreditProcessorOptions(setting.ProcessorOptions, setting.Processor),
				ProcessorType = GetProcessorType(setting.Processor),
				RequireCvvForManualEntryTerminalTypes = SettingsEnumMapper.GetValidTerminalTypes(setting.RequireCvvForManualEntryTerminalTypes),
				RequireZipForManualEntryTerminalTypes = SettingsEnumMapper.GetValidTerminalTypes(setting.RequireZipForManualEntryTerminalTypes),
				ShowCardWindowOnUnsolicitedSwipe = setting.ShowCardWindowOnUnsolicitedSwipe,
				SignatureRequiredCeiling = setting.SignatureRequiredCeiling
			};
		}

		/// <summary>
		/// Picks the builder for the configured credit processor. The cast in each case depends on
		/// the options object being the concrete class for that processor.
		/// </summary>
		private static Pos.ProcessorOptions CreateCreditProcessorOptions(Pos.Settings.CreditProcessorOptions setting, CreditProcessor processor)
		{
			switch (processor)
			{
				// A wrong options class for the chosen processor makes the cast throw
				// InvalidCastException before any field is read.
				case CreditProcessor.DrameMex:
					return CreateDrameMexOptions((DrameMexCreditOptions)setting);
				case CreditProcessor.GlobalPayments:
					return CreateGlobalPaymentsOptions((GlobalPaymentsCreditOptions)setting);
				case CreditProcessor.Heartland:
					return CreateHeartlandOptions((HeartlandCreditOptions)setting);
				case CreditProcessor.Hypercom:
					return CreateHypercomOptions((HypercomCreditOptions)setting);
				case CreditProcessor.Mercury:
					return CreateMercuryOptions((MercuryCreditOptions)setting);
				// With no processor, no options object is built, and null is returned.
				case CreditProcessor.None:
					return null;
				case CreditProcessor.Tsys:
					return CreateTsysOptions((TsysCreditOptions)setting);
				case CreditProcessor.Vantiv:
					return CreateVantivOptions((VantivCreditOptions)setting);
				case CreditProcessor.WorldPay:
					return CreateWorldPayOptions((WorldPayCreditOptions)setting);
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(setting.Processor);
			}
		}

		/// <summary>
		/// Copies the credit options field by field. It has no alternate merchant ids and no retry
		/// settings, unlike the gift version above.
		/// </summary>
		private static Pos.DrameMexOptions CreateDrameMexOptions(DrameMexCreditOptions setting)
		{
			return new Pos.DrameMexOptions
			{
				Address1 = setting.Address1,
				ApplicationId = setting.ApplicationId,
				DatawireId = setting.DatawireId,
				ECommerceDatawireId = setting.ECommerceDatawireId,
				ECommerceGroupId = setting.ECommerceGroupId,
				ECommerceMerchantCategoryCode = setting.ECommerceMerchantCategoryCode,
				ECommerceMerchantId = setting.ECommerceMerchantId,
				ECommerceTerminalId = setting.ECommerceTerminalId,
				ECommerceTokenType = setting.ECommerceTokenType,
				GroupId = setting.GroupId,
				MerchantCategoryCode = setting.MerchantCategoryCode,
				MerchantId = setting.MerchantId,
				ServiceId = setting.ServiceId,
				TerminalId = setting.TerminalId,
				TokenType = setting.TokenType
			};
		}

		/// <summary>
		/// Copies the addresses and both sets of credentials as they are.
		/// </summary>
		private static Pos.GlobalPaymentsOptions CreateGlobalPaymentsOptions(GlobalPaymentsCreditOptions setting)
		{
			return new Pos.GlobalPaymentsOptions
			{
				Address1 = setting.Address1,
				Address2 = setting.Address2,
				ECommercePassword = setting.ECommercePassword,
				ECommerceUsername = setting.ECommerceUsername,
				Password = setting.Password,
				Username = setting.Username
			};
		}

		/// <summary>
		/// Copies the device, license, site and credential fields, each with its e-commerce
		/// counterpart.
		/// </summary>
		private static Pos.HeartlandOptions CreateHeartlandOptions(HeartlandCreditOptions setting)
		{
			return new Pos.HeartlandOptions
			{
				Address1 = setting.Address1,
				Address2 = setting.Address2,
				DeviceId = setting.DeviceId,
				ECommerceDeviceId = setting.ECommerceDeviceId,
				ECommerceLicenseId = setting.ECommerceLicenseId,
				ECommercePassword = setting.ECommercePassword,
				ECommerceSiteId = setting.ECommerceSiteId,
				ECommerceUsername = setting.ECommerceUsername,
				LicenseId = setting.LicenseId,
				Password = setting.Password,
				SiteId = setting.SiteId,
				Username = setting.Username
			};
		}

		/// <summary>
		/// Copies the addresses and both sets of credentials as they are.
		/// </summary>
		private static Pos.HypercomOptions CreateHypercomOptions(HypercomCreditOptions setting)
		{
			return new Pos.HypercomOptions
			{
				Address1 = setting.Address1,
				Address2 = setting.Address2,
				ECommercePassword = setting.ECommercePassword,
				ECommerceUsername = setting.ECommerceUsername,
				Password = setting.Password,
				Username = setting.Username
			};
		}

		/// <summary>
		/// Copies the merchant ids, credentials, web service addresses and the dial-backup flag.
		/// </summary>
		private static Pos.MercuryOptions CreateMercuryOptions(MercuryCreditOptions setting)
		{
			return new Pos.MercuryOptions
			{
				Address1 = setting.Address1,
				Address2 = setting.Address2,
				ECommerceMerchantId = setting.ECommerceMerchantId,
				ECommercePassword = setting.ECommercePassword,
				MerchantId = setting.MerchantId,
				Password = setting.Password,
				UseDialBackup = setting.UseDialBackup,
				WebServiceAddress1 = setting.WebServiceAddress1,
				WebServiceAddress2 = setting.WebServiceAddress2
			};
		}

		/// <summary>
		/// The pay-at-table type is translated by GetPayAtTableType, while the port and the tip
		/// prompt are copied directly.
		/// </summary>
		private static Pos.PayAtTableOptions CreatePayAtTableOptions(Pos.Settings.PayAtTableOptions setting)
		{
			return new Pos.PayAtTableOptions
			{
				PayAtTableType = GetPayAtTableType(setting.PayAtTableType),
				PortNumber = setting.PortNumber,
				PromptForTip = setting.PromptForTip
			};
		}

		/// <summary>
		/// The three preset tip amounts are copied as they are, and the tip type is translated by
		/// GetTipType.
		/// </summary>
		private static Pos.TipAndSignatureOptions CreateTipAndSignatureOptions(Pos.Settings.TipAndSignatureOptions setting)
		{
			return new Pos.TipAndSignatureOptions
			{
				LimitByDestination = setting.LimitByDestination,
				RequireTipSelection = setting.RequireTipSelection,
				TipAmount1 = setting.TipAmount1,
				TipAmount2 = setting.TipAmount2,
				TipAmount3 = setting.TipAmount3,
				TipType = GetTipType(setting.TipType)
			};
		}

		/// <summary>
		/// Copies the two device ids and the transaction key.
		/// </summary>
		private static Pos.TsysOptions CreateTsysOptions(Pos.Settings.TsysCreditOptions setting)
		{
			return new Pos.TsysOptions
			{
				DeviceId = setting.DeviceId,
				ECommerceDeviceId = setting.ECommerceDeviceId,
				TransactionKey = setting.TransactionKey
			};
		}

		/// <summary>
		/// Copies the bank, merchant and terminal ids with their e-commerce counterparts, along
		/// with the URL and credentials.
		/// </summary>
		private static Pos.VantivOptions CreateVantivOptions(Pos.Settings.VantivCreditOptions setting)
		{
			return new Pos.VantivOptions
			{
				BankId = setting.BankId,
				ECommerceBankId = setting.ECommerceBankId,
				ECommerceMerchantId = setting.ECommerceMerchantId,
				ECommerceTerminalId = setting.ECommerceTerminalId,
				MerchantId = setting.MerchantId,
				Password = setting.Password,
				TerminalId = setting.TerminalId,
				Url = setting.Url,
				Username = setting.Username
			};
		}

		/// <summary>
		/// Copies the store, terminal and merchant ids, the URL and the port.
		/// </summary>
		private static Pos.WorldPayOptions CreateWorldPayOptions(Pos.Settings.WorldPayCreditOptions setting)
		{
			return new Pos.WorldPayOptions
			{
				ECommerceStoreId = setting.ECommerceStoreId,
				ECommerceTerminalId = setting.ECommerceTerminalId,
				MerchantId = setting.MerchantId,
				Port = setting.Port,
				StoreId = setting.StoreId,
				TerminalId = setting.TerminalId,
				Url = setting.Url
			};
		}

		/// <summary>
		/// Each case must stay in step with CreateCreditProcessorOptions, or one switch accepts a
		/// processor the other rejects.
		/// </summary>
		private static Pos.ProcessorType GetProcessorType(Pos.Settings.CreditProcessor value)
		{
			switch (value)
			{
				case CreditProcessor.DrameMex:
					return Pos.ProcessorType.DrameMex;
				case CreditProcessor.GlobalPayments:
					return Pos.ProcessorType.GlobalPayments;
				case CreditProcessor.Heartland:
					return Pos.ProcessorType.Heartland;
				case CreditProcessor.Hypercom:
					return Pos.ProcessorType.Hypercom;
				case CreditProcessor.Mercury:
					return Pos.ProcessorType.Mercury;
				case CreditProcessor.None:
					return Pos.ProcessorType.None;
				case CreditProcessor.Tsys:
					return Pos.ProcessorType.Tsys;
				case CreditProcessor.Vantiv:
					return Pos.ProcessorType.Vantiv;
				case CreditProcessor.WorldPay:
					return Pos.ProcessorType.WorldPay;
				case CreditProcessor.IPCommerce:
					return Pos.ProcessorType.IPCommerce;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion

		/// <summary>
		/// Builds the SMS options. SenderType is mapped first, so an undefined sender value throws
		/// from GetSmsSenderType before any options cast is attempted.
		/// </summary>
		internal static Pos.SmsOptions CreateSmsOptions(Pos.Settings.SmsOptions setting)
		{
			return new Pos.SmsOptions
			{
				SenderType = GetSmsSenderType(setting.SenderType),
				SenderOptions = CreateSmsSenderOptions(setting.SenderOptions, setting.SenderType)
			};
		}

		/// <summary>
		/// Picks the options builder for the sender type, casting the general options object to the
		/// concrete class for that sender. A mismatched class throws InvalidCastException.
		/// </summary>
		private static Pos.SmsSenderOptions CreateSmsSenderOptions(Pos.Settings.SmsSenderOptions setting, SmsSenderType sender)
		{
			switch (sender)
			{
				case SmsSenderType.EZTexting:
					return CreateEZTextingOptions((EZTextingSenderOptions)setting);
				case SmsSenderType.None:
					// With no sender, the result is null, whatever options object the setting
					// holds.
					return null;
				case SmsSenderType.Plivo:
					return CreatePlivoOptions((PlivoSenderOptions)setting);
				default:
					// A sender value with no case throws the invalid-enum exception, which reports
					// the sender value itself.
					throw MapperUtilities.CreateInvalidEnumValueException(sender);
			}
		}

		/// <summary>
		/// The settings property Username becomes User on the runtime object.
		/// </summary>
		private static Pos.EZTextingOptions CreateEZTextingOptions(Pos.Settings.EZTextingSenderOptions setting)
		{
			return new Pos.EZTextingOptions
			{
				Password = setting.Password,
				User = setting.Username
			};
		}

		/// <summary>
		/// The authorization id and token are renamed to AuthId and AuthToken, and the caller id is
		/// copied as it is.
		/// </summary>
		private static Pos.PlivoOptions CreatePlivoOptions(Pos.Settings.PlivoSenderOptions setting)
		{
			return new Pos.PlivoOptions
			{
				AuthId = setting.AuthorizationId,
				AuthToken = setting.AuthorizationToken,
				CallerId = setting.CallerId
			};
		}

		/// <summary>
		/// Maps each sender type to the member of the same name. Any other value throws the
		/// invalid-enum exception.
		/// </summary>
		private static Pos.SmsSenderType GetSmsSenderType(Pos.Settings.SmsSenderType value)
		{
			switch (value)
			{
				// Here Settings is the alias declared at the top of the namespace, so these names
				// resolve to Pos.Settings.SmsSenderType.
				case Settings.SmsSenderType.EZTexting:
					return Pos.SmsSenderType.EZTexting;
				case Settings.SmsSenderType.None:
					return Pos.SmsSenderType.None;
				case Settings.SmsSenderType.Plivo:
					return Pos.SmsSenderType.Plivo;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}
		
		#endregion

		#region PrintingOptions

		/// <summary>
		/// Builds the printing options from their sub-sections. Two names differ between the
		/// models: the setting's CreditVoucher fills Credit, and the setting's Receipt is built
		/// with CreateCheckOptions. The daily sales report flag is copied directly.
		/// </summary>
		internal static Pos.PrintingOptions CreatePrintingOptions(Pos.Settings.PrintingOptions setting)
		{
			return new Pos.PrintingOptions
			{
				Checkout = CreateCheckoutOptions(setting.Checkout),
				Chit = CreateChitOptions(setting.Chit),
				Credit = CreateCreditVoucherOptions(setting.CreditVoucher),
				ElectronicReceipt = CreateElectronicReceiptOptions(setting.ElectronicReceipt),
				GenerateRegisterDailySalesReport = setting.GenerateRegisterDailySalesReport,
				GiftCardVoucher = CreateGiftCardVoucherOptions(setting.GiftCardVoucher),
				Receipt = CreateCheckOptions(setting.Receipt)
			};
		}

		#endregion
	}
}
