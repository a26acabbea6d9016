/*
 * Translates POS-side settings objects into this namespace's settings node types, with one Create
 * method per source type. Nested options and child collections are built by calling the other
 * Create methods here, while enum-like values and optional values go through Get helpers. Most
 * methods get their target from one of three factory helpers, then copy fields across one by one:
 * owned (no argument), named (given the source setting) or keyed (given an id). A few methods
 * build their target with new and an object initializer instead. Child collections are filled by
 * looping over source ids or objects, adding one keyed child per entry, and string or Guid entries
 * are turned into keys through GetId.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings.Translation.Settings
{
    using Settings = Pos.Settings;
    using GeoCoding;

    public partial class LocationToNodeSettingsMapper
    {
        #region Fields

        /// <summary>
        /// Readonly and assigned only in the constructor, so the value is fixed for the life of
        /// each mapper instance.
        /// </summary>
        private readonly Guid _ownerId;

        #endregion

        #region Calltime Kitchen settings methods

        /// <summary>
        ///     Gets a Settings.Translation.Settings.KitchenViewCondition value based on an supplied Pos.KitchenViewCondition
        /// </summary>
        /// <param name="setting">The Pos.KitchenViewCondition to map from</param>
        /// <returns>An Settings.Translation.Settings.KitchenViewCondition value with a matching Pos.KitchenViewCondition</returns>
        internal KitchenViewCondition CreateKitchenViewCondition(Pos.KitchenViewCondition setting)
        {
            // Declared without a value because each switch case either assigns it or throws, which
            // satisfies definite assignment before the shared steps below.
            KitchenViewCondition condition;

            // setting.Type picks the concrete subclass to create. For example,
            // FirstVehicleOutOfOrder yields a FirstVehicleOutOfOrderCondition and
            // AdditionalVehiclesOutOfOrder yields an AdditionalVehiclesOutOfOrderCondition.
            switch (setting.Type)
            {
                case Pos.KitchenConditions.FirstVehicleOutOfOrder:
                    condition = new FirstVehicleOutOfOrderCondition();
                    break;
                case Pos.KitchenConditions.AdditionalVehiclesOutOfOrder:
                    condition = new AdditionalVehiclesOutOfOrderCondition();
                    break;
                // Any other Type value, including an integer cast into the enum with no named
                // member, ends the call with the exception built by MapperUtilities, so no partly
                // built condition is ever returned.
                default:
                    throw MapperUtilities.CreateInvalidEnumValueException(setting.Type);
            }

            // The active flag and the colours are set after the switch so that both subclasses get
            // them without repeating the code in each case.
            condition.IsActive = setting.IsActive;
            SetKitchenViewConditionColors(condition, setting);

            return condition;
        }

        /// <summary>
        /// Mutates the condition it is given and returns nothing, so the caller must pass an
        /// already created, non-null condition. It copies eleven colour properties from the POS
        /// condition.
        /// </summary>
        internal void SetKitchenViewConditionColors(Settings.KitchenViewCondition condition,
            Pos.KitchenViewCondition setting)
        {
            // CreateColor reads the members of its argument directly, so a null source colour on
            // any of these nine lines throws NullReferenceException. Only the two editing colours
            // below accept null.
            condition.BumpNumberColor = CreateColor(setting.BumpNumberColor);
            // CreateColorNull maps a null source to null, so EditedItemsColor and
            // EditingItemsColor stay null when the POS condition has no colour for them.
            condition.EditedItemsColor = CreateColorNull(setting.EditedItemsColor);
            condition.EditingItemsColor = CreateColorNull(setting.EditingItemsColor);
            condition.HeldItemColor = CreateColor(setting.HeldItemColor);
            condition.ModifierItemColor = CreateColor(setting.ModifierItemColor);
            condition.OrderCardBackgroundColor = CreateColor(setting.OrderCardBackgroundColor);
            condition.OrderCardBorderColor = CreateColor(setting.OrderCardBorderColor);
            condition.OrderCardRecalledBorderColor = CreateColor(setting.OrderCardRecalledBorderColor);
            condition.SentItemColor = CreateColor(setting.SentItemColor);
            condition.UnsentItemColor = CreateColor(setting.UnsentItemColor);
            condition.VoidedItemColor = CreateColor(setting.VoidedItemColor);
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Creates a new instance of the LocationToNodeSettingsMapper class
        /// </summary>
        /// <param name="ownerId">Identifier of the owner of the settings objects created by this mapper</param>
        internal LocationToNodeSettingsMapper(Guid ownerId)
        {
            // This is the only assignment of _ownerId; the field is readonly afterwards.
            _ownerId = ownerId;
        }

        #endregion

        #region Create Translation Setting from Pos settings

        /// <summary>
        ///     Gets a Settings.Translation.Settings.AccountingOptions value based on an supplied Pos.AccountingOptions
        /// </summary>
        /// <param name="setting">The Pos.AccountingOptions to map from</param>
        /// <returns>An Settings.Translation.Settings.AccountingOptions value with a matching Pos.AccountingOptions</returns>
        internal AccountingOptions CreateAccountingOptions(Pos.AccountingOptions setting)
        {
            // The owned factory helper supplies the node. Scalar flags are copied straight across,
            // and each nested options block is built by its own Create method, so its mapping
            // rules stay in one place.
            AccountingOptions node = CreateOwnedSettingsObject<AccountingOptions>();

            node.AllowCashDrawerReassignment = setting.AllowCashDrawerReassignment;
            node.AllowCashDrawerUnassignment = setting.AllowCashDrawerUnassignment;
            node.FirstDayOfWeek = setting.FirstDayOfWeek;
            // DrawerCheckout, GLExport, GuestCount, Reporting and Royalty each get a fresh node
            // from their own Create method, built from the matching source sub-object.
            node.DrawerCheckout = CreateDrawerCheckoutOptions(setting.DrawerCheckout);
            node.GLExport = CreateGLExportOptions(setting.GLExport);
            node.GuestCount = CreateGuestCountOptions(setting.GuestCount);
            node.Reporting = CreateReportingOptions(setting.Reporting);
            node.Royalty = CreateRoyaltyOptions(setting.Royalty);
            node.AdvancedCashManagement = setting.AdvancedCashManagement;

            return node;
        }

        /// <summary>
        /// Gets a Settings.Translation.Settings.BeanstalkOptions based on an supplied Pos.BeanstalkOptions
        /// </summary>
        /// <param name="setting">The Pos.BeanstalkOptions to map from</param>
        /// <returns>An Settings.Translation.Settings.BeanstalkOptions with a matching Pos.BeanstalkOptions</returns>
        internal BeanstalkOptions CreateBeanstalkOptions(Pos.BeanstalkOptions setting)
        {
            // Connection fields are copied unchanged onto an owned node. ApiUrl, Password, Port
            // and Username reach the target exactly as they are held in the source.
            BeanstalkOptions node = CreateOwnedSettingsObject<BeanstalkOptions>();

            node.ApiUrl = setting.ApiUrl;
            node.IsEnabled = setting.IsEnabled;
            node.Password = setting.Password;
            node.Port = setting.Port;
            node.Username = setting.Username;

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.Brand value based on an supplied Pos.Brand
        /// </summary>
        /// <param name="setting">The Pos.Brand to map from</param>
        /// <returns>An Settings.Translation.Settings.Brand value with a matching Pos.Brand</returns>
        internal Brand CreateBrand(Pos.Brand setting)
        {
            // Brand gets nothing beyond what the named factory helper does with the source
            // setting, so its node is returned directly.
            return CreateNamedSettingsObject<Brand>(setting);
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.ButtonTemplate based on an supplied Pos.PanelButtonTemplate
        /// </summary>
        /// <param name="setting">The Pos.PanelButtonTemplate to map from</param>
        /// <returns>An Settings.Translation.Settings.ButtonTemplate with a matching Pos.PanelButtonTemplate</returns>
        static ButtonTemplate CreateButtonTemplate(Pos.PanelButtonTemplate setting)
        {
            // Static and built with an object initializer, so the result depends only on the
            // argument. Both colours and the font must be non-null because CreateColor and
            // CreateFontInfo read their members directly. ShadowEnabled becomes IsShadowEnabled,
            // and StyleType is converted through GetButtonStyle.
            return new ButtonTemplate
            {
                BackgroundColor = CreateColor(setting.BackgroundColor),
                Font = CreateFontInfo(setting.Font),
                Height = setting.Height,
                IsShadowEnabled = setting.ShadowEnabled,
                SelectedColor = CreateColor(setting.SelectedColor),
                Style = GetButtonStyle(setting.StyleType),
                TextColor = CreateColor(setting.TextColor),
                Width = setting.Width
            };
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.CallerIdOptions value based on an supplied Pos.CallerIdOptions
        /// </summary>
        /// <param name="setting">The Pos.CallerIdOptions to map from</param>
        /// <returns>An Settings.Translation.Settings.CallerIdOptions value with a matching Pos.CallerIdOptions</returns>
        private CallerIdOptions CreateCallerIdOptions(Pos.CallerIdOptions setting)
        {
            // Owned node for caller id settings. The two numeric ids go through GetNullableValue,
            // while the interface type and model are converted by their own Get helpers.
            CallerIdOptions node = CreateOwnedSettingsObject<CallerIdOptions>();

            // ComPort is cast to int and passed to GetNullableValue with 0 as its default.
            // TerminalId below follows the same pattern.
            node.ComPort = GetNullableValue((int) setting.ComPort, defaultValue: 0);
            node.InterfaceType = GetCallerIdInterfaceType(setting.InterfaceType);
            node.Model = GetCallerIdModel(setting.Model);
            node.ReverseCallerName = setting.ReverseCallerName;
            node.TerminalId = GetNullableValue((int) setting.TerminalId, defaultValue: 0);

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.CashDrawer value based on an supplied Pos.CashDrawer
        /// </summary>
        /// <param name="setting">The Pos.CashDrawer to map from</param>
        /// <returns>An Settings.Translation.Settings.CashDrawer value with a matching Pos.CashDrawer</returns>
        internal CashDrawer CreateCashDrawer(Pos.CashDrawer setting)
        {
            // The named factory helper builds the drawer from the source setting. The fields below
            // are then copied or converted one by one.
            CashDrawer node = CreateNamedSettingsObject<CashDrawer>(setting);

            node.AttemptsAllowed = setting.AttemptsAllowed;
            // Unlike PrinterId further down, PortNumber is passed without a cast, and its default
            // is written as a byte-typed 0.
            node.ComPort = GetNullableValue(setting.PortNumber, defaultValue: (byte) 0);
            node.DefaultBank = setting.DefaultBank;
            node.DrawerNumber = setting.DrawerNumber;
            node.IsCompulsory = setting.IsCompulsory;
            node.IsPublic = setting.Public;
            // OpenStatusPhase and Type are converted through their Get helpers instead of being
            // assigned directly.
            node.OpenStatusPhase = GetCashDrawerOpenStatusPhase(setting.OpenStatusPhase);
            // The target's Path takes the source's LogicalName string unchanged; only the property
            // name differs.
            node.Path = setting.LogicalName;
            // PrinterId is cast to int and passed with a default of 0, the same pattern used for
            // the other optional ids in this file.
            node.PrinterId = GetNullableValue((int) setting.PrinterId, defaultValue: 0);
            node.TerminalId = setting.TerminalId;
            node.Type = GetCashDrawerType(setting.Type);
            node.CashLimitWarningEnabled = setting.CashLimitWarningEnabled;
            node.CashInDrawerLimit = setting.CashInDrawerLimit;
            node.TransactionFrequency = setting.TransactionFrequency;

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.Charity value based on an supplied Pos.Charity
        /// </summary>
        /// <param name="setting">The Pos.Charity to map from</param>
        /// <returns>An Settings.Translation.Settings.Charity value with a matching Pos.Charity</returns>
        internal Charity CreateCharity(Pos.Charity setting)
        {
            // Named node for a charity. The active window (days, dates, times) is copied with its
            // enforcement flags, and each eligible item becomes a keyed child.
            Charity node = CreateNamedSettingsObject<Charity>(setting);

            node.AutomaticallyApply = setting.AutomaticallyApply;
            // Days is converted through GetDays, the same helper that Discount and
            // DefaultScreenScheduleItem use.
            node.Days = GetDays(setting.Days);
            // EndDate is passed as the full DateTime, time of day included. CreateDiscount applies
            // .Date first, so the two mappings differ here.
            node.EndDate = GetNullableValue(setting.EndDate, defaultValue: default(DateTime));
            // .TimeOfDay keeps only the clock part. A source EndTime at 14:30 on any day becomes
            // the TimeSpan 14:30:00, with default(TimeSpan) given as the default.
            node.EndTime = GetNullableValue(setting.EndTime.TimeOfDay, defaultValue: default(TimeSpan));
            node.EnforceDateRange = setting.EnforceDateRange;
            node.EnforceDays = setting.EnforceDays;
            node.EnforceMaximumPerOrder = setting.EnforceMaximumPerOrder;
            node.EnforceTimeRange = setting.EnforceTimeRange;
            node.IsActive = setting.IsActive;

            // Adds one child per item id, keyed by the id itself. An empty ItemIds adds nothing. A
            // repeated id adds two children with the same key, because nothing here filters
            // duplicates.
            foreach (int itemId in setting.ItemIds)
            {
                CharityItem childNode = CreateKeyedSettingsObject<CharityItem>(itemId);
                childNode.ItemId = itemId;
                node.Items.Add(childNode);
            }

            // MaximumPerOrder is cast to int with a default of 0. Whether it is enforced is
            // carried separately by EnforceMaximumPerOrder above.
            node.MaximumPerOrder = GetNullableValue((int) setting.MaximumPerOrder, defaultValue: 0);
            node.NonRevenueItemId = setting.NonRevenueItemId;
            node.Percent = setting.Percent;
            node.RoundUp = setting.RoundUp;
            // The start date and time mirror the end-side handling above: the full DateTime for
            // the date, and only TimeOfDay for the time.
            node.StartDate = GetNullableValue(setting.StartDate, defaultValue: default(DateTime));
            node.StartTime = GetNullableValue(setting.StartTime.TimeOfDay, defaultValue: default(TimeSpan));

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.ChildPrice value based on an supplied Pos.ChildPrice
        /// </summary>
        /// <param name="setting">The Pos.ChildPrice to map from</param>
        /// <returns>An Settings.Translation.Settings.ChildPrice value with a matching Pos.ChildPrice</returns>
        internal ChildPrice CreateChildPrice(Pos.ChildPrice setting)
        {
            // ChildPrice gets nothing beyond what the named factory helper takes from the source.
            return CreateNamedSettingsObject<ChildPrice>(setting);
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.Color value based on an supplied Syrator.Foundation.ColorInfo
        /// </summary>
        /// <param name="colorInfo">The Syrator.Foundation.ColorInfo to map from</param>
        /// <returns>An Settings.Translation.Settings.Color value with a matching Syrator.Foundation.ColorInfo</returns>
        static Color CreateColor(Syrator.Foundation.ColorInfo colorInfo)
        {
            // Passes the channels to the Color constructor in alpha, red, green, blue order.
            // colorInfo is dereferenced without a check, so a null argument raises
            // NullReferenceException.
            return new Color(colorInfo.A, colorInfo.R, colorInfo.G, colorInfo.B);
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.Color value based on an supplied Syrator.Foundation.ColorInfo
        /// </summary>
        /// <param name="colorInfo">The Syrator.Foundation.ColorInfo to map from</param>
        /// <returns>An Settings.Translation.Settings.Color value with a matching Syrator.Foundation.ColorInfo</returns>
        static Color CreateColorNull(Syrator.Foundation.ColorInfo colorInfo)
        {
            // Null-tolerant wrapper: null maps to null, and any other value goes through
            // CreateColor. Callers use it for colours that may be absent.
            return colorInfo == null ? null : CreateColor(colorInfo);
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.CustomerAttribute value based on an supplied Pos.CustomerAttribute
        /// </summary>
        /// <param name="setting">The Pos.CustomerAttribute to map from</param>
        /// <returns>An Settings.Translation.Settings.CustomerAttribute value with a matching Pos.CustomerAttribute</returns>
        internal CustomerAttribute CreateCustomerAttribute(Pos.CustomerAttribute setting)
        {
            // Named node for a customer attribute. Prompt and ValidationExpression are copied,
            // Type is converted, and each allowed value becomes a keyed child.
            CustomerAttribute node = CreateNamedSettingsObject<CustomerAttribute>(setting);

            node.Prompt = setting.Prompt;
            node.Type = GetCustomerAttributeType(setting.Type);
            node.ValidationExpression = setting.ValidationExpression;

            foreach (string value in setting.Values)
            {
                // The values are plain strings, so each child's key is derived from the text
                // through GetId instead of read from an id field. The original string is also
                // stored on the child.
                CustomerAttributeValue childNode = CreateKeyedSettingsObject<CustomerAttributeValue>(GetId(value));
                childNode.Value = value;

                node.Values.Add(childNode);
            }

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.CustomerDefault value based on an supplied Pos.CustomerDefault
        /// </summary>
        /// <param name="setting">The Pos.CustomerDefault to map from</param>
        /// <returns>An Settings.Translation.Settings.CustomerDefault value with a matching Pos.CustomerDefault</returns>
        CustomerDefault CreateCustomerDefault(Pos.CustomerDefault setting, int id)
        {
            // Unlike most methods here, the key comes from the caller instead of the setting.
            // CreateCustomerOptions passes fixed ids 1 to 4, one for each default slot.
            CustomerDefault node = CreateKeyedSettingsObject<CustomerDefault>(id);

            node.Type = GetCustomerDefaultType(setting.Type);
            node.Value = setting.Value;

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.CustomerDisplayOptions value based on an supplied Pos.CustomerDisplayOptions
        /// </summary>
        /// <param name="setting">The Pos.CustomerDisplayOptions to map from</param>
        /// <returns>An Settings.Translation.Settings.CustomerDisplayOptions value with a matching Pos.CustomerDisplayOptions</returns>
        internal CustomerDisplayOptions CreateCustomerDisplayOptions(Pos.CustomerDisplayOptions setting)
        {
            // Built with new and an object initializer instead of a factory helper. The graphical
            // and line displays are mapped by their own Create methods.
            CustomerDisplayOptions node = new CustomerDisplayOptions
            {
                Graphical = CreateGraphicalDisplayOptions(setting.Graphical),
                Line = CreateLineDisplayOptions(setting.Line)
            };

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.CustomerOptions value based on an supplied Pos.CustomerOptions
        /// </summary>
        /// <param name="setting">The Pos.CustomerOptions to map from</param>
        /// <returns>An Settings.Translation.Settings.CustomerOptions value with a matching Pos.CustomerOptions</returns>
        internal CustomerOptions CreateCustomerOptions(Pos.CustomerOptions setting)
        {
            // Defaults = { ... } is a nested object initializer. It sets AreaCode, City, State and
            // Zip on the Defaults object the new CustomerOptions already holds, without assigning
            // a new one, so Defaults must be non-null after construction or this line throws.
            // Because the ids 1 to 4 are literals, each slot gets the same key on every call:
            // AreaCode 1, City 2, State 3, Zip 4.
            CustomerOptions node = new CustomerOptions
            {
                Defaults =
                {
                    AreaCode = CreateCustomerDefault(setting.Defaults.AreaCode, 1),
                    City = CreateCustomerDefault(setting.Defaults.City, 2),
                    State = CreateCustomerDefault(setting.Defaults.State, 3),
                    Zip = CreateCustomerDefault(setting.Defaults.Zip, 4)
                }
            };

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.CustomerPortalOptions value based on an supplied Pos.CustomerPortalOptions
        /// </summary>
        /// <param name="setting">The Pos.CustomerPortalOptions to map from</param>
        /// <returns>An Settings.Translation.Settings.CustomerPortalOptions value with a matching Pos.CustomerPortalOptions</returns>
        internal CustomerPortalOptions CreateCustomerPortalOptions(Pos.CustomerPortalOptions setting)
        {
            // Owned node for customer portal settings. DefaultMarketingOptions is converted by its
            // helper, and the web content ids are each passed through GetNullableValue.
            CustomerPortalOptions node = CreateOwnedSettingsObject<CustomerPortalOptions>();

            node.DefaultMarketingOptions = GetDefaultMarketingOptions(setting.DefaultMarketingOptions);

            // Each web content id is passed with default(Guid) as its default.
            // ResetPasswordEmailTemplateId, further down, is the one id copied directly.
            node.CssWebContentId = GetNullableValue(setting.CssWebContentId, defaultValue: default(Guid));
            node.FooterWebContentId = GetNullableValue(setting.FooterWebContentId, defaultValue: default(Guid));
            node.HeaderWebContentId = GetNullableValue(setting.HeaderWebContentId, defaultValue: default(Guid));
            node.HoursOfOperationWebContentId = GetNullableValue(setting.HoursOfOperationWebContentId,
                defaultValue: default(Guid));
            node.PrivacyPolicyWebContentId = GetNullableValue(setting.PrivacyPolicyWebContentId,
                defaultValue: default(Guid));
            node.RefundPolicyWebContentId = GetNullableValue(setting.RefundPolicyWebContentId,
                defaultValue: default(Guid));
            node.ResetPasswordEmailTemplateId = setting.ResetPasswordEmailTemplateId;
            node.TermsOfUseWebContentId = GetNullableValue(setting.TermsOfUseWebContentId,
                defaultValue: default(Guid));

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.DayPart value based on an supplied Pos.DayPart
        /// </summary>
        /// <param name="setting">The Pos.DayPart to map from</param>
        /// <returns>An Settings.Translation.Settings.DayPart value with a matching Pos.DayPart</returns>
        internal DayPart CreateDayPart(Pos.DayPart setting)
        {
            // Keeps only the time-of-day parts of the source start and end. They are assigned
            // directly, with no GetNullableValue step.
            DayPart node = CreateNamedSettingsObject<DayPart>(setting);

            node.EndTime = setting.EndTime.TimeOfDay;
            node.StartTime = setting.StartTime.TimeOfDay;

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.DefaultScreenScheduleItem value based on an supplied
        ///     Pos.DefaultScreenScheduleItem
        /// </summary>
        /// <param name="setting">The Pos.DefaultScreenScheduleItem to map from</param>
        /// <returns>An Settings.Translation.Settings.DefaultScreenScheduleItem value with a matching Pos.DefaultScreenScheduleItem</returns>
        DefaultScreenScheduleItem CreateDefaultScreenScheduleItem(Pos.DefaultScreenScheduleItem setting)
        {
            // Named node for a default screen schedule entry. Only the start time is kept, through
            // TimeOfDay and GetNullableValue, and DaysAvailable is converted by GetDays.
            DefaultScreenScheduleItem node = CreateNamedSettingsObject<DefaultScreenScheduleItem>(setting);

            node.DaysAvailable = GetDays(setting.DaysAvailable);
            node.StartTime = GetNullableValue(setting.StartTime.TimeOfDay, defaultValue: default(TimeSpan));
            node.DefaultScreenId = setting.DefaultScreenId;

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.DepositType value based on an supplied Pos.DepositType
        /// </summary>
        /// <param name="setting">The Pos.DepositType to map from</param>
        /// <returns>An Settings.Translation.Settings.DepositType value with a matching Pos.DepositType</returns>
        internal DepositType CreateDepositType(Pos.DepositType setting)
        {
            // DepositType gets nothing beyond what the named factory helper takes from the source.
            return CreateNamedSettingsObject<DepositType>(setting);
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.Destination value based on an supplied Pos.Destination
        /// </summary>
        /// <param name="setting">The Pos.Destination to map from</param>
        /// <returns>An Settings.Translation.Settings.Destination value with a matching Pos.Destination</returns>
        internal Destination CreateDestination(Pos.Destination setting)
        {
            // Named node for a destination. Flags and labels are copied, optional numbers go
            // through GetNullableValue, and two child collections are built: delivery zones with
            // their coordinates, and postal codes.
            Destination node = CreateNamedSettingsObject<Destination>(setting);

            // The source's Active becomes IsActive; only the property name changes.
            node.IsActive = setting.Active;
            node.AllItems = setting.AllItems;
            node.AutoCloseFutureOrders = setting.AutoCloseFutureOrders;
            node.AutoPrintCreditVouchers = setting.AutoPrintCreditVouchers;
            node.AutoPrintPrinterId = GetNullableValue((int) setting.AutoPrintPrinterId, defaultValue: 0);
            // The target's AutoPrintType comes from the source's AutoPrintFutureOrders, converted
            // through GetAutoPrintType.
            node.AutoPrintType = GetAutoPrintType(setting.AutoPrintFutureOrders);
            // The explicit byte cast narrows DeliveryMinutes before GetNullableValue sees it, so
            // only 0 to 255 carry over unchanged. In an unchecked context, 256 would arrive as 0.
            node.DeliveryMinutes = GetNullableValue((byte) setting.DeliveryMinutes, defaultValue: (byte) 0);
            node.Description = setting.Description;
            node.Indicator = setting.Indicator;
            node.IsDelivery = setting.IsDelivery;
            node.KitchenChitHeader = setting.KitchenChitHeader;
            node.KitchenDescription = setting.KitchenDescription;
            // KitchenVideoColor uses CreateColor, not CreateColorNull, so the source colour must
            // be present.
            node.KitchenVideoColor = CreateColor(setting.KitchenVideoColor);
            node.LimitByDeliveryZone = setting.LimitByDeliveryZone;
            node.LimitByPostalCode = setting.LimitByPostalCode;
            // OrderMinimum is passed with a decimal default of 0m.
            node.OrderMinimum = GetNullableValue(setting.OrderMinimum, defaultValue: 0m);
            node.PartyLabelOverride = setting.PartyLabelOverride;
            node.PromptOrderConfirmationDisplay = setting.PromptOrderConfirmationDisplay;
            node.SeatLabelOverride = setting.SeatLabelOverride;
            node.SuppressBarcode = setting.SuppressBarcode;
            node.TipAndSignatureDialogEnabled = setting.TipAndSignatureDialogEnabled;

            foreach (DeliveryZone validDeliveryZone in setting.ValidDeliveryZones)
            {
                // Each zone becomes a named child built from the zone itself. Its coordinate list
                // is filled and SurchargeId is set before the child is added to the destination.
                DestinationDeliveryZone childNode = CreateNamedSettingsObject<DestinationDeliveryZone>(validDeliveryZone);
                foreach (GeoCoordinate coordinate in validDeliveryZone.Coordinates)
                {
                    // Each coordinate is keyed by its own Id. Latitude and longitude are copied
                    // unchanged and appended in the source's enumeration order.
                    DestinationDeliveryZoneCoordinate nodeCoordinate =
                        CreateKeyedSettingsObject<DestinationDeliveryZoneCoordinate>(coordinate.Id);
                    nodeCoordinate.Latitude = coordinate.Latitude;
                    nodeCoordinate.Longitude = coordinate.Longitude;
                    childNode.Coordinates.Add(nodeCoordinate);
                }
                childNode.SurchargeId = validDeliveryZone.SurchargeId;

                node.ValidDeliveryZones.Add(childNode);
            }

            foreach (string validPostalCode in setting.ValidPostalCodes)
            {
                // Postal codes are strings, so each key is derived through GetId. The text itself
                // is kept in PostalCode.
                DestinationPostalCode childNode = CreateKeyedSettingsObject<DestinationPostalCode>(GetId(validPostalCode));
                childNode.PostalCode = validPostalCode;

                node.ValidPostalCodes.Add(childNode);
            }

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.Discount value based on an supplied Pos.Discount
        /// </summary>
        /// <param name="setting">The Pos.Discount to map from</param>
        /// <returns>An Settings.Translation.Settings.Discount value with a matching Pos.Discount</returns>
        internal Discount CreateDiscount(Pos.Discount setting)
        {
            // Named node for a discount. Fields are copied or converted one by one, and each
            // eligible item group becomes a keyed child.
            Discount node = CreateNamedSettingsObject<Discount>(setting);

            node.AllowLaterDiscounts = setting.AllowLaterDiscounts;
            node.AllowPriorDiscounts = setting.AllowPriorDiscounts;
            // The source's ExternalId becomes the target's AlternateId.
            node.AlternateId = setting.ExternalId;
            node.ApprovalNeeded = setting.ApprovalNeeded;
            node.Days = GetDays(setting.Days);
            node.DiscountedItemsEligible = setting.DiscountedItemsEligible;
            node.EligibleItemId = GetNullableValue((int) setting.EligibleItemId, defaultValue: 0);
            // .Date drops the time of day, so 18:45 on a given day becomes midnight of that day
            // before GetNullableValue is called. StartDate below does the same.
            node.EndDate = GetNullableValue(setting.EndDate.Date, defaultValue: default(DateTime));
            node.EndTime = GetNullableValue(setting.EndTime.TimeOfDay, defaultValue: default(TimeSpan));
            node.EnforceMaximumAmount = setting.EnforceMaximumAmount;
            node.EnforceMaximumItems = setting.EnforceMaximumItems;
            node.EnforceMaximumPerOrder = setting.EnforceMaximumPerOrder;
            node.ExcludeItemsFromProductMix = setting.ExcludeItemsFromProductMix;
            // Filters and Granularity are converted by their own Get helpers.
            node.Filters = GetDiscountFilters(setting.Filters);
            node.Granularity = GetDiscountGranularity(setting.Granularity);
            node.IsActive = setting.Active;
            node.IsEmployeeDiscount = setting.IsEmployeeDiscount;
            node.IsLoyaltyDiscount = setting.IsLoyaltyDiscount;
            // MarketingCampaignId, MaximumItems and MaximumPerOrder are each cast to int with a
            // default of 0. MaximumAmount uses a decimal default of 0m.
            node.MarketingCampaignId = GetNullableValue((int) setting.MarketingCampaignId, defaultValue: 0);
            node.MaximumAmount = GetNullableValue(setting.MaximumAmount, defaultValue: 0m);
            node.MaximumItems = GetNullableValue((int) setting.MaximumItems, defaultValue: 0);
            node.MaximumPerOrder = GetNullableValue((int) setting.MaximumPerOrder, defaultValue: 0);
            node.MustEnterAmount = setting.MustEnterAmount;
            node.MustEnterName = setting.MustEnterName;
            node.MustEnterPercent = setting.MustEnterPercent;
            node.NewPrice = setting.NewPrice;
            node.OpenDrawer = setting.OpenDrawer;
            node.PrintedName = setting.PrintedName;
            node.PrintOrder = setting.PrintOrder;
            node.Rate = setting.Rate;
            node.StartDate = GetNullableValue(setting.StartDate.Date, defaultValue: default(DateTime));
            node.StartTime = GetNullableValue(setting.StartTime.TimeOfDay, defaultValue: default(TimeSpan));
            // Converted by a direct enum cast instead of a Get helper, so the underlying number is
            // kept. The result is whichever DiscountType member has that number, and a number with
            // no member still casts without error.
            node.Type = (DiscountType) setting.Type;

            foreach (int eligibleItemGroupId in setting.EligibleItemGroupIds)
            {
                // Each eligible item group is keyed by its own group id, which is also stored as
                // ItemGroupId.
                DiscountEligibleItemGroup childNode = CreateKeyedSettingsObject<DiscountEligibleItemGroup>(eligibleItemGroupId);
                childNode.ItemGroupId = eligibleItemGroupId;
                node.EligibleItemGroups.Add(childNode);
            }

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.DiscountGroup value based on an supplied Pos.DiscountGroup
        /// </summary>
        /// <param name="setting">The Pos.DiscountGroup to map from</param>
        /// <returns>An Settings.Translation.Settings.DiscountGroup value with a matching Pos.DiscountGroup</returns>
        internal DiscountGroup CreateDiscountGroup(Pos.DiscountGroup setting)
        {
            // Named node for a discount group. Each member discount id becomes a keyed child,
            // keyed by that id.
            DiscountGroup node = CreateNamedSettingsObject<DiscountGroup>(setting);

            foreach (int discountId in setting.DiscountIds)
            {
                DiscountGroupDiscount childNode = CreateKeyedSettingsObject<DiscountGroupDiscount>(discountId);
                childNode.DiscountId = discountId;
                node.Discounts.Add(childNode);
            }

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.DrawerCheckoutOptions value based on an supplied Pos.DrawerCheckoutOptions
        /// </summary>
        /// <param name="setting">The Pos.DrawerCheckoutOptions to map from</param>
        /// <returns>An Settings.Translation.Settings.DrawerCheckoutOptions value with a matching Pos.DrawerCheckoutOptions</returns>
        private DrawerCheckoutOptions CreateDrawerCheckoutOptions(Pos.DrawerCheckoutOptions setting)
        {
            // Owned node for drawer checkout settings. The five flags are copied straight across.
            DrawerCheckoutOptions node = CreateOwnedSettingsObject<DrawerCheckoutOptions>();

            node.AllowOpenOrders = setting.AllowOpenOrders;
            node.DeclaredCashIncludesBank = setting.DeclaredCashIncludesBank;
            node.EnforceVarianceAmount = setting.EnforceVarianceAmount;
            node.IsBlind = setting.IsBlind;
            node.MustDeclareCash = setting.MustDeclareCash;

            return node;
        }

        /// <summary>
        /// Built with new instead of a factory helper. Vehicle colour buttons and vehicles are each
        /// keyed by their source Id and appended in source order.
        /// </summary>
        internal DriveThruOptions CreateDriveThruOptions(Pos.DriveThruOptions settings)
        {
            var value = new DriveThruOptions();

            value.AutoPopup = settings.AutoPopup;

            foreach (Pos.VehicleColorButton button in settings.VehicleColors)
            {
                VehicleColorButton node = CreateKeyedSettingsObject<VehicleColorButton>(button.Id);
                // Both button colours use the null-tolerant converter, so a button without a
                // background or font colour maps with null there.
                node.BackgroundColor = CreateColorNull(button.BackgroundColor);
                node.FontColor = CreateColorNull(button.FontColor);
                node.Name = button.Name;
                node.Rank = button.Rank;

                value.VehicleColors.Add(node);
            }

            foreach (Pos.Vehicle vehicle in settings.Vehicles)
            {
                Vehicle node = CreateKeyedSettingsObject<Vehicle>(vehicle.Id);
                // Type and Rank are copied as they are, with no conversion helper.
                node.Type = vehicle.Type;
                node.Rank = vehicle.Rank;

                value.Vehicles.Add(node);
            }

            return value;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.EmailTemplate value based on an supplied Pos.EmailTemplate
        /// </summary>
        /// <param name="setting">The Pos.EmailTemplate to map from</param>
        /// <returns>An Settings.Translation.Settings.EmailTemplate value with a matching Pos.EmailTemplate</returns>
        internal EmailTemplate CreateEmailTemplate(Pos.EmailTemplate setting)
        {
            // Named node for an email template. Address and subject strings are copied, and only
            // the body content id goes through GetNullableValue.
            EmailTemplate node = CreateNamedSettingsObject<EmailTemplate>(setting);

            node.Bcc = setting.Bcc;
            // BodyWebContentId is passed with default(Guid) as its default.
            node.BodyWebContentId = GetNullableValue(setting.BodyWebContentId, defaultValue: default(Guid));
            node.Cc = setting.Cc;
            node.FromAddress = setting.FromAddress;
            node.FromName = setting.FromName;
            node.Subject = setting.Subject;

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.Employee value based on an supplied Pos.Employee
        /// </summary>
        /// <param name="setting">The Pos.Employee to map from</param>
        /// <returns>An Settings.Translation.Settings.Employee value with a matching Pos.Employee</returns>
        internal Employee CreateEmployee(Pos.Employee setting)
        {
            // Keyed by the employee's Id and also given IsDeleted. This is the only call in this
            // class that passes the keyed factory a second argument.
            Employee node = CreateKeyedSettingsObject<Employee>(setting.Id, setting.IsDeleted);

            node.Address1 = setting.Address1;
            node.Address2 = setting.Address2;
            node.AlternateId = setting.AlternateId;
            // Each optional date (birth, health card expiry, hire, termination) is passed with
            // default(DateTime) as its default, and HomeLocationId with default(Guid).
            node.BirthDate = GetNullableValue(setting.BirthDate, defaultValue: default(DateTime));
            node.CanLoginWithCard = setting.CanLoginWithCard;
            node.CanLoginWithFinger = setting.CanLoginWithFinger;
            node.CanLoginWithPin = setting.CanLoginWithPin;
            node.CardNumber = setting.CardNumber;
            node.CellPhone = setting.CellPhone;
            node.City = setting.City;
            // Both discount ids are cast to int with a default of 0.
            node.ClockedInDiscountId = GetNullableValue((int) setting.ClockedInDiscountId, defaultValue: 0);
            node.ClockedOutDiscountId = GetNullableValue((int) setting.ClockedOutDiscountId, defaultValue: 0);
            node.DisplayName = setting.DisplayName;
            node.EmailAddress = setting.EmailAddress;
            node.ExportToPayroll = setting.ExportToPayroll;
            node.FirstName = setting.FirstName;
            node.HealthCardExpirationDate =
                GetNullableValue(setting.HealthCardExpirationDate, defaultValue: default(DateTime));
            node.HireDate = GetNullableValue(setting.HireDate, defaultValue: default(DateTime));
            node.HomeLocationId = GetNullableValue(setting.HomeLocationId, defaultValue: default(Guid));
            node.HomePhone = setting.HomePhone;
            node.IdentificationVerified = setting.IdentificationVerified;
            // The source's Exempt and Salaried become IsExempt and IsSalaried.
            node.IsExempt = setting.Exempt;
            node.IsSalaried = setting.Salaried;
            node.LastName = setting.LastName;
            node.LimitLocations = setting.LimitLocations;
            node.MaritalStatus = GetMaritalStatus(setting.MaritalStatus);
            node.MaximumDailyDiscountAmount = setting.MaximumDailyDiscountAmount;
            node.MaximumDailyDiscountCount = setting.MaximumDailyDiscountCount;
            node.Notes = setting.Notes;
            node.OverrideJobDiscountOptions = setting.OverrideJobDiscountOptions;
            node.OverrideJobLoginOptions = setting.OverrideJobLoginOptions;
            node.PayrollId = setting.PayrollId;
            // Pin and PinSalt are copied unchanged as a pair. The mapper does not transform either
            // value.
            node.Pin = setting.Pin;
            node.PinSalt = setting.PinSalt;
            node.State = setting.State;
            node.TaxWithholdingAllowance = setting.TaxWithholdingAllowance;
            node.Terminated = setting.Terminated;
            node.TerminationDate = GetNullableValue(setting.TerminationDate, defaultValue: default(DateTime));
            node.Zip = setting.Zip;

            foreach (Pos.EmployeeJob job in setting.Jobs)
            {
                // Jobs are keyed by the job record's Id, not by JobId. The same JobId under two
                // record ids therefore gives two distinct children.
                EmployeeJob childNode = CreateKeyedSettingsObject<EmployeeJob>(job.Id);
                childNode.JobId = job.JobId;
                childNode.PayRate = job.PayRate;
                childNode.SecurityLevelId = job.SecurityLevelId;
                node.Jobs.Add(childNode);
            }

            foreach (int permissionId in setting.PermissionIds)
            {
                // Permissions are keyed by the permission id itself, which is also stored on the
                // child.
                EmployeePermission childNode = CreateKeyedSettingsObject<EmployeePermission>(permissionId);
                childNode.PermissionId = permissionId;
                node.Permissions.Add(childNode);
            }

            foreach (Pos.EmployeeLocation location in setting.ValidLocations)
            {
                // Like jobs, locations are keyed by the record Id, with the referenced LocationId
                // kept as a separate field.
                EmployeeLocation childNode = CreateKeyedSettingsObject<EmployeeLocation>(location.Id);
                childNode.LocationId = location.LocationId;
                node.ValidLocations.Add(childNode);
            }

            return node;
        }

        private ExternalKitchenOptions CreateExternalKitchenOptions(Pos.ExternalKitchenOptions setting)
        {
            // Owned node for external kitchen settings. The source's IPPort becomes Port, and
            // ExternalKitchenType is converted through GetExternalKitchenType.
            ExternalKitchenOptions node = CreateOwnedSettingsObject<ExternalKitchenOptions>();

            node.IPAddress = setting.IPAddress;
            node.Port = setting.IPPort;
            node.Type = GetExternalKitchenType(setting.ExternalKitchenType);
            node.OnTheFlyEnabled = setting.OnTheFlyEnabled;

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.FontInfo value based on an supplied Syrator.Foundation.FontInfo
        /// </summary>
        /// <param name="setting">The Syrator.Foundation.FontInfo to map from</param>
        /// <returns>An Settings.Translation.Settings.FontInfo value with a matching Syrator.Foundation.FontInfo</returns>
        static FontInfo CreateFontInfo(Syrator.Foundation.FontInfo setting)
        {
            // Static. It passes name, bold, italic, strikeout, underline and size to the
            // constructor in that order. setting is read without a check, so null throws
            // NullReferenceException.
            return new FontInfo(setting.Name, setting.Bold, setting.Italic, setting.Strikeout, setting.Underline,
                setting.Size);
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.FutureOrderingOptions value based on an supplied Pos.FutureOrderingOptions
        /// </summary>
        /// <param name="setting">The Pos.FutureOrderingOptions to map from</param>
        /// <returns>An Settings.Translation.Settings.FutureOrderingOptions value with a matching Pos.FutureOrderingOptions</returns>
        internal FutureOrderingOptions CreateFutureOrderingOptions(Pos.FutureOrderingOptions setting)
        {
            // Owned node for future ordering. Nested options come from their Create methods,
            // optional ids go through GetNullableValue, and three child collections are built:
            // destinations, lead-time thresholds and prep-time thresholds.
            FutureOrderingOptions node = CreateOwnedSettingsObject<FutureOrderingOptions>();

            node.AllowFutureDateOrdering = setting.AllowFutureDateOrdering;
            node.Confirmation = CreateOrderConfirmationOptions(setting.Confirmation);
            node.CustomerDisplayFields = CreateCustomerFieldOptions(setting.CustomerDisplayFields);
            // The same helper maps both the displayed and the required customer fields, from two
            // separate source objects.
            node.CustomerRequiredFields = CreateCustomerFieldOptions(setting.CustomerRequiredFields);

            node.IsEnabled = setting.Enabled;
            node.LaneId = GetNullableValue((int) setting.LaneId, defaultValue: 0);
            node.MaximumDaysInAdvance = setting.MaximumDaysInAdvance;
            node.MinimumLeadMinutes = setting.MinimumLeadMinutes;
            node.MinimumPrepMinutes = setting.MinimumPrepMinutes;
            node.PrePayPhoneOrders = setting.PrePayPhoneOrders;
            node.Reminder = CreateOrderReminderOptions(setting.Reminder);
            // The explicit byte cast keeps 0 to 255 unchanged. In an unchecked context, 300 would
            // be stored as 44.
            node.RequiredDepositPercent = (byte) setting.RequiredDepositPercent;
            // SendTime is converted through GetSendTime instead of being copied.
            node.SendTime = GetSendTime(setting.SendTime);

            foreach (Pos.OnlineOrderingDestination destination in setting.Destinations)
            {
                // Destinations are built by CreateOnlineOrderingDestination, unlike the threshold
                // loops below, which build their keyed children inline.
                OnlineOrderingDestination childNode = CreateOnlineOrderingDestination(destination);
                node.Destinations.Add(childNode);
            }

            foreach (Pos.LeadTimeThreshold leadTimeThreshold in setting.LeadTimeThresholds)
            {
                // Each threshold is keyed by its Id. ItemCount, ItemGroupId and ItemId are cast to
                // int with a default of 0, and OrderAmount gets 0m. LeadMinutes is copied
                // directly, and Type goes through GetLeadTimeThresholdType.
                LeadTimeThreshold childNode = CreateKeyedSettingsObject<LeadTimeThreshold>(leadTimeThreshold.Id);
                childNode.ItemCount = GetNullableValue((int) leadTimeThreshold.ItemCount, defaultValue: 0);
                childNode.ItemGroupId = GetNullableValue((int) leadTimeThreshold.ItemGroupId, defaultValue: 0);
                childNode.ItemId = GetNullableValue((int) leadTimeThreshold.ItemId, defaultValue: 0);
                childNode.OrderAmount = GetNullableValue(leadTimeThreshold.OrderAmount, defaultValue: 0m);
                childNode.LeadMinutes = leadTimeThreshold.LeadMinutes;
                childNode.Type = GetLeadTimeThresholdType(leadTimeThreshold.Type);
                node.LeadTimeThresholds.Add(childNode);
            }

            foreach (Pos.PrepTimeThreshold prepTimeThreshold in setting.PrepTimeThresholds)
            {
                // Mirrors the lead-time loop field for field, using PrepMinutes and
                // GetPrepTimeThresholdType in place of their lead-time counterparts.
                PrepTimeThreshold childNode = CreateKeyedSettingsObject<PrepTimeThreshold>(prepTimeThreshold.Id);
                childNode.ItemCount = GetNullableValue((int) prepTimeThreshold.ItemCount, defaultValue: 0);
                childNode.ItemGroupId = GetNullableValue((int) prepTimeThreshold.ItemGroupId, defaultValue: 0);
                childNode.ItemId = GetNullableValue((int) prepTimeThreshold.ItemId, defaultValue: 0);
                childNode.OrderAmount = GetNullableValue(prepTimeThreshold.OrderAmount, defaultValue: 0m);
                childNode.PrepMinutes = prepTimeThreshold.PrepMinutes;
                childNode.Type = GetPrepTimeThresholdType(prepTimeThreshold.Type);
                node.PrepTimeThresholds.Add(childNode);
            }

            return node;
        }

        /// <summary>
        ///     Gets a Settings.Translation.Settings.GiftCardFilter value based on an supplied Pos.GiftCardFilter
        /// </summary>
        /// <param name="setting">The Pos.GiftCardFilter to map from</param>
        /// <returns>An Settings.Translation.Settings.GiftCardFilter value with a matching Pos.GiftCardFilter</returns>
        internal GiftCardFilter CreateGiftCardFilter(Pos.GiftCardFilter setting)
        {
            // Named node for a gift card filter. The bounds and type are mapped, and location
            // children are added only when the source lists any.
            GiftCardFilter node = CreateNamedSettingsObject<GiftCardFilter>(setting);

            node.Bottom = setting.Bottom;
            node.Top = setting.Top;
            node.Type = GetGiftCardFilterType(setting.Type);
            // The End and Start of the source ValidDateRange become ValidEndDate and
            // ValidStartDate.
            node.ValidEndDate = setting.ValidDateRange.End;
            node.ValidStartDate = setting.ValidDateRange.Start;

            // A new list is assigned only when at least one location id exists. With ids {a, b},
            // ValidLocations becomes a new two-element list. With no ids, ValidLocations keeps
            // whatever value the node had when it was created.
            if (setting.ValidLocationIds.Count > 0)
            {
                node.ValidLocations = new List<GiftCardFilterLocation>();

                foreach (Guid validLocationId in setting.ValidLocationIds)
                {
                    // Guid ids are turned into keys through GetId. The raw Guid is kept in
                    // LocationId.
                    GiftCardFilterLocation childNode =
                        CreateKeyedSettingsObject<GiftCardFilterLocation>(GetId(validLocationId));
                    childNode.LocationId = validLocationId;
                    node.ValidLocations.Add(childNode);
                }
            }

            return node;
        }
        #endregion
    }
}
