/*
 * Translates location-level settings objects from the Pos namespace into the node settings model
 * for card processors, tips, SMS senders, printing and loyalty. Each builder gets its target from
 * CreateOwnedSettingsObject, or from CreateKeyedSettingsObject with the source entry's Id for list
 * entries. It then copies scalar fields and hands nested sections to further builders. Enum values
 * pass through switch converters that map members by name and throw a MapperUtilities exception
 * for any value they do not list. Where a section has several option shapes, a type enum picks the
 * builder and the loosely typed options object is cast to match.
 */
namespace Pos.Settings.Translation.Settings
{
	public partial class LocationToNodeSettingsMapper
	{
		/// <summary>
		/// Copies the processor account fields one to one, including the separate in-store and
		/// e-commerce device, license, site and credential values. The setting must be non-null,
		/// because every property is read without a check, and no value is validated or reshaped
		/// here.
		/// </summary>
		private HeartlandCreditOptions CreateHeartlandCreditOptions(Pos.HeartlandOptions setting)
		{
			// Each builder in this file starts the same way: the target comes from
			// CreateOwnedSettingsObject and is then filled field by field.
			HeartlandCreditOptions value = CreateOwnedSettingsObject<HeartlandCreditOptions>();
			value.Address1 = setting.Address1;
			value.Address2 = setting.Address2;
			value.DeviceId = setting.DeviceId;
			value.ECommerceDeviceId = setting.ECommerceDeviceId;
			value.ECommerceLicenseId = setting.ECommerceLicenseId;
			value.ECommercePassword = setting.ECommercePassword;
			value.ECommerceSiteId = setting.ECommerceSiteId;
			value.ECommerceUsername = setting.ECommerceUsername;
			value.LicenseId = setting.LicenseId;
			value.Password = setting.Password;
			value.SiteId = setting.SiteId;
			value.Username = setting.Username;

			return value;
		}

		/// <summary>
		/// Same copy pattern as the builder above with a smaller field set: two addresses plus the
		/// in-store and e-commerce username/password pairs.
		/// </summary>
		private HypercomCreditOptions CreateHypercomCreditOptions(Pos.HypercomOptions setting)
		{
			HypercomCreditOptions value = CreateOwnedSettingsObject<HypercomCreditOptions>();
			value.Address1 = setting.Address1;
			value.Address2 = setting.Address2;
			value.ECommercePassword = setting.ECommercePassword;
			value.ECommerceUsername = setting.ECommerceUsername;
			value.Password = setting.Password;
			value.Username = setting.Username;

			return value;
		}

		/// <summary>
		/// Besides addresses and credentials, this copies the dial-backup flag and a second address
		/// pair for the web service, all unchanged.
		/// </summary>
		private MercuryCreditOptions CreateMercuryCreditOptions(Pos.MercuryOptions setting)
		{
			MercuryCreditOptions value = CreateOwnedSettingsObject<MercuryCreditOptions>();
			value.Address1 = setting.Address1;
			value.Address2 = setting.Address2;
			value.ECommerceMerchantId = setting.ECommerceMerchantId;
			value.ECommercePassword = setting.ECommercePassword;
			value.MerchantId = setting.MerchantId;
			value.Password = setting.Password;
			value.UseDialBackup = setting.UseDialBackup;
			value.WebServiceAddress1 = setting.WebServiceAddress1;
			value.WebServiceAddress2 = setting.WebServiceAddress2;

			return value;
		}

		/// <summary>
		/// Tip amounts and both flags pass through as they are. Only TipType is translated, through
		/// GetTipType, so an unsupported tip type raises its error in that helper and not here.
		/// </summary>
		private TipAndSignatureOptions CreateTipAndSignatureOptions(Pos.TipAndSignatureOptions setting)
		{
			TipAndSignatureOptions value = CreateOwnedSettingsObject<TipAndSignatureOptions>();
			value.LimitByDestination = setting.LimitByDestination;
			value.RequireTipSelection = setting.RequireTipSelection;
			value.TipAmount1 = setting.TipAmount1;
			value.TipAmount2 = setting.TipAmount2;
			value.TipAmount3 = setting.TipAmount3;
			value.TipType = GetTipType(setting.TipType);

			return value;
		}

		/// <summary>
		/// Reads only the two device identifiers and the transaction key from the source; no other
		/// property of the source is consulted.
		/// </summary>
		private TsysCreditOptions CreateTsysCreditOptions(Pos.TsysOptions setting)
		{
			TsysCreditOptions value = CreateOwnedSettingsObject<TsysCreditOptions>();
			value.DeviceId = setting.DeviceId;
			value.ECommerceDeviceId = setting.ECommerceDeviceId;
			value.TransactionKey = setting.TransactionKey;

			return value;
		}

		/// <summary>
		/// Plain copy of bank, merchant and terminal identifiers for both in-store and e-commerce
		/// use, plus the URL and credentials.
		/// </summary>
		private VantivCreditOptions CreateVantivCreditOptions(Pos.VantivOptions setting)
		{
			VantivCreditOptions value = CreateOwnedSettingsObject<VantivCreditOptions>();
			value.BankId = setting.BankId;
			value.ECommerceBankId = setting.ECommerceBankId;
			value.ECommerceMerchantId = setting.ECommerceMerchantId;
			value.ECommerceTerminalId = setting.ECommerceTerminalId;
			value.MerchantId = setting.MerchantId;
			value.Password = setting.Password;
			value.TerminalId = setting.TerminalId;
			value.Url = setting.Url;
			value.Username = setting.Username;

			return value;
		}

		/// <summary>
		/// Port is copied as it is, with no range check, alongside the store, terminal and merchant
		/// identifiers and the URL.
		/// </summary>
		private WorldPayCreditOptions CreateWorldPayCreditOptions(Pos.WorldPayOptions setting)
		{
			WorldPayCreditOptions value = CreateOwnedSettingsObject<WorldPayCreditOptions>();
			value.ECommerceStoreId = setting.ECommerceStoreId;
			value.ECommerceTerminalId = setting.ECommerceTerminalId;
			value.MerchantId = setting.MerchantId;
			value.Port = setting.Port;
			value.StoreId = setting.StoreId;
			value.TerminalId = setting.TerminalId;
			value.Url = setting.Url;

			return value;
		}

		/// <summary>
		/// Maps processor types one to one by matching member name. Any source value not listed,
		/// whether a member later added to Pos.ProcessorType or an integer cast into the enum,
		/// reaches the default branch and throws. A new processor therefore needs a case here as
		/// well as a target member.
		/// </summary>
		private static CreditProcessor GetCreditProcessor(Pos.ProcessorType value)
		{
			switch (value)
			{
				case Pos.ProcessorType.Heartland:
					return CreditProcessor.Heartland;

				case Pos.ProcessorType.Hypercom:
					return CreditProcessor.Hypercom;

				case Pos.ProcessorType.Mercury:
					return CreditProcessor.Mercury;

				case Pos.ProcessorType.None:
					return CreditProcessor.None;

				case Pos.ProcessorType.Tsys:
					return CreditProcessor.Tsys;

				case Pos.ProcessorType.Vantiv:
					return CreditProcessor.Vantiv;

				case Pos.ProcessorType.WorldPay:
					return CreditProcessor.WorldPay;

				case Pos.ProcessorType.ValueLink:
					return CreditProcessor.ValueLink;

				case Pos.ProcessorType.WorldPayGlobal:
					return CreditProcessor.WorldPayGlobal;

				case Pos.ProcessorType.DrameMex:
					return CreditProcessor.DrameMex;

				case Pos.ProcessorType.GlobalPayments:
					return CreditProcessor.GlobalPayments;

				case Pos.ProcessorType.IPCommerce:
					return CreditProcessor.IPCommerce;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.ProcessorType>(value);
			}
		}

		/// <summary>
		/// Entry point for SMS settings. GetSmsSenderType runs first and accepts the same three
		/// members the switch below lists, so an unknown sender type throws before SenderOptions is
		/// touched. For None the switch does nothing and the result carries null SenderOptions.
		/// </summary>
		internal SmsOptions CreateSmsOptions(Pos.SmsOptions setting)
		{
			SmsOptions value = CreateOwnedSettingsObject<SmsOptions>();
			value.SenderType = GetSmsSenderType(setting.SenderType);

			SmsSenderOptions senderOptions = null;
			switch (setting.SenderType)
			{
				case Pos.SmsSenderType.None:
					break;

				case Pos.SmsSenderType.EZTexting:
					// The cast is chosen by SenderType, not by the runtime type of SenderOptions,
					// so the source must pair each sender type with the options class of the same
					// kind; the Plivo branch below has the same requirement.
					senderOptions = CreateEZTextingSenderOptions((Pos.EZTextingOptions)setting.SenderOptions);
					break;

				case Pos.SmsSenderType.Plivo:
					senderOptions = CreatePlivoSenderOptions((Pos.PlivoOptions)setting.SenderOptions);
					break;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.SmsSenderType>(setting.SenderType);
			}

			// Assigned after the switch so that every branch, including None, ends with exactly
			// one value stored.
			value.SenderOptions = senderOptions;

			return value;
		}

		private EZTextingSenderOptions CreateEZTextingSenderOptions(Pos.EZTextingOptions setting)
		{
			EZTextingSenderOptions value = CreateOwnedSettingsObject<EZTextingSenderOptions>();
			value.Password = setting.Password;
			// The source property is named User; the target stores it as Username.
			value.Username = setting.User;

			return value;
		}

		private PlivoSenderOptions CreatePlivoSenderOptions(Pos.PlivoOptions setting)
		{
			PlivoSenderOptions value = CreateOwnedSettingsObject<PlivoSenderOptions>();
			// The short source names AuthId and AuthToken become AuthorizationId and
			// AuthorizationToken on the target; CallerId keeps its name.
			value.AuthorizationId = setting.AuthId;
			value.AuthorizationToken = setting.AuthToken;
			value.CallerId = setting.CallerId;

			return value;
		}

		/// <summary>
		/// Name-for-name conversion of the three sender types; any other value throws through
		/// MapperUtilities.
		/// </summary>
		private static SmsSenderType GetSmsSenderType(Pos.SmsSenderType value)
		{
			switch (value)
			{
				case Pos.SmsSenderType.EZTexting:
					return SmsSenderType.EZTexting;

				case Pos.SmsSenderType.None:
					return SmsSenderType.None;

				case Pos.SmsSenderType.Plivo:
					return SmsSenderType.Plivo;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.SmsSenderType>(value);
			}
		}

		/// <summary>
		/// Entry point for printing settings. Each section is built by its own helper, and the
		/// names do not all match: the source Credit section feeds CreditVoucher, and Receipt is a
		/// Pos.CheckOptions object. Every section is dereferenced by its builder, so all of them
		/// must be present on the source.
		/// </summary>
		internal PrintingOptions CreatePrintingOptions(Pos.PrintingOptions setting)
		{
			PrintingOptions value = CreateOwnedSettingsObject<PrintingOptions>();
			value.Checkout = CreateCheckoutOptions(setting.Checkout);
			value.CreditVoucher = CreateCreditVoucherOptions(setting.Credit);
			value.Chit = CreateChitOptions(setting.Chit);
			value.ElectronicReceipt = CreateElectronicReceiptOptions(setting.ElectronicReceipt);
			value.GenerateRegisterDailySalesReport = setting.GenerateRegisterDailySalesReport;
			value.GiftCardVoucher = CreateGiftCardVoucherOptions(setting.GiftCardVoucher);
			value.Receipt = CreateReceiptOptions(setting.Receipt);

			return value;
		}

		/// <summary>
		/// Copies the checkout-slip flags, then rebuilds the tip-option lines and contest item
		/// groups as keyed objects.
		/// </summary>
		private CheckoutOptions CreateCheckoutOptions(Pos.CheckoutOptions setting)
		{
			CheckoutOptions value = CreateOwnedSettingsObject<CheckoutOptions>();
			value.ExcludeZeroAmounts = setting.ExcludeZeroAmounts;
			value.PrintCheckoutSlip = setting.PrintCheckoutSlip;
			value.UseAlternateDrawerCheckout = setting.UseAlternateDrawerCheckout;
			value.PrintTipsReceived = setting.PrintTipsReceived;
			value.PrintTotalClears = setting.PrintTotalClears;
			value.PrintTotalNoSales = setting.PrintTotalNoSales;
			value.PrintTotalVoids = setting.PrintTotalVoids;
			value.PrintTipPercentage = setting.PrintTipPercentage;
			value.PrintContestItemSales = setting.PrintContestItemSales;

			// Builds a two-level tree in source order. Each tip line is keyed by its own Id, and
			// each of its revenue centers is keyed by the center entry's Id. Example: a line with
			// Id 5 holding centers with Ids 11 and 12 yields one PrintTipOptionLine created with
			// key 5, containing two children created with keys 11 and 12. An empty source list
			// adds nothing.
			foreach (Pos.PrintTipOptionLine listItem in setting.PrintTipOptionLines)
			{
				PrintTipOptionLine keyedItem = CreateKeyedSettingsObject<PrintTipOptionLine>(listItem.Id, false);
				keyedItem.Name = listItem.Name;
				keyedItem.Percent = listItem.Percent;

				foreach (Pos.PrintTipOptionLineRevenueCenter subListItem in listItem.RevenueCenters)
				{
					PrintTipOptionLineRevenueCenter keyedSubItem = CreateKeyedSettingsObject<PrintTipOptionLineRevenueCenter>(subListItem.Id, false);
					keyedSubItem.RevenueCenterId = subListItem.RevenueCenterId;

					// Add is called on collections this code never creates, so the objects
					// returned by CreateKeyedSettingsObject and CreateOwnedSettingsObject must
					// already expose their lists.
					keyedItem.RevenueCenters.Add(keyedSubItem);
				}

				value.PrintTipOptionLines.Add(keyedItem);
			}

			// Contest item groups are one level deep: each keeps its source Id as key and carries
			// only ItemGroupId.
			foreach (Pos.PrintContestItemGroup listItem in setting.PrintContestItemGroups)
			{
				PrintContestItemGroup keyedItem = CreateKeyedSettingsObject<PrintContestItemGroup>(listItem.Id, false);
				keyedItem.ItemGroupId = listItem.ItemGroupId;

				value.PrintContestItemGroups.Add(keyedItem);
			}

			return value;
		}

		/// <summary>
		/// Chit scalars are copied, while style, colour, typeface, size, code position and text
		/// size are converted through helpers that throw on unknown members. The modifier-group
		/// list is rebuilt as keyed objects.
		/// </summary>
		private ChitOptions CreateChitOptions(Pos.ChitOptions setting)
		{
			ChitOptions value = CreateOwnedSettingsObject<ChitOptions>();
			value.CashInOutChitCount = setting.CashInOutChitCount;
			value.ConsolidateLikeItems = setting.ConsolidateLikeItems;
			value.EditedItemLabel = setting.EditedItemLabel;
			value.HeaderLines = setting.HeaderLines;
			// Item and modifier styling share the same converters, so both accept the same source
			// members and fail on the same unknown ones.
			value.ItemPrintStyle = GetChitOrderEntryPrintStyle(setting.ItemPrintStyle);
			value.ItemNotePrefix = setting.ItemNotePrefix;
			value.ItemPrintColor = GetChitPrintColor(setting.ItemPrintColor);
			value.ItemPrintTypeface = GetChitPrintTypeface(setting.ItemPrintTypeface);
			value.ItemPrintSize = GetChitPrintSize(setting.ItemPrintSize);
			value.ModifierPrintStyle = GetChitOrderEntryPrintStyle(setting.ModifierPrintStyle);
			value.ModifierCodePosition = GetModifierCodePosition(setting.ModifierCodePosition);
			value.ModifierPrintColor = GetChitPrintColor(setting.ModifierPrintColor);
			value.ModifierPrintTypeface = GetChitPrintTypeface(setting.ModifierPrintTypeface);
			value.ModifierPrintSize = GetChitPrintSize(setting.ModifierPrintSize);
			value.ShowOrderName = setting.ShowOrderName;
			// The source property is ChitOrderNameLocation, while the target property is
			// OrderNameLocation.
			value.OrderNameLocation = GetChitOrderNameLocation(setting.ChitOrderNameLocation);
			value.OrderNameTextSize = GetChitTextSize(setting.OrderNameTextSize);
			value.PrintBalanceDue = setting.PrintBalanceDue;
			value.PrintChitXOfY = setting.PrintChitXOfY;
			value.PrintFutureOrderPhoneNumber = setting.PrintFutureOrderPhoneNumber;
			value.PrintGuestCount = setting.PrintGuestCount;
			value.PrintItemPrices = setting.PrintItemPrices;
			value.PrintMarketingCampaigns = setting.PrintMarketingCampaigns;
			value.PrintOrderId = setting.PrintOrderId;
			value.PrintOrderNumber = setting.PrintOrderNumber;
			value.PrintOrderTotal = setting.PrintOrderTotal;
			value.PrintVoidChit = setting.PrintVoidChit;
			value.PrintTotalItems = setting.PrintTotalItems;
			value.PrintTotalItemsLimitedToItemGroup = setting.PrintTotalItemsLimitedToItemGroup;
			value.ReprintPreviousItems = setting.ReprintPreviousItems;
			value.ShowItems = setting.ShowItems;
			value.ShowModifiers = setting.ShowModifiers;
			value.TextSize = GetChitTextSize(setting.TextSize);
			value.TrailerLines = setting.TrailerLines;
			value.EnableCALVAVEXSurveyCode = setting.EnableCALVAVEXSurveyCode;
			value.LimitToItemGroup = setting.LimitToItemGroup;
			value.PromiseTimeLabel = setting.PromiseTimeLabel;

			// Each modifier group keeps its source entry Id as key and copies only
			// ModifierGroupId, in source order.
			foreach (Pos.ChitModifierGroup listItem in setting.ModifierGroups)
			{
				ChitModifierGroup keyedItem = CreateKeyedSettingsObject<ChitModifierGroup>(listItem.Id, false);
				keyedItem.ModifierGroupId = listItem.ModifierGroupId;

				value.ModifierGroups.Add(keyedItem);
			}

			// PrintBarcode uses no list data, so setting it after the loop gives the same result
			// as setting it with the other flags.
			value.PrintBarcode = setting.PrintBarcode;

			return value;
		}

		/// <summary>
		/// Name-for-name size mapping. GetReceiptPrintFontSize has an identical case list, so a new
		/// size member must be added to both, or the chit path and the receipt path will throw
		/// separately.
		/// </summary>
		private OptionsFontSize GetChitPrintSize(Pos.OptionsFontSize value)
		{
			switch (value)
			{
				case Pos.OptionsFontSize.Large:
					return OptionsFontSize.Large;

				case Pos.OptionsFontSize.Medium:
					return OptionsFontSize.Medium;

				case Pos.OptionsFontSize.Small:
					return OptionsFontSize.Small;

				case Pos.OptionsFontSize.XLarge:
					return OptionsFontSize.XLarge;

				case Pos.OptionsFontSize.Standard:
					return OptionsFontSize.Standard;

				case Pos.OptionsFontSize.DoubleHeight:
					return OptionsFontSize.DoubleHeight;

				case Pos.OptionsFontSize.DoubleWidth:
					return OptionsFontSize.DoubleWidth;

				case Pos.OptionsFontSize.DoubleHeightWidth:
					return OptionsFontSize.DoubleHeightWidth;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.OptionsFontSize>(value);
			}
		}

		/// <summary>
		/// The source names carry a suffix that the target drops: ChiTypeface becomes Chi and
		/// CnnCaptionTypeface becomes Cnn. Normal and Bold map by the same name.
		/// </summary>
		private FontTypeface GetChitPrintTypeface(Pos.FontTypeface value)
		{
			switch (value)
			{
				case Pos.FontTypeface.ChiTypeface:
					return FontTypeface.Chi;

				case Pos.FontTypeface.CnnCaptionTypeface:
					return FontTypeface.Cnn;

				case Pos.FontTypeface.Normal:
					return FontTypeface.Normal;

				case Pos.FontTypeface.Bold:
					return FontTypeface.Bold;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.FontTypeface>(value);
			}
		}

		/// <summary>
		/// Five colours map by matching name; anything else throws.
		/// </summary>
		private FontColor GetChitPrintColor(Pos.FontColor value)
		{
			switch (value)
			{
				case Pos.FontColor.Black:
					return FontColor.Black;

				case Pos.FontColor.Red:
					return FontColor.Red;

				case Pos.FontColor.Blue:
					return FontColor.Blue;

				case Pos.FontColor.Normal:
					return FontColor.Normal;

				case Pos.FontColor.Reverse:
					return FontColor.Reverse;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.FontColor>(value);
			}
		}

		/// <summary>
		/// Draft texts are renamed from DraftTextCopyN to CopyNDraftText on the target. The tip,
		/// signature and name flags are copied as they are.
		/// </summary>
		private CreditVoucherOptions CreateCreditVoucherOptions(Pos.CreditVoucherOptions setting)
		{
			CreditVoucherOptions value = CreateOwnedSettingsObject<CreditVoucherOptions>();
			value.AddTipLine = setting.AddTipLine;
			value.Copy1DraftText = setting.DraftTextCopy1;
			value.Copy2DraftText = setting.DraftTextCopy2;
			value.Copy3DraftText = setting.DraftTextCopy3;
			value.Copy4DraftText = setting.DraftTextCopy4;
			// Explicit narrowing to byte: only 0 to 255 survive intact. In an unchecked context a
			// source value of 300 would be stored as 44, which is 300 minus 256.
			value.DraftCopies = (byte)setting.DraftCopies;
			value.PrintVoucherForDeclines = setting.PrintVoucherForDeclines;
			value.ShowAdditionalTipLine = setting.ShowAdditionalTipLine;
			value.ShowCardholderName = setting.ShowCardholderName;
			value.ShowEmployeeName = setting.ShowEmployeeName;
			// Each suggested tip percent goes through GetNullableValue typed as short with 0 as
			// the fallback argument. The gift-card voucher below copies its percents directly
			// instead.
			value.SuggestedTipPercent1 = GetNullableValue<short>(setting.SuggestedTipPercent1, 0);
			value.SuggestedTipPercent2 = GetNullableValue<short>(setting.SuggestedTipPercent2, 0);
			value.SuggestedTipPercent3 = GetNullableValue<short>(setting.SuggestedTipPercent3, 0);
			value.SuggestTips = setting.SuggestTips;

			return value;
		}

		private ElectronicReceiptOptions CreateElectronicReceiptOptions(Pos.ElectronicReceiptOptions setting)
		{
			ElectronicReceiptOptions value = CreateOwnedSettingsObject<ElectronicReceiptOptions>();
			// EmailTemplateId uses the same GetNullableValue call with 0; the source flag Enabled
			// becomes IsEnabled.
			value.EmailTemplateId = GetNullableValue(setting.EmailTemplateId, 0);
			value.IsEnabled = setting.Enabled;
			value.Message = setting.Message;

			return value;
		}

		/// <summary>
		/// Every field is copied unchanged, including DraftCopies, which, unlike on the credit
		/// voucher, is not narrowed to byte.
		/// </summary>
		private GiftCardVoucherOptions CreateGiftCardVoucherOptions(Pos.GiftCardVoucherOptions setting)
		{
			GiftCardVoucherOptions value = CreateOwnedSettingsObject<GiftCardVoucherOptions>();
			value.Copy1DraftText = setting.Copy1DraftText;
			value.Copy2DraftText = setting.Copy2DraftText;
			value.Copy3DraftText = setting.Copy3DraftText;
			value.Copy4DraftText = setting.Copy4DraftText;
			value.DraftCopies = setting.DraftCopies;
			value.PrintSignatureLine = setting.PrintSignatureLine;
			value.PrintVoucherForDeclines = setting.PrintVoucherForDeclines;
			value.ShowAdditionalTipLine = setting.ShowAdditionalTipLine;
			value.ShowEmployeeName = setting.ShowEmployeeName;
			value.SuggestedTipPercent1 = setting.SuggestedTipPercent1;
			value.SuggestedTipPercent2 = setting.SuggestedTipPercent2;
			value.SuggestedTipPercent3 = setting.SuggestedTipPercent3;
			value.SuggestTips = setting.SuggestTips;

			return value;
		}

		/// <summary>
		/// Builds receipt options from Pos.CheckOptions. Employee name, store id, order id, total,
		/// tender, order closed and zero-priced items each pair a Show flag with a typeface and
		/// size. Those fonts are converted whatever the flag says, so an unknown font member throws
		/// even for a hidden section. Order-number fonts are converted with no Show flag of their
		/// own.
		/// </summary>
		private ReceiptOptions CreateReceiptOptions(Pos.CheckOptions setting)
		{
			ReceiptOptions value = CreateOwnedSettingsObject<ReceiptOptions>();
			value.ConsolidateLikeItems = setting.ConsolidateLikeItems;
			value.PrintBarCode = setting.PrintBarCode;
			value.OpenPricePlu = setting.OpenPricePlu;
			value.OpenPricePluText = setting.OpenPricePluText;
			value.PrintCallOutNumber = setting.PrintCallOutNumber;
			value.OrderNumberFontTypeface = GetReceiptPrintFontTypeface(setting.OrderNumberFontTypeface);
			value.OrderNumberFontSize = GetReceiptPrintFontSize(setting.OrderNumberFontSize);
			value.PrintOrderNumberWithCheckName = setting.PrintOrderNumberWithCheckName;
			value.PrintSubtotalBeforeReductions = setting.PrintSubtotalBeforeReductions;
			value.PrintTaxDetail = setting.PrintTaxDetail;
			value.PrintTotalItems = setting.PrintTotalItems;
			value.PrintTotalItemsForItemGroupId = setting.PrintTotalItemsForItemGroupId;
			value.PrintTotalTax = setting.PrintTotalTax;
			value.PrintVoidedItems = setting.PrintVoidedItems;
			value.ShowEmployeeDisplayName = setting.ShowEmployeeDisplayName;
			value.EmployeeDisplayNameFontTypeface = GetReceiptPrintFontTypeface(setting.EmployeeDisplayNameFontTypeface);
			value.EmployeeDisplayNameFontSize = GetReceiptPrintFontSize(setting.EmployeeDisplayNameFontSize);
			value.ShowModifiers = setting.ShowModifiers;
			value.ShowNotes = setting.ShowNotes;
			value.ShowQuantities = setting.ShowQuantities;
			value.ShowZeroPricedModifiers = setting.ShowZeroPricedModifiers;
			value.ShowZeroTaxAmount = setting.ShowZeroTaxAmount;
			value.TaxFreeIndicator = setting.TaxFreeIndicator;
			value.TaxFreeMessage = setting.TaxFreeMessage;
			value.PrintOrderName = setting.PrintOrderName;
			value.ShowStoreId = setting.ShowStoreId;
			value.StoreIdFontTypeface = GetReceiptPrintFontTypeface(setting.StoreIdFontTypeface);
			value.StoreIdFontSize = GetReceiptPrintFontSize(setting.StoreIdFontSize);
			value.ShowOrderId = setting.ShowOrderId;
			value.OrderIdFontTypeface = GetReceiptPrintFontTypeface(setting.OrderIdFontTypeface);
			value.OrderIdFontSize = GetReceiptPrintFontSize(setting.OrderIdFontSize);
			value.ShowTotal = setting.ShowTotal;
			value.TotalFontTypeface = GetReceiptPrintFontTypeface(setting.TotalFontTypeface);
			value.TotalFontSize = GetReceiptPrintFontSize(setting.TotalFontSize);
			value.ShowTender = setting.ShowTender;
			value.TenderFontTypeface = GetReceiptPrintFontTypeface(setting.TenderFontTypeface);
			value.TenderFontSize = GetReceiptPrintFontSize(setting.TenderFontSize);
			value.ShowOrderClosed = setting.ShowOrderClosed;
			value.OrderClosedFontTypeface = GetReceiptPrintFontTypeface(setting.OrderClosedFontTypeface);
			value.OrderClosedFontSize = GetReceiptPrintFontSize(setting.OrderClosedFontSize);
			value.ShowZeroPricedItems = setting.ShowZeroPricedItems;
			value.ZeroPricedItemsFontTypeface = GetReceiptPrintFontTypeface(setting.ZeroPricedItemsFontTypeface);
			value.ZeroPricedItemsFontSize = GetReceiptPrintFontSize(setting.ZeroPricedItemsFontSize);
			value.LimitToItemGroup = setting.LimitToItemGroup;
			value.TaxFreeIndicatorEnabled = setting.TaxFreeIndicatorEnabled;
			value.TaxFreeMessageEnabled = setting.TaxFreeMessageEnabled;
			value.ShowQrCode = setting.ShowQrCode;
			value.Url = setting.Url;
			value.AlwaysPrint = setting.AlwaysPrint;
			value.CalvavexCode = setting.CalvavexCode;

			return value;
		}

		/// <summary>
		/// Same mapping as GetChitPrintSize, used for every size on the receipt path.
		/// </summary>
		private OptionsFontSize GetReceiptPrintFontSize(Pos.OptionsFontSize value)
		{
			switch (value)
			{
				case Pos.OptionsFontSize.Large:
					return OptionsFontSize.Large;

				case Pos.OptionsFontSize.Medium:
					return OptionsFontSize.Medium;

				case Pos.OptionsFontSize.Small:
					return OptionsFontSize.Small;

				case Pos.OptionsFontSize.XLarge:
					return OptionsFontSize.XLarge;

				case Pos.OptionsFontSize.Standard:
					return OptionsFontSize.Standard;

				case Pos.OptionsFontSize.DoubleHeight:
					return OptionsFontSize.DoubleHeight;

				case Pos.OptionsFontSize.DoubleWidth:
					return OptionsFontSize.DoubleWidth;

				case Pos.OptionsFontSize.DoubleHeightWidth:
					return OptionsFontSize.DoubleHeightWidth;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.OptionsFontSize>(value);
			}
		}

		/// <summary>
		/// Same mapping as GetChitPrintTypeface, including the renaming of the Chi and Cnn
		/// typefaces.
		/// </summary>
		private FontTypeface GetReceiptPrintFontTypeface(Pos.FontTypeface value)
		{
			switch (value)
			{
				case Pos.FontTypeface.ChiTypeface:
					return FontTypeface.Chi;

				case Pos.FontTypeface.CnnCaptionTypeface:
					return FontTypeface.Cnn;

				case Pos.FontTypeface.Normal:
					return FontTypeface.Normal;

				case Pos.FontTypeface.Bold:
					return FontTypeface.Bold;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.FontTypeface>(value);
			}
		}

		/// <summary>
		/// Nullable variant: a missing value returns null without reaching the switch, while a
		/// present but unlisted member throws. Example: null gives null, and Kitchen gives
		/// ChitType.Kitchen.
		/// </summary>
		private static ChitType? GetChitType(Pos.ChitType? value)
		{
			if (!value.HasValue)
			{
				return null;
			}

			switch (value.Value)
			{
				case Pos.ChitType.Credit:
					return ChitType.Credit;

				case Pos.ChitType.Kitchen:
					return ChitType.Kitchen;

				case Pos.ChitType.Standard:
					return ChitType.Standard;

				case Pos.ChitType.Standard2100:
					return ChitType.Standard2100;

				case Pos.ChitType.SummaryChit:
					return ChitType.SummaryChit;

				case Pos.ChitType.SingleChit:
					return ChitType.SingleChit;

				case Pos.ChitType.Both:
					return ChitType.Both;

				case Pos.ChitType.Bag:
					return ChitType.Bag;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.ChitType>(value);
			}
		}

		/// <summary>
		/// Five print styles map by matching name; unknown members throw.
		/// </summary>
		private static ChitOrderEntryPrintStyle GetChitOrderEntryPrintStyle(Pos.ChitOrderEntryPrintStyle value)
		{
			switch (value)
			{
				case Pos.ChitOrderEntryPrintStyle.Bold:
					return ChitOrderEntryPrintStyle.Bold;

				case Pos.ChitOrderEntryPrintStyle.Normal:
					return ChitOrderEntryPrintStyle.Normal;

				case Pos.ChitOrderEntryPrintStyle.Underline:
					return ChitOrderEntryPrintStyle.Underline;

				case Pos.ChitOrderEntryPrintStyle.Red:
					return ChitOrderEntryPrintStyle.Red;

				case Pos.ChitOrderEntryPrintStyle.Reverse:
					return ChitOrderEntryPrintStyle.Reverse;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.ChitOrderEntryPrintStyle>(value);
			}
		}

		/// <summary>
		/// Five name placements map by matching name; unknown members throw.
		/// </summary>
		private static ChitOrderNameLocation GetChitOrderNameLocation(Pos.ChitOrderNameLocation value)
		{
			switch (value)
			{
				case Pos.ChitOrderNameLocation.MiddleAll:
					return ChitOrderNameLocation.MiddleAll;

				case Pos.ChitOrderNameLocation.MiddleSeatOne:
					return ChitOrderNameLocation.MiddleSeatOne;

				case Pos.ChitOrderNameLocation.Top:
					return ChitOrderNameLocation.Top;

				case Pos.ChitOrderNameLocation.Bottom:
					return ChitOrderNameLocation.Bottom;

				case Pos.ChitOrderNameLocation.Both:
					return ChitOrderNameLocation.Both;

				default:
					throw MapperUtilities.CreateInvalidEnumValueException<Pos.ChitOrderNameLocation>(value);
			}
		}

		/// <summary>
		/// Entry point for loyalty settings. Unlike CreateSmsOptions, the switch tests the already
		/// converted value.Provider, so GetLoyaltyProvider decides which source values are
		/// accepted. The matching case then casts ProviderOptions to that provider's source options
		/// type. None leaves ProviderOptions null.
		/// </summary>
		internal LoyaltyOptions CreateLoyaltyOptions(Pos.LoyaltyOptions setting)
		{
			LoyaltyOptions value = CreateOwnedSettingsObject<LoyaltyOptions>();
			value.AllowSyratorCustomerUsage = setting.AllowSyratorCustomerUsage;
			value.Provider = GetLoyaltyProvider(setting.LoyaltyProvider);

			LoyaltyProviderOptions providerOptions = null;
			switch (value.Provider)
			{
				case LoyaltyProvider.None:
					break;

				case LoyaltyProvider.Beanstalk:
					// The cast follows the provider type, so the source options object must be the
					// class named for that provider; the same holds for every case below.
					providerOptions = CreateBeanstalkLoyaltyProviderOptions((Pos.BeanstalkLoyaltyProviderOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.Syrator:
					providerOptions = CreateSyratorLoyaltyProviderOptions((Pos.SyratorLoyaltyOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.Givex:
					providerOptions = CreateGivexLoyaltyProviderOptions((Pos.GivexLoyaltyProviderOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.Heartland:
					providerOptions = CreateHeartlandLoyaltyProviderOptions((Pos.HeartlandLoyaltyProviderOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.Paytronix:
					providerOptions = CreatePaytronixLoyaltyProviderOptions((Pos.PaytronixLoyaltyOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.Fenletec:
					providerOptions = CreateFenletecLoyaltyProviderOptions((Pos.FenletecLoyaltyProviderOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.Relevant:
					providerOptions = CreateRelevantLoyaltyProviderOptions((Pos.RelevantLoyaltyProviderOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.Gardatra:
					providerOptions = CreateGardatraLoyaltyProviderOptions((Pos.GardatraLoyaltyProviderOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.SessionM:
					providerOptions = CreateSessionMLoyaltyProviderOptions((Pos.SessionMLoyaltyProviderOptions)setting.ProviderOptions);
					break;

				case LoyaltyProvider.Fenvivia:
					providerOptions = CreateFenviviaLoyaltyProviderOptions((Pos.FenviviaLoyaltyProviderOptions)setting.ProviderOptions);
					break;

				default:
					// The exception is typed with the target LoyaltyProvider enum, because the
					// value under test is the converted one rather than the source member.
					throw MapperUtilities.CreateInvalidEnumValueException<LoyaltyProvider>(value.Provider);
			}

			value.ProviderOptions = providerOptions;

			return value;
		}

		/// <summary>
		/// Straight copy of two addresses, the customer key and the credential pair.
		/// </summary>
		private BeanstalkLoyaltyProviderOptions CreateBeanstalkLoyaltyProviderOptions(Pos.BeanstalkLoyaltyProviderOptions setting)
		{
			BeanstalkLoyaltyProviderOptions value = CreateOwnedSettingsObject<BeanstalkLoyaltyProviderOptions>();
			value.Address1 = setting.Address1;
			value.Address2 = setting.Address2;
			value.CustomerKey = setting.CustomerKey;
			value.Password = setting.Password;
			value.Username = setting.Username;

			return value;
		}

		/// <summary>
		/// Builds Syrator loyalty options. Required field sets and the non-member message go through
		/// their own builders, and the attribute lists are rebuilt entry by entry.
		/// </summary>
		private SyratorLoyaltyProviderOptions CreateSyratorLoyaltyProviderOptions(Pos.SyratorLoyaltyOptions setting)
		{
			SyratorLoyaltyProviderOptions value = CreateOwnedSettingsObject<SyratorLoyaltyProviderOptions>();
			value.AddFooterToEmails = setting.AddFooterToEmails;
			value.AdministratorEmail = setting.AdministratorEmail;
			value.CaptureBirthDateYear = setting.CaptureBirthDateYear;
			// The source names DailyCardUseLimit and EnforceDailyCardUseLimit are stored under the
			// reordered names CardUseDailyLimit and EnforceCardUseDailyLimit.
			value.CardUseDailyLimit = setting.DailyCardUseLimit;
			value.CustomerDisplayFields = CreateCustomerFieldOptions(setting.CustomerDisplayFields);
			// DefaultLoyaltyCardId uses GetNullableValue with 0, the same call the electronic
			// receipt makes for its template id.
			value.DefaultLoyaltyCardId = GetNullableValue(setting.DefaultLoyaltyCardId, 0);
			value.EnforceCardUseDailyLimit = setting.EnforceDailyCardUseLimit;

			// The in-store and online attribute lists are built separately. Each keeps source
			// order, and each entry is created by CreateCustomerAttributeOptions using the entry's
			// own Id as key.
			foreach (Pos.CustomerAttributeOption listItem in setting.InStoreRegistrationCustomerAttributes)
			{
				CustomerAttributeOption keyedItem = CreateCustomerAttributeOptions(listItem);
				value.InStoreRegistrationCustomerAttributes.Add(keyedItem);
			}

			value.InStoreRegistrationRequiredFields = CreateCustomerFieldOptions(setting.InStoreRegistrationRequiredFields);
			value.NewCardSwipesNeeded = setting.NewCardSwipesNeeded;
			// CreateGuestCheckMessage is generic; here it is instantiated with the plain
			// GuestCheckMessage type for the non-member receipt text.
			value.NonMemberReceiptMessage = CreateGuestCheckMessage<GuestCheckMessage>(setting.NonMemberReceiptMessage);

			foreach (Pos.CustomerAttributeOption listItem in setting.OnlineRegistrationCustomerAttributes)
			{
				CustomerAttributeOption keyedItem = CreateCustomerAttributeOptions(listItem);
				value.OnlineRegistrationCustomerAttributes.Add(keyedItem);
			}

			value.OnlineRegistrationRequiredFields = CreateCustomerFieldOptions(setting.OnlineRegistrationRequiredFields);
			value.PrintMemberSummaryOnReceipt = setting.PrintMemberSummaryOnReceipt;
			value.PrintRewardsSeparate = setting.PrintRewardsSeparate;
			value.PromptToRedeemRewards = setting.PromptToRedeemRewards;
			value.RegistrationReminderDays = setting.RegistrationReminderDays;
			value.RequireEmailVerification = setting.RequireEmailVerification;
			value.RequireSwipeToAssociateAccount = setting.RequireSwipeToAssociateAccount;
			value.RequireSwipeToCreateAccount = setting.RequireSwipeToCreateAccount;
			value.UseMultiRewardSelectionDialog = setting.UseMultiRewardSelectionDialog;

			return value;
		}

		/// <summary>
		/// Keys the target by the source entry's Id, not by CustomerAttributeId, which is copied as
		/// ordinary data. The source flag Required becomes IsRequired.
		/// </summary>
		private CustomerAttributeOption CreateCustomerAttributeOptions(Pos.CustomerAttributeOption setting)
		{
			CustomerAttributeOption value = CreateKeyedSettingsObject<CustomerAttributeOption>(setting.Id, false);
			value.CustomerAttributeId = setting.CustomerAttributeId;
			value.IsRequired = setting.Required;

			return value;
		}
	}
}
