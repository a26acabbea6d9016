/*
 * Turns one family of source settings objects into their Pos counterparts, covering modifier codes
 * and groups, online-ordering and ordering options, panels and their controls, payment devices,
 * petty accounts, prepaid items, prep-time thresholds and price changes. Objects that carry shared
 * base data start from CreateSettingsObjectBase and then get their own fields; plain value objects
 * are built in one object initializer. Child collections go through ProcessChildList with a
 * per-item factory from this class, and enums go through a Get... helper or SettingsEnumMapper.
 * CreateOptions and CreatePanel are the composite entry points: they fan out to the per-area
 * creators and to CreatePanelControl.
 */
namespace Pos.Settings.Translation.Settings
{
	using Syrator.Foundation;
	using System;
	using System.Collections.Generic;

	public static partial class NodeToLocationSettingsMapper
	{
		#region ModifierCode
		/// <summary>
		/// Builds a modifier code in two steps: CreateSettingsObjectBase fills the shared base
		/// fields, then the code-specific values are copied. Enum-valued fields are translated
		/// rather than assigned directly.
		/// </summary>
		public static Pos.ModifierCode CreateModifierCode(ModifierCode setting)
		{
			var newSetting = CreateSettingsObjectBase<Pos.ModifierCode>(setting);

			newSetting.Abbreviation = setting.Abbreviation;
			// AppliesTo and Type are converted by SettingsEnumMapper, while ChargeType uses this
			// class's own GetModCodeChargeType helper.
			newSetting.AppliesTo = SettingsEnumMapper.GetModCodeIngredientType(setting.AppliesTo);
			newSetting.ChargeType = GetModCodeChargeType(setting.ChargeType);
			// The source flag is named IsActive and the target flag is named Active; only the name
			// differs.
			newSetting.Active = setting.IsActive;
			newSetting.Type = SettingsEnumMapper.GetModCodeType(setting.Type);

			return newSetting;
		}
		#endregion ModifierCode

		#region ModifierGroup
		/// <summary>
		/// Builds a modifier group from its base fields, its scalar limits and two child lists.
		/// Items are converted one by one with CreateModifierGroupItem, and price tiers with
		/// CreateModifierGroupPriceTier.
		/// </summary>
		public static Pos.ModifierGroup CreateModifierGroup(ModifierGroup setting)
		{
			var newSetting = CreateSettingsObjectBase<Pos.ModifierGroup>(setting);

			newSetting.AllowSubstitutionAcrossGroups = setting.AllowSubstitutionAcrossGroups;
			newSetting.DisplayName = setting.DisplayName;
			// Free, Maximum and Minimum are narrowed to sbyte by an explicit cast, so their values
			// must fit -128..127. For an int source in an unchecked context, 200 would arrive as
			// -56.
			newSetting.Free = (sbyte)setting.Free;
			newSetting.FlowRequired = setting.IsFlowRequired;
			// ProcessChildList is typed as target collection, target item and source item. It
			// receives the per-item factory that turns each source entry into its Pos form.
			newSetting.Items = ProcessChildList<Pos.ModifierGroupItems, Pos.ModifierGroupItem, ModifierGroupItem>(setting.Items, CreateModifierGroupItem, false);
			newSetting.Maximum = (sbyte)setting.Maximum;
			newSetting.Minimum = (sbyte)setting.Minimum;
			newSetting.PriceTiers = ProcessChildList<Pos.PriceTiers, Pos.PriceTier, ModifierGroupPriceTier>(setting.PriceTiers, CreateModifierGroupPriceTier, false);
			newSetting.UseTieredPricing = setting.UseTieredPricing;

			return newSetting;
		}

		/// <summary>
		/// Maps one button in a modifier group. Both colors go through CreateColorInfoNull, which
		/// differs from the CreateColorInfo that panels use. PriceMethod is translated by
		/// SettingsEnumMapper.
		/// </summary>
		private static Pos.ModifierGroupItem CreateModifierGroupItem(ModifierGroupItem setting)
		{
			return new Pos.ModifierGroupItem
			{
				BackgroundColor = CreateColorInfoNull(setting.BackgroundColor),
				ButtonStyle = GetButtonStyleType(setting.ButtonStyle),
				Id = setting.Id,
				ItemId = setting.ItemId,
				Position = setting.Position,
				Price = setting.Price,
				PriceMethod = SettingsEnumMapper.GetPriceMethod(setting.PriceMethod),
				TextColor = CreateColorInfoNull(setting.TextColor),
			};
		}

		/// <summary>
		/// A price tier is a plain value object: Count, Id and Price are copied unchanged, and no
		/// base object is involved.
		/// </summary>
		private static Pos.PriceTier CreateModifierGroupPriceTier(ModifierGroupPriceTier setting)
		{
			return new Pos.PriceTier
			{
				Count = setting.Count,
				Id = setting.Id,
				Price = setting.Price,
			};
		}
		#endregion ModifierGroup

		/// <summary>
		/// A modifier tier carries only the shared base fields plus its Level.
		/// </summary>
		internal static Pos.ModifierTier CreateModifierTier(ModifierTier setting)
		{
			var newSetting = CreateSettingsObjectBase<Pos.ModifierTier>(setting);

			newSetting.Level = setting.Level;

			return newSetting;
		}

		#region Online Ordering

		/// <summary>
		/// Maps one alternate menu entry. Days is converted by SettingsEnumMapper, StartTime and
		/// EndTime by GetDateTime, and TimeType by its own enum helper.
		/// </summary>
		private static Pos.OnlineOrderingAlternateMenu CreateOnlineOrderingAlternateMenu(OnlineOrderingAlternateMenu setting)
		{
			return new Pos.OnlineOrderingAlternateMenu
			{
				Days = SettingsEnumMapper.GetDays(setting.Days),
				EndTime = GetDateTime(setting.EndTime),
				Id = setting.Id,
				MenuId = setting.MenuId,
				StartTime = GetDateTime(setting.StartTime),
				TimeType = GetOnlineOrderingAlternateMenuTimeType(setting.TimeType),
			};
		}

		/// <summary>
		/// Destination entries copy their four values unchanged; IsDefault is passed through
		/// without any check here.
		/// </summary>
		private static Pos.OnlineOrderingDestination CreateOnlineOrderingDestination(OnlineOrderingDestination setting)
		{
			return new Pos.OnlineOrderingDestination
			{
				DestinationId = setting.DestinationId,
				Id = setting.Id,
				Instructions = setting.Instructions,
				IsDefault = setting.IsDefault,
			};
		}

		/// <summary>
		/// Position is converted to int with an explicit cast; the other two values are copied as
		/// they are.
		/// </summary>
		private static Pos.OnlineOrderingModifierCode CreateOnlineOrderingModifierCode(OnlineOrderingModifierCode setting)
		{
			return new Pos.OnlineOrderingModifierCode
			{
				Id = setting.Id,
				ModifierCodeId = setting.ModifierCodeId,
				Position = (int)setting.Position,
			};
		}

		/// <summary>
		/// Paging options copy the serial settings (ComPort, BaudRate) and the network settings
		/// (IPAddress, IPPort) together. Handshake, interface, parity and type each go through
		/// their own enum helper.
		/// </summary>
		private static Pos.OnPremisePagingOptions CreateOnPremisePagingOptions(OnPremisePagingOptions setting)
		{
			return new Pos.OnPremisePagingOptions
			{
				BaudRate = setting.BaudRate,
				ComPort = setting.ComPort,
				Handshake = GetOnPremisePagingHandshake(setting.Handshake),
				InterfaceType = GetOnPremisePagingInterface(setting.InterfaceType),
				IPAddress = setting.IPAddress,
				IPPort = setting.IPPort,
				Parity = GetOnPremisePagingParity(setting.Parity),
				TerminalId = setting.TerminalId,
				Type = GetOnPremisePagingType(setting.Type),
			};
		}

		#endregion Online Ordering

		/// <summary>
		/// Builds the online-ordering options in one initializer. Nullable ids (InStoreMenuId,
		/// MenuId, SectionId) collapse to 0 when absent. Online and in-store alternate menus share
		/// CreateOnlineOrderingAlternateMenu, and online and in-store destinations share
		/// CreateOnlineOrderingDestination. PickupTimeIncrement is narrowed to sbyte, so it must
		/// fit -128..127. The source AllowMultipleModifierCodesPerItem feeds the target
		/// AllowMultipleModCodesPerItem.
		/// </summary>
		internal static Pos.OnlineOrderingOptions CreateOnlineOrderingOptions(OnlineOrderingOptions setting)
		{
			return new Pos.OnlineOrderingOptions
			{
				AcceptOrdersWhenMasterOffline = setting.AcceptOrdersWhenMasterOffline,
				AllowItemNotes = setting.AllowItemNotes,
				AllowMultipleModCodesPerItem = setting.AllowMultipleModifierCodesPerItem,
				AllowTips = setting.AllowTips,
				AlternateMenus = ProcessChildList<Pos.OnlineOrderingAlternateMenus, Pos.OnlineOrderingAlternateMenu, OnlineOrderingAlternateMenu>(setting.AlternateMenus, CreateOnlineOrderingAlternateMenu, false),
				CancelOrderEnabled = setting.CancelOrderEnabled,
				CustomerRequired = setting.CustomerRequired,
				DailyCutoffTime = GetDateTime(setting.DailyCutoffTime),
				Destinations = ProcessChildList<Pos.OnlineOrderingDestinations, Pos.OnlineOrderingDestination, OnlineOrderingDestination>(setting.Destinations, CreateOnlineOrderingDestination, false),
				EnforceDailyCutoffTime = setting.EnforceDailyCutoffTime,
				IngredientModifierCodesEnabled = setting.IngredientModifierCodesEnabled,
				InStoreAlternateMenus = ProcessChildList<Pos.OnlineOrderingAlternateMenus, Pos.OnlineOrderingAlternateMenu, OnlineOrderingAlternateMenu>(setting.InStoreAlternateMenus, CreateOnlineOrderingAlternateMenu, false),
				InStoreDestinations = ProcessChildList<Pos.OnlineOrderingDestinations, Pos.OnlineOrderingDestination, OnlineOrderingDestination>(setting.InStoreDestinations, CreateOnlineOrderingDestination, false),
				InStoreMenuId = setting.InStoreMenuId.GetValueOrDefault(),
				ItemPriceStringFormat = setting.ItemPriceStringFormat,
				MenuId = setting.MenuId.GetValueOrDefault(),
				MobileSkin = setting.MobileSkin,
				ModifierCodes = ProcessChildList<Pos.OnlineOrderingModifierCodes, Pos.OnlineOrderingModifierCode, OnlineOrderingModifierCode>(setting.ModifierCodes, CreateOnlineOrderingModifierCode, false),
				OrderPrePaymentType = GetOrderPrepaymentType(setting.OrderPrepaymentType),
				PickupTimeIncrement = (sbyte)setting.PickupTimeIncrement,
				SectionId = setting.SectionId.GetValueOrDefault(),
				ShowDeclinedPaymentDetails = setting.ShowDeclinedPaymentDetails,
				SuggestIdealOrder = setting.SuggestIdealOrder,
				SuggestedTipPercent1 = setting.SuggestedTipPercent1,
				SuggestedTipPercent2 = setting.SuggestedTipPercent2,
				SuggestedTipPercent3 = setting.SuggestedTipPercent3,
				Visible = setting.IsVisible,
			};
		}

		/// <summary>
		/// Builds the full options tree by handing each area to its own creator. Only the top-level
		/// object is checked for null; each sub-object is passed on as it is.
		/// </summary>
		public static Pos.Options CreateOptions(Options setting)
		{
			// A null source skips all per-area mapping and returns a default-constructed
			// Pos.Options.
			if (!(setting is null))
			{
				// setting.Kitchen must be non-null here, because System also reads
				// setting.Kitchen.ExternalKitchen directly. The Location result is cast to
				// Pos.ILocationOptions, so it must implement that interface, or the cast throws
				// InvalidCastException.
				return new Pos.Options
				{
					Accounting = CreateAccountingOptions(setting.Accounting),
					CompCard = CreateCompCardOptions(setting.CompCard),
					Customer = CreateCustomerOptions(setting.Customer),
					CustomerDisplay = CreateCustomerDisplayOptions(setting.CustomerDisplay),
					CustomerPortal = CreateCustomerPortalOptions(setting.CustomerPortal),
					DriveThru = CreateDriveThruOptions(setting.DriveThru),
					FutureOrdering = CreateFutureOrderingOptions(setting.FutureOrdering),
					Kitchen = CreateKitchenOptions(setting.Kitchen),
					Labor = CreateLaborOptions(setting.Labor),
					Location = (Pos.ILocationOptions)CreateLocationOptions(setting.Location),
					Loyalty = CreateLoyaltyOptions(setting.Loyalty),
					OnlineOrdering = CreateOnlineOrderingOptions(setting.OnlineOrdering),
					Ordering = CreateOrderingOptions(setting.Ordering),
					Payment = CreatePaymentOptions(setting.Payment),
					PrepaidItem = CreatePrepaidItemOptions(setting.PrepaidItem),
					Printing = CreatePrintingOptions(setting.Printing),
					Promotion = CreatePromotionOptions(setting.Promotion),
					Sms = CreateSmsOptions(setting.Sms),
					System = CreateSystemOptions(setting.System, setting.Kitchen.ExternalKitchen),
				};
			}

			// Reached only when setting is null.
			return new Pos.Options();
		}

		/// <summary>
		/// Converts a list of confirmation-display settings into a Pos list, keeping the source
		/// order. The list itself must be non-null, because foreach on null throws; an empty list
		/// yields an empty result.
		/// </summary>
		internal static Pos.OrderConfirmationDisplayOptionsList CreateOrderConfirmationDisplayOptionsList(List<OrderConfirmationDisplayOptions> setting)
		{
			var list = new Pos.OrderConfirmationDisplayOptionsList();

			// Each entry is mapped inline rather than through a separate per-item factory, and is
			// appended in source order.
			foreach (var item in setting)
			{
				// BaudRate, ComPort, IpPort and DefaultTerminalId become 0 when absent.
				// EligibleTerminalIds uses an inline lambda that copies only TerminalId and Id for
				// each terminal.
				var options = new Pos.OrderConfirmationDisplayOptions
				{
					AutoClaim = item.AutoClaim,
					BaudRate = item.BaudRate.GetValueOrDefault(),
					ComPort = item.ComPort.GetValueOrDefault(),
					Id = item.Id,
					InterfaceType = GetOrderConfirmationDisplayInterfaceType(item.InterfaceType),
					IpAddress = item.IpAddress,
					IpPort = item.IpPort.GetValueOrDefault(),
					Model = GetOrderConfirmationDisplayModel(item.Model),
					Name = item.Name,
					DefaultTerminalId = item.DefaultTerminalId.GetValueOrDefault(),
					LimitRegisters = item.LimitRegisters,
					EligibleTerminalIds = ProcessChildList<Pos.EligibleTerminals, Pos.EligibleTerminal, EligibleTerminal>(item.EligibleTerminalIds, (i) => { return new Pos.EligibleTerminal { TerminalId = i.TerminalId, Id = i.Id, }; }, false),
				};
				list.Add(options);
			}

			return list;
		}

		/// <summary>
		/// Drive-thru timer settings copy the address as is, turn a missing IpPort or TerminalId
		/// into 0, and translate the interface type and model through their helpers.
		/// </summary>
		internal static Pos.DriveThruTimerOptions CreateDriveThruTimerOptions(DriveThruTimerOptions setting)
		{
			return new Pos.DriveThruTimerOptions
			{
				InterfaceType = GetDriveThruTimerInterfaceType(setting.InterfaceType),
				IpAddress = setting.IpAddress,
				IpPort = setting.IpPort.GetValueOrDefault(),
				Model = GetDriveThruTimerModel(setting.Model),
				TerminalId = setting.TerminalId.GetValueOrDefault(),
			};
		}

		/// <summary>
		/// All three email template ids become 0 when the source has none; Message and SendText are
		/// copied unchanged.
		/// </summary>
		private static Pos.OrderConfirmationOptions CreateOrderConfirmationOptions(OrderConfirmationOptions setting)
		{
			return new Pos.OrderConfirmationOptions
			{
				CancellationEmailTemplateId = setting.CancellationEmailTemplateId.GetValueOrDefault(),
				EmailTemplateId = setting.EmailTemplateId.GetValueOrDefault(),
				FutureDateEmailTemplateId = setting.FutureDateEmailTemplateId.GetValueOrDefault(),
				Message = setting.Message,
				SendText = setting.SendText,
			};
		}
		/// <summary>
		/// Builds the ordering options, including three nested objects built inline: AutoNumbering,
		/// Pizza and Scripting. The source's AutoNumbering, Pizza and Scripting must therefore all
		/// be non-null, or reading their members throws.
		/// </summary>
		internal static Pos.OrderingOptions CreateOrderingOptions(OrderingOptions setting)
		{
			// DefaultModifierCodeId is copied as is, while QuickSubstitutionModifierCodeId and
			// DefaultServerMenuId use GetValueOrDefault and become 0 when missing. Item-group
			// numberings, ideal order items and prompts each go through ProcessChildList with
			// their own factory.
			return new Pos.OrderingOptions
			{
				AllowDeferredModifiers = setting.AllowDeferredModifiers,
				AutoNumbering = new Pos.AutoNumberingOptions
				{
					AutoNumberPrefix = setting.AutoNumbering.AutoNumberPrefix,
					NumberingMethod = GetNumberingMethod(setting.AutoNumbering.NumberingMethod),
					ItemGroupId = setting.AutoNumbering.ItemGroupId,
					ShowOnChits = setting.AutoNumbering.ShowOnChits,
					ShowOnKitchen = setting.AutoNumbering.ShowOnKitchen,
					ShowOnOrderList = setting.AutoNumbering.ShowOnOrderList,
					ShowOnReceipts = setting.AutoNumbering.ShowOnReceipts,
					UseAutoNumbering = setting.AutoNumbering.UseAutoNumbering,
					ItemGroupAutoNumberings = ProcessChildList<Pos.ItemGroupAutoNumberingList, Pos.ItemGroupAutoNumbering, ItemGroupAutoNumbering>(setting.AutoNumbering.ItemGroupAutoNumberings, CreateItemGroupAutoNumbering, false),
				},
				AutoSelectLastOrderedItem = setting.AutoSelectLastOrderedItem,
				DefaultModifierCodeId = setting.DefaultModifierCodeId,
				DefaultServerMenuId = setting.DefaultServerMenuId.GetValueOrDefault(),
				ModifiedItemIndicator = setting.ModifiedItemIndicator,
				EnableModifierCodeIcons = setting.EnableModifierCodeIcons,
				EnableModifierOrderingToggle = setting.EnableModifierOrderingToggle,
				EnableModifierQuickSubstitution = setting.EnableModifierQuickSubstitution,
				ForceModifierCode = setting.ForceModifierCode,
				IdealOrderItems = ProcessChildList<Pos.IdealOrderItems, Pos.IdealOrderItem, IdealOrderItem>(setting.IdealOrderItems, CreateIdealOrderItem, false),
				OrderingStyle = GetOrderingStyle(setting.OrderingStyle),
				Pizza = new Pos.PizzaOptions
				{
					LeftHalfItemId = setting.Pizza.LeftHalfItemId,
					PizzaItemGroupId = setting.Pizza.PizzaItemGroupId,
					RightHalfItemId = setting.Pizza.RightHalfItemId,
				},
				Prompts = ProcessChildList<Pos.ItemPrompts, Pos.ItemPrompt, ItemPrompt>(setting.Prompts, CreateItemPrompt, false),
				QuickSubstitutionModifierCodeId = setting.QuickSubstitutionModifierCodeId.GetValueOrDefault(),
				Scripting = new Pos.ScriptOptions
				{
					CloseOrderScript = setting.Scripting.CloseOrderScript,
				},
				ShowItemPriceOnButton = setting.ShowItemPriceOnButton,
				ShowItemQuantityOnButton = setting.ShowItemQuantityOnButton,
				ShowModifierPriceOnButton = setting.ShowModifierPriceOnButton,
				UseStickyModifierCodes = setting.UseStickyModifierCodes,
				EnableModifierBypass = setting.EnableModifierBypass,
			};
		}

		/// <summary>
		/// A reminder keeps MinutesBeforePickup unchanged, turns a missing EmailTemplateId into 0
		/// and translates Type through GetOrderReminderType.
		/// </summary>
		private static Pos.OrderReminderOptions CreateOrderReminderOptions(OrderReminderOptions setting)
		{
			return new Pos.OrderReminderOptions
			{
				EmailTemplateId = setting.EmailTemplateId.GetValueOrDefault(),
				Message = setting.Message,
				MinutesBeforePickup = setting.MinutesBeforePickup,
				Type = GetOrderReminderType(setting.Type),
			};
		}

		/// <summary>
		/// Reuses CreateGLExportAccount for the fields that all GL export accounts share, then adds
		/// the other-account type.
		/// </summary>
		private static Pos.GLExportOtherAccount CreateOtherAccountGLExportAccount(OtherAccountGLExportAccount setting)
		{
			var newSetting = CreateGLExportAccount<Pos.GLExportOtherAccount>(setting);

			// The source field is OtherAccountType, but it is written to the target's Type.
			newSetting.Type = SettingsEnumMapper.GetGLExportOtherAccountType(setting.OtherAccountType);

			return newSetting;
		}

		/// <summary>
		/// Overtime rules copy Day, Factor, Hours and Id unchanged; only Type needs translation.
		/// </summary>
		private static Pos.OvertimeRule CreateOvertimeRule(OvertimeRule setting)
		{
			return new Pos.OvertimeRule
			{
				Day = setting.Day,
				Factor = setting.Factor,
				Hours = setting.Hours,
				Id = setting.Id,
				Type = GetOvertimeRuleType(setting.Type),
			};
		}

		#region Panel
		/// <summary>
		/// Builds a panel in three steps: base fields first, then layout, colors, font and type,
		/// then every child control.
		/// </summary>
		internal static Pos.Panel CreatePanel(Panel setting)
		{
			var newPanel = CreateSettingsObjectBase<Pos.Panel>(setting);

			// Panels use CreateColorInfo for background, border and title colors, unlike the
			// CreateColorInfoNull used for modifier group buttons.
			newPanel.BackgroundColor = CreateColorInfo(setting.BackgroundColor);
			newPanel.BackgroundImageDisplayMode = GetBackgroundImageDisplayMode(setting.BackgroundImageDisplayMode);
			newPanel.BorderColor = CreateColorInfo(setting.BorderColor);
			newPanel.BorderType = GetBorderType(setting.BorderType);
			newPanel.Font = CreateFontInfo(setting.Font);
			newPanel.Height = setting.Height;
			newPanel.InheritBackgroundFromScreen = setting.InheritBackgroundFromScreen;
			newPanel.Left = setting.Left;
			newPanel.Title = setting.Title;
			newPanel.TitleColor = CreateColorInfo(setting.TitleColor);
			newPanel.Top = setting.Top;
			newPanel.Type = GetPanelType(setting.Type);
			newPanel.Width = setting.Width;

			// Controls are added in source order to the collection the new panel exposes. A
			// control with an unmapped type throws out of CreatePanelControl and aborts the whole
			// panel.
			foreach (var control in setting.Controls)
			{
				newPanel.Controls.Add(CreatePanelControl(control));
			}

			return newPanel;
		}

		/// <summary>
		/// Builds a button template. The source IsShadowEnabled feeds ShadowEnabled, and Style is
		/// translated into StyleType.
		/// </summary>
		private static Pos.PanelButtonTemplate CreatePanelButtonTemplate(ButtonTemplate setting)
		{
			var result = new Pos.PanelButtonTemplate
			{
				BackgroundColor = CreateColorInfo(setting.BackgroundColor),
				Font = CreateFontInfo(setting.Font),
				Height = setting.Height,
				SelectedColor = CreateColorInfo(setting.SelectedColor),
				ShadowEnabled = setting.IsShadowEnabled,
				StyleType = GetButtonStyleType(setting.Style),
				TextColor = CreateColorInfo(setting.TextColor),
				Width = setting.Width,
			};

			return result;
		}

		/// <summary>
		/// Picks the Pos control class from setting.Type and creates it through
		/// CreateSettingsObjectBase. It then applies the type-specific setter and finally the
		/// properties common to all controls.
		/// </summary>
		private static Pos.PanelControl CreatePanelControl(PanelControl setting)
		{
			Pos.PanelControl newControl = null;

			// Every case downcasts setting to the source subclass that matches its Type, so a Type
			// that disagrees with the runtime class throws InvalidCastException.
			switch (setting.Type)
			{
				case PanelControlType.Button:
					newControl = CreateSettingsObjectBase<Pos.PanelButton>(setting);
					SetPanelButtonProperties((Pos.PanelButton)newControl, (Button)setting);
					break;
				case PanelControlType.Clock:
					newControl = CreateSettingsObjectBase<Pos.PanelClock>(setting);
					SetPanelClockProperties((Pos.PanelClock)newControl, (Clock)setting);
					break;
				case PanelControlType.GroupDecoration:
					newControl = CreateSettingsObjectBase<Pos.GroupDecoration>(setting);
					SetGroupDecorationProperties((Pos.GroupDecoration)newControl, (GroupDecoration)setting);
					break;
				case PanelControlType.ImageControl:
					newControl = CreateSettingsObjectBase<Pos.PanelImage>(setting);
					SetPanelImageProperties((Pos.PanelImage)newControl, (ImageControl)setting);
					break;
				case PanelControlType.ItemGroupItemList:
					newControl = CreateSettingsObjectBase<Pos.PanelItemGroupNavigator>(setting);
					SetPanelItemGroupNavigatorProperties((Pos.PanelItemGroupNavigator)newControl, (ItemGroupItemList)setting);
					break;
				case PanelControlType.KeyIngredientSummary:
					newControl = CreateSettingsObjectBase<Pos.KeyIngredientSummaryControl>(setting);
					SetKeyIngredientSummaryControlProperties((Pos.KeyIngredientSummaryControl)newControl, (KeyIngredientSummaryControl)setting);
					break;
				case PanelControlType.LabelControl:
					newControl = CreateSettingsObjectBase<Pos.LabelControl>(setting);
					SetLabelControlProperties((Pos.LabelControl)newControl, (LabelControl)setting);
					break;
				case PanelControlType.LaneControl:
					newControl = CreateSettingsObjectBase<Pos.LaneControl>(setting);
					SetLaneControlProperties((Pos.LaneControl)newControl, (LaneControl)setting);
					break;
				case PanelControlType.LanePreview:
					newControl = CreateSettingsObjectBase<Pos.LanePreview>(setting);
					SetLanePreviewProperties((Pos.LanePreview)newControl, (LanePreview)setting);
					break;
				case PanelControlType.MenuCategoryList:
					newControl = CreateSettingsObjectBase<Pos.PanelMenuCategoryNavigator>(setting);
					SetPanelMenuCategoryNavigatorProperties((Pos.PanelMenuCategoryNavigator)newControl, (MenuCategoryList)setting);
					break;
				case PanelControlType.MenuItemList:
					newControl = CreateSettingsObjectBase<Pos.PanelMenuItemNavigator>(setting);
					SetPanelMenuItemNavigatorProperties((Pos.PanelMenuItemNavigator)newControl, (MenuItemList)setting);
					break;
				case PanelControlType.ModifierGroupItemList:
					newControl = CreateSettingsObjectBase<Pos.PanelModItemNavigator>(setting);
					SetPanelModItemNavigatorProperties((Pos.PanelModItemNavigator)newControl, (ModifierGroupItemList)setting);
					break;
				case PanelControlType.ModifierGroupList:
					newControl = CreateSettingsObjectBase<Pos.PanelModGroup>(setting);
					SetPanelModGroupProperties((Pos.PanelModGroup)newControl, (ModifierGroupList)setting);
					break;
				// ModifierOrderList and StandardOrderList both read an OrderList and share
				// SetPanelOrderProperties; only the target class differs (PanelModOrder here,
				// PanelOrder below).
				case PanelControlType.ModifierOrderList:
					newControl = CreateSettingsObjectBase<Pos.PanelModOrder>(setting);
					SetPanelOrderProperties((Pos.PanelModOrder)newControl, (OrderList)setting);
					break;
				case PanelControlType.NumericPad:
					newControl = CreateSettingsObjectBase<Pos.PanelNumPad>(setting);
					SetPanelNumPadProperties((Pos.PanelNumPad)newControl, (NumericPad)setting);
					break;
				case PanelControlType.PartyList:
					newControl = CreateSettingsObjectBase<Pos.PartyListControl>(setting);
					SetPartyListControlProperties((Pos.PartyListControl)newControl, (PartyList)setting);
					break;
				case PanelControlType.PivotSeatControl:
					newControl = CreateSettingsObjectBase<Pos.PivotSeatControl>(setting);
					SetPivotSeatControlProperties((Pos.PivotSeatControl)newControl, (PivotSeatControl)setting);
					break;
				case PanelControlType.Separator:
					newControl = CreateSettingsObjectBase<Pos.PanelSeparator>(setting);
					SetPanelSeparatorProperties((Pos.PanelSeparator)newControl, (Separator)setting);
					break;
				case PanelControlType.StandardOrderList:
					newControl = CreateSettingsObjectBase<Pos.PanelOrder>(setting);
					SetPanelOrderProperties((Pos.PanelOrder)newControl, (OrderList)setting);
					break;
				case PanelControlType.TableControl:
					newControl = CreateSettingsObjectBase<Pos.PanelTable>(setting);
					SetPanelTableProperties((Pos.PanelTable)newControl, (TableControl)setting);
					break;
				case PanelControlType.TenderControl:
					newControl = CreateSettingsObjectBase<Pos.TenderControl>(setting);
					SetTenderControlProperties((Pos.TenderControl)newControl, (TenderControl)setting);
					break;
				case PanelControlType.TippablePaymentsControl:
					newControl = CreateSettingsObjectBase<Pos.TippablePayments>(setting);
					SetTippablePaymentsProperties((Pos.TippablePayments)newControl, (TippablePaymentsControl)setting);
					break;
				// A wait list gets no type-specific setter, so it ends up with only the base and
				// common control properties.
				case PanelControlType.WaitList:
					newControl = CreateSettingsObjectBase<Pos.PanelWaitList>(setting);
					break;
				case PanelControlType.RefundablePaymentsControl:
					newControl = CreateSettingsObjectBase<Pos.RefundablePayments>(setting);
					SetRefundablePaymentsProperties((Pos.RefundablePayments)newControl, (RefundablePaymentsControl)setting);
					break;
			}

			// newControl is still null only when no case matched, for example after a new
			// PanelControlType value is added without a case here. In that case an invalid-enum
			// exception is thrown.
			if (newControl is null)
			{
				throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
			}

			// Common control properties are applied after the type-specific ones, so any property
			// that both setters write ends up with the common value.
			SetPanelControlProperties(newControl, setting);

			return newControl;
		}
		#endregion Panel

		/// <summary>
		/// Payment devices copy nearly every field directly onto the base object. Model, processor
		/// type, card input method, customer-information type and gift-card mode are translated by
		/// helpers.
		/// </summary>
		internal static Pos.PaymentDevice CreatePaymentDevice(PaymentDevice setting)
		{
			var newSetting = CreateSettingsObjectBase<Pos.PaymentDevice>(setting);

			newSetting.UriAddress = setting.UriAddress;
			newSetting.AutoTenderEnabled = setting.AutoTenderEnabled;
			newSetting.CardInputMethod = GetPaymentDeviceCardInputMethod(setting.CardInputMethod);
			newSetting.Chain = setting.Chain;
			newSetting.ComPort = setting.ComPort;
			newSetting.ForceOffline = setting.ForceOffline;
			newSetting.GetCustomerInformationType = GetPaymentDeviceGetCustomerInformationType(setting.GetCustomerInformationType);
			newSetting.GiftCardProcessingMode = GetGiftCardProcessingMode(setting.GiftCardProcessingMode);
			newSetting.HostList = setting.HostList;
			newSetting.IsSwipeAheadEnabled = setting.IsSwipeAheadEnabled;
			newSetting.Location = setting.Location;
			newSetting.MaximumNumberOfOfflineTransactions = setting.MaximumNumberOfOfflineTransactions;
			newSetting.MaximumTransactionAmount = setting.MaximumTransactionAmount;
			newSetting.MerchantId = setting.MerchantId;
			newSetting.Model = GetPaymentDeviceModel(setting.Model);
			newSetting.OpenCashDrawer = setting.OpenCashDrawer;
			newSetting.Port = setting.Port;
			newSetting.ProcessorType = GetPaymentDeviceProcessorType(setting.ProcessorType);
			newSetting.PromptForTip = setting.PromptForTip;
			newSetting.PromptForTotal = setting.PromptForTotal;
			newSetting.SecondaryPort = setting.SecondaryPort;
			newSetting.SecureDevice = setting.SecureDevice;
			newSetting.ReportingId = setting.ReportingId;
			newSetting.ShowLineItems = setting.ShowLineItems;
			newSetting.ShowTipAmount = setting.ShowTipAmount;
			newSetting.SupportStoreAndForward = setting.SupportStoreAndForward;
			newSetting.TcpIpAddress = setting.TcpIpAddress;
			newSetting.TerminalId = setting.TerminalId;
			newSetting.Timeout = setting.Timeout;

			return newSetting;
		}

		/// <summary>
		/// A permission carries its base fields plus the Active flag, which is read from the
		/// source's IsActive.
		/// </summary>
		internal static Pos.Permission CreatePermission(Permission setting)
		{
			var newSetting = CreateSettingsObjectBase<Pos.Permission>(setting);

			newSetting.Active = setting.IsActive;

			return newSetting;
		}

		/// <summary>
		/// The source RequiresDescription feeds the target RequireDescription, and Type is
		/// translated by SettingsEnumMapper.
		/// </summary>
		internal static Pos.PettyAccount CreatePettyAccount(PettyAccount setting)
		{
			var newSetting = CreateSettingsObjectBase<Pos.PettyAccount>(setting);

			newSetting.AffectsDeposit = setting.AffectsDeposit;
			newSetting.RequireDescription = setting.RequiresDescription;
			newSetting.Type = SettingsEnumMapper.GetPettyAccountType(setting.Type);
			newSetting.SkimExcessCash = setting.SkimExcessCash;

			return newSetting;
		}

		/// <summary>
		/// Uses the shared GL export fields from CreateGLExportAccount and adds the PettyAccountId
		/// link.
		/// </summary>
		private static Pos.GLExportPettyAccount CreatePettyAccountGLExportAccount(PettyAccountGLExportAccount setting)
		{
			var newSetting = CreateGLExportAccount<Pos.GLExportPettyAccount>(setting);

			newSetting.PettyAccountId = setting.PettyAccountId;

			return newSetting;
		}

		#region PrepaidItem
		/// <summary>
		/// Processor is read twice: once to translate the processor enum, and once to decide how
		/// ProcessorOptions is interpreted.
		/// </summary>
		internal static Pos.PrepaidItemOptions CreatePrepaidItemOptions(PrepaidItemOptions setting)
		{
			return new Pos.PrepaidItemOptions
			{
				Processor = GetPrepaidItemProcessor(setting.Processor),
				ProcessorOptions = CreatePrepaidItemProcessorOptions(setting.Processor, setting.ProcessorOptions),
			};
		}

		/// <summary>
		/// The processor value, not the runtime class of setting, decides which options type is
		/// built.
		/// </summary>
		private static Pos.PrepaidItemProcessorOptions CreatePrepaidItemProcessorOptions(PrepaidItemProcessor processor, PrepaidItemProcessorOptions setting)
		{
			Pos.PrepaidItemProcessorOptions newOptions = null;

			switch (processor)
			{
				// With no processor, the result stays null and setting is ignored.
				case PrepaidItemProcessor.None:
					break;
				// The InComm case requires setting to really be InCommPrepaidItemOptions, or the
				// cast throws InvalidCastException.
				case PrepaidItemProcessor.InComm:
					newOptions = CreateInCommPrepaidItemOptions((InCommPrepaidItemOptions)setting);
					break;
				// Any other processor value is rejected with an invalid-enum exception instead of
				// silently returning null.
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(processor);
			}

			return newOptions;
		}
		#endregion PrepaidItem

		#region Prep Time Threshold
		/// <summary>
		/// ItemCount, ItemGroupId, ItemId and OrderAmount become 0 when absent. PrepMinutes is
		/// copied as is, and Type is translated by GetPrepTimeThresholdType.
		/// </summary>
		private static Pos.PrepTimeThreshold CreatePrepTimeThreshold(PrepTimeThreshold setting)
		{
			return new Pos.PrepTimeThreshold
			{
				Id = setting.Id,
				ItemCount = setting.ItemCount.GetValueOrDefault(),
				ItemGroupId = setting.ItemGroupId.GetValueOrDefault(),
				ItemId = setting.ItemId.GetValueOrDefault(),
				OrderAmount = setting.OrderAmount.GetValueOrDefault(),
				PrepMinutes = setting.PrepMinutes,
				Type = GetPrepTimeThresholdType(setting.Type),
			};
		}
		#endregion Prep Time Threshold

		#region PriceChange
		/// <summary>
		/// Builds a price change from its base fields, its schedule and two child lists: item price
		/// changes and destinations.
		/// </summary>
		public static Pos.PriceChange CreatePriceChange(PriceChange setting)
		{
			var newSetting = CreateSettingsObjectBase<Pos.PriceChange>(setting);

			// The schedule keeps dates and times apart: dates go through GetDate and times through
			// GetDateTime. The Enforce... flags are copied unchanged next to the values they
			// govern.
			newSetting.Days = SettingsEnumMapper.GetDays(setting.Days);
			newSetting.EndDate = GetDate(setting.EndDate);
			newSetting.EndTime = GetDateTime(setting.EndTime);
			newSetting.EnforceDateRanges = setting.EnforceDateRanges;
			newSetting.EnforceDays = setting.EnforceDays;
			newSetting.EnforceTimeRanges = setting.EnforceTimeRanges;
			newSetting.IsActive = setting.IsActive;
			newSetting.ItemPriceChanges = ProcessChildList<Pos.ItemPriceChanges, Pos.ItemPriceChange, ItemPriceChange>(setting.ItemPriceChanges, CreateItemPriceChange, false);
			newSetting.PriceChangeDestinations = ProcessChildList<Pos.PriceChangeDestinations, Pos.PriceChangeDestination, PriceChangeDestination>(setting.PriceChangeDestinations, CreatePriceChangeDestination, false);
			newSetting.StartDate = GetDate(setting.StartDate);
			newSetting.StartTime = GetDateTime(setting.StartTime);

			return newSetting;
		}

		/// <summary>
		/// A destination copies Id, DestinationId and DestinationName unchanged.
		/// </summary>
		private static Pos.PriceChangeDestination CreatePriceChangeDestination(PriceChangeDestination setting)
		{
			return new Pos.PriceChangeDestination
			{
				Id = setting.Id,
				DestinationId = setting.DestinationId,
				DestinationName = setting.DestinationName,
			};
		}
		#endregion PriceChange

		/// <summary>
		/// A price level carries its shared base fields plus a single Price.
		/// </summary>
		public static Pos.PriceLevel CreatePriceLevel(PriceLevel setting)
		{
			var newSetting = CreateSettingsObjectBase<Pos.PriceLevel>(setting);

			newSetting.Price = setting.Price;

			return newSetting;
		}
	}
}
