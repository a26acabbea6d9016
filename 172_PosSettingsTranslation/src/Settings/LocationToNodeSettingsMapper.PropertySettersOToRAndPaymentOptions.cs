/*
 * Translates location-level point-of-sale settings into node settings objects: ordering and
 * register terminals, panel controls, loyalty point plans, promotions, scheduled events and the
 * payment options tree. Each Set…Properties method fills a target that already exists from its
 * source setting. The Create… methods build a new target, usually through
 * CreateOwnedSettingsObject or CreateKeyedSettingsObject, and return it. CreatePaymentOptions is
 * the entry point for payments: among other groups, it builds the gift card and credit card
 * options, and each of those picks a processor-specific builder by switching on the source
 * ProcessorType. Child collections are appended to in source order by looping over the source
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Pos.Clients;
using Pos.Interfaces;
using Pos.Loyalty;

namespace Pos.Settings.Translation.Settings
{
	public partial class LocationToNodeSettingsMapper
	{
		/// <summary>
		/// Copies the fields shared by every ordering terminal, then appends one
		/// RegisterIntegration per source integration. Optional values for the barcode reader port,
		/// local printer and menu go through GetNullableValue with 0 as the fallback argument.
		/// Enum-typed fields go through their own Get…Type converters rather than casts.
		/// SetRegisterTerminalProperties calls this first, so everything set here is also the base
		/// of every register terminal.
		/// </summary>
		private void SetOrderingTerminalProperties(OrderingTerminal terminal, Pos.Clients.OrderingTerminal setting)
		{
			terminal.AutoOpenNewOrder = setting.AutoOpenNewOrder;
			terminal.BarcodeReaderName = setting.BarCodeReaderName;
			terminal.BarcodeReaderPort = GetNullableValue<byte>(setting.BarCodeReaderPort, 0);
			terminal.BarcodeReaderType = GetBarcodeReaderType(setting.BarCodeReaderType);
			terminal.DefaultScreenId = setting.DefaultScreenId;
			terminal.DestinationId = setting.DestinationId;
			terminal.ExpandKeyboard = setting.ExpandKeyboard;
			terminal.LaneId = setting.LaneId;
			terminal.LocalPrinterId = GetNullableValue<int>(setting.LocalPrinterId, 0);
			terminal.MagStripeReaderName = setting.MagStripeReaderName;
			terminal.MagStripeReaderPort = setting.MagStripeReaderPort;
			terminal.MagStripeReaderType = GetMagStripeReaderType(setting.MagStripeReaderType);
			terminal.MenuId = GetNullableValue<int>(setting.MenuId, 0);
			terminal.OrderEntryMethod = GetOrderEntryMethod(setting.OrderEntryMethod);
			terminal.PaymentDeviceId = setting.PaymentDeviceId;
			terminal.ScreenTimeoutSeconds = setting.ScreenTimeoutSeconds;
			terminal.SectionId = setting.SectionId;
			terminal.ShowMousePointer = setting.ShowMousePointer;
			terminal.UseBarCodeReader = setting.UseBarCodeReader;

			// Each integration becomes a keyed object built from the source Id. Entries are added
			// to terminal.Integrations in the order the source enumerates them, and nothing
			// already in that list is removed.
			foreach (var integration in setting.Integrations)
			{
				var registerIntegration = CreateKeyedSettingsObject<RegisterIntegration>(integration.Id, false);
				// IntegrationId is nullable here, and GetValueOrDefault turns a missing id into 0.
				// A source integration with no IntegrationId therefore still produces an entry,
				// with IntegrationId 0.
				registerIntegration.IntegrationId = integration.IntegrationId.GetValueOrDefault();

				terminal.Integrations.Add(registerIntegration);
			}
		}

		/// <summary>
		/// Copies the geometry and appearance of a panel control one-to-one; only the style needs a
		/// conversion.
		/// </summary>
		private static void SetPanelControlProperties(PanelControl panelControl, Pos.PanelControl setting)
		{
			panelControl.CornerRadius = setting.CornerRadius;
			panelControl.Height = setting.Height;
			panelControl.IsShadowEnabled = setting.ShadowEnabled;
			panelControl.Left = setting.Left;
			// The style enum is narrowed with an explicit byte cast. In an unchecked context an
			// underlying value of 256 becomes 0, so only underlying values from 0 to 255 arrive
			// unchanged.
			panelControl.Style = (byte)setting.ControlStyle;
			panelControl.Top = setting.Top;
			panelControl.Width = setting.Width;
			panelControl.ZOrder = setting.ZOrder;
		}

		private static void SetPartyListProperties(PartyList partyList, Pos.PartyListControl setting)
		{
			// Behavior goes through GetButtonBehavior, and its parameters are copied unchanged
			// alongside it.
			partyList.Behavior = GetButtonBehavior(setting.Behavior);
			partyList.BehaviorParameters = setting.BehaviorParameters;
			partyList.ShowArrowKeys = setting.ShowArrowKeys;
			partyList.ShowFutureOrders = setting.ShowFutureOrders;
			partyList.ShowTables = setting.ShowTables;
			partyList.ShowTabs = setting.ShowTabs;
		}

		private static void SetPivotSeatControlProperties(PivotSeatControl pivotSeatControl, Pos.PivotSeatControl setting)
		{
			// Colors are rebuilt through CreateColor and the button template through
			// CreateButtonTemplate, the same helpers the tender, separator and table controls
			// below use.
			pivotSeatControl.BackgroundColor = CreateColor(setting.BackgroundColor);
			pivotSeatControl.BackgroundOpacity = setting.BackgroundOpacity;
			pivotSeatControl.BorderColor = CreateColor(setting.BorderColor);
			pivotSeatControl.ButtonTemplate = CreateButtonTemplate(setting.ButtonTemplate);
			pivotSeatControl.Orientation = GetControlOrientation(setting.Orientation);
		}

		/// <summary>
		/// Copies the net point limits, then appends each source factor as a LoyaltyPlanFactor.
		/// </summary>
		private static void SetPointPlanProperties(PointPlan pointPlan, Pos.PointPlan setting)
		{
			pointPlan.LimitByNetPoints = setting.LimitByNetPoints;
			pointPlan.MaximumNetPoints = setting.MaximumNetPoints;
			pointPlan.MinimumNetPoints = setting.MinimumNetPoints;

			foreach (var factor in setting.Factors)
			{
				// Unlike the other child objects in this file, factors are created with new
				// instead of CreateKeyedSettingsObject, and the source Id is copied straight into
				// the Id property.
				var loyaltyPlanFactor = new LoyaltyPlanFactor
				{
					Id = factor.Id,
					Factor = factor.Factor,
					Threshold = factor.Threshold
				};

				pointPlan.Factors.Add(loyaltyPlanFactor);
			}
		}

		/// <summary>
		/// Fills a promotion in two stages. Scalar flags, limits and schedule values come first.
		/// Then four child lists follow, each appended in source order: qualifications with their
		/// items, custom fields, valid destinations and valid sections.
		/// </summary>
		private void SetPromotionProperties(Promotion promotion, Pos.Promotion setting)
		{
			promotion.AllowLaterOrderReductions = setting.AllowLaterOrderReductions;
			promotion.AllowPriorOrderReductions = setting.AllowPriorOrderReductions;
			promotion.AllowPriorItemPromotions = setting.AllowPriorItemPromotions;
			promotion.AllowPriorModifierPromotions = setting.AllowPriorModifierPromotions;
			promotion.Priority = setting.Priority;
			promotion.BarCode = setting.BarCode;
			promotion.Code = setting.Code;
			promotion.Days = GetDays(setting.Days);
			// new DateTime() is the default DateTime value and new TimeSpan() is zero; these are
			// the fallback arguments given to GetNullableValue here and for the start values
			// below.
			promotion.EndDate = GetNullableValue(setting.EndDate, new DateTime());
			// Only the time of day is kept from EndTime. A source value of 18:45 on any date
			// yields a TimeSpan of 18 hours 45 minutes, and the date part is dropped.
			promotion.EndTime = GetNullableValue(setting.EndTime.TimeOfDay, new TimeSpan());
			promotion.EnforceDateRange = setting.EnforceDateRanges;
			promotion.EnforceDays = setting.EnforceDays;
			promotion.EnforceMaximumAmount = setting.EnforceMaximumAmount;
			promotion.EnforceMaximumPerOrder = setting.EnforceMaximumPerOrder;
			promotion.EnforceTimeRange = setting.EnforceTimeRanges;
			promotion.IsActive = setting.Active;
			promotion.IsApprovalNeeded = setting.ApprovalNeeded;
			promotion.IsCodeRequired = setting.CodeRequired;
			promotion.LimitDestinations = setting.LimitDestinations;
			promotion.LimitSections = setting.LimitSections;
			promotion.LimitTerminals = setting.LimitTerminals;
			promotion.MarketingCampaignId = GetNullableValue<int>(setting.MarketingCampaignId, 0);
			// Limits pass 0M and 0 as the GetNullableValue fallback. The EnforceMaximumAmount and
			// EnforceMaximumPerOrder flags above are copied independently of these values.
			promotion.MaximumAmount = GetNullableValue<decimal>(setting.MaximumAmount, 0M);
			promotion.MaximumPerOrder = GetNullableValue<int>(setting.MaximumPerOrder, 0);
			promotion.PrintedName = setting.PrintedName;
			promotion.Qualify = setting.Qualify;
			promotion.RequireSingleUseCode = setting.RequireSingleUseCode;
			promotion.StartDate = GetNullableValue(setting.StartDate, new DateTime());
			promotion.StartTime = GetNullableValue(setting.StartTime.TimeOfDay, new TimeSpan());
			promotion.ValidTerminalTypes = setting.ValidTerminalTypes;
			promotion.AlternateId = setting.AlternateId;

			// A qualification is added to the promotion only after its items and its type are
			// already in place.
			foreach (var settingQualification in setting.Qualifications)
			{
				var qualification = CreateKeyedSettingsObject<PromotionQualification>(settingQualification.Id, false);
				// Amount is nullable in the source. The fallback 0 is written as an int literal
				// that converts implicitly to decimal.
				qualification.Amount = GetNullableValue<decimal>(settingQualification.Amount, 0);
				qualification.ItemGroupId = settingQualification.ItemGroupId;

				foreach (var settingItem in settingQualification.Items)
				{
					// Items are keyed by their own source Id, not by the Id of the parent
					// qualification.
					var item = CreateKeyedSettingsObject<PromotionQualificationItem>(settingItem.Id, false);
					item.ItemId = settingItem.ItemId;

					qualification.Items.Add(item);
				}
				qualification.Type = GetQualificationType(settingQualification.Type);
				promotion.Qualifications.Add(qualification);
			}

			foreach (var settingCustomField in setting.CustomFields)
			{
				var customField = CreateKeyedSettingsObject<CustomField>(settingCustomField.Id, false);
				customField.FieldName = settingCustomField.FieldName;
				customField.Value = settingCustomField.Value;

				promotion.CustomFields.Add(customField);
			}

			// Destination entries are keyed by the id itself, so the key and the DestinationId are
			// the same number. For example, ValidDestinationIds of 3 and 7 give two entries keyed
			// 3 and 7, with DestinationId 3 and 7.
			foreach (var destinationId in setting.ValidDestinationIds)
			{
				var promotionDestination = CreateKeyedSettingsObject<PromotionDestination>(destinationId, false);
				promotionDestination.DestinationId = destinationId;

				promotion.ValidDestinations.Add(promotionDestination);
			}

			// Same pattern as destinations: each section id is both the key of the new entry and
			// its SectionId.
			foreach (var sectionId in setting.ValidSectionIds)
			{
				var promotionSection = CreateKeyedSettingsObject<PromotionSection>(sectionId, false);
				promotionSection.SectionId = sectionId;

				promotion.ValidSections.Add(promotionSection);
			}
		}

		/// <summary>
		/// Only the promotion id is carried over; the reward takes nothing else from the source.
		/// </summary>
		private static void SetPromotionRewardProperties(PromotionReward reward, Pos.PromotionReward setting)
		{
			reward.PromotionId = setting.PromotionId;
		}

		/// <summary>
		/// Builds a register terminal on top of the ordering-terminal mapping, then adds
		/// register-only hardware and display settings and the default screen schedule. Schedule
		/// items are created through the mapper passed in as locationToNodeSettingsMapper, not
		/// through this instance, so the caller decides whose CreateDefaultScreenScheduleItem is
		/// used.
		/// </summary>
		private void SetRegisterTerminalProperties(RegisterTerminal terminal, Pos.Clients.RegisterTerminal setting, LocationToNodeSettingsMapper locationToNodeSettingsMapper)
		{
			// Runs first so that the shared ordering fields and integrations are in place. None of
			// the register-specific assignments below overwrite them.
			SetOrderingTerminalProperties(terminal, setting);

			terminal.AllowMaster = setting.AllowMaster;
			terminal.CoinDispenserName = setting.CoinDispenserName;
			terminal.CoinDispenserType = GetCoinDispenserType(setting.CoinDispenserType);
			terminal.CustomerDisplayName = setting.CustomerDisplayName;
			// Ports are stored as byte, and a missing port gets the fallback argument 0, as with
			// the barcode reader port.
			terminal.CustomerDisplayPort = GetNullableValue<byte>(setting.CustomerDisplayPort, 0);
			terminal.CustomerDisplayType = GetCustomerDisplayType(setting.CustomerDisplayType);
			terminal.DialogPlacementType = GetDialogPlacementType(setting.DialogPlacementType);
			terminal.ExcludeFromTopology = setting.ExcludeFromTopology;
			terminal.FingerprintReaderName = setting.FingerprintReaderName;
			terminal.FingerprintReaderType = GetFingerprintReaderType(setting.FingerprintReaderType);
			terminal.LabelPrinterPort = GetNullableValue<byte>(setting.LabelPrinterPort, 0);
			terminal.LabelPrinterType = GetLabelPrinterType(setting.LabelPrinterType);
			terminal.MinBillAmount = setting.MinBillAmount;
			terminal.PlayKitchenSounds = setting.PlayKitchenSounds;
			terminal.ScreenSaverImageId = setting.ScreenSaverImageId;

			// Each default screen schedule entry is converted one at a time and appended to the
			// terminal's list in source order.
			foreach (var defaultScheduledItem in setting?.DefaultScreenScheduleItems)
			{
				var item = locationToNodeSettingsMapper.CreateDefaultScreenScheduleItem(defaultScheduledItem);
				terminal.DefaultScreenScheduleItems.Add(item);
			}
		}

		/// <summary>
		/// Copies a scheduled event. MonthDay and WeekDay are optional in the source and receive 0
		/// and Sunday as fallback arguments.
		/// </summary>
		private static void SetScheduledEventProperties(ScheduledEvent scheduledEvent, Pos.ScheduledEvent setting)
		{
			scheduledEvent.IsActive = setting.Active;
			scheduledEvent.MonthDay = GetNullableValue<byte>(setting.MonthDay, 0);
			// Only the time of day is taken from ScheduledTime, so an event at 06:15 maps to 06:15
			// whatever date part the source value held.
			scheduledEvent.Time = setting.ScheduledTime.TimeOfDay;
			scheduledEvent.WeekDay = GetNullableValue(setting.WeekDay, DayOfWeek.Sunday);
		}

		private static void SetSeparatorProperties(Separator separator, Pos.PanelSeparator setting)
		{
			// All four separator colors go through CreateColor, and both alignments go through
			// their Get…Alignment converters.
			separator.Color = CreateColor(setting.Color);
			separator.Font = CreateFontInfo(setting.Font);
			separator.HorizontalTextAlignment = GetHorizontalAlignment(setting.HorizontalTextAlignment);
			separator.OutlineText = setting.OutlineText;
			separator.Text = setting.Text;
			separator.TextColor = CreateColor(setting.TextColor);
			separator.TextOutlineColor = CreateColor(setting.TextOutlineColor);
			separator.Thickness = setting.Thickness;
			separator.VerticalTextAlignment = GetVerticalAlignment(setting.VerticalTextAlignment);
		}

		/// <summary>
		/// Maps a table shape on a panel. TableId and Rotation are copied unchanged, while colors
		/// and font are rebuilt.
		/// </summary>
		private static void SetTableControlProperties(TableControl tableControl, Pos.PanelTable setting)
		{
			tableControl.Color = CreateColor(setting.Color);
			tableControl.Font = CreateFontInfo(setting.Font);
			tableControl.Rotation = setting.Rotation;
			tableControl.SeatColor = CreateColor(setting.SeatColor);
			tableControl.TableId = setting.TableId;
			tableControl.TextColor = CreateColor(setting.TextColor);
		}

		/// <summary>
		/// Same color and template handling as SetPivotSeatControlProperties, without an
		/// orientation.
		/// </summary>
		private static void SetTenderControlProperties(TenderControl tenderControl, Pos.TenderControl setting)
		{
			tenderControl.BackgroundColor = CreateColor(setting.BackgroundColor);
			tenderControl.BackgroundOpacity = setting.BackgroundOpacity;
			tenderControl.BorderColor = CreateColor(setting.BorderColor);
			tenderControl.ButtonTemplate = CreateButtonTemplate(setting.ButtonTemplate);
		}

		/// <summary>
		/// Tippable and refundable payment controls share this exact shape: two colors rebuilt
		/// through CreateColor and an opacity copied as is.
		/// </summary>
		private static void SetTippablePaymentsControlProperties(TippablePaymentsControl tippablePaymentsControl, Pos.TippablePayments setting)
		{
			tippablePaymentsControl.BackgroundColor = CreateColor(setting.BackgroundColor);
			tippablePaymentsControl.BorderColor = CreateColor(setting.BorderColor);
			tippablePaymentsControl.Opacity = setting.Opacity;
		}

		private static void SetRefundablePaymentsControlProperties(RefundablePaymentsControl refundablePaymentsControl, Pos.RefundablePayments setting)
		{
			refundablePaymentsControl.BackgroundColor = CreateColor(setting.BackgroundColor);
			refundablePaymentsControl.BorderColor = CreateColor(setting.BorderColor);
			refundablePaymentsControl.Opacity = setting.Opacity;
		}

		/// <summary>
		/// Builds the whole payment options tree from one source object. The object initializer
		/// runs its assignments in the order written. If the credit card builder throws, for
		/// example on an unlisted processor type, the gift card builder and every later builder are
		/// never called.
		/// </summary>
		internal PaymentOptions CreatePaymentOptions(Pos.PaymentOptions setting)
		{
			return new PaymentOptions
			{
				CreditCard = CreateCreditCardOptions(setting.CreditCard),
				ExternalPayment = CreateExternalPaymentOptions(setting.ExternalPayment),
				GiftCard = CreateGiftCardOptions(setting.GiftCard),
				PayAtTable = CreatePayAtTableOptions(setting.PayAtTable),
				Rounding = CreateRoundingOptions(setting.Rounding),
				TipAndSignature = CreateTipAndSignatureOptions(setting.TipAndSignature)
			};
		}

		#region Payment

		/// <summary>
		/// Copies the gift card limits and flags, converts the processor enum, then builds the
		/// processor-specific options that match ProcessorType. When the method returns, Processor
		/// is set. ProcessorOptions stays null when ProcessorType is None.
		/// </summary>
		private GiftCardOptions CreateGiftCardOptions(Pos.GiftCardOptions setting)
		{
			GiftCardOptions options = CreateOwnedSettingsObject<GiftCardOptions>();

			options.DisplayCvvForManualEntry = setting.DisplayCvvForManualEntry;
			options.DisplaySecurityCodeForManualEntry = setting.DisplaySecurityCodeForManualEntry;
			options.EnforceIssueReloadManualGiftCardMaximum = setting.EnforceIssueReloadManualGiftCardMaximum;
			options.EnforceIssueReloadSwipedGiftCardMaximum = setting.EnforceIssueReloadSwipedGiftCardMaximum;
			options.EnforceTenderManualGiftCardMaximum = setting.EnforceTenderManualGiftCardMaximum;
			options.EnforceTenderSwipedGiftCardMaximum = setting.EnforceTenderSwipedGiftCardMaximum;
			options.IssueReloadManualGiftCardMaximum = setting.IssueReloadManualGiftCardMaximum;
			options.IssueReloadSwipedGiftCardMaximum = setting.IssueReloadSwipedGiftCardMaximum;
			// GetGiftProcessor lists the same processor values as the switch below and throws for
			// any other value. An unlisted ProcessorType therefore stops here, before the switch
			// is reached.
			options.Processor = GetGiftProcessor(setting.ProcessorType);
			options.PromptForCashoutAmount = setting.PromptForCashoutAmount;
			options.RequireCvvForManualEntry = setting.RequireCvvForManualEntry;
			options.RequireSecurityCodeForManualEntry = setting.RequireSecurityCodeForManualEntry;
			options.TenderManualGiftCardMaximum = setting.TenderManualGiftCardMaximum;
			options.TenderSwipedGiftCardMaximum = setting.TenderSwipedGiftCardMaximum;
			options.AllowGiftCardMaximumCashout = setting.AllowGiftCardMaximumCashout;
			options.GiftCardMaximumCashoutAmount = setting.GiftCardMaximumCashoutAmount;

			GiftProcessorOptions processorOptions = null;

			// ProcessorType selects both the builder and the cast applied to
			// setting.ProcessorOptions, so the two must agree. An options object of a different
			// class than the case expects throws InvalidCastException. A null ProcessorOptions
			// casts to null and then fails when the builder reads its fields.
			switch (setting.ProcessorType)
			{
				case Pos.GiftProcessorType.DrameMex:
					processorOptions = CreateDrameMexGiftOptions((Pos.DrameMexGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.Givex:
					processorOptions = CreateGivexGiftOptions((Pos.GivexGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.Heartland:
					processorOptions = CreateHeartlandGiftOptions((Pos.HeartlandGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.Mercury:
					processorOptions = CreateMercuryGiftOptions((Pos.MercuryGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.Paytronix:
					processorOptions = CreatePaytronixGiftOptions((Pos.PaytronixGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.Svs:
					processorOptions = CreateSvsGiftOptions((Pos.SvsGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.Tcc:
					processorOptions = CreateTccGiftOptions((Pos.TccGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.Valutec:
					processorOptions = CreateValutecGiftOptions((Pos.ValutecGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.Vantiv:
					processorOptions = CreateVantivGiftOptions((Pos.VantivGiftOptions)setting.ProcessorOptions);
					break;
				case Pos.GiftProcessorType.WorldPay:
					processorOptions = CreateWorldPayGiftOptions((Pos.WorldPayGiftOptions)setting.ProcessorOptions);
					break;
				// With no processor, the options are left null rather than set to an empty
				// processor object.
				case Pos.GiftProcessorType.None:
					break;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(setting.ProcessorType);
			}

			// Assigned once after the switch, so every case, including None, takes the same path.
			options.ProcessorOptions = processorOptions;

			return options;
		}

		#region Gift Processors

		/// <summary>
		/// This gift mapping also copies AlternateMerchantId, ECommerceAlternateMerchantId,
		/// RetryCount and RetryDelay. The DrameMex credit mapping below does not set these.
		/// </summary>
		private DrameMexGiftOptions CreateDrameMexGiftOptions(Pos.DrameMexGiftOptions setting)
		{
			// Created through CreateOwnedSettingsObject like every other options object here, then
			// filled field by field; ids, codes and token types are all copied as is.
			DrameMexGiftOptions options = CreateOwnedSettingsObject<DrameMexGiftOptions>();

			options.Address1 = setting.Address1;
			options.AlternateMerchantId = setting.AlternateMerchantId;
			options.ApplicationId = setting.ApplicationId;
			options.DatawireId = setting.DatawireId;
			options.ECommerceAlternateMerchantId = setting.ECommerceAlternateMerchantId;
			options.ECommerceDatawireId = setting.ECommerceDatawireId;
			options.ECommerceGroupId = setting.ECommerceGroupId;
			options.ECommerceMerchantCategoryCode = setting.ECommerceMerchantCategoryCode;
			options.ECommerceMerchantId = setting.ECommerceMerchantId;
			options.ECommerceTerminalId = setting.ECommerceTerminalId;
			options.ECommerceTokenType = setting.ECommerceTokenType;
			options.GroupId = setting.GroupId;
			options.MerchantCategoryCode = setting.MerchantCategoryCode;
			options.MerchantId = setting.MerchantId;
			options.ServiceId = setting.ServiceId;
			options.TerminalId = setting.TerminalId;
			options.TokenType = setting.TokenType;
			options.RetryCount = setting.RetryCount;
			options.RetryDelay = setting.RetryDelay;

			return options;
		}

		/// <summary>
		/// Besides the addresses and credentials, copies each card number range as a keyed object
		/// carrying its Bottom and Top bounds.
		/// </summary>
		private GivexGiftOptions CreateGivexGiftOptions(Pos.GivexGiftOptions setting)
		{
			GivexGiftOptions options = CreateOwnedSettingsObject<GivexGiftOptions>();

			options.Address1 = setting.Address1;
			options.Address2 = setting.Address2;

			foreach (var cardNumberRange in setting.CardNumberRanges)
			{
				// Each range keeps the source Id as its key and copies both bounds unchanged; a
				// range with Bottom 1000 and Top 1999 arrives with those same bounds.
				var range = CreateKeyedSettingsObject<GivexCardNumberRange>(cardNumberRange.Id, false);
				range.Bottom = cardNumberRange.Bottom;
				range.Top = cardNumberRange.Top;

				options.CardNumberRanges.Add(range);
			}

			options.Password = setting.Password;
			options.Token = setting.Token;
			options.UserId = setting.UserId;

			return options;
		}

		/// <summary>
		/// Copies the in-store and e-commerce credential sets side by side. Each ECommerce field
		/// pairs with the plain field of the same name suffix.
		/// </summary>
		private HeartlandGiftOptions CreateHeartlandGiftOptions(Pos.HeartlandGiftOptions setting)
		{
			HeartlandGiftOptions options = CreateOwnedSettingsObject<HeartlandGiftOptions>();

			options.Address1 = setting.Address1;
			options.Address2 = setting.Address2;
			options.DeviceId = setting.DeviceId;
			options.ECommerceDeviceId = setting.ECommerceDeviceId;
			options.ECommerceLicenseId = setting.ECommerceLicenseId;
			options.ECommercePassword = setting.ECommercePassword;
			options.ECommerceSiteId = setting.ECommerceSiteId;
			options.ECommerceUsername = setting.ECommerceUsername;
			options.LicenseId = setting.LicenseId;
			options.Password = setting.Password;
			options.SiteId = setting.SiteId;
			options.Username = setting.Username;

			return options;
		}

		/// <summary>
		/// Copies merchant credentials for both channels, plus the two web service addresses and
		/// the dial backup flag.
		/// </summary>
		private MercuryGiftOptions CreateMercuryGiftOptions(Pos.MercuryGiftOptions setting)
		{
			MercuryGiftOptions options = CreateOwnedSettingsObject<MercuryGiftOptions>();

			options.Address1 = setting.Address1;
			options.Address2 = setting.Address2;
			options.ECommerceMerchantId = setting.ECommerceMerchantId;
			options.ECommercePassword = setting.ECommercePassword;
			options.MerchantId = setting.MerchantId;
			options.Password = setting.Password;
			options.UseDialBackup = setting.UseDialBackup;
			options.WebServiceAddress1 = setting.WebServiceAddress1;
			options.WebServiceAddress2 = setting.WebServiceAddress2;

			return options;
		}

		/// <summary>
		/// A flat copy of five connection fields; this mapping has no e-commerce variants.
		/// </summary>
		private PaytronixGiftOptions CreatePaytronixGiftOptions(Pos.PaytronixGiftOptions setting)
		{
			PaytronixGiftOptions options = CreateOwnedSettingsObject<PaytronixGiftOptions>();

			options.MerchantId = setting.MerchantId;
			options.Password = setting.Password;
			options.StoreCode = setting.StoreCode;
			options.Url = setting.Url;
			options.Username = setting.Username;

			return options;
		}

		private SvsGiftOptions CreateSvsGiftOptions(Pos.SvsGiftOptions setting)
		{
			SvsGiftOptions options = CreateOwnedSettingsObject<SvsGiftOptions>();

			options.DivisionNumber = setting.DivisionNumber;
			options.MerchantNumber = setting.MerchantNumber;
			options.StoreNumber = setting.StoreNumber;

			// Same range handling as the earlier card range loop, this time into the range list of
			// this options type.
			foreach (var cardNumberRange in setting.SVSCardNumberRanges)
			{
				var range = CreateKeyedSettingsObject<SVSCardNumberRange>(cardNumberRange.Id, false);
				range.Bottom = cardNumberRange.Bottom;
				range.Top = cardNumberRange.Top;

				options.SVSCardNumberRanges.Add(range);
			}

			return options;
		}

		/// <summary>
		/// This processor has only two fields: a client location id and the receipt line setting.
		/// </summary>
		private TccGiftOptions CreateTccGiftOptions(Pos.TccGiftOptions setting)
		{
			TccGiftOptions options = CreateOwnedSettingsObject<TccGiftOptions>();

			options.ClientLocationId = setting.ClientLocationId;
			options.PrintReceiptLines = setting.PrintReceiptLines;

			return options;
		}

		/// <summary>
		/// Copies both addresses, the client key and a terminal id for each channel.
		/// </summary>
		private ValutecGiftOptions CreateValutecGiftOptions(Pos.ValutecGiftOptions setting)
		{
			ValutecGiftOptions options = CreateOwnedSettingsObject<ValutecGiftOptions>();

			options.Address1 = setting.Address1;
			options.Address2 = setting.Address2;
			options.ClientKey = setting.ClientKey;
			options.ECommerceTerminalId = setting.ECommerceTerminalId;
			options.TerminalId = setting.TerminalId;

			return options;
		}

		/// <summary>
		/// Copies bank, merchant and terminal ids for both channels, then the service URL and its
		/// credentials.
		/// </summary>
		private VantivGiftOptions CreateVantivGiftOptions(Pos.VantivGiftOptions setting)
		{
			VantivGiftOptions options = CreateOwnedSettingsObject<VantivGiftOptions>();

			options.BankId = setting.BankId;
			options.ECommerceBankId = setting.ECommerceBankId;
			options.ECommerceMerchantId = setting.ECommerceMerchantId;
			options.ECommerceTerminalId = setting.ECommerceTerminalId;
			options.MerchantId = setting.MerchantId;
			options.Password = setting.Password;
			options.TerminalId = setting.TerminalId;
			options.Url = setting.Url;
			options.Username = setting.Username;

			return options;
		}

		/// <summary>
		/// Copies store and terminal ids for both channels, the merchant id, and the URL and port
		/// of the endpoint.
		/// </summary>
		private WorldPayGiftOptions CreateWorldPayGiftOptions(Pos.WorldPayGiftOptions setting)
		{
			WorldPayGiftOptions options = CreateOwnedSettingsObject<WorldPayGiftOptions>();

			options.ECommerceStoreId = setting.ECommerceStoreId;
			options.ECommerceTerminalId = setting.ECommerceTerminalId;
			options.MerchantId = setting.MerchantId;
			options.Port = setting.Port;
			options.StoreId = setting.StoreId;
			options.TerminalId = setting.TerminalId;
			options.Url = setting.Url;

			return options;
		}

		/// <summary>
		/// Converts the source gift processor enum to the node enum, matching members of the same
		/// name value for value. Any source value not listed, such as an arbitrary integer cast to
		/// the enum, throws the exception built by MapperUtilities.CreateInvalidEnumValueException.
		/// </summary>
		private static GiftProcessor GetGiftProcessor(Pos.GiftProcessorType value)
		{
			switch (value)
			{
				case Pos.GiftProcessorType.DrameMex:
					return GiftProcessor.DrameMex;
				case Pos.GiftProcessorType.Givex:
					return GiftProcessor.Givex;
				case Pos.GiftProcessorType.Heartland:
					return GiftProcessor.Heartland;
				case Pos.GiftProcessorType.Mercury:
					return GiftProcessor.Mercury;
				case Pos.GiftProcessorType.None:
					return GiftProcessor.None;
				case Pos.GiftProcessorType.Paytronix:
					return GiftProcessor.Paytronix;
				case Pos.GiftProcessorType.Svs:
					return GiftProcessor.Svs;
				case Pos.GiftProcessorType.Tcc:
					return GiftProcessor.Tcc;
				case Pos.GiftProcessorType.Valutec:
					return GiftProcessor.Valutec;
				case Pos.GiftProcessorType.Vantiv:
					return GiftProcessor.Vantiv;
				case Pos.GiftProcessorType.WorldPay:
					return GiftProcessor.WorldPay;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(value);
			}
		}

		#endregion Gift Processors

		/// <summary>
		/// Mirrors CreateGiftCardOptions for credit processing. Scalar flags and limits come first,
		/// then processor-specific options chosen by ProcessorType. Options are null for None, and
		/// any value the switch does not list throws.
		/// </summary>
		private CreditCardOptions CreateCreditCardOptions(Pos.CreditCardOptions setting)
		{
			CreditCardOptions options = CreateOwnedSettingsObject<CreditCardOptions>();

			options.AllowUnsolicitedSwipes = setting.AllowUnsolicitedSwipes;
			options.ApplyCeilingToManualCards = setting.ApplyCeilingToManualCards;
			options.ApplyCeilingToSwipedCards = setting.ApplyCeilingToSwipedCards;
			options.CardSwipePostProcessScript = setting.CardSwipePostProcessScript;
			options.CardSwipePreProcessScript = setting.CardSwipePreProcessScript;
			options.EnableStoredCreditCards = setting.EnableStoredCreditCards;
			options.FailTransactionsOnCvvMismatch = setting.FailTransactionsOnCvvMismatch;
			options.FailTransactionsOnZipMismatch = setting.FailTransactionsOnZipMismatch;
			options.Processor = GetCreditProcessor(setting.ProcessorType);
			// GetValidTerminalTypes returns a nullable value. GetValueOrDefault replaces null with
			// the default of the underlying type, so a missing terminal type setting becomes that
			// default instead of failing.
			options.RequireCvvForManualEntryTerminalTypes = GetValidTerminalTypes(setting.RequireCvvForManualEntryTerminalTypes).GetValueOrDefault();
			options.RequireZipForManualEntryTerminalTypes = GetValidTerminalTypes(setting.RequireZipForManualEntryTerminalTypes).GetValueOrDefault();
			options.ShowCardWindowOnUnsolicitedSwipe = setting.ShowCardWindowOnUnsolicitedSwipe;
			options.SignatureRequiredCeiling = setting.SignatureRequiredCeiling;

			CreditProcessorOptions processorOptions = null;

			// The cast rule from the gift switch applies here too: setting.ProcessorOptions must
			// be an instance of the options class named in the matching case.
			switch (setting.ProcessorType)
			{
				case Pos.ProcessorType.DrameMex:
					processorOptions = CreateDrameMexCreditOptions((Pos.DrameMexOptions)setting.ProcessorOptions);
					break;
				case Pos.ProcessorType.GlobalPayments:
					processorOptions = CreateGlobalPaymentsCreditOptions((Pos.GlobalPaymentsOptions)setting.ProcessorOptions);
					break;
				case Pos.ProcessorType.Heartland:
					processorOptions = CreateHeartlandCreditOptions((Pos.HeartlandOptions)setting.ProcessorOptions);
					break;
				case Pos.ProcessorType.Hypercom:
					processorOptions = CreateHypercomCreditOptions((Pos.HypercomOptions)setting.ProcessorOptions);
					break;
				case Pos.ProcessorType.Mercury:
					processorOptions = CreateMercuryCreditOptions((Pos.MercuryOptions)setting.ProcessorOptions);
					break;
				case Pos.ProcessorType.Tsys:
					processorOptions = CreateTsysCreditOptions((Pos.TsysOptions)setting.ProcessorOptions);
					break;
				case Pos.ProcessorType.Vantiv:
					processorOptions = CreateVantivCreditOptions((Pos.VantivOptions)setting.ProcessorOptions);
					break;
				case Pos.ProcessorType.WorldPay:
					processorOptions = CreateWorldPayCreditOptions((Pos.WorldPayOptions)setting.ProcessorOptions);
					break;
				case Pos.ProcessorType.None:
					break;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(setting.ProcessorType);
			}

			options.ProcessorOptions = processorOptions;

			return options;
		}

		#region Credit Processors

		/// <summary>
		/// Fills credit options for this processor with the same core merchant, terminal, group and
		/// token fields as its gift counterpart above, for both the in-store and the e-commerce
		/// channel.
		/// </summary>
		private DrameMexCreditOptions CreateDrameMexCreditOptions(Pos.DrameMexOptions setting)
		{
			DrameMexCreditOptions options = CreateOwnedSettingsObject<DrameMexCreditOptions>();

			options.Address1 = setting.Address1;
			options.ApplicationId = setting.ApplicationId;
			options.DatawireId = setting.DatawireId;
			options.ECommerceDatawireId = setting.ECommerceDatawireId;
			options.ECommerceGroupId = setting.ECommerceGroupId;
			options.ECommerceMerchantCategoryCode = setting.ECommerceMerchantCategoryCode;
			options.ECommerceMerchantId = setting.ECommerceMerchantId;
			options.ECommerceTerminalId = setting.ECommerceTerminalId;
			options.ECommerceTokenType = setting.ECommerceTokenType;
			options.GroupId = setting.GroupId;
			options.MerchantCategoryCode = setting.MerchantCategoryCode;
			options.MerchantId = setting.MerchantId;
			options.ServiceId = setting.ServiceId;
			options.TerminalId = setting.TerminalId;
			options.TokenType = setting.TokenType;

			return options;
		}

		/// <summary>
		/// Copies two addresses and a username and password pair for each channel; no
		/// processor-specific ids are carried.
		/// </summary>
		private GlobalPaymentsCreditOptions CreateGlobalPaymentsCreditOptions(Pos.GlobalPaymentsOptions setting)
		{
			GlobalPaymentsCreditOptions options = CreateOwnedSettingsObject<GlobalPaymentsCreditOptions>();

			options.Address1 = setting.Address1;
			options.Address2 = setting.Address2;
			options.ECommercePassword = setting.ECommercePassword;
			options.ECommerceUsername = setting.ECommerceUsername;
			options.Password = setting.Password;
			options.Username = setting.Username;

			return options;
		}
		#endregion
		#endregion
	}
}
