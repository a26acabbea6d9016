/*
 * Upgrades a loaded location settings graph in place, using both the settings objects and the raw
 * XML they were read from, and reports whether anything was altered. Execute runs a fixed series
 * of passes over the same settings object. The passes fill zero child-collection ids from each
 * child's own key and copy prep-time future-ordering values into the lead-time fields. They also
 * enable drawer access on every security level, add job menus read from the XML, repair panel
 * buttons, and number kitchen order formats and business hours that lack an id. Most passes set
 * the shared _changed flag when they touch data, and Execute returns it. Button repair collects
 * deferred fixes per panel and applies them only once that panel's smart group is known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Pos.Settings;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Conversion
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using KitchenOrderFormat = Pos.KitchenOrderFormat;
    using LoyaltyProvider = Pos.LoyaltyProvider;

    /// <summary>
    /// The _changed field is instance state shared by every pass. Execute never resets it, so a
    /// reused instance keeps reporting true after one run that changed something.
    /// </summary>
    internal class From13To14Converter : ISettingsConverter
    {
        /// <summary>
        /// Set to true by the passes whenever they write to the settings. It is the result Execute
        /// returns.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// The passes run in a fixed order on the same settings instance. The xml argument is only
        /// used by UpdateJobs, which reads values from the raw document rather than from the
        /// settings objects.
        /// </summary>
        public bool Execute(ILocationSettings settings, string xml)
        {
            // The raw document is parsed once here, before any pass runs, and is handed to
            // UpdateJobs further down.
            var xmlReader = new XmlReader();
            xmlReader.Load(xml);

            UpdateChildCollectionIds(settings);
            UpdateLeadTimes(settings);
            UpdateSecurityLevelsForCanOpenAnyDrawer(settings);
            UpdateJobs(settings, xmlReader);
            FixButtons(settings);
            FixKitchenOrderFormats(settings);
            FixMissingBusinessHourIds(settings);

            // True if any pass flagged a change, false if every pass found nothing to do.
            return _changed;
        }

        /// <summary>
        /// Works panel by panel. Smart Item and Smart Select parameters with SmartGroupId 0 are not
        /// fixed at once. They are queued, and once the whole panel has been scanned a single group
        /// id is chosen and written into every queued entry. Macro buttons whose records changed
        /// are re-serialized only at the end of the panel, so their XML includes those group ids.
        /// </summary>
        private void FixButtons(ILocationSettings settings)
        {
            foreach (var panel in settings.Panels.Values)
            {
                // These lists are created inside the panel loop, so group resolution never mixes
                // buttons from different panels.
                var smartSelectFixes = new List<SmartSelectFix>();
                var smartItemFixes = new List<SmartItemFix>();
                // Holds the distinct nonzero smart group ids that this panel's Smart Item
                // parameters already use. FixSmartItem fills it.
                var smartGroupIds = new HashSet<int>();
                var executeMacroFixes = new List<ExecuteMacroFix>();

                foreach (var button in panel.Controls.Values.OfType<PanelButton>())
                {
                    // fix potential behavior value fe v1.0

                    if (button.Behavior.ToString() == "FutureOrder")
                    {
                        // The behavior is compared by its name, not by an enum member. This reset
                        // runs before the deletion check, so deleted panels and buttons are
                        // cleaned up too.
                        button.Behavior = ButtonBehavior.Unassigned;
                        continue;
                    }

                    // Deleted panels and buttons get no smart group repair and no macro rewrite.
                    if (panel.IsDeleted || button.IsDeleted)
                        continue;

                    if (button.Behavior == ButtonBehavior.ExecuteMacro)
                    {
                        // The macro parameters are parsed once and changed through their Records.
                        // Each deferred fix's callback writes back into one of these records, so
                        // one later ToXml call on this object captures every change.
                        var macroParameters = ButtonBehaviorParameters.Create(button.Behavior, button.BehaviorParameters) as ExecuteMacroParameters;
                        var macroChanged = false;
                        foreach (var record in macroParameters.Records)
                        {
                            // fix potential behavior value fe v1.0

                            if (record.ButtonBehavior.ToString() == "FutureOrder")
                            {
                                record.ButtonBehavior = ButtonBehavior.Unassigned;
                                macroChanged = true;
                                continue;
                            }

                            if (record.ButtonBehavior == ButtonBehavior.SmartItem)
                            {
                                // The lambda captures this record. When the deferred fix is
                                // applied, the record's ButtonParameters is replaced with the
                                // re-serialized Smart Item XML.
                                if (FixSmartItem(record.ButtonBehavior, record.ButtonParameters,
                                                 (i => { record.ButtonParameters = i.ToXml(); }),
                                                 smartItemFixes, settings, smartGroupIds))
                                {
                                    macroChanged = true;
                                }
                            }
                            else if (record.ButtonBehavior == ButtonBehavior.SmartSelect)
                            {
                                if (FixSmartSelect(record.ButtonBehavior, record.ButtonParameters,
                                                   (i => { record.ButtonParameters = i.ToXml(); }),
                                                   smartSelectFixes))
                                {
                                    macroChanged = true;
                                }
                            }
                        }

                        // macroChanged is set only by a FutureOrder reset or by a fix deferred for
                        // a zero group id. A record with a nonzero group id leaves it false.
                        if (macroChanged)
                        {
                            var executeMacroFix = new ExecuteMacroFix(button, macroParameters);
                            executeMacroFixes.Add(executeMacroFix);
                        }
                    }
                    else if (button.Behavior == ButtonBehavior.SmartItem)
                    {
                        // A plain Smart Item button writes its repaired parameters straight back
                        // to BehaviorParameters when the deferred fix runs. The return value is
                        // not needed, because there is no macro XML to rebuild.
                        FixSmartItem(button.Behavior, button.BehaviorParameters, (i => { button.BehaviorParameters = i.ToXml(); }),
                                     smartItemFixes, settings, smartGroupIds);
                    }
                    else if (button.Behavior == ButtonBehavior.SmartSelect)
                    {
                        FixSmartSelect(button.Behavior, button.BehaviorParameters, (i => { button.BehaviorParameters = i.ToXml(); }),
                                       smartSelectFixes);
                    }
                }

                // Group ids are only resolved when the panel has at least one queued fix.
                if (smartSelectFixes.Count > 0 || smartItemFixes.Count > 0)
                {
                    // When no button on the panel names a group, a location-wide group is used as
                    // a fallback. With no groups at all, group 1 named "Smart Group" is created.
                    // With exactly one, that group is used. With two or more, no fallback is
                    // chosen.
                    if (smartGroupIds.Count == 0)
                    {
                        if (settings.SmartGroups.Count == 0)
                        {
                            var smartGroup = new SmartGroup
                            {
                                Id = 1,
                                Name = "Smart Group"
                            };

                            settings.SmartGroups.Add(smartGroup);
                            smartGroupIds.Add(smartGroup.Id);
                        }
                        else if (settings.SmartGroups.Count == 1)
                        {
                            smartGroupIds.Add(settings.SmartGroups.Values.Single().Id);
                        }
                    }

                    // Fixes are applied only when exactly one group id is in play. If the panel's
                    // buttons use two or more different groups, or the fallback found several
                    // groups, the queued parameters keep SmartGroupId 0.
                    if (smartGroupIds.Count == 1)
                    {
                        var smartGroupId = smartGroupIds.First();

                        if (smartSelectFixes.Count > 0)
                        {
                            foreach (var smartSelectFix in smartSelectFixes)
                            {
                                smartSelectFix.Parameters.SmartGroupId = smartGroupId;
                                // ApplyAction serializes the updated parameters back into the
                                // button or macro record that produced them.
                                smartSelectFix.ApplyAction(smartSelectFix.Parameters);
                                _changed = true;
                            }
                        }

                        if (smartItemFixes.Count > 0)
                        {
                            foreach (var smartItemFix in smartItemFixes)
                            {
                                smartItemFix.Parameters.SmartGroupId = smartGroupId;
                                smartItemFix.ApplyAction(smartItemFix.Parameters);
                                _changed = true;
                            }
                        }
                    }
                }

                // This must follow the group assignment above. The records now hold the Smart XML
                // with group ids filled in, and the whole macro is serialized again into the
                // button. Example: a macro whose second record was a Smart Item with group 0 ends
                // up carrying the panel's resolved group id.
                foreach (var executeMacroFix in executeMacroFixes)
                {
                    executeMacroFix.Button.BehaviorParameters = executeMacroFix.Parameters.ToXml();
                }
            }
        }

        /// <summary>
        /// Only kitchen queues that are not deleted are checked. Ids are made unique only within
        /// one queue's KitchenOrderFormats.
        /// </summary>
        private void FixKitchenOrderFormats(ILocationSettings settings)
        {
            foreach (var kitchenQueue in settings.KitchenQueues.Values.Where(i => !i.IsDeleted))
            {
                // see if we made ids of Kitchen order formats 0 from a previous conversion of 1.1 to 2.0
                if (kitchenQueue.KitchenOrderFormats.Any(i => i.Id == 0))
                {
                    // assign unique ids to missing ids 
                    var ids = new HashSet<int>();
                    // Entries with id 0 are collected here in list order. Their new ids are handed
                    // out only after the highest existing id is known.
                    var missingIds = new List<KitchenOrderFormat>();
                    foreach (var kitchenOrderFormat in kitchenQueue.KitchenOrderFormats)
                    {
                        if (kitchenOrderFormat.Id == 0)
                        {
                            missingIds.Add(kitchenOrderFormat);
                        }
                        else
                        {
                            ids.Add(kitchenOrderFormat.Id);
                        }
                    }

                    // Numbering continues above the current maximum. Example: existing ids {2, 5}
                    // plus two zero entries gives 6 and 7. If every entry is zero, the numbering
                    // starts at 1, giving 1 and 2.
                    var maxId = ids.Count == 0 ? 1 : ids.Max() + 1;
                    foreach (var kitchenOrderFormat in missingIds)
                    {
                        kitchenOrderFormat.Id = maxId++;
                        _changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Business hour ranges with id 0 are numbered 1, 2, 3… in list order. The counter starts
        /// at 1 and moves only when a zero id is replaced, so ids 0, 3, 0 become 1, 3, 2.
        /// </summary>
        private void FixMissingBusinessHourIds(ILocationSettings settings)
        {
            var id = 1;
            foreach (var businessHourRange in settings.Options.Location.BusinessHours)
            {
                if (businessHourRange.Id == 0)
                {
                    businessHourRange.Id = id++;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Returns true when the parameters have SmartGroupId 0 and a deferred fix was queued for
        /// FixButtons. For a nonzero id it makes sure a matching SmartGroup exists, records the id
        /// for the panel, and returns false.
        /// </summary>
        private bool FixSmartItem(ButtonBehavior behavior, string behaviorParameters, Action<SmartItemParameters> applyAction,
                                  List<SmartItemFix> fixes, ILocationSettings settings, HashSet<int> smartGroupIds)
        {
            var smartItemParameters = ButtonBehaviorParameters.Create(behavior, behaviorParameters) as SmartItemParameters;
            // A zero group id can only be filled after the whole panel has been scanned, so the
            // parsed parameters and their write-back callback are queued here.
            if (smartItemParameters.SmartGroupId == 0)
            {
                var smartItemFix = new SmartItemFix(smartItemParameters, applyAction);
                fixes.Add(smartItemFix);
                return true;
            }

            // A referenced group missing from settings is created under the same id and named from
            // it. Example: id 7 gives "Smart Group 7".
            if (!settings.SmartGroups.ContainsKey(smartItemParameters.SmartGroupId))
            {
                var smartGroup = new SmartGroup
                {
                    Id = smartItemParameters.SmartGroupId,
                    Name = string.Format("Smart Group {0}", smartItemParameters.SmartGroupId.ToString())
                };

                settings.SmartGroups.Add(smartItemParameters.SmartGroupId, smartGroup);
            }

            // Adding the id to the panel's set lets FixButtons tell whether the panel uses one
            // group or several.
            smartGroupIds.Add(smartItemParameters.SmartGroupId);
            _changed = true;
            return false;
        }

        /// <summary>
        /// Same deferral as FixSmartItem, but a nonzero group id is neither recorded for the panel
        /// nor checked against settings.SmartGroups, so Smart Select buttons never affect which
        /// group gets picked.
        /// </summary>
        private bool FixSmartSelect(ButtonBehavior behavior, string behaviorParameters, Action<SmartSelectParameters> applyAction,
                                    List<SmartSelectFix> fixes)
        {
            var smartSelectParameters = ButtonBehaviorParameters.Create(behavior, behaviorParameters) as SmartSelectParameters;
            if (smartSelectParameters.SmartGroupId == 0)
            {
                var smartItemFix = new SmartSelectFix(smartSelectParameters, applyAction);
                fixes.Add(smartItemFix);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The id comes from IncludedModifierIdConversion, built from the item id and the modifier
        /// group id, because an included modifier is identified by that pair.
        /// </summary>
        private int GetIncludedModifierId(ItemIncludedModifier includedModifier)
        {
            return IncludedModifierIdConversion.GetId(includedModifier.ItemId, includedModifier.ModifierGroupId);
        }

        /// <summary>
        /// The id comes from AccountRangeIdConversion, built from the range's bottom and top
        /// bounds.
        /// </summary>
        private int GetLoyaltyCardAccountRangeId(AccountRange accountRange)
        {
            return AccountRangeIdConversion.GetId(accountRange.Bottom, accountRange.Top);
        }

        /// <summary>
        /// Each call gives a key function for one child collection. Children whose Id is 0 receive
        /// that key as their Id. Most keys are a referenced entity id, and a few are built from two
        /// values or taken from a count or enum.
        /// </summary>
        private void UpdateChildCollectionIds(ILocationSettings settings)
        {
            // SelectMany flattens the children of every employee, deleted or not, into one
            // sequence. The sequence is only walked inside the generic overload.
            UpdateChildCollectionIds(settings.Employees.Values.SelectMany(i => i.Jobs), i => i.JobId);

            UpdateChildCollectionIds(settings.Items.Values.SelectMany(i => i.BrandAllocations), i => i.BrandId);
            UpdateChildCollectionIds(settings.Items.Values.SelectMany(i => i.ChildPrices), i => i.ChildPriceId);
            UpdateChildCollectionIds(settings.Items.Values.SelectMany(i => i.IncludedModifiers), i => GetIncludedModifierId(i));
            UpdateChildCollectionIds(settings.Items.Values.SelectMany(i => i.Ingredients), i => i.ItemId);
            UpdateChildCollectionIds(settings.Items.Values.SelectMany(i => i.ModifierGroups), i => i.ModifierGroupId);

            UpdateChildCollectionIds(settings.KitchenKeypads.Values.SelectMany(i => i.KeyBehaviorMaps), i => i.Key);

            UpdateChildCollectionIds(settings.LoyaltyCards.Values.SelectMany(i => i.AccountRanges), i => GetLoyaltyCardAccountRangeId(i));
            UpdateChildCollectionIds(settings.LoyaltyCards.Values.SelectMany(i => i.Plans), i => i.LoyaltyPlanId);
            UpdateChildCollectionIds(settings.LoyaltyPlans.Values.SelectMany(i => i.Emails), i => i.EmailId);

            UpdateChildCollectionIds(settings.Menus.Values.SelectMany(i => i.Categories), i => i.MenuCategoryId);
            UpdateChildCollectionIds(settings.MenuCategories.Values.SelectMany(i => i.Items), i => i.MenuItemId);

            UpdateChildCollectionIds(settings.MenuItems.Values.SelectMany(i => i.ItemOptions), i => i.ItemId);
            UpdateChildCollectionIds(settings.MenuItems.Values.SelectMany(i => i.ModifierGroups), i => i.ModifierGroupId);

            UpdateChildCollectionIds(settings.ModifierGroups.Values.SelectMany(i => i.Items), i => i.ItemId);
            // Price tiers use their Count as the id.
            UpdateChildCollectionIds(settings.ModifierGroups.Values.SelectMany(i => i.PriceTiers), i => i.Count);

            var options = settings.Options;

            // SingleOrDefault throws if there is more than one GL export. With none, every GL
            // export collection is skipped.
            var gLExport = options.Accounting.GLExport.Exports.SingleOrDefault();
            if (gLExport != null)
            {
                UpdateChildCollectionIds(gLExport.Discounts, i => i.DiscountId);
                // The enum Type is cast to byte and then widened to int to form the id.
                UpdateChildCollectionIds(gLExport.Others, i => (byte)i.Type);
                UpdateChildCollectionIds(gLExport.PettyAccounts, i => i.PettyAccountId);
                UpdateChildCollectionIds(gLExport.Promotions, i => i.PromotionId);
                UpdateChildCollectionIds(gLExport.RevenueCenters, i => i.RevenueCenterId);
                UpdateChildCollectionIds(gLExport.Surcharges, i => i.SurchargeId);
                UpdateChildCollectionIds(gLExport.Taxes, i => i.TaxId);
                UpdateChildCollectionIds(gLExport.Tenders, i => i.TenderId);
                UpdateChildCollectionIds(gLExport.TendersForEcommerce, i => i.TenderId);
            }

            var graphical = options.CustomerDisplay.Graphical;
            UpdateChildCollectionIds(graphical.ActiveImages.Items, i => i.DayPartId);
            UpdateChildCollectionIds(graphical.IdleImages.Items, i => i.DayPartId);

            UpdateChildCollectionIds(options.FutureOrdering.Destinations, i => i.DestinationId);

            // Attribute lists exist only on Syrator loyalty options, so other providers are skipped.
            if (settings.Options.Loyalty.LoyaltyProvider == LoyaltyProvider.Syrator)
            {
                // The `as` cast matches the provider check above. A provider options object of
                // another type would yield null here.
                var providerOptions = options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
                UpdateChildCollectionIds(providerOptions.InStoreRegistrationCustomerAttributes, i => i.CustomerAttributeId);
                UpdateChildCollectionIds(providerOptions.OnlineRegistrationCustomerAttributes, i => i.CustomerAttributeId);
            }

            var onlineOrdering = options.OnlineOrdering;
            UpdateChildCollectionIds(onlineOrdering.AlternateMenus, i => i.MenuId);
            UpdateChildCollectionIds(onlineOrdering.Destinations, i => i.DestinationId);
            UpdateChildCollectionIds(onlineOrdering.InStoreAlternateMenus, i => i.MenuId);
            UpdateChildCollectionIds(onlineOrdering.InStoreDestinations, i => i.DestinationId);
            UpdateChildCollectionIds(onlineOrdering.ModifierCodes, i => i.ModifierCodeId);

            UpdateChildCollectionIds(options.Ordering.IdealOrderItems, i => i.ItemGroupId);

            // Only combo promotions have components, so each combo component's items are flattened
            // and keyed by item id.
            UpdateChildCollectionIds(settings.Promotions.Values.OfType<ComboPromotion>().SelectMany(i => i.Components).SelectMany(i => i.Items), i => i.ItemId);

            UpdateChildCollectionIds(settings.Surveys.Values.SelectMany(i => i.Questions), i => i.SurveyQuestionId);
        }

        /// <summary>
        /// Only items whose Id is exactly 0 are touched. Nonzero ids are kept even if they differ
        /// from the key, so running the pass again changes nothing.
        /// </summary>
        private void UpdateChildCollectionIds<T>(IEnumerable<T> items, Func<T, int> getKey) where T : IUniqueKeyInt32
        {
            foreach (var item in items)
            {
                if (item.Id == 0)
                {
                    item.Id = getKey(item);
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Prep-time settings are copied into their lead-time counterparts only where the lead-time
        /// side is still empty, so existing lead-time data is never overwritten.
        /// </summary>
        private void UpdateLeadTimes(ILocationSettings settings)
        {
            var futureOrdering = settings.Options.FutureOrdering;

            // Example: MinimumLeadMinutes 0 and MinimumPrepMinutes 15 gives MinimumLeadMinutes 15.
            // If prep is also 0, nothing is done.
            if (futureOrdering.MinimumLeadMinutes == 0 && futureOrdering.MinimumPrepMinutes != 0)
            {
                futureOrdering.MinimumLeadMinutes = futureOrdering.MinimumPrepMinutes;
                _changed = true;
            }

            // Thresholds are copied only when there are no lead-time thresholds yet, which stops a
            // second run from adding duplicates.
            if (futureOrdering.LeadTimeThresholds.Count == 0 && futureOrdering.PrepTimeThresholds.Count > 0)
            {
                foreach (var prepTimeThreshold in futureOrdering.PrepTimeThresholds)
                {
                    var leadTimeThreshold = new LeadTimeThreshold
                    {
                        Id = prepTimeThreshold.Id,
                        OrderAmount = prepTimeThreshold.OrderAmount,
                        ItemCount = prepTimeThreshold.ItemCount,
                        LeadMinutes = prepTimeThreshold.PrepMinutes,
                        ItemId = prepTimeThreshold.ItemId,
                        ItemGroupId = prepTimeThreshold.ItemGroupId
                    };

                    // Each prep threshold type maps to the lead threshold type of the same name.
                    // Any other value leaves Type as the LeadTimeThreshold initializer set it.
                    switch (prepTimeThreshold.Type)
                    {
                        case PrepTimeThresholdType.ContainsItem:
                            leadTimeThreshold.Type = LeadTimeThresholdType.ContainsItem;
                            break;
                        case PrepTimeThresholdType.ContainsItemInGroup:
                            leadTimeThreshold.Type = LeadTimeThresholdType.ContainsItemInGroup;
                            break;
                        case PrepTimeThresholdType.ItemCount:
                            leadTimeThreshold.Type = LeadTimeThresholdType.ItemCount;
                            break;
                        case PrepTimeThresholdType.OrderAmount:
                            leadTimeThreshold.Type = LeadTimeThresholdType.OrderAmount;
                            break;
                    }

                    futureOrdering.LeadTimeThresholds.Add(leadTimeThreshold);
                }

                _changed = true;
            }
        }

        /// <summary>
        /// Sets CanOpenAnyDrawer on every security level, deleted or not, and flags a change
        /// whenever at least one level exists.
        /// </summary>
        private void UpdateSecurityLevelsForCanOpenAnyDrawer(ILocationSettings settings)
        {
            foreach (var securityLevel in settings.SecurityLevels.Values)
            {
                securityLevel.CanOpenAnyDrawer = true;
                _changed = true;
            }
        }

        /// <summary>
        /// Reads each job's Id and MenuId from the raw XML "Jobs" element, then adds a menu entry
        /// to the matching job in settings.
        /// </summary>
        private void UpdateJobs(ILocationSettings settings, XmlReader xmlReader)
        {
            var jobsReader = xmlReader.GetObjectReader("Jobs");
            jobsReader.ReadChildren(i =>
            {
                var jobId = jobsReader.ReadInt32("Id");
                var menuId = jobsReader.ReadInt32("MenuId");
                // A MenuId of 0 or less means no menu, so the job is left alone.
                if (menuId > 0)
                {
                    // The XML job id is looked up in settings.Jobs, and a JobMenu with Id 1 is
                    // added that is active on all seven days.
                    var job = settings.Jobs.GetById(jobId);
                    job.Menus.Add(
                    new JobMenu
                    {
                        Id = 1,
                        MenuId = menuId,
                        Sunday = true,
                        Monday = true,
                        Tuesday = true,
                        Wednesday = true,
                        Thursday = true,
                        Friday = true,
                        Saturday = true
                    });
                    _changed = true;
                }
            });
        }

        /// <summary>
        /// Pairs a macro button with its parsed, changed parameters, so FixButtons can rewrite the
        /// button's XML after the panel's group ids are set.
        /// </summary>
        private class ExecuteMacroFix
        {
            private readonly PanelButton _button;
            private readonly ExecuteMacroParameters _parameters;

            internal PanelButton Button { get { return _button; } }

            internal ExecuteMacroParameters Parameters { get { return _parameters; } }

            internal ExecuteMacroFix(PanelButton button, ExecuteMacroParameters parameters)
            {
                _button = button;
                _parameters = parameters;
            }
        }

        /// <summary>
        /// A queued Smart Item repair: the parsed parameters waiting for a SmartGroupId, plus the
        /// callback that serializes them back to their source.
        /// </summary>
        private class SmartItemFix
        {
            private readonly Action<SmartItemParameters> _applyAction;
            private readonly SmartItemParameters _parameters;

            internal Action<SmartItemParameters> ApplyAction { get { return _applyAction; } }

            internal SmartItemParameters Parameters { get { return _parameters; } }

            internal SmartItemFix(SmartItemParameters parameters, Action<SmartItemParameters> applyAction)
            {
                _parameters = parameters;
                _applyAction = applyAction;
            }
        }

        /// <summary>
        /// A queued Smart Select repair, in the same shape as SmartItemFix: parameters waiting for
        /// a group id and the callback that writes them back.
        /// </summary>
        private class SmartSelectFix
        {
            private readonly Action<SmartSelectParameters> _applyAction;
            private readonly SmartSelectParameters _parameters;

            internal Action<SmartSelectParameters> ApplyAction { get { return _applyAction; } }

            internal SmartSelectParameters Parameters { get { return _parameters; } }

            internal SmartSelectFix(SmartSelectParameters parameters, Action<SmartSelectParameters> applyAction)
            {
                _parameters = parameters;
                _applyAction = applyAction;
            }
        }
    }
}
