using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Changes.Conversion.V5
{
    using Options = Pos.Options;
    using PointPlan = Pos.PointPlan;

    /// <summary>
    /// Upgrades changesets from schema 4 to 5. The list order matters: the name change from
    /// PagingType to Type must run before the value conversions that look for Type.
    /// </summary>
    internal class From4To5Converter : IChangesetConverter
    {
        [ThreadStatic]
        private static ILocationSettings _settings;

        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new CustomConversion("$/LoyaltyPlans", ConvertLoyaltyPlanFactor),
            new CustomConversion("$/Employees/ValidLocations", ConvertNegativeValidLocationIds),

            new IgnoredPropertyConversion("$/Options/Payment/CreditCard/ProcessorOptions", "ECommerceTppId"),
            new IgnoredPropertyConversion("$/Options/Payment/CreditCard/ProcessorOptions", "TppId"),
            new IgnoredPropertyConversion("$/Options/Payment/GiftCard/ProcessorOptions", "ECommerceTppId"),
            new IgnoredPropertyConversion("$/Options/Payment/GiftCard/ProcessorOptions", "TppId"),

            new PropertyNameConversion("$/Options/System/OnPremisePaging", "PagingType", "Type"),
            new PropertyValueConversion("$/Options/System/OnPremisePaging", "Type", "", "None"),
            new PropertyValueConversion("$/Options/System/OnPremisePaging", "Handshake", "None", ""),
            new PropertyNameConversion("$/Options/System/OnPremisePaging", "IpPort", "IPPort"),
            new PropertyValueConversion("$/PaymentDevices", "Model", "DatacapCanada", "DatacapCanadianEmv"),
            new PropertyValueConversion("$/PaymentDevices", "Model", "Mercury", "DatacapPdcx"),
            new PropertyValueConversion("$/PaymentDevices", "Model", "VeriFoneMX915", "VeriFonePoint"),
        };

        #region Conversion methods

        /// <summary>
        /// Moves a plan's Factor property into a Factors child item with Threshold 0, reusing the
        /// existing factor Id when current settings hold exactly one factor.
        /// </summary>
        static void ConvertLoyaltyPlanFactor(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
                return;

            // Convert old property to subitem
            var parentItem = (ParentItem)item;
            // Stays empty if no Id is present, and then Int32.Parse throws on the Edit path.
            string planId = String.Empty;
            Property factorProperty = null;
            foreach (var property in parentItem.Properties)
                if (property.Name == "Id")
                {
                    planId = property.Value;
                }
                else if (property.Name == "Factor")
                {
                    factorProperty = property;
                }
            if (factorProperty == null)
                return;
            parentItem.Properties.Remove(factorProperty);           // Remove old property
            ParentItem subItem = null;
            var properties = new Properties
            {
                factorProperty,
                new Property("Threshold", "0"),
            };

            // Without settings there is nothing to look up, so a new factor with Id 1 is created.
            if (_settings == null)
            {
                properties.Add(new Property("Id", "1"));
                subItem = new NewItem(properties);
            }
            else
            {
                switch (item.Type)
                {
                    case ItemType.New:
                        properties.Add(new Property("Id", "1"));
                        subItem = new NewItem(properties);
                        break;
                    case ItemType.Edit:
                        // An edit of a plan that is not a PointPlan makes this cast throw.
                        var loyaltyPlan = (PointPlan)_settings.LoyaltyPlans.GetById(Int32.Parse(planId));
                        if (loyaltyPlan == null)
                        {
                            properties.Add(new Property("Id", "1"));
                            subItem = new EditItem(properties);
                        }
                        else if (loyaltyPlan.Factors.Count == 1)
                        {
                            properties.Add(new Property("Id", loyaltyPlan.Factors[0].Id.ToString()));
                            subItem = new EditItem(properties);
                        }
                        else
                        {
                            properties.Add(new Property("Id", "1"));
                            subItem = new NewItem(properties);
                        }
                        break;
                }
            }
            var factorParentItem = new TargetItem("Factors");
            factorParentItem.Children.Add(subItem);
            parentItem.Children.Add(factorParentItem);
        }

        /// <summary>
        /// Makes location ids positive, so -3 becomes 3. Values that do not parse are left as they
        /// are.
        /// </summary>
        static void ConvertNegativeValidLocationIds(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New && item.Type != ItemType.Delete)
                return;

            var idProperty = ((PropertiedItem)item).Properties.FirstOrDefault(i => i.Name == "Id");
            if (idProperty == null)
                return;

            int id = 0;
            if (Int32.TryParse(idProperty.Value, out id))
                if (id < 0)
                    idProperty.Value = Math.Abs(id).ToString();
        }

        #endregion Conversion methods


        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                _settings = null;
            }
        }
    }
}
