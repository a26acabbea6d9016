/*
 * Upgrades RerouteKitchenDisplay button parameters that name a kitchen terminal but no kitchen
 * view. Execute finds the item's Behavior and BehaviorParameters properties and, when the behavior
 * matches, passes them through ProcessBehavior. It then writes the results back, removing the
 * parameters property when the result is empty. ProcessBehavior rebuilds the XML with the kitchen
 * terminal's primary kitchen view from the location settings, using default values for attributes
 * that are missing or don't parse.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Pos.Clients;

namespace Pos.Settings.Changes.Conversion.V20
{
    using ButtonBehavior = Pos.ButtonBehavior;

    internal class UpdateRerouteKitchenDisplayConversion : ButtonBehaviorConversion
    {
        internal UpdateRerouteKitchenDisplayConversion(Func<ILocationSettings> getSettings) : base(ButtonBehavior.RerouteKitchenDisplay)
        {
            _behavior = ButtonBehavior.RerouteKitchenDisplay;
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();

            if (_settings == null)
            {
                return;
            }

            // Target items carry no properties to rewrite; every other item is treated as a
            // PropertiedItem.
            if (item.Type == ItemType.Target)
            {
                return;
            }

            var pItem = item as PropertiedItem;
            Property behaviorProp = null;
            Property paramsProp = null;

            // If an item carries a property name more than once, the last one wins.
            foreach (var p in pItem.Properties)
            {
                if (p.Name == "Behavior")
                {
                    behaviorProp = p;
                }
                else if (p.Name == "BehaviorParameters")
                {
                    paramsProp = p;
                }
            }

            if (behaviorProp != null)
            {
                // Compared with the enum name as an exact string, so a differently cased value is
                // not converted.
                if (behaviorProp.Value == _behavior.ToString())
                {
                    var behavior = _behavior;
                    var behaviorParameters = paramsProp?.Value;
                    ProcessBehavior(ref behavior, ref behaviorParameters);
                    behaviorProp.Value = behavior.ToString();
                    if (string.IsNullOrEmpty(behaviorParameters))
                    {
                        if (paramsProp != null) pItem.Properties.Remove(paramsProp);
                    }
                    else if (paramsProp == null)
                    {
                        paramsProp = new Property("BehaviorParameters", behaviorParameters);
                        pItem.Properties.Add(paramsProp);
                    }
                    else
                    {
                        paramsProp.Value = behaviorParameters;
                    }
                }
            }
        }

        protected override void ProcessBehavior(ref ButtonBehavior behavior, ref string parameters)
        {
            XDocument doc = XDocument.Parse(parameters);
            XElement newxml = new XElement("RerouteKitchenDisplay");

            // Parameters that already have a KitchenViewId pass through unchanged; the root
            // element's name is not checked.
            if (doc.Root.Attribute("KitchenViewId")?.Value == null)
            {
                int tempId = 0;
                bool termResult = int.TryParse(doc.Root.Attribute("KitchenTerminalId")?.Value, out tempId);
                int terminalId = termResult ? tempId : 0;

                newxml.Add(new XAttribute("KitchenTerminalId", terminalId));

                // Looks for a non-deleted kitchen terminal with the parsed id; when nothing
                // matches, the default pair's Value is null and the view id written is 0. Example:
                // KitchenTerminalId 4, whose terminal has PrimaryKitchenViewId 11, gives
                // KitchenViewId 11.
                var kTerminal = _settings.Terminals?.FirstOrDefault(t => t.Value.TerminalType == Pos.Clients.TerminalType.Kitchen && !t.Value.IsDeleted && t.Value.Id == tempId).Value;

                if (kTerminal != null)
                {
                    var kterminal = (KitchenTerminal)kTerminal;
                    newxml.Add(new XAttribute("KitchenViewId", kterminal.PrimaryKitchenViewId));
                }
                else
                {
                    newxml.Add(new XAttribute("KitchenViewId", 0));
                }

                // Enum.TryParse also accepts numeric strings; a missing or unknown value becomes
                // No.
                var atrPersistAtEndOfDay = Enum.TryParse(doc.Root.Attribute("PersistAtEndOfDay")?.Value, out PersistAtEndOfDay tempPatEndOfDay) ? tempPatEndOfDay : PersistAtEndOfDay.No;
                newxml.Add(new XAttribute("PersistAtEndOfDay", atrPersistAtEndOfDay));
                // Prompt defaults to false and ToKitchenQueueId to 0 when missing or not parsable;
                // bool.TryParse ignores letter case.
                bool promtResult = bool.TryParse(doc.Root.Attribute("Prompt")?.Value, out var tempPrompt);
                bool atrPrompt = promtResult ? tempPrompt : false;
                newxml.Add(new XAttribute("Prompt", atrPrompt));

                bool kdsResult = int.TryParse(doc.Root.Attribute("ToKitchenQueueId")?.Value, out var tempKDS);
                int atrToKDSQueueId = kdsResult ? tempKDS : 0;
                newxml.Add(new XAttribute("ToKitchenQueueId", atrToKDSQueueId));

                // Only the five attributes built above reach the result, so any other attribute in
                // the old XML is dropped. The stored text is whatever ToXml produces from the
                // parsed parameters.
                RerouteKitchenDisplayParameters rerouteKitchenDisplay = RerouteKitchenDisplayParameters.FromXml(newxml.ToString());

                behavior = ButtonBehavior.RerouteKitchenDisplay;
                parameters = rerouteKitchenDisplay.ToXml();
            }
        }

        private readonly ButtonBehavior _behavior;
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;
    }
}
