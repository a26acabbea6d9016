/*
 * Each method takes one POS setting object and builds the matching node settings object. It
 * creates the target with the CreateNamedSettingsObject, CreateKeyedSettingsObject or
 * CreateOwnedSettingsObject factories, copies scalar fields across, and converts enums, colours
 * and fonts through Get... and Create... helpers. Each list of child records or referenced ids
 * becomes a list of keyed child objects. Nullable ids, counts and prices pass through
 * GetNullableValue with a zero-like second argument. Video group routing overrides, loyalty plans
 * and loyalty rewards are dispatched on their runtime type or Type enum, and any case that is not
 * handled throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Pos.Settings.Translation.Settings
{
	public partial class LocationToNodeSettingsMapper
	{
		#region CreateKitchenQueue

		/// <summary>
		/// Builds a KitchenQueue by copying its scalar flags and converting its two enums. Three
		/// child lists follow: order formats keyed by their own Id, linked queues keyed by the
		/// referenced queue id, and load-balance overrides built by CreateLoadBalanceOverride.
		/// </summary>
		internal KitchenQueue CreateKitchenQueue(Pos.KitchenQueue setting)
		{
			var kitchenQueue = CreateNamedSettingsObject<KitchenQueue>(setting);
			kitchenQueue.AllowAutoBump = setting.AllowAutoBump;
			kitchenQueue.AutoBumpTime = setting.AutoBumpTime;
			kitchenQueue.BumpFromOtherKitchenQueues = setting.BumpFromOtherKitchenQueues;
			// Both ids pass through GetNullableValue with 0, while OnBumpPrintToPrinterId below is
			// assigned directly.
			kitchenQueue.BumpToVideoGroupId = GetNullableValue(setting.BumpToVideoGroupId, 0);
			kitchenQueue.EmailTemplateId = GetNullableValue(setting.EmailTemplateId, 0);
			kitchenQueue.IncludeInAverages = setting.IncludeInAverages;
			kitchenQueue.IsExpediter = setting.IsExpediter;
			kitchenQueue.LimitByKitchenQueues = setting.LimitByKitchenQueues;
			kitchenQueue.LoadBalanceIncomingOrders = setting.LoadBalanceIncomingOrders;
			kitchenQueue.OnBumpPrintToPrinterId = setting.OnBumpPrintToPrinterId;
			kitchenQueue.OrderExpeditedAction = GetKitchenOrderExpeditedAction(setting.OrderExpeditedAction);
			kitchenQueue.SmsMessage = setting.SmsMessage;
			kitchenQueue.PrioritizeSubsequentItems = GetPrioritizeSubsequentItems(setting.PrioritizeSubsequentItems);
			kitchenQueue.ShowUnsentOrders = setting.ShowUnsentOrders;
			kitchenQueue.CanBumpUnsentOrders = setting.CanBumpUnsentOrders;
			kitchenQueue.DisplayOneBehind = setting.DisplayOneBehind;

			// Each format becomes a keyed child with the same Id as its source. FlashTimer goes
			// into Flash and OrderExpirationMode into Mode, so the target names differ from the
			// source names.
			foreach (var kitchenOrderFormatSetting in setting.KitchenOrderFormats)
			{
				var kitchenOrderFormat = CreateKeyedSettingsObject<KitchenOrderFormat>(kitchenOrderFormatSetting.Id, false);
				kitchenOrderFormat.Color = CreateColor(kitchenOrderFormatSetting.Color);
				kitchenOrderFormat.Flash = kitchenOrderFormatSetting.FlashTimer;
				kitchenOrderFormat.Mode = GetKitchenOrderExpirationMode(kitchenOrderFormatSetting.OrderExpirationMode);
				kitchenOrderFormat.Seconds = kitchenOrderFormatSetting.Seconds;
				kitchenQueue.KitchenOrderFormats.Add(kitchenOrderFormat);
			}

			foreach (var kitchenQueueId in setting.KitchenQueueIds)
			{
				// The referenced queue id serves both as the child's key and as its
				// KitchenQueueId. A queue linked to ids 3 and 7 gets two children, keyed 3 and 7.
				var kitchenQueueUsingThisKitchenQueue = CreateKeyedSettingsObject<KitchenQueueKitchenQueue>(kitchenQueueId, false);
				kitchenQueueUsingThisKitchenQueue.KitchenQueueId = kitchenQueueId;
				kitchenQueue.KitchenQueues.Add(kitchenQueueUsingThisKitchenQueue);
			}

			foreach (var loadBalanceOverrideSetting in setting?.LoadBalanceOverrides)
			{
				// CreateLoadBalanceOverride leaves out deleted kitchen displays and views, so only
				// live entries reach the queue.
				var loadBalanceOverride = CreateLoadBalanceOverride(loadBalanceOverrideSetting);
				kitchenQueue.LoadBalanceOverrides.Add(loadBalanceOverride);
			}

			return kitchenQueue;
		}

		#endregion

		#region CreateKitchenVideoGroup

		/// <summary>
		/// Builds a KitchenVideoGroup. The background colour goes through CreateColorNull, each
		/// queue id becomes a KitchenVideoGroupQueue keyed by that id, and each routing override is
		/// converted by CreateKitchenVideoGroupRoutingOverride. The exception that helper throws
		/// for an unknown override type propagates out of this method.
		/// </summary>
		internal KitchenVideoGroup CreateKitchenVideoGroup(Pos.VideoGroup setting)
		{
			var group = CreateNamedSettingsObject<KitchenVideoGroup>(setting);

			group.KitchenBackgroundColor = CreateColorNull(setting.KitchenBackgroundColor);

			foreach (var kitchenQueueId in setting.KitchenQueueIds)
			{
				var addKitchenQueueId = CreateKeyedSettingsObject<KitchenVideoGroupQueue>(kitchenQueueId, false);
				addKitchenQueueId.KitchenQueueId = kitchenQueueId;
				group.KitchenQueues.Add(addKitchenQueueId);
			}

			foreach (var routingOverride in setting.Overrides)
			{
				KitchenVideoGroupRoutingOverride newRoutingOverride = null;

				newRoutingOverride = CreateKitchenVideoGroupRoutingOverride(routingOverride);

				group.RoutingOverrides.Add(newRoutingOverride);
			}

			return group;
		}

		/// <summary>
		/// Picks the target override class by the exact runtime type of the source, so a class
		/// derived from one of the three handled types does not match and reaches the exception.
		/// The destination and item-group branches each copy one id, and the item branch adds one
		/// keyed child per item id. Every result then gets the same queue list, which is why that
		/// loop sits after the if chain.
		/// </summary>
		private KitchenVideoGroupRoutingOverride CreateKitchenVideoGroupRoutingOverride(Pos.VideoGroupRoutingOverride setting)
		{
			KitchenVideoGroupRoutingOverride overrideToReturn = null;
			var type = setting.GetType();
			if (type == typeof(Pos.VideoGroupDestinationOverride))
			{
				var typedOverride = CreateNamedSettingsObject<KitchenVideoGroupDestinationRoutingOverride>(setting.Id, setting.Name, false);
				overrideToReturn = typedOverride;
				typedOverride.DestinationId = ((Pos.VideoGroupDestinationOverride)setting).DestinationId;
			}
			else if (type == typeof(Pos.VideoGroupItemGroupOverride))
			{
				var typedOverride = CreateNamedSettingsObject<KitchenVideoGroupItemGroupRoutingOverride>(setting.Id, setting.Name, false);
				overrideToReturn = typedOverride;
				typedOverride.ItemGroupId = ((Pos.VideoGroupItemGroupOverride)setting).ItemGroupId;
			}
			else if (type == typeof(Pos.VideoGroupItemOverride))
			{
				// Only the item override has a child list of its own. Each child is keyed by the
				// item id and also stores it as ItemId.
				var withItems = CreateNamedSettingsObject<KitchenVideoGroupItemRoutingOverride>(setting.Id, setting.Name, false);
				overrideToReturn = withItems;

				var originalSettingAsType = (Pos.VideoGroupItemOverride)setting;
				foreach (var itemId in originalSettingAsType.ItemIds)
				{
					var item = CreateKeyedSettingsObject<KitchenVideoGroupItemRoutingOverrideItem>(itemId, false);
					item.ItemId = itemId;
					withItems.Items.Add(item);
				}
			}
			else
			{
				// Reached for any other runtime type, so overrideToReturn is never null when the
				// queue loop below runs.
				throw new Exception("Invalid VideoGroupRoutingOverride type");
			}

			// kitchen queues
			foreach (var kitchenQueueId in setting.KitchenQueueIds)
			{
				// Uses the same child type and keying as the group's own queue list in
				// CreateKitchenVideoGroup: the queue id is both the key and the KitchenQueueId.
				var queue = CreateKeyedSettingsObject<KitchenVideoGroupQueue>(kitchenQueueId, false);
				queue.KitchenQueueId = kitchenQueueId;
				overrideToReturn.KitchenQueues.Add(queue);
			}

			return overrideToReturn;
		}

		#endregion

		#region CreateKitchenView

		/// <summary>
		/// Copies a kitchen display view field by field. The edited and editing item colours use
		/// CreateColorNull and every other colour uses CreateColor. Fonts go through CreateFontInfo
		/// and the two display modes through their enum converters. There are no child lists, and
		/// QueueId is copied as is rather than through GetNullableValue.
		/// </summary>
		internal KitchenView CreateKitchenView(Pos.KitchenView setting)
		{
			var kitchenView = CreateNamedSettingsObject<KitchenView>(setting);
			kitchenView.BumpNumberColor = CreateColor(setting.BumpNumberColor);
			kitchenView.BumpNumberFont = CreateFontInfo(setting.BumpNumberFont);
			kitchenView.BumpNumberOpacity = setting.BumpNumberOpacity;
			kitchenView.ColumnCount = setting.ColumnCount;
			kitchenView.DestinationFont = CreateFontInfo(setting.DestinationFont);
			kitchenView.DisplayMode = GetKitchenDisplayMode(setting.DisplayMode);
			kitchenView.EditedItemsColor = CreateColorNull(setting.EditedItemsColor);
			kitchenView.EditingItemsColor = CreateColorNull(setting.EditingItemsColor);
			kitchenView.HeldItemColor = CreateColor(setting.HeldItemColor);
			kitchenView.ItemNameDisplayMode = GetKitchenItemNameDisplayMode(setting.ItemNameDisplayMode);
			kitchenView.ModifierItemColor = CreateColor(setting.ModifierItemColor);
			kitchenView.MustFireItems = setting.MustFireItems;
			kitchenView.OrderCardBackgroundColor = CreateColor(setting.OrderCardBackgroundColor);
			kitchenView.OrderCardBorderColor = CreateColor(setting.OrderCardBorderColor);
			kitchenView.OrderCardRecalledBorderColor = CreateColor(setting.OrderCardRecalledBorderColor);
			kitchenView.OrderItemFont = CreateFontInfo(setting.OrderItemFont);
			kitchenView.QueueId = setting.QueueId;
			kitchenView.RowCount = setting.RowCount;
			kitchenView.SentItemColor = CreateColor(setting.SentItemColor);
			kitchenView.SubsequentSendTextIndication = setting.SubsequentSendTextIndication;
			kitchenView.ShowDestinationInHeader = setting.ShowDestinationInHeader;
			kitchenView.ShowAvgTicketTimeForCurrentDayPart = setting.ShowAvgTicketTimeForCurrentDayPart;
			kitchenView.ShowEmployeeNameOnOrder = setting.ShowEmployeeNameOnOrder;
			kitchenView.ShowOrderTotal = setting.ShowOrderTotal;
			kitchenView.ShowSeatInformation = setting.ShowSeatInformation;
			kitchenView.SkipLineBetweenItems = setting.SkipLineBetweenItems;
			kitchenView.UnsentItemColor = CreateColor(setting.UnsentItemColor);
			kitchenView.ShowUnsentOrders = setting.ShowUnsentOrders;
			kitchenView.CanBumpUnsentOrders = setting.CanBumpUnsentOrders;
			kitchenView.ConsolidateLikeItems = setting.ConsolidateLikeItems;
			kitchenView.VoidedItemColor = CreateColor(setting.VoidedItemColor);

			return kitchenView;
		}

		#endregion

		#region CreateLabel

		/// <summary>
		/// Copies the label's dimensions, margin, template and paper flag directly, and converts
		/// Orientation and Type through their enum helpers.
		/// </summary>
		internal Label CreateLabel(Pos.Label setting)
		{
			var label = CreateNamedSettingsObject<Label>(setting);
			label.Height = setting.Height;
			label.Margin = setting.Margin;
			label.Orientation = GetLabelOrientation(setting.Orientation);
			label.Template = setting.Template;
			label.Type = GetLabelType(setting.Type);
			label.Width = setting.Width;
			label.UseStickyBackPaper = setting.UseStickyBackPaper;
			return label;
		}

		#endregion

		#region CreateLaborGroup

		/// <summary>
		/// Builds a labor group with one LaborGroupJob per job id, keyed by that id. JobNames is
		/// copied after the loop as a separate field and is not derived from the job list.
		/// </summary>
		internal LaborGroup CreateLaborGroup(Pos.LaborGroup setting)
		{
			var group = CreateNamedSettingsObject<LaborGroup>(setting);

			foreach (var jobId in setting.JobIds)
			{
				var job = CreateKeyedSettingsObject<LaborGroupJob>(jobId, false);
				job.JobId = jobId;
				group.Jobs.Add(job);
			}

			group.JobNames = setting.JobNames;

			return group;
		}

		#endregion

		#region CreateLaborOptions

		/// <summary>
		/// Builds the labor options as an owned object with three nested parts. Several source
		/// names differ from the target names, for example Enabled becomes IsEnabled and Paid
		/// becomes IsPaid. setting.Breaks, setting.Overtime and setting.Scheduling are all
		/// dereferenced without checks, so each must be non-null or a NullReferenceException is
		/// thrown.
		/// </summary>
		internal LaborOptions CreateLaborOptions(Pos.LaborOptions setting)
		{
			var output = CreateOwnedSettingsObject<LaborOptions>();
			// The basis date goes through GetNullableValue with default(DateTime), which is
			// DateTime.MinValue, as its second argument.
			output.BiweeklyFirstWeekBasisDate = GetNullableValue(setting.BiWeeklyFirstWeekBasisDate, default(DateTime));
			output.CompanyCode = setting.CompanyCode;
			output.DoubleTimeEarningsCode = setting.DoubletimeEarningsCode;
			output.ExportFileName = setting.ExportFileName;
			output.IsEnabled = setting.Enabled;
			output.OvertimeEarningsCode = setting.OvertimeEarningsCode;
			output.PayPeriodType = GetPayPeriodTime(setting.PayPeriodType);
			output.PrintClockIn = setting.PrintClockIn;
			output.PrintShiftEdits = setting.PrintShiftEdits;
			output.RegularTimeEarningsCode = setting.RegularTimeEarningsCode;
			output.TipsEarningsCode = setting.TipsEarningsCode;

			// Break types are added to output.Breaks.Types, which this method does not create, so
			// it must already be non-null after CreateOwnedSettingsObject. Overtime and Scheduling
			// below are instead replaced with fresh owned objects before they are filled.
			foreach (var shiftBreakType in setting.Breaks.Types)
			{
				var type = CreateNamedSettingsObject<ShiftBreakType>(shiftBreakType);
				type.EnforceMinimum = shiftBreakType.EnforceMinimum;
				type.IsPaid = shiftBreakType.Paid;
				type.MinimumMinutes = shiftBreakType.MinimumMinutes;
				output.Breaks.Types.Add(type);
			}

			// Created before the loop so the rules have a container. Each rule keeps its source Id
			// as its key.
			output.Overtime = this.CreateOwnedSettingsObject<OvertimeOptions>();
			foreach (var overtimeRule in setting.Overtime.Rules)
			{
				var newRule = CreateKeyedSettingsObject<OvertimeRule>(overtimeRule.Id, false);
				newRule.Day = overtimeRule.Day;
				newRule.Factor = overtimeRule.Factor;
				newRule.Hours = overtimeRule.Hours;
				newRule.Type = GetOvertimeRuleType(overtimeRule.Type);
				output.Overtime.Rules.Add(newRule);
			}

			// Scheduling is a flat copy of the seven clock-in and clock-out punctuality fields.
			output.Scheduling = CreateOwnedSettingsObject<SchedulingOptions>();
			output.Scheduling.EarlyClockInMinutes = setting.Scheduling.EarlyClockInMinutes;
			output.Scheduling.EarlyClockOutMinutes = setting.Scheduling.EarlyClockOutMinutes;
			output.Scheduling.EnforceClockInPunctuality = setting.Scheduling.EnforceClockInPunctuality;
			output.Scheduling.EnforceClockOutPunctuality = setting.Scheduling.EnforceClockOutPunctuality;
			output.Scheduling.LateClockInMinutes = setting.Scheduling.LateClockInMinutes;
			output.Scheduling.LateClockOutMinutes = setting.Scheduling.LateClockOutMinutes;
			output.Scheduling.UseSchedule = setting.Scheduling.UseSchedule;
			return output;
		}

		#endregion

		#region CreateLane

		/// <summary>
		/// Copies lane numbering and receipt behaviour. The default destination and the five image
		/// ids pass through GetNullableValue with 0, while the order number bounds and MaximumSize
		/// are copied directly.
		/// </summary>
		internal Lane CreateLane(Pos.Lane setting)
		{
			var lane = CreateNamedSettingsObject<Lane>(setting);
			lane.AllowDuplicateNames = setting.AllowDuplicateNames;
			lane.CloseOrderOnTender = setting.CloseOrderOnTender;
			lane.DefaultDestinationId = GetNullableValue(setting.DefaultDestinationId, 0);
			lane.DeliveryImageId = GetNullableValue(setting.DeliveryImageId, 0);
			lane.ElectronicReceiptOnClose = setting.ElectronicReceiptOnClose;
			lane.ImageId = GetNullableValue(setting.ImageId, 0);
			lane.MaximumOrderNumber = setting.MaximumOrderNumber;
			lane.MaximumSize = setting.MaximumSize;
			lane.MinimumOrderNumber = setting.MinimumOrderNumber;
			lane.OnlineOrderImageId = GetNullableValue(setting.OnlineOrderImageId, 0);
			lane.PhoneInImageId = GetNullableValue(setting.PhoneInImageId, 0);
			lane.PortalMobileImageId = GetNullableValue(setting.PortalMobileImageId, 0);
			lane.Prefix = setting.Prefix;
			lane.PrintReceiptOnClose = setting.PrintReceiptOnClose;
			lane.PromptReceiptOnClose = setting.PromptReceiptOnClose;
			lane.ShowChangeDueOnClose = setting.ShowChangeDueOnClose;

			return lane;
		}

		#endregion

		#region CreateLineDisplayOptions

		/// <summary>
		/// Wraps the line display message in a new owned options object; no other field is mapped.
		/// </summary>
		private LineDisplayOptions CreateLineDisplayOptions(Pos.LineDisplayOptions setting)
		{
			var options = CreateOwnedSettingsObject<LineDisplayOptions>();
			options.Message = setting.Message;
			return options;
		}

		#endregion

		#region CreateLoadBalanceOverride

		/// <summary>
		/// Builds one load-balance override for CreateKitchenQueue. Days go through GetDays, and
		/// the start and end times keep only their time of day, so an end of 22:15 on any date
		/// becomes a TimeSpan of 22:15. Displays and views are read from the Values of their source
		/// collections and filtered on IsDeleted. As a result, deleted entries are skipped and the
		/// IsDeleted copied onto each child is always false.
		/// </summary>
		private LoadBalanceOverride CreateLoadBalanceOverride(Pos.LoadBalanceOverride setting)
		{
			var loadBalanceOverride = CreateNamedSettingsObject<LoadBalanceOverride>(setting);
			loadBalanceOverride.AvailableSelectDays = setting.AvailableSelectDays;
			loadBalanceOverride.AvailableSelectTimes = setting.AvailableSelectTimes;
			loadBalanceOverride.DaysAvailable = GetDays(setting.DaysAvailable);
			loadBalanceOverride.EndTime = GetNullableValue(setting.EndTime.TimeOfDay, default(TimeSpan));

			foreach (var kitchenDisplay in setting.KitchenDisplays.Values.Where(i => !i.IsDeleted))
			{
				// Each display child is keyed by the source display Id and is also given that Id;
				// views below follow the same pattern.
				var display = CreateKeyedSettingsObject<KitchenTerminalDisplay>(kitchenDisplay.Id, false);
				display.Id = kitchenDisplay.Id;
				display.IsDeleted = kitchenDisplay.IsDeleted;
				loadBalanceOverride.KitchenDisplays.Add(display);
			}

			foreach (var kitchenView in setting.KitchenViews.Values.Where(i => !i.IsDeleted))
			{
				var view = CreateKeyedSettingsObject<KitchenQueueKitchenView>(kitchenView.Id, false);
				view.Id = kitchenView.Id;
				view.IsDeleted = kitchenView.IsDeleted;
				loadBalanceOverride.KitchenViews.Add(view);
			}

			// StartTime is set after the lists, but nothing above reads it, so its position does
			// not change the result.
			loadBalanceOverride.StartTime = GetNullableValue(setting.StartTime.TimeOfDay, default(TimeSpan));

			return loadBalanceOverride;
		}

		#endregion

		#region CreateLocationOptions

		/// <summary>
		/// Copies the address, contact, language and time zone fields, with latitude and longitude
		/// going through GetNullableValue with decimal.Zero. Business hours and exception dates
		/// become child objects keyed by their source Id.
		/// </summary>
		internal LocationOptions CreateLocationOptions(Pos.LocationOptions settings)
		{
			var locationOptions = CreateOwnedSettingsObject<LocationOptions>();
			locationOptions.Address1 = settings.Address1;
			locationOptions.Address2 = settings.Address2;
			locationOptions.City = settings.City;
			locationOptions.Country = settings.Country;
			locationOptions.DisplayName = settings.DisplayName;
			locationOptions.EnableVariablePin = settings.EnableVariablePin;
			locationOptions.Fax = settings.Fax;
			locationOptions.Language = GetLanguageType(settings.Language);
			locationOptions.Latitude = GetNullableValue(settings.Latitude, decimal.Zero);
			locationOptions.Longitude = GetNullableValue(settings.Longitude, decimal.Zero);
			locationOptions.Name = settings.Name;
			locationOptions.Phone = settings.Phone;
			locationOptions.State = settings.State;
			locationOptions.StoreId = settings.StoreId;
			locationOptions.TimeZoneId = settings.TimeZoneId;
			locationOptions.Zip = settings.Zip;

			foreach (var businessHourRange in settings.BusinessHours)
			{
				var range = CreateKeyedSettingsObject<BusinessHourRange>(businessHourRange.Id, false);
				// TimeOfDay drops the date part, so an open time of 09:00 on any date is stored as
				// 09:00:00. The day itself is carried separately by DayOfWeek.
				range.CloseTime = businessHourRange.CloseTime.TimeOfDay;
				range.DayOfWeek = businessHourRange.DayOfWeek;
				range.OpenTime = businessHourRange.OpenTime.TimeOfDay;
				locationOptions.BusinessHours.Add(range);
			}

			foreach (var exceptionDate in settings.ExceptionDates)
			{
				// Exception dates are named objects. Date.Date keeps only the calendar day with
				// the time zeroed, while open and close keep only the time, so each source
				// DateTime is split into a day and times.
				var newExceptionDate = CreateNamedSettingsObject<ExceptionDate>(exceptionDate);
				newExceptionDate.CloseTime = exceptionDate.CloseTime.TimeOfDay;
				newExceptionDate.Date = exceptionDate.Date.Date;
				newExceptionDate.IsOpen = exceptionDate.IsOpen;
				newExceptionDate.OpenTime = exceptionDate.OpenTime.TimeOfDay;
				locationOptions.ExceptionDates.Add(newExceptionDate);
			}

			return locationOptions;
		}

		#endregion

		#region CreateLoyaltyAdjustmentReason

		/// <summary>
		/// A loyalty adjustment reason carries nothing beyond what CreateNamedSettingsObject sets,
		/// so the created object is returned as is.
		/// </summary>
		internal LoyaltyAdjustmentReason CreateLoyaltyAdjustmentReason(Pos.LoyaltyAdjustmentReason setting)
		{
			return this.CreateNamedSettingsObject<LoyaltyAdjustmentReason>(setting);
		}

		#endregion

		#region CreateLoyaltyCard

		/// <summary>
		/// Builds a loyalty card with three child lists: discounts keyed by the discount id, and
		/// number ranges and plans keyed by their own source Id. AccountLength maps to NumberLength
		/// and Active to IsActive. The welcome message is built by CreateGuestCheckMessage with
		/// GuestCheckMessage as its type argument.
		/// </summary>
		internal LoyaltyCard CreateLoyaltyCard(Pos.LoyaltyCard setting)
		{
			var card = CreateNamedSettingsObject<LoyaltyCard>(setting);
			card.ApprovalNeeded = setting.ApprovalNeeded;
			card.Description = setting.Description;
			card.DiscountExpirationDays = setting.DiscountExpirationDays;
			card.DiscountsRequireRegistration = setting.DiscountsRequireRegistration;
			card.EnrollCardItemId = GetNullableValue(setting.EnrollCardItemId, 0);
			card.ExpirationDays = setting.ExpirationDays;
			card.ImageId = GetNullableValue(setting.ImageId, 0);
			card.IsActive = setting.Active;
			card.NumberLength = setting.AccountLength;
			card.Prefix = setting.Prefix;
			card.RenewCardItemId = GetNullableValue(setting.RenewCardItemId, 0);
			card.RequireSwipeToAssociateAccount = setting.RequireSwipeToAssociateAccount;
			card.WelcomeMessage = this.CreateGuestCheckMessage<GuestCheckMessage>(setting.WelcomeMessage);
			card.WelcomeSurveyId = GetNullableValue(setting.WelcomeSurveyId, 0);

			foreach (var discountId in setting.DiscountIds)
			{
				var discount = CreateKeyedSettingsObject<LoyaltyCardDiscount>(discountId, false);
				discount.DiscountId = discountId;
				card.Discounts.Add(discount);
			}

			foreach (var accountRange in setting.AccountRanges)
			{
				// Bottom and Top are copied unchanged as the bounds of one card number range.
				var range = this.CreateKeyedSettingsObject<LoyaltyCardNumberRange>(accountRange.Id, false);
				range.Bottom = accountRange.Bottom;
				range.Top = accountRange.Top;
				card.NumberRanges.Add(range);
			}

			foreach (var plan in setting.Plans)
			{
				var cardPlan = CreateKeyedSettingsObject<LoyaltyCardPlan>(plan.Id, false);
				cardPlan.LoyaltyPlanId = plan.LoyaltyPlanId;
				cardPlan.NewCardValue = plan.NewCardValue;
				card.Plans.Add(cardPlan);
			}

			return card;
		}

		#endregion

		#region CreateLoyaltyEvent

		/// <summary>
		/// Builds a loyalty event. The optional day and visit limits go through GetNullableValue
		/// with (short)0 to match their short targets, ids go through it with 0, and
		/// CheckForDuplicates with false. The registration status, offset type and trigger are
		/// converted through their enum helpers.
		/// </summary>
		internal LoyaltyEvent CreateLoyaltyEvent(Pos.LoyaltyEvent setting)
		{
			var loyaltyEvent = CreateNamedSettingsObject<LoyaltyEvent>(setting);
			loyaltyEvent.AddValue = setting.AddValue;
			loyaltyEvent.CheckForDuplicates = GetNullableValue(setting.CheckForDuplicates, false);
			loyaltyEvent.CustomerRegistrationStatus = GetLoyaltyEventCustomerRegistrationStatus(setting.CustomerRegistrationStatus);
			loyaltyEvent.DaysSinceLastVisitMaximum = GetNullableValue(setting.DaysSinceLastVisitMax, (short)0);
			loyaltyEvent.DaysSinceLastVisitMinimum = GetNullableValue(setting.DaysSinceLastVisitMin, (short)0);
			loyaltyEvent.DuplicateEmailTemplateId = GetNullableValue(setting.DuplicateEmailTemplateId, 0);
			loyaltyEvent.EmailTemplateId = GetNullableValue(setting.EmailTemplateId, 0);
			loyaltyEvent.IsActive = setting.Active;
			loyaltyEvent.LimitByDaysSinceLastVisit = setting.LimitByDaysSinceLastVisit;
			loyaltyEvent.LimitByItemsOrdered = setting.LimitByItemsOrdered;
			loyaltyEvent.LimitByLoyaltyCard = setting.LimitByLoyaltyCard;
			loyaltyEvent.LoyaltyPlanId = GetNullableValue(setting.LoyaltyPlanId, 0);
			loyaltyEvent.LimitByVisitCount = setting.LimitByVisitCount;
			loyaltyEvent.LoyaltyRewardId = GetNullableValue(setting.LoyaltyRewardId, 0);
			loyaltyEvent.Offset = setting.Offset;
			loyaltyEvent.OffsetType = GetLoyaltyEventOffsetType(setting.OffsetType);
			loyaltyEvent.Trigger = GetLoyaltyEventTrigger(setting.Trigger);
			loyaltyEvent.Value = setting.Value;
			loyaltyEvent.VisitCountMaximum = GetNullableValue(setting.VisitCountMax, (short)0);
			loyaltyEvent.VisitCountMinimum = GetNullableValue(setting.VisitCountMin, (short)0);

			// LoyaltyCards is replaced with a new list only when there is at least one card id.
			// With none, the property keeps the value it had after CreateNamedSettingsObject.
			if (setting.LoyaltyCardIds.Count > 0)
			{
				loyaltyEvent.LoyaltyCards = new List<LoyaltyEventLoyaltyCard>();
				foreach (var loyaltyCardId in setting.LoyaltyCardIds)
				{
					var loyaltyCard = CreateKeyedSettingsObject<LoyaltyEventLoyaltyCard>(loyaltyCardId, false);
					loyaltyCard.LoyaltyCardId = loyaltyCardId;
					loyaltyEvent.LoyaltyCards.Add(loyaltyCard);
				}
			}

			// Follows the same rule as the card list: OrderItems is replaced only when there is at
			// least one item id. Each child is keyed by the item id and also stores it as ItemId.
			if (setting.OrderItemIds.Count > 0)
			{
				loyaltyEvent.OrderItems = new List<LoyaltyEventItem>();
				foreach (var itemId in setting.OrderItemIds)
				{
					var item = CreateKeyedSettingsObject<LoyaltyEventItem>(itemId, false);
					item.ItemId = itemId;
					loyaltyEvent.OrderItems.Add(item);
				}
			}

			return loyaltyEvent;
		}

		#endregion

		#region CreateLoyaltyPlan

		/// <summary>
		/// Chooses the concrete plan class from setting.Type. Item and point plans cast the source
		/// to the matching POS subtype and fill their extra fields, while currency and frequency
		/// plans have no extra step here. SetLoyaltyPlanProperties then runs for every case that
		/// does not throw, so the shared fields are applied after the type-specific ones.
		/// </summary>
		internal LoyaltyPlan CreateLoyaltyPlan(Pos.LoyaltyPlan setting)
		{
			LoyaltyPlan plan = null;

			switch (setting.Type)
			{
				case Pos.PlanType.Currency:
					plan = CreateNamedSettingsObject<CurrencyPlan>(setting);
					break;
				case Pos.PlanType.Frequency:
					plan = CreateNamedSettingsObject<FrequencyPlan>(setting);
					break;
				case Pos.PlanType.Item:
					var itemPlan = CreateNamedSettingsObject<ItemPlan>(setting);
					// An explicit cast, which throws if Type says Item but the runtime object is
					// not a Pos.ItemPlan; the point case below works the same way.
					SetItemPlanProperties(itemPlan, (Pos.ItemPlan)setting);
					plan = itemPlan;
					break;
				case Pos.PlanType.Point:
					var pointPlan = CreateNamedSettingsObject<PointPlan>(setting);
					SetPointPlanProperties(pointPlan, (Pos.PointPlan)setting);
					plan = pointPlan;
					break;
				default:
					// Any Type value outside the four cases throws the exception built by
					// MapperUtilities.CreateInvalidEnumValueException.
					throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
			}

			SetLoyaltyPlanProperties(plan, setting);

			return plan;
		}

		#endregion

		#region CreateLoyaltyReward

		/// <summary>
		/// Follows the same pattern as CreateLoyaltyPlan. The reward Type picks the concrete class,
		/// and discount, gift card and promotion rewards get their extra fields from the cast
		/// source. SetLoyaltyRewardProperties then applies the shared fields. Voucher rewards have
		/// no type-specific step.
		/// </summary>
		internal LoyaltyReward CreateLoyaltyReward(Pos.LoyaltyReward setting)
		{
			LoyaltyReward reward = null;

			switch (setting.Type)
			{
				case Pos.RewardType.Discount:
					var discountReward = CreateNamedSettingsObject<DiscountReward>(setting);
					SetDiscountRewardProperties(discountReward, (Pos.DiscountReward)setting);
					reward = discountReward;
					break;
				case Pos.RewardType.GiftCard:
					var giftCardReward = CreateNamedSettingsObject<GiftCardReward>(setting);
					// The GiftCard case casts to Pos.AddValueReward, so the source object for this
					// Type must be of that class or the cast throws.
					SetGiftCardRewardProperties(giftCardReward, (Pos.AddValueReward)setting);
					reward = giftCardReward;
					break;
				case Pos.RewardType.Promotion:
					var promotionReward = CreateNamedSettingsObject<PromotionReward>(setting);
					SetPromotionRewardProperties(promotionReward, (Pos.PromotionReward)setting);
					reward = promotionReward;
					break;
				case Pos.RewardType.Voucher:
					reward = CreateNamedSettingsObject<VoucherReward>(setting);
					break;
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
			}

			SetLoyaltyRewardProperties(reward, setting);

			return reward;
		}

		#endregion

		#region CreateMarketingCampaign

		/// <summary>
		/// Copies only Cost, and Active as IsActive, beyond the fields the named-object factory
		/// sets.
		/// </summary>
		internal MarketingCampaign CreateMarketingCampaign(Pos.MarketingCampaign setting)
		{
			var marketingCampaign = CreateNamedSettingsObject<MarketingCampaign>(setting);
			marketingCampaign.Cost = setting.Cost;
			marketingCampaign.IsActive = setting.Active;
			return marketingCampaign;
		}

		#endregion

		#region CreateMenu

		/// <summary>
		/// Builds a menu. ColumnCount and RowCount go through GetNullableValue with (byte)0 to
		/// match their byte targets. Categories is always replaced with a new list, even for an
		/// empty source, unlike the count checks in CreateLoyaltyEvent and CreateMenuItem.
		/// </summary>
		internal Menu CreateMenu(Pos.Menu setting)
		{
			var menu = CreateNamedSettingsObject<Menu>(setting);
			menu.ColumnCount = GetNullableValue(setting.ColumnCount, (byte)0);
			menu.DisplayMode = GetMenuDisplayMode(setting.DisplayMode);
			menu.HideUnavailableItems = setting.HideUnavailableItems;
			menu.RowCount = GetNullableValue(setting.RowCount, (byte)0);

			menu.Categories = new List<MenuMenuCategory>();
			foreach (var category in setting.Categories)
			{
				// Each link is keyed by its own Id, while MenuCategoryId holds the category it
				// points to, so the link's key and its target are separate values.
				var menuCategory = CreateKeyedSettingsObject<MenuMenuCategory>(category.Id, false);
				menuCategory.MenuCategoryId = category.MenuCategoryId;
				menuCategory.Position = category.Position;
				menu.Categories.Add(menuCategory);
			}

			return menu;
		}

		#endregion

		#region CreateMenuCategory

		/// <summary>
		/// Builds a menu category with one MenuCategoryMenuItem per source item, keyed by the
		/// item's own Id and keeping its MenuItemId and Position.
		/// </summary>
		internal MenuCategory CreateMenuCategory(Pos.MenuCategory setting)
		{
			var menuCategory = CreateNamedSettingsObject<MenuCategory>(setting);
			menuCategory.Description = setting.Description;

			foreach (var menuItem in setting.Items)
			{
				var addMenuItem = CreateKeyedSettingsObject<MenuCategoryMenuItem>(menuItem.Id, false);
				addMenuItem.MenuItemId = menuItem.MenuItemId;
				addMenuItem.Position = menuItem.Position;
				menuCategory.Items.Add(addMenuItem);
			}

			return menuCategory;
		}

		#endregion

		#region CreateMenuItem

		/// <summary>
		/// Builds a menu item. The image id goes through GetNullableValue with 0 and the price with
		/// decimal.Zero, and the modifier and price methods go through enum converters. Item
		/// options are always added to the existing ItemOptions list, while ModifierGroups gets a
		/// new list only when the source has at least one group.
		/// </summary>
		internal MenuItem CreateMenuItem(Pos.MenuItem setting)
		{
			var menuItem = CreateNamedSettingsObject<MenuItem>(setting);
			menuItem.Description = setting.Description;
			menuItem.ImageId = GetNullableValue(setting.ImageId, 0);
			menuItem.ItemId = setting.ItemId;
			menuItem.ModifierMethod = GetMenuItemModifierMethod(setting.ModifierMethod);
			menuItem.Price = GetNullableValue(setting.Price, decimal.Zero);
			menuItem.PriceMethod = GetMenuItemPriceMethod(setting.PriceMethod);

			foreach (var itemOption in setting.ItemOptions)
			{
				// Each option is keyed by its own Id and keeps its display name, target ItemId and
				// Position.
				var addItemOption = CreateKeyedSettingsObject<MenuItemOption>(itemOption.Id, false);
				addItemOption.DisplayName = itemOption.DisplayName;
				addItemOption.ItemId = itemOption.ItemId;
				addItemOption.Position = itemOption.Position;
				menuItem.ItemOptions.Add(addItemOption);
			}

			if (setting.ModifierGroups.Count > 0)
			{
				menuItem.ModifierGroups = new List<MenuItemModifierGroup>();
				foreach (var modifierGroup in setting.ModifierGroups)
				{
					var addModifierGroup = CreateKeyedSettingsObject<MenuItemModifierGroup>(modifierGroup.Id, false);
					addModifierGroup.ModifierGroupId = modifierGroup.ModifierGroupId;
					addModifierGroup.Position = modifierGroup.Position;
					menuItem.ModifierGroups.Add(addModifierGroup);
				}
			}

			return menuItem;
		}

		#endregion

		#region CreateModifierCode

		/// <summary>
		/// Copies a modifier code, converting AppliesTo, ChargeType and Type through three separate
		/// enum helpers and mapping Active to IsActive.
		/// </summary>
		internal ModifierCode CreateModifierCode(Pos.ModifierCode setting)
		{
			var modifierCode = CreateNamedSettingsObject<ModifierCode>(setting);
			modifierCode.Abbreviation = setting.Abbreviation;
			modifierCode.AppliesTo = GetModifierCodeIngredientType(setting.AppliesTo);
			modifierCode.ChargeType = GetModifierCodeChargeType(setting.ChargeType);
			modifierCode.IsActive = setting.Active;
			modifierCode.Type = GetModifierCodeType(setting.Type);
			return modifierCode;
		}

		#endregion
	}
}
