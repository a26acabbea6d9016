/*
 * Builds two fixed tables of path-keyed conversion rules once, one for each direction between
 * location-side and node-side settings, and runs a settings changeset through the matching table
 * on request. The static constructor fills both tables. ToNodeSettings and ToLocationSettings then
 * each wrap the caller's changeset and the shared table in a new ChangesetConverter and call
 * Execute, returning nothing. Each rule is addressed by a path rooted at "$", and most
 * location-to-node rules reappear in the other table with their two names swapped. The
 * node-to-location table also holds nullable-value, ignored-property and threshold rules that have
 * no counterpart.
 */
using System;
using System.Collections.Generic;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Conversion;
using Pos_Days = global::Pos.Days;
using Pos_DrawerType = global::Pos.DrawerType;
using Pos_ExternalKitchenType = global::Pos.ExternalKitchenType;
using Pos_FreeItemType = global::Pos.FreeItemType;
using Pos_GiftCardItemType = global::Pos.GiftCardItemType;
using Pos_ItemPromptType = global::Pos.ItemPromptType;
using Pos_MenuModifierMethod = global::Pos.MenuModifierMethod;
using Pos_MenuPriceMethod = global::Pos.MenuPriceMethod;
using Pos_OpenStatusPhase = global::Pos.OpenStatusPhase;
using Pos_PrinterModel = global::Pos.PrinterModel;
using Pos_ScaleModel = global::Pos.ScaleModel;

namespace Pos.Settings.Translation.Changesets
{
	/// <summary>
	/// Holds no state apart from the two read-only tables, so it is never instantiated, and every
	/// call to either entry point reuses the same table objects.
	/// </summary>
	public static class ChangesetTranslator
	{
		//--------------------------------------------------------------------------------
		// Class Data Members
		//--------------------------------------------------------------------------------

		private static readonly List<ChangesetConversion> _locationToNodeConversions;
		/// <summary>
		/// Table used by ToLocationSettings, the reverse of the field above. Both fields are
		/// assigned only in the static constructor; readonly stops reassignment, but it does not
		/// freeze the lists' contents.
		/// </summary>
		private static readonly List<ChangesetConversion> _nodeToLocationConversions;
		//--------------------------------------------------------------------------------
		// Class Constructors
		//--------------------------------------------------------------------------------

		static ChangesetTranslator()
		{
			// The runtime runs this constructor once, before the first use of the class. If
			// anything thrown by any rule constructor escapes either builder, that use and every
			// later one fail with TypeInitializationException, which disables both directions and
			// not only the table being built.
			_locationToNodeConversions = CreateLocationToNodeConversionList();
			// The builders are independent, because neither reads the other's list, so their order
			// here does not matter.
			_nodeToLocationConversions = CreateNodeToLocationConversionList();
		}

		//--------------------------------------------------------------------------------
		// Private Static Methods
		//--------------------------------------------------------------------------------

		private static List<ChangesetConversion> CreateLocationToNodeConversionList()
		{
			// Paths in this table are written with the incoming location-side names. The root
			// rename of VideoGroups to KitchenVideoGroups comes first, yet later rules still
			// address "$/VideoGroups" and "$/VideoGroups/Overrides". Printing/Credit,
			// PrinterGroups/Overrides and Options/System/ExternalKitchen follow the same pattern,
			// so a new rule for a renamed node uses the old name here.
			var list = new List<ChangesetConversion>();

			// At the root path "$" this three-argument form takes a parent path, the old node name
			// and the new one. Inside a ConversionSet (as under VideoGroups at the end) the same
			// class is given only the two names.
			list.Add(new NodeNameConversion("$", "VideoGroups", "KitchenVideoGroups"));

			// Renames are paired with a value mapping on Type; the value mapping converts the
			// per-store enum's name for an OPOS drawer to the central enum's name, which
			// only matters if the two enums spell that member differently.
			list.Add(new ConversionSet("$/CashDrawers", new ChangesetConversion[] {
				new PropertyNameConversion("LogicalName", "Path"),
				new PropertyNameConversion("PortNumber", "ComPort"),
				new PropertyNameConversion("Public", "IsPublic"),
				new PropertyValueConversion("Type", Pos_DrawerType.OPOS.ToString(), CashDrawerType.Opos.ToString())
			}));

			// Charities shows the two rule kinds most sets combine: a property rename, and a list
			// rule taking the old list name, the new list name, an element name ("ItemId" here)
			// and a flag. Its mirror swaps the list names but uses "Id" as the element, so element
			// names are not symmetric between the tables.
			list.Add(new ConversionSet("$/Charities", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new NodeSimpleListConversion("ItemIds", "Items", "ItemId", false)
			}));

			// Stand-alone five-argument form of the list rule, in which the leading path takes the
			// place of an enclosing set. Old and new list names are both "Values", and the mirror
			// in the other table is identical apart from the trailing flag.
			list.Add(new NodeSimpleListConversion("$/CustomerAttributes", "Values", "Values", "Value", false));

			// AutoPrintFutureOrders becomes AutoPrintType. The reverse set renames it back and
			// adds nullable rules for AutoPrintPrinterId, DeliveryMinutes and OrderMinimum, which
			// have no counterpart here.
			list.Add(new ConversionSet("$/Destinations", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new PropertyNameConversion("AutoPrintFutureOrders", "AutoPrintType"),
				new PropertyNameConversion("Delivery", "IsDelivery"),
				new NodeSimpleListConversion("ValidPostalCodes", "ValidPostalCodes", "PostalCode", false)
			}));

			// ExternalId maps to AlternateId here and again for ItemGroups. Both are reversed in
			// the other table, with AlternateId as the incoming name.
			list.Add(new ConversionSet("$/Discounts", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new NodeSimpleListConversion("EligibleItemGroupIds", "EligibleItemGroups", "ItemGroupId", false),
				new PropertyNameConversion("EmployeeDiscount", "IsEmployeeDiscount"),
				new PropertyNameConversion("ExternalId", "AlternateId"),
				new PropertyNameConversion("LoyaltyDiscount", "IsLoyaltyDiscount")
			}));

			// A path that needs only one rule may be added directly rather than wrapped in a
			// ConversionSet, although KeyIngredients and KitchenQueues below show that a one-rule
			// set is also used.
			list.Add(new NodeSimpleListConversion("$/DiscountGroups", "DiscountIds", "Discounts", "DiscountId", false));

			// Two flags gain the Is prefix, plus the permission id list. The node-side table also
			// has nullable rules for the clocked-in and clocked-out discount ids.
			list.Add(new ConversionSet("$/Employees", new ChangesetConversion[] {
				new PropertyNameConversion("Exempt", "IsExempt"),
				new PropertyNameConversion("Salaried", "IsSalaried"),
				new NodeSimpleListConversion("PermissionIds", "Permissions", "PermissionId", false)
			}));

			// DateRangeConversion takes a start name, an end name and a range name. Unlike the
			// rename rules, its arguments are in the same order in both tables. The trailing flag
			// is false for every list, date-range, size and printer-path rule in this table and
			// true for every one in the other.
			list.Add(new ConversionSet("$/GiftCardFilters", new ChangesetConversion[] {
				new DateRangeConversion("ValidStartDate", "ValidEndDate", "ValidDateRange", false),
				new NodeSimpleListConversion("ValidLocationIds", "ValidLocations", "LocationId", false)
			}));

			// Same ExternalId to AlternateId rename as Discounts, with ItemIds reshaped to Items
			// using element ItemId.
			list.Add(new ConversionSet("$/ItemGroups", new ChangesetConversion[] {
				new PropertyNameConversion("ExternalId", "AlternateId"),
				new NodeSimpleListConversion("ItemIds", "Items", "ItemId", false)
			}));

			// Combines a date range (AvailableStartDate and AvailableEndDate into DatesAvailable),
			// two id lists and renames including ItemType to Type. The reverse set also carries
			// nullable rules for DaysAvailable, GiftCardItemType and several id fields.
			list.Add(new ConversionSet("$/Items", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new DateRangeConversion("AvailableStartDate", "AvailableEndDate", "DatesAvailable", false),
				new PropertyNameConversion("ExceptionMod", "IsExceptionMod"),
				new PropertyNameConversion("ItemType", "Type"),
				new PropertyNameConversion("QuantityCounted", "IsQuantityCounted"),
				new NodeSimpleListConversion("ValidDestinationIds", "ValidDestinations", "DestinationId", false),
				new NodeSimpleListConversion("TaxIds", "Taxes", "TaxId", false)
			}));

			// Jobs needs only the shift-break list in this direction, whereas the node-side table
			// wraps Jobs in a set of seven rules, six of them nullable ids.
			list.Add(new NodeSimpleListConversion("$/Jobs", "ShiftBreakTypeIds", "ShiftBreakTypes", "ShiftBreakTypeId", false));

			// A one-rule set, equivalent in content to the stand-alone form used for
			// DiscountGroups above.
			list.Add(new ConversionSet("$/KeyIngredients", new ChangesetConversion[] {
				new NodeSimpleListConversion("ItemIds", "Items", "ItemId", false)
			}));

			// The list inside KitchenQueues is itself named KitchenQueueIds, so references from
			// one queue to others get the same reshaping as other id lists.
			list.Add(new ConversionSet("$/KitchenQueues", new ChangesetConversion[] {
				new NodeSimpleListConversion("KitchenQueueIds", "KitchenQueues", "KitchenQueueId", false)
			}));

			// A nested node gets its own entry keyed by its full path; the parent's set above does
			// not cover it.
			list.Add(new ConversionSet("$/KitchenQueues/KitchenOrderFormats", new ChangesetConversion[] {
				new PropertyNameConversion("FlashTimer", "Flash"),
				new PropertyNameConversion("OrderExpirationMode", "Mode")
			}));

			// JobIds becomes Jobs with element JobId; the reverse uses element Id.
			list.Add(new NodeSimpleListConversion("$/LaborGroups", "JobIds", "Jobs", "JobId", false));

			// AccountLength becomes NumberLength, in line with the AccountRanges to NumberRanges
			// node rename two entries below.
			list.Add(new ConversionSet("$/LoyaltyCards", new ChangesetConversion[] {
				new PropertyNameConversion("AccountLength", "NumberLength"),
				new PropertyNameConversion("Active", "IsActive"),
				new NodeSimpleListConversion("DiscountIds", "Discounts", "DiscountId", false)
			}));

			// Enabled to IsEnabled under the welcome message; the same rename recurs at many
			// Options paths below.
			list.Add(new PropertyNameConversion("$/LoyaltyCards/WelcomeMessage", "Enabled", "IsEnabled"));

			// A second entry for "$/LoyaltyCards", after its ConversionSet. A path can appear in
			// several entries (PrinterGroups and Options/Ordering also do), so finding every rule
			// for one path means searching the whole table.
			list.Add(new NodeNameConversion("$/LoyaltyCards", "AccountRanges", "NumberRanges"));

			// Min and Max suffixes are spelled out as Minimum and Maximum. In the node-side
			// mirror, each of these four fields gets a nullable rule just before its rename back,
			// both keyed by the node-side name.
			list.Add(new ConversionSet("$/LoyaltyEvents", new ChangesetConversion[] {
				new PropertyNameConversion("DaysSinceLastVisitMax", "DaysSinceLastVisitMaximum"),
				new PropertyNameConversion("DaysSinceLastVisitMin", "DaysSinceLastVisitMinimum"),
				new PropertyNameConversion("Active", "IsActive"),
				new NodeSimpleListConversion("LoyaltyCardIds", "LoyaltyCards", "LoyaltyCardId", false),
				new NodeSimpleListConversion("OrderItemIds", "OrderItems", "ItemId", false),
				new PropertyNameConversion("VisitCountMax", "VisitCountMaximum"),
				new PropertyNameConversion("VisitCountMin", "VisitCountMinimum")
			}));

			// EnforceDateRanges becomes the singular EnforceDateRange. Promotions and
			// PrinterMessages below apply the same change, together with EnforceTimeRanges where
			// present.
			list.Add(new ConversionSet("$/LoyaltyPlans", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new PropertyNameConversion("EnforceDateRanges", "EnforceDateRange")
			}));

			// Bonus events keep LocationId as the element name in both directions, unlike most
			// reverse list rules, which use "Id".
			list.Add(new ConversionSet("$/LoyaltyPlans/BonusEvents", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new NodeSimpleListConversion("ValidLocationIds", "ValidLocations", "LocationId", false)
			}));

			// EvaluateRewardTime maps to the plural EvaluationTimes.
			list.Add(new ConversionSet("$/LoyaltyRewards", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new PropertyNameConversion("EvaluateRewardTime", "EvaluationTimes")
			}));

			// The same Active to IsActive rename is also added stand-alone for ModifierCodes,
			// Permissions and Tenders.
			list.Add(new PropertyNameConversion("$/MarketingCampaigns", "Active", "IsActive"));

			// Two value rules share each property, one per member pair. Each string comes from
			// ToString on a named enum member, which yields that member's identifier, for example
			// "MenuModifiers" on the per-store side. Renaming a member in either enum therefore
			// changes these strings with no edit here.
			list.Add(new ConversionSet("$/MenuItems", new ChangesetConversion[] {
				new PropertyValueConversion("ModifierMethod", Pos_MenuModifierMethod.MenuModifiers.ToString(), MenuItemModifierMethod.Menu.ToString()),
				new PropertyValueConversion("ModifierMethod", Pos_MenuModifierMethod.ItemModifiers.ToString(), MenuItemModifierMethod.Item.ToString()),
				new PropertyValueConversion("PriceMethod", Pos_MenuPriceMethod.MenuPrice.ToString(), MenuItemPriceMethod.Menu.ToString()),
				new PropertyValueConversion("PriceMethod", Pos_MenuPriceMethod.ItemPrice.ToString(), MenuItemPriceMethod.Item.ToString())
			}));

			list.Add(new PropertyNameConversion("$/ModifierCodes", "Active", "IsActive"));

			// FlowRequired gains the Is prefix; the reverse table drops it again.
			list.Add(new PropertyNameConversion("$/ModifierGroups", "FlowRequired", "IsFlowRequired"));

			// Blind becomes IsBlind for the drawer checkout options.
			list.Add(new PropertyNameConversion("$/Options/Accounting/DrawerCheckout", "Blind", "IsBlind"));

			// Under the GLExport Others node the property Type becomes OtherAccountType, the
			// opposite direction from most renames to Type in this table.
			list.Add(new PropertyNameConversion("$/Options/Accounting/GLExport/Exports/Others", "Type", "OtherAccountType"));

			// A case-only rename: the names differ only in the capital C of ECommerce, so it looks
			// like a no-op but is not.
			list.Add(new NodeNameConversion("$/Options/Accounting/GLExport/Exports", "TendersForEcommerce", "TendersForECommerce"));

			// Provider-prefixed names are shortened to Provider here and for Loyalty below.
			list.Add(new PropertyNameConversion("$/Options/CompCard", "CompCardProvider", "Provider"));

			list.Add(new PropertyNameConversion("$/Options/CustomerDisplay/Graphical", "Enabled", "IsEnabled"));

			// The same image-list rule is added once for ActiveImages and once for IdleImages,
			// each under its own Items child. Both keep ImageId as the element name in the reverse
			// table too.
			list.Add(new NodeSimpleListConversion("$/Options/CustomerDisplay/Graphical/ActiveImages/Items", "ImageIds", "Images", "ImageId", false));

			list.Add(new NodeSimpleListConversion("$/Options/CustomerDisplay/Graphical/IdleImages/Items", "ImageIds", "Images", "ImageId", false));

			list.Add(new PropertyNameConversion("$/Options/FutureOrdering", "Enabled", "IsEnabled"));

			// BirthDate to Birthdate is another case-only rename. It appears five times in this
			// table, once for each customer field group under FutureOrdering and Loyalty.
			list.Add(new PropertyNameConversion("$/Options/FutureOrdering/CustomerDisplayFields", "BirthDate", "Birthdate"));

			list.Add(new PropertyNameConversion("$/Options/FutureOrdering/CustomerRequiredFields", "BirthDate", "Birthdate"));

			// Default becomes IsDefault for the future-order destination list, and again for the
			// two OnlineOrdering destination lists.
			list.Add(new PropertyNameConversion("$/Options/FutureOrdering/Destinations", "Default", "IsDefault"));

			// Two case-only renames (BiWeekly to Biweekly, Doubletime to DoubleTime) and Enabled
			// to IsEnabled.
			list.Add(new ConversionSet("$/Options/Labor", new ChangesetConversion[] {
				new PropertyNameConversion("BiWeeklyFirstWeekBasisDate", "BiweeklyFirstWeekBasisDate"),
				new PropertyNameConversion("DoubletimeEarningsCode", "DoubleTimeEarningsCode"),
				new PropertyNameConversion("Enabled", "IsEnabled")
			}));

			// Paid becomes IsPaid for each break type.
			list.Add(new PropertyNameConversion("$/Options/Labor/Breaks/Types", "Paid", "IsPaid"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty", "LoyaltyProvider", "Provider"));

			// Here the word order changes, not the casing: DailyCardUseLimit becomes
			// CardUseDailyLimit, and the Enforce flag is reordered the same way.
			list.Add(new ConversionSet("$/Options/Loyalty/ProviderOptions", new ChangesetConversion[] {
				new PropertyNameConversion("DailyCardUseLimit", "CardUseDailyLimit"),
				new PropertyNameConversion("EnforceDailyCardUseLimit", "EnforceCardUseDailyLimit")
			}));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/CustomerDisplayFields", "BirthDate", "Birthdate"));

			// Required becomes IsRequired for both the in-store and the online registration
			// attribute lists.
			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/InStoreRegistrationCustomerAttributes", "Required", "IsRequired"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/InStoreRegistrationRequiredFields", "BirthDate", "Birthdate"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/NonMemberReceiptMessage", "Enabled", "IsEnabled"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/OnlineRegistrationCustomerAttributes", "Required", "IsRequired"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/OnlineRegistrationRequiredFields", "BirthDate", "Birthdate"));

			// One set mixes an abbreviation expansion (ModCodes to ModifierCodes), an Is prefix
			// and a case-only change (PrePayment to Prepayment).
			list.Add(new ConversionSet("$/Options/OnlineOrdering", new ChangesetConversion[] {
				new PropertyNameConversion("AllowMultipleModCodesPerItem", "AllowMultipleModifierCodesPerItem"),
				new PropertyNameConversion("Visible", "IsVisible"),
				new PropertyNameConversion("OrderPrePaymentType", "OrderPrepaymentType")
			}));

			list.Add(new PropertyNameConversion("$/Options/OnlineOrdering/Destinations", "Default", "IsDefault"));

			list.Add(new PropertyNameConversion("$/Options/OnlineOrdering/InStoreDestinations", "Default", "IsDefault"));

			// The two prompt-type enums differ only in case (Ok against OK), so the value strings
			// differ only in case too.
			list.Add(new ConversionSet("$/Options/Ordering/Prompts", new ChangesetConversion[] {
				new PropertyValueConversion("Type", Pos_ItemPromptType.Ok.ToString(), ItemPromptType.OK.ToString()),
				new PropertyValueConversion("Type", Pos_ItemPromptType.OkCancel.ToString(), ItemPromptType.OKCancel.ToString())
			}));

			// ProcessorType shortens to Processor for both the credit card and the gift card
			// payment options.
			list.Add(new PropertyNameConversion("$/Options/Payment/CreditCard", "ProcessorType", "Processor"));

			list.Add(new PropertyNameConversion("$/Options/Payment/GiftCard", "ProcessorType", "Processor"));

			// Printing's Credit node is renamed to CreditVoucher, yet its property rules two
			// entries below are keyed by "$/Options/Printing/Credit", the location-side name.
			list.Add(new NodeNameConversion("$/Options/Printing", "Credit", "CreditVoucher"));

			list.Add(new PropertyNameConversion("$/Options/Printing/Chit", "ChitOrderNameLocation", "OrderNameLocation"));

			// The copy number moves from suffix to prefix: DraftTextCopy1 becomes Copy1DraftText,
			// for copies one to four.
			list.Add(new ConversionSet("$/Options/Printing/Credit", new ChangesetConversion[] {
				new PropertyNameConversion("DraftTextCopy1", "Copy1DraftText"),
				new PropertyNameConversion("DraftTextCopy2", "Copy2DraftText"),
				new PropertyNameConversion("DraftTextCopy3", "Copy3DraftText"),
				new PropertyNameConversion("DraftTextCopy4", "Copy4DraftText")
			}));

			list.Add(new PropertyNameConversion("$/Options/Printing/ElectronicReceipt", "Enabled", "IsEnabled"));

			// SMS sender credential properties are renamed to full words: User, AuthId and
			// AuthToken.
			list.Add(new ConversionSet("$/Options/Sms/SenderOptions", new ChangesetConversion[] {
				new PropertyNameConversion("User", "Username"),
				new PropertyNameConversion("AuthId", "AuthorizationId"),
				new PropertyNameConversion("AuthToken", "AuthorizationToken")
			}));

			// NodePathConversion moves a node to another parent: relative to "$/Options",
			// System/ExternalKitchen becomes Kitchen/ExternalKitchen. The set just after it still
			// uses the System path, and the reverse table mirrors both entries with the Kitchen
			// path.
			list.Add(new NodePathConversion("$/Options", "System/ExternalKitchen", "Kitchen/ExternalKitchen"));

			// The value rule names ExternalKitchenType, before the rename to Type, so value rules
			// use the incoming property name. The reverse set keeps the same order, with Type as
			// the incoming name.
			list.Add(new ConversionSet("$/Options/System/ExternalKitchen", new ChangesetConversion[] {
				new PropertyNameConversion("IPPort", "Port"),
				new PropertyValueConversion("ExternalKitchenType", Pos_ExternalKitchenType.ZENMEREXAutomations.ToString(), ExternalKitchenType.ZenmerexAutomations.ToString()),
				new PropertyNameConversion("ExternalKitchenType", "Type")
			}));

			// Behavior values are mapped with literal strings rather than enum members, so unlike
			// the ToString pairs they do not follow a member rename. GroupID to GroupId and
			// ShowScrollBars to ShowScrollbars are case-only renames.
			list.Add(new ConversionSet("$/Panels/Controls", new ChangesetConversion[] {
				new PropertyValueConversion("Behavior", "Unassigned", "None"),
				new PropertyNameConversion("ControlStyle", "Style"),
				new PropertyNameConversion("GroupID", "GroupId"),
				new PropertyNameConversion("HasStickyButtons", "AreButtonsSticky"),
				new PropertyNameConversion("ShadowEnabled", "IsShadowEnabled"),
				new PropertyNameConversion("ShowScrollBars", "ShowScrollbars"),
				new PropertyNameConversion("ShowSubTotalBySeat", "ShowSubtotalBySeat")
			}));

			// ButtonTemplate is a child of Controls and needs its own entry. Its StyleType maps to
			// Style, while Controls maps ControlStyle to Style.
			list.Add(new ConversionSet("$/Panels/Controls/ButtonTemplate", new ChangesetConversion[] {
				new PropertyNameConversion("ShadowEnabled", "IsShadowEnabled"),
				new PropertyNameConversion("StyleType", "Style")
			}));

			list.Add(new PropertyNameConversion("$/Permissions", "Active", "IsActive"));

			// RequireDescription gains an s to become RequiresDescription.
			list.Add(new PropertyNameConversion("$/PettyAccounts", "RequireDescription", "RequiresDescription"));

			// PrinterGroups has two stand-alone entries, a list rule and a node rename of
			// Overrides to RoutingOverrides. The set for the renamed child below is keyed by the
			// old name Overrides.
			list.Add(new NodeSimpleListConversion("$/PrinterGroups", "PrinterIds", "Printers", "PrinterId", false));

			list.Add(new NodeNameConversion("$/PrinterGroups", "Overrides", "RoutingOverrides"));

			list.Add(new ConversionSet("$/PrinterGroups/Overrides", new ChangesetConversion[] {
				new NodeSimpleListConversion("PrinterIds", "Printers", "PrinterId", false),
				new NodeSimpleListConversion("ItemIds", "Items", "ItemId", false)
			}));

			// Ten Model value rules, one per member pair of the two printer model enums, followed
			// by PrinterPathConversion with its flag false. Its mirror in the other table has the
			// flag true.
			list.Add(new ConversionSet("$/Printers", new ChangesetConversion[] {
				new PropertyNameConversion("InterfaceType", "Interface"),
				new PropertyNameConversion("Kitchen", "IsKitchen"),
				new PropertyValueConversion("Model", Pos_PrinterModel.OPOS.ToString(), PrinterModel.Opos.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.Epson_TM_T88.ToString(), PrinterModel.EpsonTmt88.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.Epson_TM_U200.ToString(), PrinterModel.EpsonTmu200.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.Partner_RP_320.ToString(), PrinterModel.PartnerRP320.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.Zebra_TTP2000.ToString(), PrinterModel.ZebraTtp2000.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.Star_TSP100.ToString(), PrinterModel.StarTsp100.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.FENVIVIA_7197.ToString(), PrinterModel.Fenvivia7197.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.Epson_TM_T88_RESTICK.ToString(), PrinterModel.EpsonTmt88Restick.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.PAR_M3876.ToString(), PrinterModel.ParM3876.ToString()),
				new PropertyValueConversion("Model", Pos_PrinterModel.Epson_TM_L90.ToString(), PrinterModel.EpsonTml90.ToString()),
				new PrinterPathConversion(false)
			}));

			// Three flags gain the Is prefix, the two Enforce flags become singular, and two id
			// lists are reshaped. The node-side mirror adds nullable rules for amounts, Days,
			// FreeItemType and per-order limits.
			list.Add(new ConversionSet("$/Promotions", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new PropertyNameConversion("ApprovalNeeded", "IsApprovalNeeded"),
				new PropertyNameConversion("CodeRequired", "IsCodeRequired"),
				new PropertyNameConversion("EnforceDateRanges", "EnforceDateRange"),
				new PropertyNameConversion("EnforceTimeRanges", "EnforceTimeRange"),
				new NodeSimpleListConversion("ValidDestinationIds", "ValidDestinations", "DestinationId", false),
				new NodeSimpleListConversion("ValidSectionIds", "ValidSections", "SectionId", false)
			}));

			// Primary becomes IsPrimary for each promotion component.
			list.Add(new PropertyNameConversion("$/Promotions/Components", "Primary", "IsPrimary"));

			// SubTotal is recased to Subtotal in three properties, and four id lists are reshaped.
			list.Add(new ConversionSet("$/PrinterMessages", new ChangesetConversion[] {
				new PropertyNameConversion("EnforceDateRanges", "EnforceDateRange"),
				new PropertyNameConversion("EnforceSubTotal", "EnforceSubtotal"),
				new PropertyNameConversion("EnforceTimeRanges", "EnforceTimeRange"),
				new PropertyNameConversion("Active", "IsActive"),
				new PropertyNameConversion("MaximumSubTotal", "MaximumSubtotal"),
				new PropertyNameConversion("MinimumSubTotal", "MinimumSubtotal"),
				new NodeSimpleListConversion("ValidDestinationIds", "ValidDestinations", "DestinationId", false),
				new NodeSimpleListConversion("ValidItemIds", "ValidItems", "ItemId", false),
				new NodeSimpleListConversion("ValidPrinterIds", "ValidPrinters", "PrinterId", false),
				new NodeSimpleListConversion("ValidSectionIds", "ValidSections", "SectionId", false)
			}));

			// Same shape as the stand-alone Sections rule below, plus the Active flag, wrapped in
			// a set.
			list.Add(new ConversionSet("$/RevenueCenters", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new NodeSimpleListConversion("TaxIds", "Taxes", "TaxId", false)
			}));

			// InterfaceType shortens to Interface, as for Printers, plus one model value mapping.
			list.Add(new ConversionSet("$/Scales", new ChangesetConversion[] {
				new PropertyNameConversion("InterfaceType", "Interface"),
				new PropertyValueConversion("Model", Pos_ScaleModel.Mettler_Toldeo.ToString(), ScaleModel.MettlerToledo.ToString())
			}));

			// RecurrenceType becomes Frequency and ScheduledTime becomes Time.
			list.Add(new ConversionSet("$/ScheduledEvents", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new PropertyNameConversion("RecurrenceType", "Frequency"),
				new PropertyNameConversion("ScheduledTime", "Time")
			}));

			// Screens, Sections and SecurityLevels each need only one list rule, so each uses the
			// stand-alone form.
			list.Add(new NodeSimpleListConversion("$/Screens", "PanelIds", "Panels", "PanelId", false));

			list.Add(new NodeSimpleListConversion("$/Sections", "TaxIds", "Taxes", "TaxId", false));

			list.Add(new NodeSimpleListConversion("$/SecurityLevels", "PermissionIds", "Permissions", "PermissionId", false));

			// Four id lists are reshaped here. The reverse set also adds nullable Days, party
			// sizes and ValidTerminalTypes.
			list.Add(new ConversionSet("$/Surcharges", new ChangesetConversion[] {
				new PropertyNameConversion("EnforceDateRanges", "EnforceDateRange"),
				new PropertyNameConversion("EnforceTimeRanges", "EnforceTimeRange"),
				new NodeSimpleListConversion("TaxIds", "Taxes", "TaxId", false),
				new NodeSimpleListConversion("ValidDestinationIds", "ValidDestinations", "DestinationId", false),
				new NodeSimpleListConversion("ValidItemIds", "ValidItems", "ItemId", false),
				new NodeSimpleListConversion("ValidSectionIds", "ValidSections", "SectionId", false)
			}));

			list.Add(new PropertyNameConversion("$/SurveyQuestions", "Required", "IsRequired"));

			// Four survey flags gain the Is prefix.
			list.Add(new ConversionSet("$/Surveys", new ChangesetConversion[] {
				new PropertyNameConversion("Active", "IsActive"),
				new PropertyNameConversion("CustomerRequired", "IsCustomerRequired"),
				new PropertyNameConversion("OrderRequired", "IsOrderRequired"),
				new PropertyNameConversion("PagingEnabled", "IsPagingEnabled")
			}));

			// DestinationIds and ModifierItemIds are reshaped, and Inclusive becomes IsInclusive.
			list.Add(new ConversionSet("$/Taxes", new ChangesetConversion[] {
				new NodeSimpleListConversion("DestinationIds", "Destinations", "DestinationId", false),
				new PropertyNameConversion("Inclusive", "IsInclusive"),
				new NodeSimpleListConversion("ModifierItemIds", "ModifierItems", "ItemId", false)
			}));

			list.Add(new PropertyNameConversion("$/Tenders", "Active", "IsActive"));

			// BarCode becomes Barcode on three reader properties. SizeInfoConversion takes Height,
			// Width and a Resolution name and, like DateRangeConversion, gets the same names in
			// both tables with only the flag changed.
			list.Add(new ConversionSet("$/Terminals", new ChangesetConversion[] {
				new PropertyNameConversion("BarCodeReaderName", "BarcodeReaderName"),
				new PropertyNameConversion("BarCodeReaderPort", "BarcodeReaderPort"),
				new PropertyNameConversion("BarCodeReaderType", "BarcodeReaderType"),
				new SizeInfoConversion("Height", "Width", "Resolution", false),
				new PropertyNameConversion("Active", "IsActive")
			}));

			// After the root rename this node is KitchenVideoGroups, but it is addressed here by
			// its old name, VideoGroups. The two-argument node rule inside the set renames its
			// Overrides child.
			list.Add(new ConversionSet("$/VideoGroups", new ChangesetConversion[] {
				new NodeSimpleListConversion("KitchenQueueIds", "KitchenQueues", "KitchenQueueId", false),
				new NodeNameConversion("Overrides", "RoutingOverrides")
			}));

			// Keyed by the old names of both the group node and its Overrides child.
			list.Add(new ConversionSet("$/VideoGroups/Overrides", new ChangesetConversion[] {
				new NodeSimpleListConversion("KitchenQueueIds", "KitchenQueues", "KitchenQueueId", false),
				new NodeSimpleListConversion("ItemIds", "Items", "ItemId", false)
			}));


			// Local helper that shortens the nine ignored-node registrations below; each call adds
			// one IgnoredNodeConversion. The reverse table registers the same nine paths.
			Action<string> addIgnoredNode = (path) =>
			{
				list.Add(new IgnoredNodeConversion(path));
			};

			// Fonts are ignored at every level that carries one here: the panel, each control, and
			// the control's button template.
			addIgnoredNode("$/Panels/Font");
			addIgnoredNode("$/Panels/Controls/Font");
			addIgnoredNode("$/Panels/Controls/ButtonTemplate/Font");

			// The same three font names appear under both Terminals and KitchenViews.
			addIgnoredNode("$/Terminals/BumpNumberFont");
			addIgnoredNode("$/Terminals/DestinationFont");
			addIgnoredNode("$/Terminals/OrderItemFont");

			addIgnoredNode("$/KitchenViews/BumpNumberFont");
			addIgnoredNode("$/KitchenViews/DestinationFont");
			addIgnoredNode("$/KitchenViews/OrderItemFont");

			// The returned list is stored once in the static field and reused by every
			// ToNodeSettings call.
			return list;
		}

		/// <summary>
		/// Builds the node-to-location table, keyed by node-side names (KitchenVideoGroups,
		/// PrinterGroups/RoutingOverrides, Printing/CreditVoucher, Options/Kitchen/ExternalKitchen)
		/// to match the location-side keys of the other table. Rename arguments are swapped
		/// relative to that table. Beyond the mirrored rules, this table adds nullable-number,
		/// nullable-enum and nullable-boolean rules, one ignored property and the threshold sets.
		/// </summary>
		private static List<ChangesetConversion> CreateNodeToLocationConversionList()
		{
			var list = new List<ChangesetConversion>();

			// Reverse of the root rename; this table also opens with it.
			list.Add(new NodeNameConversion("$", "KitchenVideoGroups", "VideoGroups"));

			// Nullable rules name the property by its incoming node-side name, so ComPort gets a
			// NullableNumberValueConversion before it is renamed to PortNumber. The Type value
			// rule maps the central name back to the per-store one.
			list.Add(new ConversionSet("$/CashDrawers", new ChangesetConversion[] {
				new NullableNumberValueConversion("ComPort"),
				new PropertyNameConversion("ComPort", "PortNumber"),
				new NullableNumberValueConversion("DrawerNumber"),
				new PropertyNameConversion("IsPublic", "Public"),
				new NullableEnumValueConversion("OpenStatusPhase", Pos_OpenStatusPhase.Closed.ToString()),
				new PropertyNameConversion("Path", "LogicalName"),
				new NullableNumberValueConversion("PrinterId"),
				new PropertyValueConversion("Type", CashDrawerType.Opos.ToString(), Pos_DrawerType.OPOS.ToString())
			}));

			// NullableEnumValueConversion pairs a property with one member-name string. For
			// Charities Days the string is "None", while Discounts and Items use Pos_Days.AllDays,
			// so the string differs by entity and is worth checking before it is copied.
			list.Add(new ConversionSet("$/Charities", new ChangesetConversion[] {
				new NullableEnumValueConversion("Days", "None"),
				new PropertyNameConversion("IsActive", "Active"),
				new NodeSimpleListConversion("Items", "ItemIds", "Id", true),
				new NullableNumberValueConversion("MaximumPerOrder")
			}));

			// Same as the rule in the other table except for the trailing flag, which is true
			// here.
			list.Add(new NodeSimpleListConversion("$/CustomerAttributes", "Values", "Values", "Value", true));

			// IgnoredPropertyConversion names a single property at one path. It is the only rule
			// of its kind, and it appears only in this table.
			list.Add(new IgnoredPropertyConversion("$/DayParts", "EndTime"));

			// Renames back to AutoPrintFutureOrders, Active and Delivery, with three nullable
			// number fields that have no counterpart.
			list.Add(new ConversionSet("$/Destinations", new ChangesetConversion[] {
				new PropertyNameConversion("AutoPrintType", "AutoPrintFutureOrders"),
				new NullableNumberValueConversion("AutoPrintPrinterId"),
				new NullableNumberValueConversion("DeliveryMinutes"),
				new PropertyNameConversion("IsActive", "Active"),
				new PropertyNameConversion("IsDelivery", "Delivery"),
				new NullableNumberValueConversion("OrderMinimum"),
				new NodeSimpleListConversion("ValidPostalCodes", "ValidPostalCodes", "PostalCode", true)
			}));

			// Discounts carry the largest group of nullable ids and limits. EligibleItemGroups
			// reshapes back to EligibleItemGroupIds with element name Id.
			list.Add(new ConversionSet("$/Discounts", new ChangesetConversion[] {
				new PropertyNameConversion("AlternateId", "ExternalId"),
				new NullableEnumValueConversion("Days", Pos_Days.AllDays.ToString()),
				new NodeSimpleListConversion("EligibleItemGroups", "EligibleItemGroupIds", "Id", true),
				new NullableNumberValueConversion("EligibleItemId"),
				new PropertyNameConversion("IsActive", "Active"),
				new PropertyNameConversion("IsEmployeeDiscount", "EmployeeDiscount"),
				new PropertyNameConversion("IsLoyaltyDiscount", "LoyaltyDiscount"),
				new NullableNumberValueConversion("MarketingCampaignId"),
				new NullableNumberValueConversion("MaximumAmount"),
				new NullableNumberValueConversion("MaximumItems"),
				new NullableNumberValueConversion("MaximumPerOrder")
			}));

			// Element name Id here, but DiscountId in the other table.
			list.Add(new NodeSimpleListConversion("$/DiscountGroups", "Discounts", "DiscountIds", "Id", true));

			list.Add(new ConversionSet("$/Employees", new ChangesetConversion[] {
				new NullableNumberValueConversion("ClockedInDiscountId"),
				new NullableNumberValueConversion("ClockedOutDiscountId"),
				new PropertyNameConversion("IsExempt", "Exempt"),
				new PropertyNameConversion("IsSalaried", "Salaried"),
				new NodeSimpleListConversion("Permissions", "PermissionIds", "Id", true)
			}));

			// Same date-range argument order as the location-to-node rule; only the flag switches
			// to true.
			list.Add(new ConversionSet("$/GiftCardFilters", new ChangesetConversion[] {
				new DateRangeConversion("ValidStartDate", "ValidEndDate", "ValidDateRange", true),
				new NodeSimpleListConversion("ValidLocations", "ValidLocationIds", "LocationId", true)
			}));

			list.Add(new ConversionSet("$/ItemGroups", new ChangesetConversion[] {
				new PropertyNameConversion("AlternateId", "ExternalId"),
				new NodeSimpleListConversion("Items", "ItemIds", "Id", true)
			}));

			// Days and GiftCardItemType pair with member names of the per-store enums, and the
			// renames point back to the location-side names.
			list.Add(new ConversionSet("$/Items", new ChangesetConversion[] {
				new DateRangeConversion("AvailableStartDate", "AvailableEndDate", "DatesAvailable", true),
				new NullableEnumValueConversion("DaysAvailable", Pos_Days.AllDays.ToString()),
				new NullableEnumValueConversion("GiftCardItemType", Pos_GiftCardItemType.AddValue.ToString()),
				new PropertyNameConversion("IsActive", "Active"),
				new PropertyNameConversion("IsExceptionMod", "ExceptionMod"),
				new NullableNumberValueConversion("ModifierTierId"),
				new PropertyNameConversion("IsQuantityCounted", "QuantityCounted"),
				new NullableNumberValueConversion("PriceLevelId"),
				new NullableNumberValueConversion("PrinterGroupId"),
				new NullableNumberValueConversion("TareId"),
				new NodeSimpleListConversion("Taxes", "TaxIds", "Id", true),
				new PropertyNameConversion("Type", "ItemType"),
				new NodeSimpleListConversion("ValidDestinations", "ValidDestinationIds", "Id", true),
				new NullableNumberValueConversion("VideoGroupId")
			}));

			// Child paths of Items get their own entries. The next three entries each add one
			// nullable ScreenId at a deeper path, using the three-argument stand-alone form.
			list.Add(new ConversionSet("$/Items/Components", new ChangesetConversion[] {
				new NullableNumberValueConversion("ChildPriceId"),
				new NullableNumberValueConversion("ItemGroupId"),
				new NullableNumberValueConversion("ItemId")
			}));

			list.Add(new NullableNumberValueConversion("$/Items/Components/Panels", "ScreenId"));

			list.Add(new NullableNumberValueConversion("$/Items/ModifyPanels", "ScreenId"));

			list.Add(new NullableNumberValueConversion("$/Items/SelectionPanels", "ScreenId"));

			list.Add(new ConversionSet("$/Jobs", new ChangesetConversion[] {
				new NullableNumberValueConversion("DefaultScreenId"),
				new NullableNumberValueConversion("LaneId"),
				new NullableNumberValueConversion("LimitedDestinationId"),
				new NullableNumberValueConversion("MenuId"),
				new NullableNumberValueConversion("OrderScreenId"),
				new NullableNumberValueConversion("SectionId"),
				new NodeSimpleListConversion("ShiftBreakTypes", "ShiftBreakTypeIds", "Id", true)
			}));

			// Job menus pair Days with AllDays.
			list.Add(new NullableEnumValueConversion("$/Jobs/Menus", "Days", Pos_Days.AllDays.ToString()));

			list.Add(new ConversionSet("$/KeyIngredients", new ChangesetConversion[] {
				new NodeSimpleListConversion("Items", "ItemIds", "Id", true)
			}));

			// Nullable BumpToVideoGroupId and EmailTemplateId, plus the reverse of the
			// queue-to-queue list.
			list.Add(new ConversionSet("$/KitchenQueues", new ChangesetConversion[] {
				new NullableNumberValueConversion("BumpToVideoGroupId"),
				new NullableNumberValueConversion("EmailTemplateId"),
				new NodeSimpleListConversion("KitchenQueues", "KitchenQueueIds", "Id", true)
			}));

			list.Add(new ConversionSet("$/KitchenQueues/KitchenOrderFormats", new ChangesetConversion[] {
				new PropertyNameConversion("Flash", "FlashTimer"),
				new PropertyNameConversion("Mode", "OrderExpirationMode")
			}));

			// Keyed by the node-side name KitchenVideoGroups; the nested rule renames
			// RoutingOverrides back to Overrides.
			list.Add(new ConversionSet("$/KitchenVideoGroups", new ChangesetConversion[] {
				new NodeSimpleListConversion("KitchenQueues", "KitchenQueueIds", "Id", true),
				new NodeNameConversion("RoutingOverrides", "Overrides")
			}));

			// Keyed by the node-side names of both the group and its RoutingOverrides child.
			list.Add(new ConversionSet("$/KitchenVideoGroups/RoutingOverrides", new ChangesetConversion[] {
				new NodeSimpleListConversion("KitchenQueues", "KitchenQueueIds", "Id", true),
				new NodeSimpleListConversion("Items", "ItemIds", "Id", true)
			}));

			list.Add(new NodeSimpleListConversion("$/LaborGroups", "Jobs", "JobIds", "Id", true));

			// Lanes has no location-to-node entry because it only needs nullable rules, here six
			// image and destination ids.
			list.Add(new ConversionSet("$/Lanes", new ChangesetConversion[] {
				new NullableNumberValueConversion("DefaultDestinationId"),
				new NullableNumberValueConversion("DeliveryImageId"),
				new NullableNumberValueConversion("ImageId"),
				new NullableNumberValueConversion("OnlineOrderImageId"),
				new NullableNumberValueConversion("PhoneInImageId"),
				new NullableNumberValueConversion("PortalMobileImageId")
			}));

			// Mirror of the location-side LoyaltyCards set, plus nullable item, image and survey
			// ids.
			list.Add(new ConversionSet("$/LoyaltyCards", new ChangesetConversion[] {
				new NullableNumberValueConversion("EnrollCardItemId"),
				new NodeSimpleListConversion("Discounts", "DiscountIds", "Id", true),
				new NullableNumberValueConversion("ImageId"),
				new PropertyNameConversion("IsActive", "Active"),
				new PropertyNameConversion("NumberLength", "AccountLength"),
				new NullableNumberValueConversion("RenewCardItemId"),
				new NullableNumberValueConversion("WelcomeSurveyId")
			}));

			list.Add(new PropertyNameConversion("$/LoyaltyCards/WelcomeMessage", "IsEnabled", "Enabled"));

			// Second LoyaltyCards entry, which renames NumberRanges back to AccountRanges.
			list.Add(new NodeNameConversion("$/LoyaltyCards", "NumberRanges", "AccountRanges"));

			// NullableBooleanValueConversion appears here for CheckForDuplicates. Each Minimum or
			// Maximum field gets its nullable rule before its rename back, for example
			// DaysSinceLastVisitMaximum and then the rename to DaysSinceLastVisitMax.
			list.Add(new ConversionSet("$/LoyaltyEvents", new ChangesetConversion[] {
				new NullableBooleanValueConversion("CheckForDuplicates"),
				new NullableNumberValueConversion("DaysSinceLastVisitMaximum"),
				new PropertyNameConversion("DaysSinceLastVisitMaximum", "DaysSinceLastVisitMax"),
				new NullableNumberValueConversion("DaysSinceLastVisitMinimum"),
				new PropertyNameConversion("DaysSinceLastVisitMinimum", "DaysSinceLastVisitMin"),
				new NullableNumberValueConversion("DuplicateEmailTemplateId"),
				new NullableNumberValueConversion("EmailTemplateId"),
				new NullableNumberValueConversion("EmailTemplateId"),
				new PropertyNameConversion("IsActive", "Active"),
				new NodeSimpleListConversion("LoyaltyCards", "LoyaltyCardIds", "Id", true),
				new NullableNumberValueConversion("LoyaltyPlanId"),
				new NullableNumberValueConversion("LoyaltyRewardId"),
				new NodeSimpleListConversion("OrderItems", "OrderItemIds", "Id", true),
				new NullableNumberValueConversion("VisitCountMaximum"),
				new PropertyNameConversion("VisitCountMaximum", "VisitCountMax"),
				new NullableNumberValueConversion("VisitCountMinimum"),
				new PropertyNameConversion("VisitCountMinimum", "VisitCountMin")
			}));

			list.Add(new ConversionSet("$/LoyaltyPlans", new ChangesetConversion[] {
				new PropertyNameConversion("EnforceDateRange", "EnforceDateRanges"),
				new PropertyNameConversion("IsActive", "Active")
			}));

			// Days and ValidTerminalTypes both pair with "None"; ValidLocations keeps LocationId
			// as its element name.
			list.Add(new ConversionSet("$/LoyaltyPlans/BonusEvents", new ChangesetConversion[] {
				new NullableEnumValueConversion("Days", "None"),
				new PropertyNameConversion("IsActive", "Active"),
				new NullableNumberValueConversion("ItemGroupId"),
				new NullableNumberValueConversion("ItemId"),
				new NodeSimpleListConversion("ValidLocations", "ValidLocationIds", "LocationId", true),
				new NullableEnumValueConversion("ValidTerminalTypes", "None")
			}));

			list.Add(new ConversionSet("$/LoyaltyRewards", new ChangesetConversion[] {
				new PropertyNameConversion("EvaluationTimes", "EvaluateRewardTime"),
				new PropertyNameConversion("IsActive", "Active")
			}));

			list.Add(new PropertyNameConversion("$/MarketingCampaigns", "IsActive", "Active"));

			// Menus need only nullable layout and image fields, so there is no location-side
			// entry.
			list.Add(new ConversionSet("$/Menus", new ChangesetConversion[] {
				new NullableNumberValueConversion("ColumnCount"),
				new NullableNumberValueConversion("ImageId"),
				new NullableNumberValueConversion("RowCount")
			}));

			// Value rules map the central member names back to the per-store ones, and Price and
			// ImageId get nullable rules.
			list.Add(new ConversionSet("$/MenuItems", new ChangesetConversion[] {
				new NullableNumberValueConversion("ImageId"),
				new PropertyValueConversion("ModifierMethod", MenuItemModifierMethod.Menu.ToString(), Pos_MenuModifierMethod.MenuModifiers.ToString()),
				new PropertyValueConversion("ModifierMethod", MenuItemModifierMethod.Item.ToString(), Pos_MenuModifierMethod.ItemModifiers.ToString()),
				new NullableNumberValueConversion("Price"),
				new PropertyValueConversion("PriceMethod", MenuItemPriceMethod.Menu.ToString(), Pos_MenuPriceMethod.MenuPrice.ToString()),
				new PropertyValueConversion("PriceMethod", MenuItemPriceMethod.Item.ToString(), Pos_MenuPriceMethod.ItemPrice.ToString())
			}));

			list.Add(new PropertyNameConversion("$/ModifierCodes", "IsActive", "Active"));

			list.Add(new PropertyNameConversion("$/ModifierGroups", "IsFlowRequired", "FlowRequired"));

			list.Add(new PropertyNameConversion("$/Options/Accounting/DrawerCheckout", "IsBlind", "Blind"));

			// Stand-alone nullable rule for a single property; this form recurs several times in
			// this table.
			list.Add(new NullableNumberValueConversion("$/Options/Accounting/GuestCount", "ItemGroupId"));

			list.Add(new PropertyNameConversion("$/Options/Accounting/GLExport/Exports/Others", "OtherAccountType", "Type"));

			list.Add(new NodeNameConversion("$/Options/Accounting/GLExport/Exports", "TendersForECommerce", "TendersForEcommerce"));

			list.Add(new PropertyNameConversion("$/Options/CompCard", "Provider", "CompCardProvider"));

			list.Add(new PropertyNameConversion("$/Options/CustomerDisplay/Graphical", "IsEnabled", "Enabled"));

			// Keeps ImageId as the element name, matching the other table.
			list.Add(new NodeSimpleListConversion("$/Options/CustomerDisplay/Graphical/ActiveImages/Items", "Images", "ImageIds", "ImageId", true));

			list.Add(new NodeSimpleListConversion("$/Options/CustomerDisplay/Graphical/IdleImages/Items", "Images", "ImageIds", "ImageId", true));

			list.Add(new ConversionSet("$/Options/FutureOrdering", new ChangesetConversion[] {
				new PropertyNameConversion("IsEnabled", "Enabled"),
				new NullableNumberValueConversion("LaneId")
			}));

			// Three nullable email template ids under the future-order confirmation node.
			list.Add(new ConversionSet("$/Options/FutureOrdering/Confirmation", new ChangesetConversion[] {
				new NullableNumberValueConversion("CancellationEmailTemplateId"),
				new NullableNumberValueConversion("EmailTemplateId"),
				new NullableNumberValueConversion("FutureDateEmailTemplateId")
			}));

			list.Add(new NullableNumberValueConversion("$/Options/FutureOrdering/Reminder", "EmailTemplateId"));

			list.Add(new PropertyNameConversion("$/Options/FutureOrdering/CustomerDisplayFields", "Birthdate", "BirthDate"));

			list.Add(new PropertyNameConversion("$/Options/FutureOrdering/CustomerRequiredFields", "Birthdate", "BirthDate"));

			list.Add(new PropertyNameConversion("$/Options/FutureOrdering/Destinations", "IsDefault", "Default"));

			// Moves Kitchen/ExternalKitchen back under System, relative to "$/Options"; the set
			// after it is keyed by the Kitchen path.
			list.Add(new NodePathConversion("$/Options", "Kitchen/ExternalKitchen", "System/ExternalKitchen"));

			// Type is the incoming name for both the value rule and the rename to
			// ExternalKitchenType.
			list.Add(new ConversionSet("$/Options/Kitchen/ExternalKitchen", new ChangesetConversion[] {
				new PropertyNameConversion("Port", "IPPort"),
				new PropertyValueConversion("Type", ExternalKitchenType.ZenmerexAutomations.ToString(), Pos_ExternalKitchenType.ZENMEREXAutomations.ToString()),
				new PropertyNameConversion("Type", "ExternalKitchenType")
			}));

			list.Add(new ConversionSet("$/Options/Labor", new ChangesetConversion[] {
				new PropertyNameConversion("BiweeklyFirstWeekBasisDate", "BiWeeklyFirstWeekBasisDate"),
				new PropertyNameConversion("DoubleTimeEarningsCode", "DoubletimeEarningsCode"),
				new PropertyNameConversion("IsEnabled", "Enabled")
			}));

			list.Add(new PropertyNameConversion("$/Options/Labor/Breaks/Types", "IsPaid", "Paid"));

			// Nullable-number rules also cover the coordinate fields, not only ids.
			list.Add(new ConversionSet("$/Options/Location", new ChangesetConversion[] {
				new NullableNumberValueConversion("Latitude"),
				new NullableNumberValueConversion("Longitude")
			}));

			list.Add(new PropertyNameConversion("$/Options/Loyalty", "Provider", "LoyaltyProvider"));

			list.Add(new ConversionSet("$/Options/Loyalty/ProviderOptions", new ChangesetConversion[] {
				new PropertyNameConversion("CardUseDailyLimit", "DailyCardUseLimit"),
				new NullableNumberValueConversion("DefaultLoyaltyCardId"),
				new PropertyNameConversion("EnforceCardUseDailyLimit", "EnforceDailyCardUseLimit")
			}));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/CustomerDisplayFields", "Birthdate", "BirthDate"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/InStoreRegistrationCustomerAttributes", "IsRequired", "Required"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/InStoreRegistrationRequiredFields", "Birthdate", "BirthDate"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/NonMemberReceiptMessage", "IsEnabled", "Enabled"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/OnlineRegistrationCustomerAttributes", "IsRequired", "Required"));

			list.Add(new PropertyNameConversion("$/Options/Loyalty/ProviderOptions/OnlineRegistrationRequiredFields", "Birthdate", "BirthDate"));

			list.Add(new ConversionSet("$/Options/OnlineOrdering", new ChangesetConversion[] {
				new PropertyNameConversion("AllowMultipleModifierCodesPerItem", "AllowMultipleModCodesPerItem"),
				new NullableNumberValueConversion("InStoreMenuId"),
				new PropertyNameConversion("IsVisible", "Visible"),
				new NullableNumberValueConversion("MenuId"),
				new PropertyNameConversion("OrderPrepaymentType", "OrderPrePaymentType"),
				new NullableNumberValueConversion("SectionId")
			}));

			// Alternate menus pair Days with AllDays, like job menus and price changes.
			list.Add(new NullableEnumValueConversion("$/Options/OnlineOrdering/AlternateMenus", "Days", Pos_Days.AllDays.ToString()));

			list.Add(new PropertyNameConversion("$/Options/OnlineOrdering/Destinations", "IsDefault", "Default"));

			list.Add(new PropertyNameConversion("$/Options/OnlineOrdering/InStoreDestinations", "IsDefault", "Default"));

			// First of two stand-alone entries for "$/Options/Ordering", each covering one
			// property.
			list.Add(new NullableNumberValueConversion("$/Options/Ordering", "DefaultServerMenuId"));

			list.Add(new NullableNumberValueConversion("$/Options/Ordering", "QuickSubstitutionModifierCodeId"));

			list.Add(new NullableNumberValueConversion("$/Options/Ordering/AutoNumbering", "ItemGroupId"));

			list.Add(new NullableNumberValueConversion("$/Options/Ordering/IdealOrderItems", "CustomerDisplayImageId"));

			// Reverse of the case-only prompt-type value rules.
			list.Add(new ConversionSet("$/Options/Ordering/Prompts", new ChangesetConversion[] {
				new PropertyValueConversion("Type", ItemPromptType.OK.ToString(), Pos_ItemPromptType.Ok.ToString()),
				new PropertyValueConversion("Type", ItemPromptType.OKCancel.ToString(), Pos_ItemPromptType.OkCancel.ToString())
			}));

			// Processor is renamed back to ProcessorType, and two terminal-type fields pair with
			// "None".
			list.Add(new ConversionSet("$/Options/Payment/CreditCard", new ChangesetConversion[] {
				new PropertyNameConversion("Processor", "ProcessorType"),
				new NullableEnumValueConversion("RequireCvvForManualEntryTerminalTypes", "None"),
				new NullableEnumValueConversion("RequireZipForManualEntryTerminalTypes", "None")
			}));

			list.Add(new PropertyNameConversion("$/Options/Payment/GiftCard", "Processor", "ProcessorType"));

			// Renames CreditVoucher back to Credit; the property set below is keyed by
			// CreditVoucher.
			list.Add(new NodeNameConversion("$/Options/Printing", "CreditVoucher", "Credit"));

			list.Add(new PropertyNameConversion("$/Options/Printing/Chit", "OrderNameLocation", "ChitOrderNameLocation"));

			// Reverses the copy-number renames and adds the three suggested tip percentages as
			// nullable numbers.
			list.Add(new ConversionSet("$/Options/Printing/CreditVoucher", new ChangesetConversion[] {
				new PropertyNameConversion("Copy1DraftText", "DraftTextCopy1"),
				new PropertyNameConversion("Copy2DraftText", "DraftTextCopy2"),
				new PropertyNameConversion("Copy3DraftText", "DraftTextCopy3"),
				new PropertyNameConversion("Copy4DraftText", "DraftTextCopy4"),
				new NullableNumberValueConversion("SuggestedTipPercent1"),
				new NullableNumberValueConversion("SuggestedTipPercent2"),
				new NullableNumberValueConversion("SuggestedTipPercent3")
			}));

			list.Add(new ConversionSet("$/Options/Printing/ElectronicReceipt", new ChangesetConversion[] {
				new NullableNumberValueConversion("EmailTemplateId"),
				new PropertyNameConversion("IsEnabled", "Enabled")
			}));

			list.Add(new ConversionSet("$/Options/Sms/SenderOptions", new ChangesetConversion[] {
				new PropertyNameConversion("Username", "User"),
				new PropertyNameConversion("AuthorizationId", "AuthId"),
				new PropertyNameConversion("AuthorizationToken", "AuthToken")
			}));

			// CallerId and OrderConfirmationDisplay have no location-side entries; they only need
			// port, rate, interface and terminal rules.
			list.Add(new ConversionSet("$/Options/System/CallerId", new ChangesetConversion[] {
				new NullableNumberValueConversion("ComPort"),
				new NullableEnumValueConversion("InterfaceType", "None"),
				new NullableNumberValueConversion("TerminalId")
			}));

			list.Add(new ConversionSet("$/Options/System/OrderConfirmationDisplay", new ChangesetConversion[] {
				new NullableNumberValueConversion("BaudRate"),
				new NullableNumberValueConversion("ComPort"),
				new NullableNumberValueConversion("IpPort"),
				new NullableNumberValueConversion("TerminalId")
			}));

			// GroupId gets its nullable rule before its rename to GroupID, and Behavior maps
			// "None" to "Unassigned", reversing the literal pair in the other table.
			list.Add(new ConversionSet("$/Panels/Controls", new ChangesetConversion[] {
				new PropertyNameConversion("AreButtonsSticky", "HasStickyButtons"),
				new NullableNumberValueConversion("BackgroundOpacity"),
				new PropertyValueConversion("Behavior", "None", "Unassigned"),
				new NullableNumberValueConversion("DownImageId"),
				new NullableNumberValueConversion("GroupId"),
				new PropertyNameConversion("GroupId", "GroupID"),
				new NullableNumberValueConversion("ImageId"),
				new PropertyNameConversion("IsShadowEnabled", "ShadowEnabled"),
				new PropertyNameConversion("Style", "ControlStyle"),
				new NullableNumberValueConversion("PermissionId"),
				new PropertyNameConversion("ShowScrollbars", "ShowScrollBars"),
				new PropertyNameConversion("ShowSubtotalBySeat", "ShowSubTotalBySeat"),
				new NullableNumberValueConversion("UpImageId")
			}));

			list.Add(new ConversionSet("$/Panels/Controls/ButtonTemplate", new ChangesetConversion[] {
				new PropertyNameConversion("IsShadowEnabled", "ShadowEnabled"),
				new PropertyNameConversion("Style", "StyleType")
			}));

			// One-rule set using NullableBooleanValueConversion.
			list.Add(new ConversionSet("$/PaymentDevices", new ChangesetConversion[] {
				new NullableBooleanValueConversion("PromptForPaymentMethod")
			}));

			list.Add(new PropertyNameConversion("$/Permissions", "IsActive", "Active"));

			list.Add(new PropertyNameConversion("$/PettyAccounts", "RequiresDescription", "RequireDescription"));

			// Price changes pair Days with AllDays.
			list.Add(new NullableEnumValueConversion("$/PriceChanges", "Days", Pos_Days.AllDays.ToString()));

			// Element PrinterId here, while the RoutingOverrides set below uses Id for its printer
			// list.
			list.Add(new NodeSimpleListConversion("$/PrinterGroups", "Printers", "PrinterIds", "PrinterId", true));

			list.Add(new NodeNameConversion("$/PrinterGroups", "RoutingOverrides", "Overrides"));

			list.Add(new ConversionSet("$/PrinterGroups/RoutingOverrides", new ChangesetConversion[] {
				new NodeSimpleListConversion("Printers", "PrinterIds", "Id", true),
				new NodeSimpleListConversion("Items", "ItemIds", "Id", true)
			}));

			// Nullable rules come before the rename of the same property (Interface before its
			// rename to InterfaceType), and the nullable Model rule precedes the ten Model value
			// rules. PrinterPathConversion is flagged true here.
			list.Add(new ConversionSet("$/Printers", new ChangesetConversion[] {
				new NullableNumberValueConversion("BackupPrinterId"),
				new NullableNumberValueConversion("BaudRate"),
				new NullableNumberValueConversion("ComPort"),
				new NullableEnumValueConversion("Handshake", "None"),
				new NullableEnumValueConversion("Interface", "None"),
				new PropertyNameConversion("Interface", "InterfaceType"),
				new PropertyNameConversion("IsKitchen", "Kitchen"),
				new NullableEnumValueConversion("Model", "None"),
				new PropertyValueConversion("Model", PrinterModel.Opos.ToString(), Pos_PrinterModel.OPOS.ToString()),
				new PropertyValueConversion("Model", PrinterModel.EpsonTmt88.ToString(), Pos_PrinterModel.Epson_TM_T88.ToString()),
				new PropertyValueConversion("Model", PrinterModel.EpsonTmu200.ToString(), Pos_PrinterModel.Epson_TM_U200.ToString()),
				new PropertyValueConversion("Model", PrinterModel.PartnerRP320.ToString(), Pos_PrinterModel.Partner_RP_320.ToString()),
				new PropertyValueConversion("Model", PrinterModel.ZebraTtp2000.ToString(), Pos_PrinterModel.Zebra_TTP2000.ToString()),
				new PropertyValueConversion("Model", PrinterModel.StarTsp100.ToString(), Pos_PrinterModel.Star_TSP100.ToString()),
				new PropertyValueConversion("Model", PrinterModel.Fenvivia7197.ToString(), Pos_PrinterModel.FENVIVIA_7197.ToString()),
				new PropertyValueConversion("Model", PrinterModel.EpsonTmt88Restick.ToString(), Pos_PrinterModel.Epson_TM_T88_RESTICK.ToString()),
				new PropertyValueConversion("Model", PrinterModel.ParM3876.ToString(), Pos_PrinterModel.PAR_M3876.ToString()),
				new PropertyValueConversion("Model", PrinterModel.EpsonTml90.ToString(), Pos_PrinterModel.Epson_TM_L90.ToString()),
				new NullableEnumValueConversion("Parity", "None"),
				new PrinterPathConversion(true),
				new NullableBooleanValueConversion("PrintAllItems"),
				new NullableBooleanValueConversion("PrintOnlyCustomizedItems"),
				new NullableNumberValueConversion("StoredImageNumber"),
				new NullableNumberValueConversion("Width")
			}));

			// Days pairs with AllDays and FreeItemType with CheapestItem, both member names of the
			// per-store enums.
			list.Add(new ConversionSet("$/Promotions", new ChangesetConversion[] {
				new NullableNumberValueConversion("Amount"),
				new NullableEnumValueConversion("Days", Pos_Days.AllDays.ToString()),
				new NullableNumberValueConversion("DiscountedItemGroupId"),
				new NullableEnumValueConversion("FreeItemType", Pos_FreeItemType.CheapestItem.ToString()),
				new PropertyNameConversion("EnforceDateRange", "EnforceDateRanges"),
				new PropertyNameConversion("EnforceTimeRange", "EnforceTimeRanges"),
				new PropertyNameConversion("IsActive", "Active"),
				new PropertyNameConversion("IsApprovalNeeded", "ApprovalNeeded"),
				new PropertyNameConversion("IsCodeRequired", "CodeRequired"),
				new NullableNumberValueConversion("MarketingCampaignId"),
				new NullableNumberValueConversion("MaximumAmount"),
				new NullableNumberValueConversion("MaximumPerOrder"),
				new NullableNumberValueConversion("OrderMinimum"),
				new NodeSimpleListConversion("ValidDestinations", "ValidDestinationIds", "Id", true),
				new NodeSimpleListConversion("ValidSections", "ValidSectionIds", "Id", true)
			}));

			list.Add(new PropertyNameConversion("$/Promotions/Components", "IsPrimary", "Primary"));

			// Promotion qualifications need only a nullable Amount.
			list.Add(new NullableNumberValueConversion("$/Promotions/Qualifications", "Amount"));

			// The Subtotal fields get nullable rules before they are renamed back to SubTotal.
			list.Add(new ConversionSet("$/PrinterMessages", new ChangesetConversion[] {
				new NullableEnumValueConversion("Days", "None"),
				new PropertyNameConversion("EnforceDateRange", "EnforceDateRanges"),
				new PropertyNameConversion("EnforceSubtotal", "EnforceSubTotal"),
				new PropertyNameConversion("EnforceTimeRange", "EnforceTimeRanges"),
				new PropertyNameConversion("IsActive", "Active"),
				new NullableNumberValueConversion("MaximumSubtotal"),
				new PropertyNameConversion("MaximumSubtotal", "MaximumSubTotal"),
				new NullableNumberValueConversion("MinimumSubtotal"),
				new PropertyNameConversion("MinimumSubtotal", "MinimumSubTotal"),
				new NodeSimpleListConversion("ValidDestinations", "ValidDestinationIds", "Id", true),
				new NodeSimpleListConversion("ValidItems", "ValidItemIds", "Id", true),
				new NodeSimpleListConversion("ValidPrinters", "ValidPrinterIds", "Id", true),
				new NodeSimpleListConversion("ValidSections", "ValidSectionIds", "Id", true),
				new NullableEnumValueConversion("ValidTerminalTypes", "None")
			}));

			list.Add(new ConversionSet("$/RevenueCenters", new ChangesetConversion[] {
				new PropertyNameConversion("IsActive", "Active"),
				new NodeSimpleListConversion("Taxes", "TaxIds", "Id", true)
			}));

			// Follows the Printers pattern: serial settings as nullable values, Interface renamed
			// back to InterfaceType, and Model given "None" before its single value mapping.
			list.Add(new ConversionSet("$/Scales", new ChangesetConversion[] {
				new NullableNumberValueConversion("BaudRate"),
				new NullableNumberValueConversion("ComPort"),
				new NullableEnumValueConversion("Handshake", "None"),
				new NullableEnumValueConversion("Interface", "None"),
				new PropertyNameConversion("Interface", "InterfaceType"),
				new NullableEnumValueConversion("Model", "None"),
				new PropertyValueConversion("Model", ScaleModel.MettlerToledo.ToString(), Pos_ScaleModel.Mettler_Toldeo.ToString()),
				new NullableEnumValueConversion("Parity", "None"),
				new NullableNumberValueConversion("TerminalId")
			}));

			// WeekDay pairs with "Sunday" rather than "None", and MonthDay is a nullable number.
			list.Add(new ConversionSet("$/ScheduledEvents", new ChangesetConversion[] {
				new PropertyNameConversion("Frequency", "RecurrenceType"),
				new PropertyNameConversion("IsActive", "Active"),
				new NullableEnumValueConversion("WeekDay", "Sunday"),
				new NullableNumberValueConversion("MonthDay"),
				new PropertyNameConversion("Time", "ScheduledTime")
			}));

			list.Add(new NodeSimpleListConversion("$/Screens", "Panels", "PanelIds", "PanelId", true));

			list.Add(new NodeSimpleListConversion("$/Sections", "Taxes", "TaxIds", "TaxId", true));

			list.Add(new NodeSimpleListConversion("$/SecurityLevels", "Permissions", "PermissionIds", "PermissionId", true));

			// Days and ValidTerminalTypes pair with "None", and party sizes are nullable numbers.
			list.Add(new ConversionSet("$/Surcharges", new ChangesetConversion[] {
				new NullableEnumValueConversion("Days", "None"),
				new PropertyNameConversion("EnforceDateRange", "EnforceDateRanges"),
				new PropertyNameConversion("EnforceTimeRange", "EnforceTimeRanges"),
				new NullableNumberValueConversion("MaximumPartySize"),
				new NullableNumberValueConversion("MinimumPartySize"),
				new NodeSimpleListConversion("Taxes", "TaxIds", "Id", true),
				new NodeSimpleListConversion("ValidDestinations", "ValidDestinationIds", "Id", true),
				new NodeSimpleListConversion("ValidItems", "ValidItemIds", "Id", true),
				new NodeSimpleListConversion("ValidSections", "ValidSectionIds", "Id", true),
				new NullableEnumValueConversion("ValidTerminalTypes", "None")
			}));

			list.Add(new PropertyNameConversion("$/SurveyQuestions", "IsRequired", "Required"));

			// Reverses the four Is prefixes and adds nullable completion days and reward id.
			list.Add(new ConversionSet("$/Surveys", new ChangesetConversion[] {
				new NullableNumberValueConversion("DaysAfterOrderToComplete"),
				new PropertyNameConversion("IsActive", "Active"),
				new PropertyNameConversion("IsCustomerRequired", "CustomerRequired"),
				new PropertyNameConversion("IsOrderRequired", "OrderRequired"),
				new PropertyNameConversion("IsPagingEnabled", "PagingEnabled"),
				new NullableNumberValueConversion("RewardId")
			}));

			// Tables need only a nullable SectionId.
			list.Add(new NullableNumberValueConversion("$/Tables", "SectionId"));

			list.Add(new ConversionSet("$/Taxes", new ChangesetConversion[] {
				new NodeSimpleListConversion("Destinations", "DestinationIds", "Id", true),
				new PropertyNameConversion("IsInclusive", "Inclusive"),
				new NodeSimpleListConversion("ModifierItems", "ModifierItemIds", "Id", true)
			}));

			list.Add(new PropertyNameConversion("$/Tenders", "IsActive", "Active"));

			// Mirrors the location-side Terminals set with swapped renames and the size rule
			// flagged true, plus nullable ids and ports.
			list.Add(new ConversionSet("$/Terminals", new ChangesetConversion[] {
				new NullableNumberValueConversion("KeypadId"),
				new NullableNumberValueConversion("RerouteQueueId"),
				new PropertyNameConversion("BarcodeReaderName", "BarCodeReaderName"),
				new PropertyNameConversion("BarcodeReaderPort", "BarCodeReaderPort"),
				new NullableNumberValueConversion("BarCodeReaderPort"),
				new PropertyNameConversion("BarcodeReaderType", "BarCodeReaderType"),
				new NullableNumberValueConversion("CustomerDisplayPort"),
				new SizeInfoConversion("Height", "Width", "Resolution", true),
				new PropertyNameConversion("IsActive", "Active"),
				new NullableNumberValueConversion("LabelPrinterPort"),
				new NullableNumberValueConversion("LocalPrinterId"),
				new NullableNumberValueConversion("MagStripeReaderPort"),
				new NullableNumberValueConversion("MenuId")
			}));

			// Registers the same nine ignored font paths as the location-to-node table, through
			// the same kind of helper.
			Action<string> addIgnoredNode = (path) =>
			{
				list.Add(new IgnoredNodeConversion(path));
			};

			addIgnoredNode("$/Panels/Font");
			addIgnoredNode("$/Panels/Controls/Font");
			addIgnoredNode("$/Panels/Controls/ButtonTemplate/Font");

			addIgnoredNode("$/Terminals/BumpNumberFont");
			addIgnoredNode("$/Terminals/DestinationFont");
			addIgnoredNode("$/Terminals/OrderItemFont");

			addIgnoredNode("$/KitchenViews/BumpNumberFont");
			addIgnoredNode("$/KitchenViews/DestinationFont");
			addIgnoredNode("$/KitchenViews/OrderItemFont");

			// Adds one four-rule nullable set per threshold path, so both FutureOrdering threshold
			// nodes get identical rules from one definition.
			Action<string> addThresholdConversions = (path) =>
			{
				list.Add(new ConversionSet(path, new ChangesetConversion[] {
					new NullableNumberValueConversion("ItemCount"),
					new NullableNumberValueConversion("ItemGroupId"),
					new NullableNumberValueConversion("ItemId"),
					new NullableNumberValueConversion("OrderAmount")
				}));
			};

			// Lead-time and prep-time thresholds share the ItemCount, ItemGroupId, ItemId and
			// OrderAmount rules.
			addThresholdConversions("$/Options/FutureOrdering/LeadTimeThresholds");
			addThresholdConversions("$/Options/FutureOrdering/PrepTimeThresholds");

			// Stored once and reused by every ToLocationSettings call.
			return list;
		}

		//--------------------------------------------------------------------------------
		// Public Static Methods
		//--------------------------------------------------------------------------------

		public static void ToNodeSettings(Changeset changeset)
		{
			// Each call builds a new ChangesetConverter around the caller's changeset and the
			// shared table, then runs Execute. The method returns nothing, so the caller finds any
			// result in the changeset object it passed in.
			new ChangesetConverter(changeset, _locationToNodeConversions).Execute();
		}

		/// <summary>
		/// Same shape as ToNodeSettings but with the node-to-location table. The two tables are
		/// built separately, so a rule added for one direction needs its mirror added to the other
		/// builder by hand.
		/// </summary>
		public static void ToLocationSettings(Changeset changeset)
		{
			new ChangesetConverter(changeset, _nodeToLocationConversions).Execute();
		}

		//--------------------------------------------------------------------------------
	}
}
