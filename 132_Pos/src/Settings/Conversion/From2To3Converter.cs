/*
 * Moves location options from the format-2 XML layout into the format-3 object model and then
 * renumbers nested records. Execute parses the raw settings XML, and RestructureOptions reads the
 * old sections (Financials, OrderEntry, Messages, Payments, Printing and others) and copies or
 * rewrites them into the new option groups. The Update methods then give combo components,
 * rewards, bonus events, kitchen formats, prompts, thresholds, overtime rules, qualifications and
 * business hours sequential ids starting at 1. Every helper sets the shared _changed field when it
 * assigns, and Execute returns that field.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.SecurityAuditing.Persistence;
using Pos.Clients;
using Pos.Settings;

namespace Pos.Settings.Conversion
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using ChitOptions = Pos.ChitOptions;
    using CreditCardOptions = Pos.CreditCardOptions;
    using CreditVoucherOptions = Pos.CreditVoucherOptions;
    using CustomerDisplayOptions = Pos.CustomerDisplayOptions;
    using CustomerFieldOptions = Pos.CustomerFieldOptions;
    using CustomerPortalOptions = Pos.CustomerPortalOptions;
    using ElectronicReceiptOptions = Pos.ElectronicReceiptOptions;
    using FutureOrderingOptions = Pos.FutureOrderingOptions;
    using GiftCardOptions = Pos.GiftCardOptions;
    using GraphicalDisplayImageItem = Pos.GraphicalDisplayImageItem;
    using GraphicalDisplayImageSet = Pos.GraphicalDisplayImageSet;
    using GraphicalDisplayOptions = Pos.GraphicalDisplayOptions;
    using ImageOrderType = Pos.ImageOrderType;
    using ItemPrompt = Pos.ItemPrompt;
    using KitchenOrderFormat = Pos.KitchenOrderFormat;
    using KitchenQueue = Pos.KitchenQueue;
    using LocationType = Pos.LocationType;
    using LoyaltyPlan = Pos.LoyaltyPlan;
    using MercuryGiftOptions = Pos.MercuryGiftOptions;
    using OnlineOrderingOptions = Pos.OnlineOrderingOptions;
    using Options = Pos.Options;
    using OrderingOptions = Pos.OrderingOptions;
    using PaymentOptions = Pos.PaymentOptions;
    using PrintingOptions = Pos.PrintingOptions;
    using ReportingOptions = Pos.ReportingOptions;

    internal class From2To3Converter : ISettingsConverter
    {
        /// <summary>
        /// Shared by all helpers and never reset, so once any conversion assigns something, the
        /// same instance keeps reporting true on later calls.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// Seeds three unpaid break types with ids 1 to 3, but only when none exist, so existing
        /// types are never touched or renumbered.
        /// </summary>
        private void AddShiftBreakTypes(BreakOptions options)
        {
            if (options.Types.Count == 0)
            {
                options.Types.Add(new ShiftBreakType { Id = 1, Name = "Normal", Paid = false });
                options.Types.Add(new ShiftBreakType { Id = 2, Name = "Meal Period", Paid = false });
                options.Types.Add(new ShiftBreakType { Id = 3, Name = "Rest Period", Paid = false });
                _changed = true;
            }
        }

        public bool Execute(ILocationSettings settings, string xml)
        {
            // Convert from version 2 to 3.
            XmlReader optionsReader = new XmlReader();
            // Old-layout values are read from the Options element of this raw text, while the
            // results are written into settings.Options.
            optionsReader.Load(xml);
            XmlReader reader = optionsReader.GetObjectReader("Options");

            // Runs before the renumbering below because it can replace whole option objects such
            // as Ordering and FutureOrdering, whose Prompts and PrepTimeThresholds are indexed
            // afterwards.
            RestructureOptions(settings.Options, reader);

            // Indexing.
            UpdateBonusEventIds(settings.LoyaltyPlans.Values.Where(i => !i.IsDeleted));
            UpdateBusinessHours(settings.Options.Location.BusinessHours);
            // Only live panel buttons with the combo behavior are collected; their stored
            // parameters name combo component ids that must be remapped along with the
            // renumbering.
            IEnumerable<PanelButton> comboButtons =
                settings.Panels.Values.SelectMany(
                    i => i.Controls.Values.OfType<PanelButton>().Where(j => !j.IsDeleted && j.Behavior == ButtonBehavior.Combo));
            UpdateComboComponentIds(settings.Promotions.Values.OfType<ComboPromotion>().Where(i => !i.IsDeleted), comboButtons);
            UpdateKitchenOrderFormats(settings.KitchenQueues.Values.Where(i => !i.IsDeleted));
            UpdateLoyaltyPlanRewardIds(settings.LoyaltyPlans.Values.Where(i => !i.IsDeleted));
            UpdateOrderItemPrompts(settings.Options.Ordering.Prompts);
            UpdateOrderPrepTimeThresholds(settings.Options.FutureOrdering.PrepTimeThresholds);
            UpdateOvertimeRules(settings.Options.Labor.Overtime.Rules);
            UpdateQualifications(
                settings.Promotions.Values.Where(i => !i.IsDeleted));
            // Unlike the other loyalty steps, this one receives every plan, deleted or not.
            RemoveDeletedLoyaltyPlanEmails(settings.LoyaltyPlans.Values);

            // Add in new shift break types
            AddShiftBreakTypes(settings.Options.Labor.Breaks);

            return _changed;
        }

        private void RestructureGraphicalDisplayOptions(GraphicalDisplayOptions graphicalDisplayOptions, XmlReader graphicalDisplayReader)
        {
            XmlReader imagesReader = graphicalDisplayReader.GetObjectReader("ActiveImagesByDayPart");
            // Idle images are read only when active images exist and an idle element is present.
            if (imagesReader != null)
            {
                RestructureGraphicalImageOptions(graphicalDisplayOptions.ActiveImages, imagesReader);

                imagesReader = graphicalDisplayReader.GetObjectReader("IdleImagesByDayPart");
                if (imagesReader != null)
                {
                    RestructureGraphicalImageOptions(graphicalDisplayOptions.IdleImages, imagesReader);
                }
            }
        }

        /// <summary>
        /// A missing OrderType falls back to Sequential, and the ImagesByDayPartItem entries are
        /// read into the set's Items list. The flag is set unconditionally.
        /// </summary>
        private void RestructureGraphicalImageOptions(GraphicalDisplayImageSet imageSet, XmlReader imagesReader)
        {
            imageSet.OrderType = imagesReader.ReadEnum<ImageOrderType>("OrderType", ImageOrderType.Sequential);
            imagesReader.ReadObjectListItems<GraphicalDisplayImageItem>("ImagesByDayPartItem", imageSet.Items);
            _changed = true;
        }

        /// <summary>
        /// Each old section is copied only when its element exists, so absent sections leave the
        /// new groups at their current values. Several groups are replaced as whole objects, so
        /// later steps that write into the same group must stay after those replacements: Scripting
        /// goes into Ordering, and the voucher fields go into Printing.Credit.
        /// </summary>
        private void RestructureOptions(Options options, XmlReader optionsReader)
        {
            XmlReader locationReader = optionsReader.GetObjectReader("Location");
            XmlReader orderEntryReader = optionsReader.GetObjectReader("OrderEntry");

            // Accounting.
            XmlReader financialsReader = optionsReader.GetObjectReader("Financials");
            // Accounting is rebuilt only when Financials exists. GuestCount and FirstDayOfWeek
            // come from the OrderEntry and Location elements and keep their current values when
            // those are absent. The Financials children likewise fall back to their current values
            // through the default argument.
            if (financialsReader != null)
            {
                AccountingOptions source = options.Accounting;
                source.DrawerCheckout = financialsReader.ReadObject<DrawerCheckoutOptions>("DrawerCheckout", source.DrawerCheckout);
                source.GLExport = financialsReader.ReadObject<GLExportOptions>("GLExport", source.GLExport);
                source.GuestCount = orderEntryReader != null ? orderEntryReader.ReadObject<GuestCountOptions>("GuestCounts", source.GuestCount) : source.GuestCount;
                source.Reporting = financialsReader.ReadObject<ReportingOptions>("Reports", source.Reporting);
                source.FirstDayOfWeek = locationReader != null ? locationReader.ReadEnum<System.DayOfWeek>("FirstDayOfWeek", source.FirstDayOfWeek) : source.FirstDayOfWeek;
                _changed = true;
            }

            // Customer display.
            XmlReader messagesReader = optionsReader.GetObjectReader("Messages");
            CustomerDisplayOptions customerDisplay = options.CustomerDisplay;
            if (messagesReader != null)
            {
                XmlReader poleDisplayReader = messagesReader.GetObjectReader("PoleDisplay");
                if (poleDisplayReader != null)
                {
                    // Only the pole display message is carried over into the customer display
                    // line.
                    customerDisplay.Line.Message = poleDisplayReader.ReadString("Message");
                    _changed = true;
                }
            }

            // OrderEntry is read again here; this reader serves the graphical display, future
            // ordering and ordering steps below.
            orderEntryReader = optionsReader.GetObjectReader("OrderEntry");
            if (orderEntryReader != null)
            {
                // The old OrderEntry/CustomerDisplay element replaces the whole graphical object,
                // and its day-part image sets are then rewritten from the same element.
                GraphicalDisplayOptions displayOptions = orderEntryReader.ReadObject<GraphicalDisplayOptions>("CustomerDisplay");
                if (displayOptions != null)
                {
                    customerDisplay.Graphical = displayOptions;
                    XmlReader graphicalReader = orderEntryReader.GetObjectReader("CustomerDisplay");

                    RestructureGraphicalDisplayOptions(customerDisplay.Graphical, graphicalReader);
                    _changed = true;
                }
            }
            else
            {
                // Without OrderEntry the graphical options may already sit under
                // CustomerDisplay/Graphical. Only their image sets are rewritten, into the
                // existing object, and the flag is set inside that helper rather than here.
                XmlReader customerDisplayReader = optionsReader.GetObjectReader("CustomerDisplay");
                XmlReader graphicalReader = customerDisplayReader != null ? customerDisplayReader.GetObjectReader("Graphical") : null;
                if (graphicalReader != null)
                {
                    RestructureGraphicalDisplayOptions(customerDisplay.Graphical, graphicalReader);
                }
            }

            // Customer portal.
            XmlReader customerPortalReader = optionsReader.GetObjectReader("CustomerPortal");
            if (customerPortalReader != null)
            {
                // The portal options come from the Content child. The CustomerPortal element
                // itself is reread whole for online ordering below.
                CustomerPortalOptions customerPortalOptions =
                    customerPortalReader.ReadObject<CustomerPortalOptions>("Content");
                if (customerPortalOptions != null)
                {
                    options.CustomerPortal = customerPortalOptions;
                    _changed = true;
                }
            }

            // Future orders.
            if (orderEntryReader != null)
            {
                FutureOrderingOptions futureOrderingOptions = orderEntryReader.ReadObject<FutureOrderingOptions>("FutureOrders");
                if (futureOrderingOptions != null)
                {
                    options.FutureOrdering = futureOrderingOptions;
                    _changed = true;
                }
            }

            // Labor.
            XmlReader laborReader = optionsReader.GetObjectReader("Labor");
            if (laborReader != null)
            {
                XmlReader timeClockReader = laborReader.GetObjectReader("TimeClock");
                if (timeClockReader != null)
                {
                    LaborOptions labor = options.Labor;
                    // Both labor flags default to true when their elements are missing from
                    // TimeClock.
                    labor.Enabled = timeClockReader.ReadBoolean("EnableTimeAndAttendance", true);
                    labor.PrintClockIn = timeClockReader.ReadBoolean("PrintClockIn", true);
                    _changed = true;
                }
            }

            // Receipt printing.
            XmlReader printingReader = optionsReader.GetObjectReader("Printing");
            // Checks is read here for the loyalty summary and again below as the receipt options.
            XmlReader checksReader = printingReader != null ? printingReader.GetObjectReader("Checks") : null;

            // Loyalty.
            SyratorLoyaltyOptions syratorLoyaltyOptions = options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
            // The summary flag is only copied when the element exists and the provider is the
            // Syrator loyalty provider.
            if (checksReader != null && checksReader.ReadString("ShowLoyaltySummary") != null && syratorLoyaltyOptions != null)
            {
                ((SyratorLoyaltyOptions)options.Loyalty.ProviderOptions).PrintMemberSummaryOnReceipt =
                    checksReader.ReadBoolean("ShowLoyaltySummary", true);
                _changed = true;
            }

            XmlReader loyaltyReader = optionsReader.GetObjectReader("Loyalty");
            if (loyaltyReader != null)
            {
                // Old Loyalty/RequiredFields become the in-store registration fields.
                // Registration/RequiredFields become the online ones, and the current online
                // fields are kept when that child is missing.
                CustomerFieldOptions inStoreFieldOptions = loyaltyReader.ReadObject<CustomerFieldOptions>("RequiredFields");
                if (inStoreFieldOptions != null && syratorLoyaltyOptions != null)
                {
                    ((SyratorLoyaltyOptions)options.Loyalty.ProviderOptions).InStoreRegistrationRequiredFields = inStoreFieldOptions;
                    _changed = true;
                }

                XmlReader registerationReader = loyaltyReader.GetObjectReader("Registration");
                if (registerationReader != null && syratorLoyaltyOptions != null)
                {
                    ((SyratorLoyaltyOptions)options.Loyalty.ProviderOptions).OnlineRegistrationRequiredFields = registerationReader.ReadObject<CustomerFieldOptions>(
                        "RequiredFields", ((SyratorLoyaltyOptions)options.Loyalty.ProviderOptions).OnlineRegistrationRequiredFields);
                    _changed = true;
                }
            }

            // Online ordering.
            if (customerPortalReader != null && customerPortalReader.GetObjectReader("Destinations") != null)
            {
                // Online ordering is read from the whole CustomerPortal element, and only when
                // that element has a Destinations child.
                options.OnlineOrdering = optionsReader.ReadObject<OnlineOrderingOptions>("CustomerPortal");
                _changed = true;
            }

            // Ordering.
            if (orderEntryReader != null)
            {
                // Replaces Ordering wholesale; the default menu and Scripts steps below write into
                // the new object and would be lost if they ran before this line.
                options.Ordering = optionsReader.ReadObject<OrderingOptions>("OrderEntry");
                _changed = true;

                XmlReader orderMenuReader = orderEntryReader.GetObjectReader("Menus");
                if (orderMenuReader != null)
                {   // Unindex the default menu.
                    // The Id-suffixed element wins, and DefaultServerMenu is tried only when it
                    // reads 0. If both read 0, the value from the OrderEntry read stands. E.g.
                    // DefaultServerMenuId 0 and DefaultServerMenu 7 give 7.
                    int defaultMenu = orderMenuReader.ReadInt32("DefaultServerMenuId");
                    if (defaultMenu != 0)
                    {
                        options.Ordering.DefaultServerMenuId = defaultMenu;
                    }
                    else
                    {
                        defaultMenu = orderMenuReader.ReadInt32("DefaultServerMenu");
                        if (defaultMenu != 0)
                        {
                            options.Ordering.DefaultServerMenuId = defaultMenu;
                        }
                    }
                }
            }

            // Scripts
            ScriptOptions scriptOptions = optionsReader.ReadObject<ScriptOptions>("Scripts");
            // Scripts moves under Ordering, so this step has to follow the Ordering replacement;
            // when OrderEntry is missing, the scripts land in the existing Ordering object.
            if (scriptOptions != null)
            {
                options.Ordering.Scripting = scriptOptions;
                _changed = true;
            }

            // Payment processing.
            XmlReader paymentReader = optionsReader.GetObjectReader("Payments");
            if (paymentReader != null)
            {
                // Payments is read whole with the current options as the default; its credit card
                // and gift card parts are then overwritten from the CreditCards child.
                options.Payment = optionsReader.ReadObject<PaymentOptions>("Payments", options.Payment);
                _changed = true;

                CreditCardOptions xmlObject = paymentReader.ReadObject<CreditCardOptions>("CreditCards");
                if (xmlObject != null)
                {
                    // One processor type is folded into the type handled by the first branch
                    // below, so its stored credentials are converted the same way.
                    if (xmlObject.ProcessorType == ProcessorType.DataCap)
                    {
                        xmlObject.ProcessorType = ProcessorType.Mercury;
                    }

                    PaymentOptions source = options.Payment;
                    source.CreditCard = xmlObject;

                    XmlReader creditReader = paymentReader.GetObjectReader("CreditCards");
                    // The old processor fields live under CreditCards/ProcessorOptions, while
                    // UseDialBackup sits directly on CreditCards.
                    XmlReader processorReader = creditReader.GetObjectReader("ProcessorOptions");

                    if (xmlObject.ProcessorType == ProcessorType.Mercury)
                    {
                        // The cast throws InvalidCastException if the deserialized processor
                        // options are not of the matching type.
                        MercuryOptions processorOptions = (MercuryOptions)xmlObject.ProcessorOptions;
                        // Each ReadString keeps the current value when its element is missing. The
                        // names change on the way: Address1/2 feed WebServiceAddress1/2, and
                        // CreditAddress1/2 feed Address1/2.
                        processorOptions.MerchantId = processorReader.ReadString("CreditMerchantID", processorOptions.MerchantId);
                        processorOptions.Password = processorReader.ReadString("CreditPassword", processorOptions.Password);
                        processorOptions.ECommerceMerchantId = processorReader.ReadString("ECommerceMerchantID", processorOptions.ECommerceMerchantId);
                        processorOptions.WebServiceAddress1 = processorReader.ReadString("Address1", processorOptions.WebServiceAddress1);
                        processorOptions.WebServiceAddress2 = processorReader.ReadString("Address2", processorOptions.WebServiceAddress2);
                        processorOptions.Address1 = processorReader.ReadString("CreditAddress1", processorOptions.Address1);
                        processorOptions.Address2 = processorReader.ReadString("CreditAddress2", processorOptions.Address2);
                        // Assigned only when the element exists; otherwise the deserialized value
                        // stays.
                        if (creditReader.ReadString("UseDialBackup") != null)
                        {
                            processorOptions.UseDialBackup = creditReader.ReadBoolean("UseDialBackup", false);
                        }

                        // The gift settings reuse the credit credentials and web service addresses
                        // just converted, and take only the two gift addresses from their own
                        // elements. ECommercePassword is copied from the credit options, not read
                        // from the XML.
                        MercuryGiftOptions giftOptions = new MercuryGiftOptions
                        {
                            Address1 = processorReader.ReadString("GiftAddress1"),
                            Address2 = processorReader.ReadString("GiftAddress2"),
                            ECommerceMerchantId = processorOptions.ECommerceMerchantId,
                            ECommercePassword = processorOptions.ECommercePassword,
                            MerchantId = processorOptions.MerchantId,
                            Password = processorOptions.Password,
                            UseDialBackup = processorOptions.UseDialBackup,
                            WebServiceAddress1 = processorOptions.WebServiceAddress1,
                            WebServiceAddress2 = processorOptions.WebServiceAddress2
                        };

                        // Replaces any existing gift card options; the other processor branch
                        // leaves them as they are.
                        source.GiftCard = new GiftCardOptions
                        {
                            ProcessorType = GiftProcessorType.Mercury,
                            ProcessorOptions = giftOptions
                        };
                    }
                    else if (xmlObject.ProcessorType == ProcessorType.Hypercom)
                    {
                        HypercomOptions processorOptions = (HypercomOptions)xmlObject.ProcessorOptions;
                        processorOptions.Username = processorReader.ReadString("CreditUserName", processorOptions.Username);
                        processorOptions.Password = processorReader.ReadString("CreditPassword", processorOptions.Password);
                        processorOptions.Address1 = processorReader.ReadString("CreditAddress1", processorOptions.Address1);
                        processorOptions.Address2 = processorReader.ReadString("CreditAddress2", processorOptions.Address2);
                    }
                }
            }

            // Receipt printing.
            PrintingOptions printingOptions = options.Printing;

            // Each printing group below is replaced only when its old element deserializes to a
            // non-null object.
            ElectronicReceiptOptions electronicReceiptOptions = optionsReader.ReadObject<ElectronicReceiptOptions>("ElectronicReceipts");
            if (electronicReceiptOptions != null)
            {
                printingOptions.ElectronicReceipt = electronicReceiptOptions;
                _changed = true;
            }

            XmlReader systemReader = optionsReader.GetObjectReader("System");
            // Presence is tested first, so a missing element leaves the current flag untouched
            // instead of forcing the default of true.
            if (systemReader != null && systemReader.ReadString("GenerateRegisterDailySalesReport") != null)
            {
                printingOptions.GenerateRegisterDailySalesReport = systemReader.ReadBoolean("GenerateRegisterDailySalesReport", true);
                _changed = true;
            }

            CheckOptions checkOptions = printingReader != null ? printingReader.ReadObject<CheckOptions>("Checks") : null;
            if (checkOptions != null)
            {
                printingOptions.Receipt = checkOptions;
                _changed = true;
            }

            ChitOptions chitOptions = printingReader != null ? printingReader.ReadObject<ChitOptions>("Chits") : null;
            if (chitOptions != null)
            {
                printingOptions.Chit = chitOptions;
                _changed = true;
            }

            CreditVoucherOptions creditOptions = printingReader != null ? printingReader.ReadObject<CreditVoucherOptions>("Vouchers") : null;
            if (creditOptions != null)
            {
                printingOptions.Credit = creditOptions;
                _changed = true;
            }

            // Voucher printing fields are read from CreditCards, or from CreditCard when that is
            // absent. This step runs after the Vouchers replacement above, so these values
            // override it.
            if (paymentReader != null && (paymentReader.GetObjectReader("CreditCards") != null || paymentReader.GetObjectReader("CreditCard") != null))
            {
                XmlReader privPaymentReader = paymentReader.GetObjectReader("CreditCards");
                if (privPaymentReader == null)
                {
                    privPaymentReader = paymentReader.GetObjectReader("CreditCard");
                }

                CreditVoucherOptions targetCreditOptions = printingOptions.Credit;
                // A missing DraftCopies reads as 2 and is assigned; only an explicit 0 keeps the
                // current count. E.g. absent gives 2, 3 gives 3, and 0 keeps the old value.
                sbyte draftCopies = privPaymentReader.ReadSByte("DraftCopies", 2);
                if (draftCopies != 0)
                {
                    targetCreditOptions.DraftCopies = draftCopies;
                    _changed = true;
                }
                if (privPaymentReader.ReadString("ShowCardholderName") != null)
                {
                    targetCreditOptions.ShowCardholderName = privPaymentReader.ReadBoolean("ShowCardholderName", false);
                    _changed = true;
                }
                // Both spellings are accepted; when both are present, the first one is used.
                if (privPaymentReader.ReadString("PrintVoucherForDelines") != null)
                {
                    targetCreditOptions.PrintVoucherForDeclines = privPaymentReader.ReadBoolean("PrintVoucherForDelines", false);
                    _changed = true;
                }
                else if (privPaymentReader.ReadString("PrintVoucherForDeclines") != null)
                {
                    targetCreditOptions.PrintVoucherForDeclines = privPaymentReader.ReadBoolean("PrintVoucherForDeclines", false);
                    _changed = true;
                }
                // Each of the four draft texts is copied independently, and only when its element
                // is present.
                string draftText = privPaymentReader.ReadString("DraftTextCopy1");
                if (draftText != null)
                {
                    targetCreditOptions.DraftTextCopy1 = draftText;
                    _changed = true;
                }
                draftText = privPaymentReader.ReadString("DraftTextCopy2");
                if (draftText != null)
                {
                    targetCreditOptions.DraftTextCopy2 = draftText;
                    _changed = true;
                }
                draftText = privPaymentReader.ReadString("DraftTextCopy3");
                if (draftText != null)
                {
                    targetCreditOptions.DraftTextCopy3 = draftText;
                    _changed = true;
                }
                draftText = privPaymentReader.ReadString("DraftTextCopy4");
                if (draftText != null)
                {
                    targetCreditOptions.DraftTextCopy4 = draftText;
                    _changed = true;
                }
            }

            // Location (should be after accounting)
            if (locationReader != null && locationReader.ReadString("Type") != null)
            {
                // Missing or unreadable types fall back to QuickService.
                options.System.LocationType = locationReader.ReadEnum<LocationType>("Type", LocationType.QuickService);
                _changed = true;
            }
        }

        /// <summary>
        /// Walks each list from the end so that RemoveAt does not shift entries still to be
        /// visited. E.g. with entries 0 to 3 where 1 and 2 are deleted, removing 2 and then 1
        /// leaves the original 0 and 3.
        /// </summary>
        private void RemoveDeletedLoyaltyPlanEmails(IEnumerable<LoyaltyPlan> loyaltyPlans)
        {
            foreach (LoyaltyPlan loyaltyPlan in loyaltyPlans)
            {
                LoyaltyPlanEmails emails = loyaltyPlan.Emails;
                if (emails.Count > 0)
                {
                    for (int i = emails.Count - 1; i >= 0; i--)
                    {
                        if (emails[i].IsDeleted)
                        {
                            emails.RemoveAt(i);
                            _changed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bonus event ids are numbered across all live plans in plan id order, not per plan. E.g.
        /// plan 2 with two events and plan 7 with one give ids 1, 2 and 3.
        /// </summary>
        private void UpdateBonusEventIds(IEnumerable<LoyaltyPlan> loyaltyPlans)
        {
            int bonusEventId = 1;    // Zero means none.
            foreach (LoyaltyPlan loyaltyPlan in loyaltyPlans.OrderBy(i => i.Id))
            {
                foreach (BonusEvent bonusEvent in loyaltyPlan.BonusEvents)
                {
                    bonusEvent.Id = bonusEventId++;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Ranges are numbered in collection order, unsorted, starting at 1.
        /// </summary>
        private void UpdateBusinessHours(BusinessHours hours)
        {
            int id = 1;    // Zero means unset.
            foreach (BusinessHourRange range in hours)
            {
                range.Id = id++;
                _changed = true;
            }
        }

        /// <summary>
        /// Renumbers combo components globally and records old-to-new ids per promotion, then
        /// rewrites each combo button's parameters through that map. E.g. promotion 5 with
        /// components 10 and 20, and promotion 8 with component 10, give ids 1, 2 and 3; a button
        /// for promotion 8 naming component 10 then names 3.
        /// </summary>
        private void UpdateComboComponentIds(IEnumerable<ComboPromotion> comboPromotions, IEnumerable<PanelButton> comboButtons)
        {
            int id = 1;    // Zero means none.
            Dictionary<int, Dictionary<int, int>> idsByPromotion = new Dictionary<int, Dictionary<int, int>>();
            foreach (ComboPromotion combo in comboPromotions.OrderBy(i => i.Id))
            {   // Create a new index within the promotion.
                Dictionary<int, int> idsByComponent = new Dictionary<int, int>();
                idsByPromotion.Add(combo.Id, idsByComponent);
                foreach (ComboComponent component in combo.Components)
                {
                    // Dictionary.Add throws ArgumentException if one promotion has two components
                    // with the same old id.
                    idsByComponent.Add(component.Id, id);
                    component.Id = id++;
                    _changed = true;
                }
            }

            foreach (PanelButton button in comboButtons)
            {
                ComboParameters parameters = ComboParameters.FromXml(button.BehaviorParameters);
                // A button whose PromotionId is not among the live combo promotions makes this
                // indexer throw KeyNotFoundException, as does an unknown component id below.
                Dictionary<int, int> idsByComponent = idsByPromotion[parameters.PromotionId];
                foreach (ComboComponentRecord record in parameters.ComponentItems)
                {
                    // Zero means no component and is left as it is.
                    if (record.ComponentId != 0)
                    {
                        record.ComponentId = idsByComponent[record.ComponentId];
                    }
                }

                // Parameters are written back even when no record changed, so every combo button
                // sets the flag.
                button.BehaviorParameters = parameters.ToXml();
                _changed = true;
            }
        }

        /// <summary>
        /// Formats are numbered across all live queues in queue id order, and the count continues
        /// from one queue to the next.
        /// </summary>
        private void UpdateKitchenOrderFormats(IEnumerable<KitchenQueue> kitchenQueues)
        {
            int id = 1;    // Zero means none.
            foreach (KitchenOrderFormat format in kitchenQueues.OrderBy(i => i.Id).SelectMany(i => i.KitchenOrderFormats))
            {
                format.Id = id++;
                _changed = true;
            }
        }

        /// <summary>
        /// Uses the same global, plan-ordered scheme as bonus events but with its own counter, so a
        /// reward and a bonus event can share an id.
        /// </summary>
        private void UpdateLoyaltyPlanRewardIds(IEnumerable<LoyaltyPlan> loyaltyPlans)
        {
            int rewardId = 1;    // Zero means none.
            foreach (LoyaltyPlan loyaltyPlan in loyaltyPlans.OrderBy(i => i.Id))
            {
                foreach (Pos.Loyalty.LoyaltyPlanReward reward in loyaltyPlan.Rewards)
                {
                    reward.Id = rewardId++;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Prompts, thresholds and overtime rules are each numbered in collection order from 1,
        /// each with its own counter.
        /// </summary>
        private void UpdateOrderItemPrompts(ItemPrompts prompts)
        {
            int id = 1;    // Zero means unset.
            foreach (ItemPrompt prompt in prompts)
            {
                prompt.Id = id++;
                _changed = true;
            }
        }

        private void UpdateOrderPrepTimeThresholds(PrepTimeThresholds thresholds)
        {
            int id = 1;    // Zero means unset.
            foreach (PrepTimeThreshold threshold in thresholds)
            {
                threshold.Id = id++;
                _changed = true;
            }
        }

        private void UpdateOvertimeRules(OvertimeRules rules)
        {
            int id = 1;    // Zero means unset.
            foreach (OvertimeRule rule in rules)
            {
                rule.Id = id++;
                _changed = true;
            }
        }

        /// <summary>
        /// Qualifications are numbered across all live promotions in promotion id order; deleted
        /// promotions keep their old ids.
        /// </summary>
        private void UpdateQualifications(IEnumerable<Promotion> promotions)
        {
            int id = 1;    // Zero means unset.
            foreach (Qualification qualification in promotions.OrderBy(i => i.Id).SelectMany(i => i.Qualifications))
            {
                qualification.Id = id++;
                _changed = true;
            }
        }
    }
}
