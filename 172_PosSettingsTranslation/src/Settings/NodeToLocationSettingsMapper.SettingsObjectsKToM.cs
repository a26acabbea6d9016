/*
 * Builds Pos runtime settings objects from their Settings-model counterparts for kitchen, labor,
 * lane, label, location, loyalty, marketing and menu data. Objects with shared base fields start
 * from CreateSettingsObjectBase<T>(setting), and the rest are filled one property at a time.
 * Simpler value objects are built directly with object initializers. Child collections go through
 * ProcessChildList with either a per-element factory from this class or a lambda that picks one id
 * from each link. Enum-like fields go through Get* helpers, and nullable inputs collapse with
 * GetValueOrDefault. Loyalty plans and rewards first pick a concrete subclass from the setting's
 * Type, then set the subtype fields, then set the shared fields.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Translation.Settings
{
    using Pos;
    using Settings = Pos.Settings;
	public static partial class NodeToLocationSettingsMapper
	{
		/// <summary>
		/// Copies the key binding as it is and only translates the behavior value through
		/// GetKitchenBehavior.
		/// </summary>
		private static KeyBehaviorMap CreateKitchenKeypadKeyBehaviorMap(KitchenKeypadKeyBehaviorMap setting)
		{
			return new KeyBehaviorMap
			{
				Behavior = GetKitchenBehavior(setting.Behavior),
				Id = setting.Id,
				Key = setting.Key,
			};
		}

		/// <summary>
		/// Builds the options with an initializer instead of CreateSettingsObjectBase, so no base
		/// fields are carried over. Each kitchen sound is converted by CreateKitchenSound through
		/// ProcessChildList. Both out-of-order view conditions use the same
		/// CreateKitchenViewCondition helper, and its result is cast to each property's own type.
		/// </summary>
		internal static KitchenOptions CreateKitchenOptions(Settings.KitchenOptions setting)
		{
			return new KitchenOptions
			{
				CanBumpUnsentOrders = setting.CanBumpUnsentOrders,
				ConsolidateLikeItems = setting.ConsolidateLikeItems,
				ConsolidateLikeModifierCodes = setting.ConsolidateLikeModifierCodes,
				KitchenSounds = ProcessChildList<KitchenSounds, KitchenSound, Settings.KitchenSound>(setting.KitchenSounds, CreateKitchenSound),
				PrioritizeExpediterOnlyOrders = setting.PrioritizeExpediterOnlyOrders,
				PrioritizeSubsequentItems = GetPrioritizeSubsequentItems(setting.PrioritizeSubsequentItems),
				PrioritizeSubsequentSends = setting.PrioritizeSubsequentSends,
				ShowUnsentOrders = setting.ShowUnsentOrders,
				SubsequentSendTextIndication = setting.SubsequentSendTextIndication,
				UseItemColors = setting.UseItemColors,
				VisuallyIdentifyOutOfSequenceOrdersOnExpo = setting.VisuallyIdentifyOutOfSequenceOrdersOnExpo,
				RearrangeOutOfSequenceOrdersOnExpo = setting.RearrangeOutOfSequenceOrdersOnExpo,
				OrderSequencing = GetOrderSequencing(setting.OrderSequencing),
				AdditionalVehiclesOutOfOrderViewCondition = (AdditionalVehiclesOutOfOrderCondition)CreateKitchenViewCondition(setting.AdditionalVehiclesOutOfOrderViewCondition),
				FirstVehicleOutOfOrderViewCondition = (FirstVehicleOutOfOrderCondition)CreateKitchenViewCondition(setting.FirstVehicleOutOfOrderViewCondition),
			};
		}

		/// <summary>
		/// Starts from the shared base object, then copies queue behavior. Optional ids are
		/// collapsed to their type's default, so an absent id cannot be told apart from that
		/// default afterwards. OnBumpPrintToPrinterId is assigned without GetValueOrDefault and
		/// keeps whatever form the source has.
		/// </summary>
		public static KitchenQueue CreateKitchenQueue(Settings.KitchenQueue setting)
		{
			KitchenQueue settingsObject = CreateSettingsObjectBase<KitchenQueue>(setting);

			settingsObject.AllowAutoBump = setting.AllowAutoBump;
			settingsObject.AutoBumpTime = setting.AutoBumpTime;
			settingsObject.BumpFromOtherKitchenQueues = setting.BumpFromOtherKitchenQueues;
			// For an int id, a null BumpToVideoGroupId becomes 0 here.
			settingsObject.BumpToVideoGroupId = setting.BumpToVideoGroupId.GetValueOrDefault();
			settingsObject.EmailTemplateId = setting.EmailTemplateId.GetValueOrDefault();
			settingsObject.IncludeInAverages = setting.IncludeInAverages;
			settingsObject.IsExpediter = setting.IsExpediter;
			settingsObject.KitchenOrderFormats = ProcessChildList<List<KitchenOrderFormat>, KitchenOrderFormat, Settings.KitchenOrderFormat>(setting.KitchenOrderFormats, CreateKitchenOrderFormat);
			// Flattens the queue-to-queue link objects into a plain IdList of their KitchenQueueId
			// values and drops the links' own ids.
			settingsObject.KitchenQueueIds = ProcessChildList<IdList, int, KitchenQueueKitchenQueue>(setting.KitchenQueues, i => i.KitchenQueueId);
			settingsObject.LimitByKitchenQueues = setting.LimitByKitchenQueues;
			settingsObject.LoadBalanceIncomingOrders = setting.LoadBalanceIncomingOrders;
			// Each override goes through the public CreateLoadBalanceOverride, which keys its
			// display and view links by id and skips deleted links.
			settingsObject.LoadBalanceOverrides = ProcessChildList<List<LoadBalanceOverride>, LoadBalanceOverride, Settings.LoadBalanceOverride>(setting.LoadBalanceOverrides, CreateLoadBalanceOverride);
			settingsObject.OnBumpPrintToPrinterId = setting.OnBumpPrintToPrinterId;
			settingsObject.OrderExpeditedAction = GetKitchenOrderExpeditedAction(setting.OrderExpeditedAction);
			settingsObject.SmsMessage = setting.SmsMessage;
			settingsObject.PrioritizeSubsequentItems = GetPrioritizeSubsequentItems(setting.PrioritizeSubsequentItems);
			settingsObject.ShowUnsentOrders = setting.ShowUnsentOrders;
			settingsObject.CanBumpUnsentOrders = setting.CanBumpUnsentOrders;
			settingsObject.DisplayOneBehind = setting.DisplayOneBehind;

			return settingsObject;
		}

		/// <summary>
		/// Renames two fields on the way: Flash becomes FlashTimer and Mode becomes
		/// OrderExpirationMode. The latter is translated by GetKitchenOrderExpirationMode.
		/// </summary>
		private static KitchenOrderFormat CreateKitchenOrderFormat(Settings.KitchenOrderFormat setting)
		{
			return new KitchenOrderFormat
			{
				Color = CreateColorInfo(setting.Color),
				FlashTimer = setting.Flash,
				Id = setting.Id,
				OrderExpirationMode = GetKitchenOrderExpirationMode(setting.Mode),
				Seconds = setting.Seconds,
			};
		}

		/// <summary>
		/// The two nested lists are built with inline lambdas that copy only the id pair of each
		/// link. Terminal entries come from Settings.KitchenSoundKitchenDisplay elements and land
		/// in TerminalId.
		/// </summary>
		private static KitchenSound CreateKitchenSound(Settings.KitchenSound setting)
		{
			return new KitchenSound
			{
				Id = setting.Id,
				DestinationId = setting.DestinationId,
				Enabled = setting.Enabled,
				SoundId = setting.SoundId,
				Trigger = GetTriggerPromptType(setting.Trigger),
				Name = setting.Name,
				LimitDestinations = setting.LimitDestinations,
				LimitKitchenDisplays = setting.LimitKitchenDisplays,
				ValidDestinations = ProcessChildList<KitchenSoundDestinations, KitchenSoundDestination, Settings.KitchenSoundDestination>
					(setting.ValidDestinations, i => new KitchenSoundDestination { DestinationId = i.DestinationId, Id = i.Id }),
				ValidTerminalIds = ProcessChildList<KitchenSoundTerminals, KitchenSoundTerminal, Settings.KitchenSoundKitchenDisplay>
					(setting.ValidTerminalIds, i => new KitchenSoundTerminal { TerminalId = i.TerminalId, Id = i.Id }),
			};
		}

		/// <summary>
		/// Starts from the shared base object. Most colors go through CreateColorInfo and fonts
		/// through CreateFontInfo. ColumnCount and RowCount are copied directly, with no nullable
		/// collapse.
		/// </summary>
		internal static KitchenView CreateKitchenView(Settings.KitchenView setting)
		{
			KitchenView settingsObject = CreateSettingsObjectBase<KitchenView>(setting);

			settingsObject.BumpNumberColor = CreateColorInfo(setting.BumpNumberColor);
			settingsObject.BumpNumberFont = CreateFontInfo(setting.BumpNumberFont);
			settingsObject.BumpNumberOpacity = setting.BumpNumberOpacity;
			settingsObject.ColumnCount = setting.ColumnCount;
			settingsObject.DestinationFont = CreateFontInfo(setting.DestinationFont);
			settingsObject.DisplayMode = GetKitchenDisplayMode(setting.DisplayMode);
			// Edited and editing item colors use CreateColorInfoNull rather than CreateColorInfo.
			// These are the only two colors here that use it.
			settingsObject.EditedItemsColor = CreateColorInfoNull(setting.EditedItemsColor);
			settingsObject.EditingItemsColor = CreateColorInfoNull(setting.EditingItemsColor);
			settingsObject.HeldItemColor = CreateColorInfo(setting.HeldItemColor);
			settingsObject.ItemNameDisplayMode = GetKitchenItemNameDisplayMode(setting.ItemNameDisplayMode);
			settingsObject.ModifierItemColor = CreateColorInfo(setting.ModifierItemColor);
			settingsObject.MustFireItems = setting.MustFireItems;
			settingsObject.OrderCardBackgroundColor = CreateColorInfo(setting.OrderCardBackgroundColor);
			settingsObject.OrderCardBorderColor = CreateColorInfo(setting.OrderCardBorderColor);
			settingsObject.OrderCardRecalledBorderColor = CreateColorInfo(setting.OrderCardRecalledBorderColor);
			settingsObject.OrderItemFont = CreateFontInfo(setting.OrderItemFont);
			settingsObject.QueueId = setting.QueueId;
			settingsObject.RowCount = setting.RowCount;
			settingsObject.SentItemColor = CreateColorInfo(setting.SentItemColor);
			settingsObject.SubsequentSendTextIndication = setting.SubsequentSendTextIndication;
			settingsObject.ShowAvgTicketTimeForCurrentDayPart = setting.ShowAvgTicketTimeForCurrentDayPart;
			settingsObject.ShowDestinationInHeader = setting.ShowDestinationInHeader;
			settingsObject.ShowEmployeeNameOnOrder = setting.ShowEmployeeNameOnOrder;
			settingsObject.ShowOrderTotal = setting.ShowOrderTotal;
			settingsObject.ShowSeatInformation = setting.ShowSeatInformation;
			settingsObject.SkipLineBetweenItems = setting.SkipLineBetweenItems;
			settingsObject.ShowUnsentOrders = setting.ShowUnsentOrders;
			settingsObject.CanBumpUnsentOrders = setting.CanBumpUnsentOrders;
			settingsObject.ConsolidateLikeItems = setting.ConsolidateLikeItems;
			settingsObject.UnsentItemColor = CreateColorInfo(setting.UnsentItemColor);
			settingsObject.VoidedItemColor = CreateColorInfo(setting.VoidedItemColor);

			return settingsObject;
		}

		/// <summary>
		/// Copies the label geometry and template as they are. Orientation and type are translated
		/// by their Get* helpers.
		/// </summary>
		internal static Label CreateLabel(Settings.Label setting)
		{
			Label settingsObject = CreateSettingsObjectBase<Label>(setting);

			settingsObject.Height = setting.Height;
			settingsObject.Margin = setting.Margin;
			settingsObject.Orientation = GetLabelOrientation(setting.Orientation);
			settingsObject.Template = setting.Template;
			settingsObject.Type = GetLabelType(setting.Type);
			settingsObject.Width = setting.Width;
			settingsObject.UseStickyBackPaper = setting.UseStickyBackPaper;

			return settingsObject;
		}

		/// <summary>
		/// Job links are reduced to their JobId values. JobNames is copied separately and is not
		/// derived from those ids.
		/// </summary>
		internal static LaborGroup CreateLaborGroup(Settings.LaborGroup setting)
		{
			LaborGroup settingsObject = CreateSettingsObjectBase<LaborGroup>(setting);

			settingsObject.JobIds = ProcessChildList<IdList, int, LaborGroupJob>(setting.Jobs, i => i.JobId);
			settingsObject.JobNames = setting.JobNames;

			return settingsObject;
		}

		/// <summary>
		/// Creates a plain LaborOptions with no base fields. setting.Breaks, setting.Overtime and
		/// setting.Scheduling are dereferenced directly, so each must be non-null or a
		/// NullReferenceException is thrown.
		/// </summary>
		public static LaborOptions CreateLaborOptions(Settings.LaborOptions setting)
		{
			LaborOptions settingsObject = new LaborOptions();

			// A missing basis date becomes DateTime.MinValue. A present date is passed through
			// unchanged, because GetValueOrDefault returns the held value when there is one.
			settingsObject.BiWeeklyFirstWeekBasisDate = setting.BiweeklyFirstWeekBasisDate != null ? setting.BiweeklyFirstWeekBasisDate.GetValueOrDefault() : DateTime.MinValue;
			// Break types are the only list in this method passed with the extra true argument.
			// LocationOptions passes it for exception dates as well.
			settingsObject.Breaks = new BreakOptions
			{
				Types = ProcessChildList<ShiftBreakTypes, ShiftBreakType, Settings.ShiftBreakType>(setting.Breaks.Types, CreateShiftBreakType, true)
			};
			settingsObject.CompanyCode = setting.CompanyCode;
			// The source spelling DoubleTimeEarningsCode maps to the target's
			// DoubletimeEarningsCode, and IsEnabled below maps to Enabled.
			settingsObject.DoubletimeEarningsCode = setting.DoubleTimeEarningsCode;
			settingsObject.ExportFileName = setting.ExportFileName;
			settingsObject.Enabled = setting.IsEnabled;
			settingsObject.Overtime = new OvertimeOptions
			{
				Rules = ProcessChildList<OvertimeRules, OvertimeRule, Settings.OvertimeRule>(setting.Overtime.Rules, CreateOvertimeRule),
			};
			settingsObject.OvertimeEarningsCode = setting.OvertimeEarningsCode;
			settingsObject.PayPeriodType = GetPayPeriodType(setting.PayPeriodType);
			settingsObject.PrintClockIn = setting.PrintClockIn;
			settingsObject.PrintShiftEdits = setting.PrintShiftEdits;
			settingsObject.RegularTimeEarningsCode = setting.RegularTimeEarningsCode;
			// Scheduling windows and punctuality flags are copied field by field into a new
			// SchedulingOptions, with no checks on the minute values.
			settingsObject.Scheduling = new SchedulingOptions
			{
				EarlyClockInMinutes = setting.Scheduling.EarlyClockInMinutes,
				EarlyClockOutMinutes = setting.Scheduling.EarlyClockOutMinutes,
				EnforceClockInPunctuality = setting.Scheduling.EnforceClockInPunctuality,
				EnforceClockOutPunctuality = setting.Scheduling.EnforceClockOutPunctuality,
				LateClockInMinutes = setting.Scheduling.LateClockInMinutes,
				LateClockOutMinutes = setting.Scheduling.LateClockOutMinutes,
				UseSchedule = setting.Scheduling.UseSchedule,
			};
			settingsObject.TipsEarningsCode = setting.TipsEarningsCode;

			return settingsObject;
		}

		/// <summary>
		/// Starts from the shared base object. Each optional image id and the default destination
		/// collapse to their type's default when absent.
		/// </summary>
		internal static Lane CreateLane(Settings.Lane setting)
		{
			Lane settingsObject = CreateSettingsObjectBase<Lane>(setting);

			settingsObject.AllowDuplicateNames = setting.AllowDuplicateNames;
			settingsObject.CloseOrderOnTender = setting.CloseOrderOnTender;
			settingsObject.DefaultDestinationId = setting.DefaultDestinationId.GetValueOrDefault();
			settingsObject.DeliveryImageId = setting.DeliveryImageId.GetValueOrDefault();
			settingsObject.ElectronicReceiptOnClose = setting.ElectronicReceiptOnClose;
			settingsObject.ImageId = setting.ImageId.GetValueOrDefault();
			// The order-number bounds are copied as they are. Nothing here compares the minimum
			// against the maximum.
			settingsObject.MaximumOrderNumber = setting.MaximumOrderNumber;
			settingsObject.MaximumSize = setting.MaximumSize;
			settingsObject.MinimumOrderNumber = setting.MinimumOrderNumber;
			settingsObject.OnlineOrderImageId = setting.OnlineOrderImageId.GetValueOrDefault();
			settingsObject.PhoneInImageId = setting.PhoneInImageId.GetValueOrDefault();
			settingsObject.PortalMobileImageId = setting.PortalMobileImageId.GetValueOrDefault();
			settingsObject.Prefix = setting.Prefix;
			settingsObject.PrintReceiptOnClose = setting.PrintReceiptOnClose;
			settingsObject.PromptReceiptOnClose = setting.PromptReceiptOnClose;
			settingsObject.ShowChangeDueOnClose = setting.ShowChangeDueOnClose;

			return settingsObject;
		}

		/// <summary>
		/// Each optional criterion (item count, item group, item, order amount) becomes its type's
		/// default when absent. LeadMinutes is always copied, and Type is translated by
		/// GetLeadTimeThresholdType.
		/// </summary>
		private static LeadTimeThreshold CreateLeadTimeThreshold(Settings.LeadTimeThreshold setting)
		{
			return new LeadTimeThreshold()
			{
				Id = setting.Id,
				ItemCount = setting.ItemCount.GetValueOrDefault(),
				ItemGroupId = setting.ItemGroupId.GetValueOrDefault(),
				ItemId = setting.ItemId.GetValueOrDefault(),
				OrderAmount = setting.OrderAmount.GetValueOrDefault(),
				LeadMinutes = setting.LeadMinutes,
				Type = GetLeadTimeThresholdType(setting.Type)
			};
		}

		private static LineDisplayOptions CreateLineDisplayOptions(Settings.LineDisplayOptions setting)
		{
			return new LineDisplayOptions
			{
				Message = setting.Message,
			};
		}

		/// <summary>
		/// The display and view collections are filled with Add on the object returned by
		/// CreateSettingsObjectBase. Both collections must therefore already exist there, because
		/// this method never creates them.
		/// </summary>
		public static LoadBalanceOverride CreateLoadBalanceOverride(Settings.LoadBalanceOverride setting)
		{
			LoadBalanceOverride settingsObject = CreateSettingsObjectBase<LoadBalanceOverride>(setting);

			settingsObject.AvailableSelectDays = setting.AvailableSelectDays;
			settingsObject.AvailableSelectTimes = setting.AvailableSelectTimes;
			settingsObject.DaysAvailable = SettingsEnumMapper.GetDays(setting.DaysAvailable);

			// Only links returned by WhereNotDeleted are added, each keyed by its Id. A link
			// filtered out there does not appear in the result at all.
			foreach (Settings.KitchenTerminalDisplay link in setting.KitchenDisplays.WhereNotDeleted())
			{
				settingsObject.KitchenDisplays.Add(link.Id, new KitchenTerminalDisplay { Id = link.Id, IsDeleted = link.IsDeleted });
			}

			foreach (Settings.KitchenQueueKitchenView link in setting.KitchenViews.WhereNotDeleted())
			{
				settingsObject.KitchenViews.Add(link.Id, new KitchenQueueKitchenView { Id = link.Id, IsDeleted = link.IsDeleted });
			}

			// Start and end times are converted by GetDateTime after the link collections are
			// filled. Neither step depends on the other.
			settingsObject.EndTime = GetDateTime(setting.EndTime);
			settingsObject.StartTime = GetDateTime(setting.StartTime);

			return settingsObject;
		}

		/// <summary>
		/// Built directly with no base fields. Coordinates collapse to their type's default when
		/// absent, so a missing latitude or longitude reads as zero if they are numeric.
		/// </summary>
		public static LocationOptions CreateLocationOptions(Settings.LocationOptions settings)
		{
			return new LocationOptions
			{
				Address1 = settings.Address1,
				Address2 = settings.Address2,
				BusinessHours = ProcessChildList<BusinessHours, BusinessHourRange, Settings.BusinessHourRange>(settings.BusinessHours, CreateBusinessHourRange),
				City = settings.City,
				Country = settings.Country,
				DisplayName = settings.DisplayName,
				ExceptionDates = ProcessChildList<ExceptionDates, ExceptionDate, Settings.ExceptionDate>(settings.ExceptionDates, CreateExceptionDate, true),
				EnableVariablePin = settings.EnableVariablePin,
				Fax = settings.Fax,
				Language = GetLanguageType(settings.Language),
				Latitude = settings.Latitude.GetValueOrDefault(),
				Longitude = settings.Longitude.GetValueOrDefault(),
				Name = settings.Name,
				Phone = settings.Phone,
				State = settings.State,
				StoreId = settings.StoreId,
				TimeZoneId = settings.TimeZoneId,
				Zip = settings.Zip
			};

		}

		/// <summary>
		/// An adjustment reason carries nothing beyond the shared base fields, so the base object
		/// is returned as it is.
		/// </summary>
		internal static LoyaltyAdjustmentReason CreateLoyaltyAdjustmentReason(Settings.LoyaltyAdjustmentReason setting)
		{
			return CreateSettingsObjectBase<LoyaltyAdjustmentReason>(setting);
		}

		/// <summary>
		/// Several names change here: NumberLength becomes AccountLength, NumberRanges becomes
		/// AccountRanges and IsActive becomes Active. Discount links are reduced to their
		/// DiscountId values.
		/// </summary>
		public static LoyaltyCard CreateLoyaltyCard(Settings.LoyaltyCard setting)
		{
			LoyaltyCard settingsObject = CreateSettingsObjectBase<LoyaltyCard>(setting);

			settingsObject.AccountLength = setting.NumberLength;
			settingsObject.AccountRanges = ProcessChildList<AccountRanges, AccountRange, Settings.LoyaltyCardNumberRange>(setting.NumberRanges, CreateLoyaltyCardNumberRange);
			settingsObject.Active = setting.IsActive;
			settingsObject.ApprovalNeeded = setting.ApprovalNeeded;
			settingsObject.Description = setting.Description;
			settingsObject.DiscountExpirationDays = setting.DiscountExpirationDays;
			settingsObject.DiscountIds = ProcessChildList<IdList, int, Settings.LoyaltyCardDiscount>(setting.Discounts, i => i.DiscountId);
			settingsObject.DiscountsRequireRegistration = setting.DiscountsRequireRegistration;
			settingsObject.EnrollCardItemId = setting.EnrollCardItemId.GetValueOrDefault();
			settingsObject.ExpirationDays = setting.ExpirationDays;
			settingsObject.ImageId = setting.ImageId.GetValueOrDefault();
			settingsObject.Plans = ProcessChildList<LoyaltyCardPlans, LoyaltyCardPlan, Settings.LoyaltyCardPlan>(setting.Plans, CreateLoyaltyCardPlan);
			settingsObject.Prefix = setting.Prefix;
			settingsObject.RenewCardItemId = setting.RenewCardItemId.GetValueOrDefault();
			settingsObject.RequireSwipeToAssociateAccount = setting.RequireSwipeToAssociateAccount;
			// The welcome message is converted by CreateGuestCheckMessage.
			settingsObject.WelcomeMessage = CreateGuestCheckMessage(setting.WelcomeMessage);
			settingsObject.WelcomeSurveyId = setting.WelcomeSurveyId.GetValueOrDefault();

			return settingsObject;
		}

		/// <summary>
		/// Copies the range ends exactly. Bottom and Top are not checked against each other or
		/// against AccountLength.
		/// </summary>
		private static AccountRange CreateLoyaltyCardNumberRange(Settings.LoyaltyCardNumberRange setting)
		{
			return new AccountRange()
			{
				Bottom = setting.Bottom,
				Id = setting.Id,
				Top = setting.Top
			};
		}

		/// <summary>
		/// The Pos qualifier picks the runtime plan type over the Settings type of the same name.
		/// </summary>
		private static Pos.LoyaltyCardPlan CreateLoyaltyCardPlan(Settings.LoyaltyCardPlan setting)
		{
			return new Pos.LoyaltyCardPlan()
			{
				Id = setting.Id,
				LoyaltyPlanId = setting.LoyaltyPlanId,
				NewCardValue = setting.NewCardValue
			};
		}

		/// <summary>
		/// Each minimum and maximum bound collapses to its type's default when absent. The matching
		/// LimitBy flags are copied on their own and are not derived from whether the bounds are
		/// present. Loyalty card and ordered-item links are reduced to their ids.
		/// </summary>
		internal static LoyaltyEvent CreateLoyaltyEvent(Settings.LoyaltyEvent setting)
		{
			LoyaltyEvent settingsObject = CreateSettingsObjectBase<LoyaltyEvent>(setting);

			settingsObject.Active = setting.IsActive;
			settingsObject.AddValue = setting.AddValue;
			settingsObject.CheckForDuplicates = setting.CheckForDuplicates.GetValueOrDefault();
			settingsObject.CustomerRegistrationStatus = GetLoyaltyEventCustomerRegistrationStatus(setting.CustomerRegistrationStatus);
			settingsObject.DaysSinceLastVisitMax = setting.DaysSinceLastVisitMaximum.GetValueOrDefault();
			settingsObject.DaysSinceLastVisitMin = setting.DaysSinceLastVisitMinimum.GetValueOrDefault();
			settingsObject.DuplicateEmailTemplateId = setting.DuplicateEmailTemplateId.GetValueOrDefault();
			settingsObject.EmailTemplateId = setting.EmailTemplateId.GetValueOrDefault();
			settingsObject.LimitByDaysSinceLastVisit = setting.LimitByDaysSinceLastVisit;
			settingsObject.LimitByItemsOrdered = setting.LimitByItemsOrdered;
			settingsObject.LimitByLoyaltyCard = setting.LimitByLoyaltyCard;
			settingsObject.LoyaltyPlanId = setting.LoyaltyPlanId.GetValueOrDefault();
			settingsObject.LimitByVisitCount = setting.LimitByVisitCount;
			settingsObject.LoyaltyCardIds = ProcessChildList<IdList, int, LoyaltyEventLoyaltyCard>(setting.LoyaltyCards, i => i.LoyaltyCardId);
			settingsObject.LoyaltyRewardId = setting.LoyaltyRewardId.GetValueOrDefault();
			settingsObject.Offset = setting.Offset;
			settingsObject.OffsetType = GetLoyaltyEventOffsetType(setting.OffsetType);
			settingsObject.OrderItemIds = ProcessChildList<IdList, int, LoyaltyEventItem>(setting.OrderItems, i => i.ItemId);
			settingsObject.Trigger = GetLoyaltyEventTrigger(setting.Trigger);
			settingsObject.Value = setting.Value;
			settingsObject.VisitCountMax = setting.VisitCountMaximum.GetValueOrDefault();
			settingsObject.VisitCountMin = setting.VisitCountMinimum.GetValueOrDefault();

			return settingsObject;
		}

		public static LoyaltyPlan CreateLoyaltyPlan(Settings.LoyaltyPlan setting)
		{
			LoyaltyPlan settingsObject;

			// The plan type picks the concrete class. Item and Point plans also need their
			// subtype fields, and the casts below throw InvalidCastException if the setting's
			// runtime type does not match its Type value. For example, a setting with Type Point
			// that is not a Settings.PointPlan fails here.
			switch (setting.Type)
			{
				case Settings.LoyaltyPlanType.Currency:
					settingsObject = CreateSettingsObjectBase<CurrencyPlan>(setting);
					break;
				case Settings.LoyaltyPlanType.Frequency:
					settingsObject = CreateSettingsObjectBase<FrequencyPlan>(setting);
					break;
				// ItemPlan and PointPlan are the only branches that call a subtype setter.
				// Currency and Frequency plans get only the shared properties.
				case Settings.LoyaltyPlanType.Item:
					settingsObject = CreateSettingsObjectBase<ItemPlan>(setting);
					SetItemPlanProperties((ItemPlan)settingsObject, (Settings.ItemPlan)setting);
					break;
				case Settings.LoyaltyPlanType.Point:
					settingsObject = CreateSettingsObjectBase<PointPlan>(setting);
					SetPointPlanProperties((PointPlan)settingsObject, (Settings.PointPlan)setting);
					break;
				default:
					// Any Type value not listed above raises the exception built by
					// MapperUtilities, and no object is returned.
					throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
			}

			// The shared plan properties are applied after the subtype fields, and this happens
			// for every plan type that reaches this point.
			SetLoyaltyPlanProperties(settingsObject, setting);

			return settingsObject;
		}

		/// <summary>
		/// Dates go through GetDate and times through GetDateTime, so each is converted by its own
		/// helper. Location links become a GuidList of LocationId values, and days and terminal
		/// types are converted by SettingsEnumMapper.
		/// </summary>
		private static BonusEvent CreateLoyaltyPlanBonusEvents(Settings.LoyaltyPlanBonusEvent setting)
		{
			return new BonusEvent
			{
				Active = setting.IsActive,
				Days = SettingsEnumMapper.GetDays(setting.Days),
				EndDate = GetDate(setting.EndDate),
				EndTime = GetDateTime(setting.EndTime),
				EnforceMaximumCredit = setting.EnforceMaximumCredit,
				Filters = GetBonusEventFilters(setting.Filters),
				Id = setting.Id,
				ItemGroupId = setting.ItemGroupId.GetValueOrDefault(),
				ItemId = setting.ItemId.GetValueOrDefault(),
				MaximumCredit = setting.MaximumCredit,
				Multiplier = setting.Multiplier,
				Name = setting.Name,
				StartDate = GetDate(setting.StartDate),
				StartTime = GetDateTime(setting.StartTime),
				ValidLocationIds = ProcessChildList<GuidList, Guid, LoyaltyPlanBonusEventLocation>(setting.ValidLocations, i => i.LocationId),
				ValidTerminalTypes = SettingsEnumMapper.GetValidTerminalTypes(setting.ValidTerminalTypes),
				VoucherText = setting.VoucherText
			};
		}

		/// <summary>
		/// Unlike most child factories here, this one also copies IsDeleted, so deleted entries
		/// keep that flag in the result.
		/// </summary>
		private static LoyaltyPlanEmail CreateLoyaltyPlanEmail(Settings.LoyaltyPlanEmail setting)
		{
			return new LoyaltyPlanEmail
			{
				BalanceType = GetLoyaltyBalanceType(setting.BalanceType),
				EmailId = setting.EmailId,
				Id = setting.Id,
				IsDeleted = setting.IsDeleted,
				ValueNeeded = setting.ValueNeeded
			};
		}

		/// <summary>
		/// The Loyalty qualifier selects the runtime factor type. Threshold and Factor are copied
		/// with no validation.
		/// </summary>
		private static Loyalty.LoyaltyPlanFactor CreateLoyaltyPlanFactor(Settings.LoyaltyPlanFactor setting)
		{
			return new Loyalty.LoyaltyPlanFactor
			{
				Factor = setting.Factor,
				Id = setting.Id,
				Threshold = setting.Threshold
			};
		}

		/// <summary>
		/// Odds and ValueNeeded are copied as they are. No normalization or range check happens
		/// here.
		/// </summary>
		private static Loyalty.LoyaltyPlanReward CreateLoyaltyPlanReward(Settings.LoyaltyPlanReward setting)
		{
			return new Loyalty.LoyaltyPlanReward()
			{
				Id = setting.Id,
				Odds = setting.Odds,
				RewardId = setting.RewardId,
				ValueNeeded = setting.ValueNeeded
			};
		}

		/// <summary>
		/// As with plans, the Type value picks the concrete class. The casts throw
		/// InvalidCastException if the setting's runtime type does not match its Type; for example,
		/// a Discount-typed setting that is not a Settings.DiscountReward fails here.
		/// </summary>
		public static LoyaltyReward CreateLoyaltyReward(Settings.LoyaltyReward setting)
		{
			LoyaltyReward settingsObject;

			switch (setting.Type)
			{
				case Settings.LoyaltyRewardType.Discount:
					settingsObject = CreateSettingsObjectBase<DiscountReward>(setting);
					SetDiscountRewardProperties((DiscountReward)settingsObject, (Settings.DiscountReward)setting);
					break;
				// A GiftCard reward becomes an AddValueReward.
				case Settings.LoyaltyRewardType.GiftCard:
					settingsObject = CreateSettingsObjectBase<AddValueReward>(setting);
					SetGiftCardRewardProperties((AddValueReward)settingsObject, (Settings.GiftCardReward)setting);
					break;
				case Settings.LoyaltyRewardType.Promotion:
					settingsObject = CreateSettingsObjectBase<PromotionReward>(setting);
					SetPromotionRewardProperties((PromotionReward)settingsObject, (Settings.PromotionReward)setting);
					break;
				// Voucher rewards have no subtype setter and receive only the shared reward
				// properties.
				case Settings.LoyaltyRewardType.Voucher:
					settingsObject = CreateSettingsObjectBase<VoucherReward>(setting);
					break;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
			}

			// The shared reward properties are applied last, for every type that passes the
			// switch.
			SetLoyaltyRewardProperties(settingsObject, setting);

			return settingsObject;
		}

		/// <summary>
		/// IsActive maps to Active, and Cost is copied on top of the shared base fields.
		/// </summary>
		public static MarketingCampaign CreateMarketingCampaign(Settings.MarketingCampaign setting)
		{
			MarketingCampaign settingsObject = CreateSettingsObjectBase<MarketingCampaign>(setting);

			settingsObject.Cost = setting.Cost;
			settingsObject.Active = setting.IsActive;

			return settingsObject;
		}

		/// <summary>
		/// Pos.Menu is qualified to avoid the Settings type of the same name. Unlike KitchenView,
		/// ColumnCount and RowCount are nullable here and become their type's default when absent.
		/// </summary>
		public static Pos.Menu CreateMenu(Settings.Menu setting)
		{
			Pos.Menu settingsObject = CreateSettingsObjectBase<Pos.Menu>(setting);

			settingsObject.Categories = ProcessChildList<MenuMenuCategories, MenuMenuCategory, Settings.MenuMenuCategory>(setting.Categories, CreateMenuMenuCategory);
			settingsObject.ColumnCount = setting.ColumnCount.GetValueOrDefault();
			settingsObject.DisplayMode = GetMenuDisplayMode(setting.DisplayMode);
			settingsObject.HideUnavailableItems = setting.HideUnavailableItems;
			settingsObject.RowCount = setting.RowCount.GetValueOrDefault();

			return settingsObject;
		}

		/// <summary>
		/// Each category item link goes through CreateMenuCategoryMenuItem, which keeps Position as
		/// given. Nothing here sorts by it.
		/// </summary>
		public static MenuCategory CreateMenuCategory(Settings.MenuCategory setting)
		{
			MenuCategory settingsObject = CreateSettingsObjectBase<MenuCategory>(setting);

			settingsObject.Description = setting.Description;
			settingsObject.Items = ProcessChildList<MenuCategoryMenuItems, MenuCategoryMenuItem, Settings.MenuCategoryMenuItem>(setting.Items, CreateMenuCategoryMenuItem);

			return settingsObject;
		}

		private static MenuCategoryMenuItem CreateMenuCategoryMenuItem(Settings.MenuCategoryMenuItem setting)
		{
			return new MenuCategoryMenuItem()
			{
				Id = setting.Id,
				MenuItemId = setting.MenuItemId,
				Position = setting.Position
			};
		}

		/// <summary>
		/// The price and image id collapse to their type's default when absent. ModifierMethod and
		/// PriceMethod are translated separately, so a default price is kept even when the price
		/// method is one that does not use it.
		/// </summary>
		public static MenuItem CreateMenuItem(Settings.MenuItem setting)
		{
			MenuItem settingsObject = CreateSettingsObjectBase<MenuItem>(setting);

			settingsObject.Description = setting.Description;
			settingsObject.ImageId = setting.ImageId.GetValueOrDefault();
			settingsObject.ItemId = setting.ItemId;
			settingsObject.ItemOptions = ProcessChildList<MenuItemOptions, MenuItemOption, Settings.MenuItemOption>(setting.ItemOptions, CreateMenuItemOption);
			settingsObject.ModifierGroups = ProcessChildList<MenuItemModifierGroups, MenuItemModifierGroup, Settings.MenuItemModifierGroup>(setting.ModifierGroups, CreateMenuItemModifierGroup);
			settingsObject.ModifierMethod = GetMenuItemModifierMethod(setting.ModifierMethod);
			settingsObject.Price = setting.Price.GetValueOrDefault();
			settingsObject.PriceMethod = GetMenuItemPriceMethod(setting.PriceMethod);

			return settingsObject;
		}

		/// <summary>
		/// Copies only the group reference and its Position. The modifier group itself is mapped
		/// elsewhere by its id.
		/// </summary>
		private static MenuItemModifierGroup CreateMenuItemModifierGroup(Settings.MenuItemModifierGroup setting)
		{
			return new MenuItemModifierGroup()
			{
				Id = setting.Id,
				ModifierGroupId = setting.ModifierGroupId,
				Position = setting.Position
			};
		}

		/// <summary>
		/// Copies the option's item reference, display name and Position as they are.
		/// </summary>
		private static Pos.MenuItemOption CreateMenuItemOption(Settings.MenuItemOption setting)
		{
			return new Pos.MenuItemOption()
			{
				DisplayName = setting.DisplayName,
				Id = setting.Id,
				ItemId = setting.ItemId,
				Position = setting.Position
			};
		}

		/// <summary>
		/// Links a menu to a category by id and Position. The category contents come from
		/// CreateMenuCategory.
		/// </summary>
		private static MenuMenuCategory CreateMenuMenuCategory(Settings.MenuMenuCategory setting)
		{
			return new MenuMenuCategory()
			{
				Id = setting.Id,
				MenuCategoryId = setting.MenuCategoryId,
				Position = setting.Position
			};
		}
	}
}
