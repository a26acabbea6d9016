/*
 * Converts a location's settings, as read in from the Settings namespace model, into the Pos
 * objects that the point of sale uses, with one Create method for each type. The methods build a
 * new target object on each call, copy fields across, and call each other for nested parts; for
 * example, CreateDestination goes to CreateDeliveryZone, which in turn goes to
 * CreateGeoCoordinate. Types with a shared base are started through CreateSettingsObjectBase and
 * then given their own fields. Child lists go through ProcessChildList, either with a selector
 * that picks one value per row or with a factory that builds one object per row. Nullable source
 * values fall back to defaults such as 0 or Guid.Empty, and colors go through CreateColorInfo. The
 * methods shown use no fields, so their results depend only on the argument passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Credit.Core;
using Syrator.Foundation;
using Reading = Pos;

 namespace Pos.Settings.Translation.Settings
{
    using Pos;
    public static partial class NodeToLocationSettingsMapper
    {
        /// <summary>
        /// Builds a kitchen view condition by its Type. The concrete class is chosen first, because
        /// IsActive and the colors can only be set on an object that exists.
        /// </summary>
        internal static KitchenViewCondition CreateKitchenViewCondition(Reading.Settings.KitchenViewCondition setting)
        {
            KitchenViewCondition condition;

            // Only two Type values are mapped. Any other value throws ArgumentException, and no
            // partly built condition is returned.
            switch (setting.Type)
            {
                case Reading.Settings.KitchenConditions.FirstVehicleOutOfOrder:
                    condition = new Pos.FirstVehicleOutOfOrderCondition();
                    break;
                case Reading.Settings.KitchenConditions.AdditionalVehiclesOutOfOrder:
                    condition = new Pos.AdditionalVehiclesOutOfOrderCondition();
                    break;
                default:
                    throw new ArgumentException("Invalid Condition Type");
            }

            // This runs after the switch, so it applies the same way to both condition classes.
            condition.IsActive = setting.IsActive;
            SetKitchenViewConditionColors(condition, setting);

            return condition;
        }

        /// <summary>
        /// Overwrites all eleven color properties of an existing condition. Each one goes through
        /// CreateColorInfo, so a missing source color becomes opaque black instead of null; a null
        /// color becomes ColorInfo(255, 0, 0, 0).
        /// </summary>
        internal static void SetKitchenViewConditionColors(Pos.KitchenViewCondition condition, Reading.Settings.KitchenViewCondition setting)
        {
            condition.BumpNumberColor = CreateColorInfo(setting.BumpNumberColor);
            condition.EditedItemsColor = CreateColorInfo(setting.EditedItemsColor);
            condition.EditingItemsColor = CreateColorInfo(setting.EditingItemsColor);
            condition.HeldItemColor = CreateColorInfo(setting.HeldItemColor);
            condition.ModifierItemColor = CreateColorInfo(setting.ModifierItemColor);
            condition.OrderCardBackgroundColor = CreateColorInfo(setting.OrderCardBackgroundColor);
            condition.OrderCardBorderColor = CreateColorInfo(setting.OrderCardBorderColor);
            condition.OrderCardRecalledBorderColor = CreateColorInfo(setting.OrderCardRecalledBorderColor);
            condition.SentItemColor = CreateColorInfo(setting.SentItemColor);
            condition.UnsentItemColor = CreateColorInfo(setting.UnsentItemColor);
            condition.VoidedItemColor = CreateColorInfo(setting.VoidedItemColor);
        }

        /// <summary>
        /// Builds the accounting options. The five nested option groups are each built by their own
        /// Create helper, and the flags and FirstDayOfWeek are copied as they are.
        /// </summary>
        public static AccountingOptions CreateAccountingOptions(Reading.Settings.AccountingOptions setting)
        {
            return new Pos.AccountingOptions
            {
                AllowCashDrawerReassignment = setting.AllowCashDrawerReassignment,
                AllowCashDrawerUnassignment = setting.AllowCashDrawerUnassignment,
                FirstDayOfWeek = setting.FirstDayOfWeek,
                DrawerCheckout = CreateDrawerCheckoutOptions(setting.DrawerCheckout),
                GLExport = CreateGLExportOptions(setting.GLExport),
                GuestCount = CreateGuestCountOptions(setting.GuestCount),
                Reporting = CreateReportingOptions(setting.Reporting),
                Royalty = CreateRoyaltyOptions(setting.Royalty),
                AdvancedCashManagement = setting.AdvancedCashManagement,
            };
        }

        /// <summary>
        /// Copies the connection fields one to one. The values are not checked or changed.
        /// </summary>
        internal static BeanstalkOptions CreateBeanstalkOptions(Reading.Settings.BeanstalkOptions setting)
        {
            return new Pos.BeanstalkOptions
            {
                ApiUrl = setting.ApiUrl,
                IsEnabled = setting.IsEnabled,
                Password = setting.Password,
                Port = setting.Port,
                Username = setting.Username
            };
        }

        /// <summary>
        /// Brand has no fields of its own beyond what CreateSettingsObjectBase sets, so that result
        /// is returned directly.
        /// </summary>
        internal static Pos.Brand CreateBrand(Reading.Settings.Brand setting)
        {
            return CreateSettingsObjectBase<Pos.Brand>(setting);
        }

        /// <summary>
        /// The open and close times pass through GetDateTime, the same conversion used for charity,
        /// discount and exception-date times.
        /// </summary>
        private static Pos.BusinessHourRange CreateBusinessHourRange(Reading.Settings.BusinessHourRange setting)
        {
            return new Pos.BusinessHourRange
            {
                CloseTime = GetDateTime(setting.CloseTime),
                DayOfWeek = setting.DayOfWeek,
                Id = setting.Id,
                OpenTime = GetDateTime(setting.OpenTime),
            };
        }

        private static CallerIdOptions CreateCallerIdOptions(Reading.Settings.CallerIdOptions setting)
        {
            // A null ComPort becomes 0 and a null TerminalId becomes byte 0, because the target
            // properties are not nullable. The two enum-like fields are translated by their own
            // Get helpers.
            return new Pos.CallerIdOptions
            {
                ComPort = setting.ComPort ?? default(int),
                InterfaceType = GetCallerIdInterfaceType(setting.InterfaceType),
                Model = GetCallerIdModel(setting.Model),
                ReverseCallerName = setting.ReverseCallerName,
                TerminalId = setting.TerminalId ?? default(byte),
            };
        }

        /// <summary>
        /// Copies a Givex number range, with Bottom and Top kept as they are. Nothing here checks
        /// that Bottom is at most Top.
        /// </summary>
        private static GivexCardNumberRange CreateCardNumberRange(Reading.Settings.GivexCardNumberRange setting)
        {
            return new Pos.GivexCardNumberRange
            {
                Bottom = setting.Bottom,
                Id = setting.Id,
                Top = setting.Top,
            };
        }

        /// <summary>
        /// Same shape as the Givex range, but it builds the SVS range type.
        /// </summary>
        private static SVSCardNumberRange CreateSVSCardNumberRange(Reading.Settings.SVSCardNumberRange setting)
        {
            return new Pos.SVSCardNumberRange
            {
                Bottom = setting.Bottom,
                Id = setting.Id,
                Top = setting.Top,
            };
        }

        /// <summary>
        /// Starts from CreateSettingsObjectBase, then copies the drawer fields. Some fields change
        /// name on the way: Path becomes LogicalName, ComPort becomes PortNumber and IsPublic
        /// becomes Public.
        /// </summary>
        internal static Pos.CashDrawer CreateCashDrawer(Reading.Settings.CashDrawer setting)
        {
            var drawer = CreateSettingsObjectBase<Pos.CashDrawer>(setting);

            drawer.AttemptsAllowed = setting.AttemptsAllowed;
            drawer.DefaultBank = setting.DefaultBank;
            drawer.DrawerNumber = setting.DrawerNumber;
            drawer.IsCompulsory = setting.IsCompulsory;
            drawer.LogicalName = setting.Path;
            drawer.OpenStatusPhase = GetCashDrawerOpenStatusPhase(setting.OpenStatusPhase);
            // A null port or printer id becomes 0 in the target.
            drawer.PortNumber = setting.ComPort ?? default(Int32);
            drawer.PrinterId = setting.PrinterId ?? default(int);
            drawer.Public = setting.IsPublic;
            drawer.TerminalId = setting.TerminalId;
            // The drawer type is translated by the shared SettingsEnumMapper instead of a local
            // Get helper.
            drawer.Type = SettingsEnumMapper.GetCashDrawerType(setting.Type);

            // The cash-limit warning fields are copied as they are, next to the enable flag.
            drawer.CashLimitWarningEnabled = setting.CashLimitWarningEnabled;
            drawer.CashInDrawerLimit = setting.CashInDrawerLimit;
            drawer.TransactionFrequency = setting.TransactionFrequency;

            return drawer;
        }

        /// <summary>
        /// Maps a charity. The date and time bounds pass through GetDate and GetDateTime, and the
        /// Days value goes through SettingsEnumMapper.GetDays.
        /// </summary>
        internal static Pos.Charity CreateCharity(Reading.Settings.Charity setting)
        {
            var charity = CreateSettingsObjectBase<Pos.Charity>(setting);

            charity.AutomaticallyApply = setting.AutomaticallyApply;
            charity.Days = SettingsEnumMapper.GetDays(setting.Days);
            charity.EndDate = GetDate(setting.EndDate);
            charity.EndTime = GetDateTime(setting.EndTime);
            charity.EnforceDateRange = setting.EnforceDateRange;
            charity.EnforceDays = setting.EnforceDays;
            charity.EnforceMaximumPerOrder = setting.EnforceMaximumPerOrder;
            charity.EnforceTimeRange = setting.EnforceTimeRange;
            charity.IsActive = setting.IsActive;
            // Reduces each charity item row to its ItemId, so the target keeps only the list of
            // ids.
            charity.ItemIds = ProcessChildList<IdList, int, CharityItem>(setting.Items, i => i.ItemId);
            // A null MaximumPerOrder becomes 0. EnforceMaximumPerOrder is copied separately,
            // above.
            charity.MaximumPerOrder = setting.MaximumPerOrder ?? default(int);
            charity.NonRevenueItemId = setting.NonRevenueItemId;
            charity.Percent = setting.Percent;
            charity.RoundUp = setting.RoundUp;
            charity.StartDate = GetDate(setting.StartDate);
            charity.StartTime = GetDateTime(setting.StartTime);

            return charity;
        }

        /// <summary>
        /// Like CreateBrand, this needs only the base construction.
        /// </summary>
        internal static ChildPrice CreateChildPrice(Reading.Settings.ChildPrice setting)
        {
            return CreateSettingsObjectBase<Pos.ChildPrice>(setting);
        }

        /// <summary>
        /// Unlike CreateColorInfo, this keeps a missing color as null, so callers can tell "no
        /// color set" apart from black.
        /// </summary>
        internal static ColorInfo CreateColorInfoNull(Color color)
        {
            if (color == null)
                return null;
            else
                return CreateColorInfo(color);
        }

        /// <summary>
        /// Each missing part takes a default: alpha falls back to 255 and the color channels fall
        /// back to 0. A null color therefore gives opaque black, ColorInfo(255, 0, 0, 0), while a
        /// color with A=128, R=10, G=20, B=30 keeps those values.
        /// </summary>
        internal static ColorInfo CreateColorInfo(Color color)
        {
            return new ColorInfo(color?.A ?? (byte)255, color?.R ?? default(byte), color?.G ?? default(byte), color?.B ?? default(byte));
        }

        /// <summary>
        /// Builds a combo component and maps its items one by one through CreateComboItem.
        /// IsPrimary is stored as Primary.
        /// </summary>
        private static Pos.ComboComponent CreateComboComponent(Reading.Settings.ComboComponent setting)
        {
            return new Pos.ComboComponent
            {
                Id = setting.Id,
                Items = ProcessChildList<Pos.ComboItems, Pos.ComboItem, Reading.Settings.ComboItem>(setting.Items, CreateComboItem),
                Name = setting.Name,
                Primary = setting.IsPrimary
            };
        }

        /// <summary>
        /// Copies only the row Id and the ItemId it points to.
        /// </summary>
        private static Pos.ComboItem CreateComboItem(Reading.Settings.ComboItem setting)
        {
            return new Pos.ComboItem
            {
                Id = setting.Id,
                ItemId = setting.ItemId
            };
        }

        /// <summary>
        /// Maps a customer attribute. Its allowed values are flattened to a plain list of strings
        /// by taking each row's Value.
        /// </summary>
        public static CustomerAttribute CreateCustomerAttribute(Reading.Settings.CustomerAttribute setting)
        {
            var attribute = CreateSettingsObjectBase<Pos.CustomerAttribute>(setting);

            attribute.Prompt = setting.Prompt;
            attribute.Type = GetCustomerAttributeType(setting.Type);
            attribute.ValidationExpression = setting.ValidationExpression;
            attribute.Values = ProcessChildList<List<string>, string, Pos.Settings.CustomerAttributeValue>(setting.Values, i => i.Value);

            return attribute;
        }

        /// <summary>
        /// The type is translated by GetCustomerDefaultType, and Value is copied as it is.
        /// </summary>
        private static CustomerDefault CreateCustomerDefault(Reading.Settings.CustomerDefault setting)
        {
            return new Pos.CustomerDefault
            {
                Type = GetCustomerDefaultType(setting.Type),
                Value = setting.Value
            };
        }

        /// <summary>
        /// Maps the graphical and line display settings, each through its own helper.
        /// </summary>
        internal static CustomerDisplayOptions CreateCustomerDisplayOptions(Reading.Settings.CustomerDisplayOptions setting)
        {
            return new Pos.CustomerDisplayOptions
            {
                Graphical = CreateGraphicalDisplayOptions(setting.Graphical),
                Line = CreateLineDisplayOptions(setting.Line)
            };
        }

        internal static CustomerOptions CreateCustomerOptions(Reading.Settings.CustomerOptions setting)
        {
            // The Defaults initializer has no "new", so it sets members on the Defaults object
            // that the CustomerOptions constructor already created. setting.Defaults must not be
            // null, or reading its properties throws.
            return new Pos.CustomerOptions()
            {
                Defaults = {
                    AreaCode = CreateCustomerDefault(setting.Defaults.AreaCode),
                    City = CreateCustomerDefault(setting.Defaults.City),
                    State = CreateCustomerDefault(setting.Defaults.State),
                    Zip = CreateCustomerDefault(setting.Defaults.Zip)
                }
            };
        }

        internal static CustomerPortalOptions CreateCustomerPortalOptions(Reading.Settings.CustomerPortalOptions setting)
        {
            // Each nullable web content id falls back to Guid.Empty. ResetPasswordEmailTemplateId
            // has no fallback and is assigned as it is.
            return new Pos.CustomerPortalOptions
            {
                CssWebContentId = setting.CssWebContentId ?? Guid.Empty,
                DefaultMarketingOptions = GetDefaultMarketingOptions(setting.DefaultMarketingOptions),
                FooterWebContentId = setting.FooterWebContentId ?? Guid.Empty,
                HeaderWebContentId = setting.HeaderWebContentId ?? Guid.Empty,
                HoursOfOperationWebContentId = setting.HoursOfOperationWebContentId ?? Guid.Empty,
                PrivacyPolicyWebContentId = setting.PrivacyPolicyWebContentId ?? Guid.Empty,
                RefundPolicyWebContentId = setting.RefundPolicyWebContentId ?? Guid.Empty,
                ResetPasswordEmailTemplateId = setting.ResetPasswordEmailTemplateId,
                TermsOfUseWebContentId = setting.TermsOfUseWebContentId ?? Guid.Empty,
            };
        }

        /// <summary>
        /// Passes both nullable bounds to MapperUtilities.CreateDateRange unchanged.
        /// </summary>
        private static DateRange CreateDateRange(DateTime? fromDate, DateTime? toDate)
        {
            return MapperUtilities.CreateDateRange(fromDate, toDate);
        }

        /// <summary>
        /// Only StartTime is added on top of the base fields.
        /// </summary>
        internal static DayPart CreateDayPart(Reading.Settings.DayPart setting)
        {
            var dayPart = CreateSettingsObjectBase<Pos.DayPart>(setting);

            dayPart.StartTime = GetDateTime(setting.StartTime);

            return dayPart;
        }

        /// <summary>
        /// Builds a delivery zone and maps each stored coordinate to a GeoCoordinate through
        /// CreateGeoCoordinate. SurchargeId is then copied across.
        /// </summary>
        private static Pos.GeoCoding.DeliveryZone CreateDeliveryZone(DestinationDeliveryZone setting)
        {
            var zone = CreateSettingsObjectBase<Pos.GeoCoding.DeliveryZone>(setting);

            zone.Coordinates = ProcessChildList<List<Pos.GeoCoding.GeoCoordinate>, Pos.GeoCoding.GeoCoordinate, DestinationDeliveryZoneCoordinate>(setting.Coordinates, CreateGeoCoordinate);
            zone.SurchargeId = setting.SurchargeId;

            return zone;
        }

        /// <summary>
        /// Needs only the base construction.
        /// </summary>
        internal static DepositType CreateDepositType(Reading.Settings.DepositType setting)
        {
            return CreateSettingsObjectBase<Pos.DepositType>(setting);
        }

        /// <summary>
        /// Maps a destination. The flags and texts are copied across, the nullable numbers fall
        /// back to defaults, and the zone and postal code lists are built last.
        /// </summary>
        public static Pos.Destination CreateDestination(Reading.Settings.Destination setting)
        {
            var destination = CreateSettingsObjectBase<Pos.Destination>(setting);

            destination.Active = setting.IsActive;
            destination.AllItems = setting.AllItems;
            destination.AutoCloseFutureOrders = setting.AutoCloseFutureOrders;
            destination.AutoPrintCreditVouchers = setting.AutoPrintCreditVouchers;
            // The source AutoPrintType is translated and stored in a target property named
            // AutoPrintFutureOrders.
            destination.AutoPrintFutureOrders = GetAutoPrintType(setting.AutoPrintType);
            // Null values for the printer id, delivery minutes and order minimum become 0 in the
            // target.
            destination.AutoPrintPrinterId = setting.AutoPrintPrinterId ?? default(Int32);
            destination.DeliveryMinutes = setting.DeliveryMinutes ?? default(Int32);
            destination.Description = setting.Description;
            destination.Indicator = setting.Indicator;
            destination.IsDelivery = setting.IsDelivery;
            destination.KitchenChitHeader = setting.KitchenChitHeader;
            destination.KitchenDescription = setting.KitchenDescription;
            // A missing color here becomes opaque black, because this calls CreateColorInfo and
            // not CreateColorInfoNull.
            destination.KitchenVideoColor = CreateColorInfo(setting.KitchenVideoColor);
            destination.LimitByDeliveryZone = setting.LimitByDeliveryZone;
            destination.LimitByPostalCode = setting.LimitByPostalCode;
            destination.OrderMinimum = setting.OrderMinimum ?? default(decimal);
            destination.PartyLabelOverride = setting.PartyLabelOverride;
            destination.PromptOrderConfirmationDisplay = setting.PromptOrderConfirmationDisplay;
            destination.SeatLabelOverride = setting.SeatLabelOverride;
            destination.SuppressBarcode = setting.SuppressBarcode;
            destination.TipAndSignatureDialogEnabled = setting.TipAndSignatureDialogEnabled;

            // This is the only ProcessChildList call here that passes a third argument, true. Each
            // zone is built through CreateDeliveryZone, which maps that zone's coordinates in
            // turn.
            destination.ValidDeliveryZones = ProcessChildList<List<Pos.GeoCoding.DeliveryZone>, Pos.GeoCoding.DeliveryZone, DestinationDeliveryZone>(setting.ValidDeliveryZones, CreateDeliveryZone, true);
            // Postal code rows are reduced to their PostalCode strings.
            destination.ValidPostalCodes = ProcessChildList<List<string>, string, DestinationPostalCode>(setting.ValidPostalCodes, i => i.PostalCode);

            return destination;
        }

        /// <summary>
        /// Maps a discount field by field. The schedule fields pass through GetDate, GetDateTime
        /// and GetDays, and the Granularity and Type values go through SettingsEnumMapper.
        /// </summary>
        public static Discount CreateDiscount(Reading.Settings.Discount setting)
        {
            var discount = CreateSettingsObjectBase<Pos.Discount>(setting);

            discount.AllowLaterDiscounts = setting.AllowLaterDiscounts;
            discount.AllowPriorDiscounts = setting.AllowPriorDiscounts;
            // The source AlternateId is stored in the target as ExternalId.
            discount.ExternalId = setting.AlternateId;
            discount.ApprovalNeeded = setting.ApprovalNeeded;
            discount.Days = SettingsEnumMapper.GetDays(setting.Days);
            discount.DiscountedItemsEligible = setting.DiscountedItemsEligible;
            // Eligible item groups are reduced to a list of their ItemGroupId values.
            discount.EligibleItemGroupIds = ProcessChildList<IdList, int, DiscountEligibleItemGroup>(setting.EligibleItemGroups, i => i.ItemGroupId);
            discount.EligibleItemId = setting.EligibleItemId ?? default(Int32);
            discount.EndDate = GetDate(setting.EndDate);
            discount.EndTime = GetDateTime(setting.EndTime);
            discount.EnforceMaximumAmount = setting.EnforceMaximumAmount;
            discount.EnforceMaximumItems = setting.EnforceMaximumItems;
            discount.EnforceMaximumPerOrder = setting.EnforceMaximumPerOrder;
            discount.ExcludeItemsFromProductMix = setting.ExcludeItemsFromProductMix;
            discount.Filters = GetDiscountFilters(setting.Filters);
            discount.Granularity = SettingsEnumMapper.GetDiscountGranularity(setting.Granularity);
            discount.Active = setting.IsActive;
            discount.IsEmployeeDiscount = setting.IsEmployeeDiscount;
            discount.IsLoyaltyDiscount = setting.IsLoyaltyDiscount;
            // Null campaign ids and null limits become 0. The matching Enforce flags are copied as
            // separate fields.
            discount.MarketingCampaignId = setting.MarketingCampaignId ?? default(int);
            discount.MaximumAmount = setting.MaximumAmount ?? default(int);
            discount.MaximumItems = setting.MaximumItems ?? default(int);
            discount.MaximumPerOrder = setting.MaximumPerOrder ?? default(int);
            discount.MustEnterAmount = setting.MustEnterAmount;
            discount.MustEnterName = setting.MustEnterName;
            discount.MustEnterPercent = setting.MustEnterPercent;
            discount.NewPrice = setting.NewPrice;
            discount.OpenDrawer = setting.OpenDrawer;
            discount.PrintedName = setting.PrintedName;
            discount.PrintOrder = setting.PrintOrder;
            discount.Rate = setting.Rate;
            discount.StartDate = GetDate(setting.StartDate);
            discount.StartTime = GetDateTime(setting.StartTime);
            discount.Type = SettingsEnumMapper.GetDiscountType(setting.Type);

            return discount;
        }

        /// <summary>
        /// Builds the shared account fields through the generic CreateGLExportAccount, then adds
        /// the discount the account belongs to.
        /// </summary>
        private static GLExportDiscountAccount CreateDiscountGLExportAccount(DiscountGLExportAccount setting)
        {
            var account = CreateGLExportAccount<Pos.GLExportDiscountAccount>(setting);
            account.DiscountId = setting.DiscountId;
            return account;
        }

        internal static DiscountGroup CreateDiscountGroup(Reading.Settings.DiscountGroup setting)
        {
            var discountGroup = CreateSettingsObjectBase<Pos.DiscountGroup>(setting);

            // Stores only the ids of the discounts in the group.
            discountGroup.DiscountIds = ProcessChildList<IdList, int, DiscountGroupDiscount>(setting.Discounts, i => i.DiscountId);

            return discountGroup;
        }

        private static DrawerCheckoutOptions CreateDrawerCheckoutOptions(Reading.Settings.DrawerCheckoutOptions setting)
        {
            return new Pos.DrawerCheckoutOptions
            {
                AllowOpenOrders = setting.AllowOpenOrders,
                DeclaredCashIncludesBank = setting.DeclaredCashIncludesBank,
                EnforceVarianceAmount = setting.EnforceVarianceAmount,
                IsBlind = setting.IsBlind,
                MustDeclareCash = setting.MustDeclareCash,
            };
        }
        
        /// <summary>
        /// Builds the drive-thru options. Entries are added to the VehicleColors and Vehicles
        /// collections that the new options object already holds, in the same order as the source,
        /// and each Rank is copied.
        /// </summary>
        internal static DriveThruOptions CreateDriveThruOptions(Reading.Settings.DriveThruOptions setting)
        {
            var options = new Pos.DriveThruOptions();

            options.AutoPopup = setting.AutoPopup;

            // List.ForEach throws if the source list is null. The colors use CreateColorInfoNull,
            // so a button with no background or font color keeps null.
            setting.VehicleColors.ForEach(vehicleColor =>
            {
                options.VehicleColors.Add(new Pos.VehicleColorButton
                {
                    BackgroundColor = CreateColorInfoNull(vehicleColor.BackgroundColor),
                    FontColor = CreateColorInfoNull(vehicleColor.FontColor),
                    Name = vehicleColor.Name,
                    Id = vehicleColor.Id,
                    Rank = vehicleColor.Rank
                });
            });

            setting.Vehicles.ForEach(vehicle =>
            {
                options.Vehicles.Add(new Pos.Vehicle
                {
                    Id = vehicle.Id,
                    Type = vehicle.Type,
                    Rank = vehicle.Rank 
                });
            });

            return options;
        }

        /// <summary>
        /// Adds the email fields on top of the base fields. A null BodyWebContentId becomes
        /// Guid.Empty.
        /// </summary>
        internal static EmailTemplate CreateEmailTemplate(Reading.Settings.EmailTemplate setting)
        {
            var template = CreateSettingsObjectBase<Pos.EmailTemplate>(setting);

            template.Bcc = setting.Bcc;
            template.BodyWebContentId = setting.BodyWebContentId ?? Guid.Empty;
            template.Cc = setting.Cc;
            template.FromAddress = setting.FromAddress;
            template.FromName = setting.FromName;
            template.Subject = setting.Subject;

            return template;
        }

        /// <summary>
        /// Builds the employee in one object initializer and does not use CreateSettingsObjectBase;
        /// Id and IsDeleted are set directly instead. The jobs, permissions and valid locations are
        /// built through ProcessChildList.
        /// </summary>
        public static Employee CreateEmployee(Reading.Settings.Employee setting)
        {
            var employee = new Pos.Employee
            {
                Id = setting.Id,
                IsDeleted = setting.IsDeleted,
                Address1 = setting.Address1,
                Address2 = setting.Address2,
                AlternateId = setting.AlternateId,
                BirthDate = GetDate(setting.BirthDate),
                CanLoginWithCard = setting.CanLoginWithCard,
                CanLoginWithFinger = setting.CanLoginWithFinger,
                CanLoginWithPin = setting.CanLoginWithPin,
                CardNumber = setting.CardNumber,
                CellPhone = setting.CellPhone,
                City = setting.City,
                ClockedInDiscountId = setting.ClockedInDiscountId ?? default(int),
                ClockedOutDiscountId = setting.ClockedOutDiscountId ?? default(int),
                DisplayName = setting.DisplayName,
                EmailAddress = setting.EmailAddress,
                Exempt = setting.IsExempt,
                ExportToPayroll = setting.ExportToPayroll,
                FirstName = setting.FirstName,
                HealthCardExpirationDate = GetDate(setting.HealthCardExpirationDate),
                HireDate = GetDate(setting.HireDate),
                HomeLocationId = setting.HomeLocationId ?? Guid.Empty,
                HomePhone = setting.HomePhone,
                IdentificationVerified = setting.IdentificationVerified,
                Jobs = ProcessChildList<Pos.EmployeeJobs, Pos.EmployeeJob, Reading.Settings.EmployeeJob>(setting.Jobs, CreateEmployeeJob),
                LastName = setting.LastName,
                LimitLocations = setting.LimitLocations,
                MaritalStatus = SettingsEnumMapper.GetMaritalStatus(setting.MaritalStatus),
                MaximumDailyDiscountAmount = setting.MaximumDailyDiscountAmount,
                MaximumDailyDiscountCount = setting.MaximumDailyDiscountCount,
                Notes = setting.Notes,
                OverrideJobDiscountOptions = setting.OverrideJobDiscountOptions,
                OverrideJobLoginOptions = setting.OverrideJobLoginOptions,
                PayrollId = setting.PayrollId,
                PermissionIds = ProcessChildList<IdList, int, EmployeePermission>(setting.Permissions, i => i.PermissionId),
                Pin = setting.Pin,
                PinSalt = setting.PinSalt,
                Salaried = setting.IsSalaried,
                State = setting.State,
                TaxWithholdingAllowance = setting.TaxWithholdingAllowance,
                Terminated = setting.Terminated,
                TerminationDate = GetDate(setting.TerminationDate),
                ValidLocations = ProcessChildList<Pos.EmployeeLocations, Pos.EmployeeLocation, Reading.Settings.EmployeeLocation>(setting.ValidLocations, CreateEmployeeLocation),
                Zip = setting.Zip
            };

            return employee;
        }

        /// <summary>
        /// Copies a job assignment with its pay rate and security level id.
        /// </summary>
        private static EmployeeJob CreateEmployeeJob(Reading.Settings.EmployeeJob setting)
        {
            return new Pos.EmployeeJob
            {
                Id = setting.Id,
                JobId = setting.JobId,
                PayRate = setting.PayRate,
                SecurityLevelId = setting.SecurityLevelId
            };
        }


        /// <summary>
        /// Holds only the row id and the location it grants.
        /// </summary>
        private static EmployeeLocation CreateEmployeeLocation(Reading.Settings.EmployeeLocation setting)
        {
            return new Pos.EmployeeLocation
            {
                Id = setting.Id,
                LocationId = setting.LocationId
            };
        }

        /// <summary>
        /// Maps an exception date. Its open and close times pass through GetDateTime, like a
        /// regular business hour range.
        /// </summary>
        private static ExceptionDate CreateExceptionDate(Reading.Settings.ExceptionDate setting)
        {
            var exceptionDate = CreateSettingsObjectBase<Pos.ExceptionDate>(setting);

            exceptionDate.CloseTime = GetDateTime(setting.CloseTime);
            // DateTime.Date removes the time of day, so a value of 14:30 on a given day is stored
            // as midnight of that day.
            exceptionDate.Date = setting.Date.Date;
            exceptionDate.IsOpen = setting.IsOpen;
            exceptionDate.OpenTime = GetDateTime(setting.OpenTime);

            return exceptionDate;
        }

        /// <summary>
        /// The source Type is stored as ExternalKitchenType, and Port is stored as IPPort.
        /// </summary>
        internal static ExternalKitchenOptions CreateExternalKitchenOptions(Reading.Settings.ExternalKitchenOptions setting)
        {
            return new ExternalKitchenOptions
            {
                ExternalKitchenType = GetExternalKitchenType(setting.Type),
                IPAddress = setting.IPAddress,
                IPPort = setting.Port,
                OnTheFlyEnabled = setting.OnTheFlyEnabled
            };
        }

        private static Syrator.Foundation.FontInfo CreateFontInfo(Reading.Settings.FontInfo setting)
        {
            // The size is cast to float for the FontInfo constructor. The style flags are passed
            // in the constructor's order: bold, italic, strikeout, underlined.
            return new Syrator.Foundation.FontInfo(setting.Family, (float)setting.Size, setting.IsBold, setting.IsItalic, setting.IsStrikeout, setting.IsUnderlined);
        }

        /// <summary>
        /// Builds the future ordering options. The nested confirmation, reminder and customer field
        /// settings are built through helpers, and the destination and threshold lists are built
        /// through ProcessChildList factories.
        /// </summary>
        internal static FutureOrderingOptions CreateFutureOrderingOptions(Reading.Settings.FutureOrderingOptions setting)
        {
            return new FutureOrderingOptions
            {
                AllowFutureDateOrdering = setting.AllowFutureDateOrdering,
                Confirmation = CreateOrderConfirmationOptions(setting.Confirmation),
                CustomerDisplayFields = CreateCustomerFieldOptions(setting.CustomerDisplayFields),
                CustomerRequiredFields = CreateCustomerFieldOptions(setting.CustomerRequiredFields),
                Destinations = ProcessChildList<Pos.OnlineOrderingDestinations, Pos.OnlineOrderingDestination, Reading.Settings.OnlineOrderingDestination>(setting.Destinations, CreateOnlineOrderingDestination),
                Enabled = setting.IsEnabled,
                LaneId = setting.LaneId ?? default(int),
                LeadTimeThresholds = ProcessChildList<Pos.LeadTimeThresholds, Pos.LeadTimeThreshold, Reading.Settings.LeadTimeThreshold>(setting.LeadTimeThresholds, CreateLeadTimeThreshold),
                MaximumDaysInAdvance = setting.MaximumDaysInAdvance,
                MinimumLeadMinutes = setting.MinimumLeadMinutes,
                MinimumPrepMinutes = setting.MinimumPrepMinutes,
                PrePayPhoneOrders = setting.PrePayPhoneOrders,
                PrepTimeThresholds = ProcessChildList<Pos.PrepTimeThresholds, Pos.PrepTimeThreshold, Reading.Settings.PrepTimeThreshold>(setting.PrepTimeThresholds, CreatePrepTimeThreshold),
                Reminder = CreateOrderReminderOptions(setting.Reminder),
                RequiredDepositPercent = (int)setting.RequiredDepositPercent,
                SendTime = GetSendTime(setting.SendTime)
            };
        }

        /// <summary>
        /// Copies the id and the latitude and longitude as they are.
        /// </summary>
        internal static Pos.GeoCoding.GeoCoordinate CreateGeoCoordinate(DestinationDeliveryZoneCoordinate setting)
        {
            return new Pos.GeoCoding.GeoCoordinate
            {
                Id = setting.Id,
                Latitude = setting.Latitude,
                Longitude = setting.Longitude,
            };
        }

        /// <summary>
        /// Maps a gift card filter. Its valid dates are combined into one DateRange, and its
        /// location rows are reduced to a list of location Guids.
        /// </summary>
        public static GiftCardFilter CreateGiftCardFilter(Reading.Settings.GiftCardFilter setting)
        {
            var filter = CreateSettingsObjectBase<Pos.GiftCardFilter>(setting);

            filter.Bottom = setting.Bottom;
            filter.Top = setting.Top;
            filter.Type = GetGiftCardFilterType(setting.Type);
            // Both bounds pass through GetDate before the range is built directly with new
            // DateRange.
            filter.ValidDateRange = new DateRange(GetDate(setting.ValidStartDate), GetDate(setting.ValidEndDate));
            filter.ValidLocationIds = ProcessChildList<GuidList, Guid, GiftCardFilterLocation>(setting.ValidLocations, i => i.LocationId);

            return filter;
        }
    }
}
