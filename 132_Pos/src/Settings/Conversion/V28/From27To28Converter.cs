/*
 * Upgrades location settings from version 27 to 28 in five steps that Execute runs in a fixed
 * order, all editing the deserialized settings. Only the terminal step reads attributes from the
 * old XML, through a Syrator XmlReader. The steps derive reward print options from linked
 * discounts, pick a default end-of-day cash tender, exclude non-master registers from topology,
 * reserialize macro buttons whose behaviors are stored as numbers, and name unnamed panels. The
 * loyalty step sets _changed unconditionally, so Execute always returns true.
 */
namespace Pos.Settings.Conversion.V28
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using PanelControlType = Pos.PanelControlType;
    using TenderType = Pos.TenderType;

    using Syrator.Foundation;
    using Pos.Clients;
    using System;
    using System.Linq;

    /// <summary>
    ///     Converts settings from 27's to 28's version
    /// </summary>
    internal class From27To28Converter : ISettingsConverter
    {
        private bool _changed = false;
        
        private const string XmlElementNameTerminals = "Terminals";
        private const string XmlAttributeNameAllowMaster = "AllowMaster";
        private const string XmlAttributeNameExcludeFromTopology = "ExcludeFromTopology";
        private const string XmlAttributeNameId = "Id";
        private const string XmlAttributeNameName = "Name";
        private const string XmlAttributeNameType = "Type";
        private const string XmlElementNamePanels = "Panels";



        ///<inheritdoc cref="ISettingsConverter"/>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new XmlReader();
            xmlReader.Load(xml);

            UpdateLoyaltyRewardsMemberSummary(settings, xmlReader);  
            SetEODTenderDefault(settings, xmlReader);
            UpdateRegisterTerminalExcludeFromTopology(settings, xmlReader);
            UpdateExecuteMacroWithNumericButtonBehavior(settings, xmlReader);
            SetDefaultPanelNameLayout(settings, xmlReader);

            return this._changed;
        }

        private void SetEODTenderDefault(ILocationSettings settings, XmlReader xmlReader)
        {
            var systemOptions = settings.Options.System;
            var tenders = settings.Tenders.Values.ToList();

            // Runs only when no tender is set and at least one tender exists; _changed is set even
            // when no tender qualifies.
            if(systemOptions.TenderId == 0 && tenders?.Count > 0)
            {
                // Takes the first cash tender whose DefaultAmount equals its type's default; if
                // none qualifies, the Id stays 0.
                systemOptions.TenderId = tenders.FirstOrDefault(t => t.Type == TenderType.Cash && t.DefaultAmount == default)?.Id ?? 0;

                _changed = true;
            }
        }

        private void UpdateExecuteMacroWithNumericButtonBehavior(ILocationSettings settings, XmlReader xmlReader)
        {
            var buttons = settings.Panels.Values.SelectMany(i => i.Controls.Values).Where(i => i.ControlType == PanelControlType.Button);
            foreach (PanelButton button in buttons)
            {
                if (button.Behavior == ButtonBehavior.ExecuteMacro && !string.IsNullOrEmpty(button.BehaviorParameters))
                {
                    // it is possible to have both new bb with numbers and compoid bb , cannot distinguish them by just checking the existance of extra behavior atrributes
                    var buttonBehaviorSearch = new System.Text.RegularExpressions.Regex(@"ButtonBehavior=\""\d+");
                    // Matches an attribute such as ButtonBehavior="5" but not
                    // ButtonBehavior="PaymentDevice", so only macros that store numeric behaviors
                    // are parsed and written back.
                    if (buttonBehaviorSearch.Match(button.BehaviorParameters).Success)
                    {
                        // The FromXml/ToXml round trip rewrites the parameters in the current
                        // format.
                        var execute = ExecuteMacroParameters.FromXml(button.BehaviorParameters);
                        button.BehaviorParameters = execute.ToXml();
                        _changed = true;
                    }
                }
            }
        }
        private void UpdateLoyaltyRewardsMemberSummary(ILocationSettings settings, XmlReader xmlReader)
        {
            // Reflection keeps only rewards whose runtime type has a PrintOnMemberSummary
            // property.
            var loyaltyRewards = settings.LoyaltyRewards.Values.Where(l => l.GetType().GetProperty("PrintOnMemberSummary") != null).ToList();
            var discounts = settings.Discounts.Values.ToList();

            foreach (var loyaltyReward in loyaltyRewards)
            {
                if (loyaltyReward.Type == Pos.RewardType.Discount && loyaltyReward is DiscountReward r)
                {
                    var discount = discounts.FirstOrDefault(d => d.Id == r.DiscountId);

                    // Suppose a discount reward is printed on the summary and its discount is
                    // found. It maps to DollarValue when that discount enforces a maximum amount,
                    // and to Count otherwise. If the reward is not printed or the discount is
                    // missing, it maps to None.
                    loyaltyReward.PrintOnMemberSummaryOption = loyaltyReward.PrintOnMemberSummary && discount != null ?
                                                                    discount.EnforceMaximumAmount ?
                                                                        Loyalty.PrintOnMemberSummaryOption.DollarValue :
                                                                        Loyalty.PrintOnMemberSummaryOption.Count : Loyalty.PrintOnMemberSummaryOption.None;
                    continue;
                }
                // Every reward that is not a discount reward gets None.
                loyaltyReward.PrintOnMemberSummaryOption = Loyalty.PrintOnMemberSummaryOption.None;
            }

            _changed = true;
        }

        private void UpdateRegisterTerminalExcludeFromTopology(ILocationSettings settings, XmlReader xmlReader)
        {
            const string baseErrorMsg = nameof(From27To28Converter) + ":" + nameof(UpdateRegisterTerminalExcludeFromTopology);
            XmlReader terminalsReader = xmlReader.GetObjectReader(XmlElementNameTerminals);
            terminalsReader?.ReadChildren(p =>
            {
                if (terminalsReader.ReadString(XmlAttributeNameType) != TerminalType.Register.ToString())
                {
                    return;
                }

                var allowMaster = terminalsReader.ReadBooleanNull(XmlAttributeNameAllowMaster);
                // An explicit AllowMaster="True" in the XML keeps the register in the topology.
                if (allowMaster.HasValue && allowMaster.Value)
                {
                    // already has a good setting
                    return;
                }

                var excludeFromTopology = terminalsReader.ReadBooleanNull(XmlAttributeNameExcludeFromTopology);
                // An explicit ExcludeFromTopology value, true or false, is kept as stored.
                if (excludeFromTopology.HasValue)
                {
                    //already has a good setting
                    return;
                }

                var terminalId = terminalsReader.ReadInt32(XmlAttributeNameId, -1);
                var register = settings.Terminals.FirstOrDefault(i => i.Value.Id == terminalId);
                // Throws when the Id (default -1) matches no terminal or names a non-register
                // terminal, which aborts the conversion.
                if (register.Value == null || register.Value.TerminalType != TerminalType.Register)
                {
                    throw new InvalidOperationException(string.Format("{0} - {1} Id in XML {2} cannot be found.", baseErrorMsg, nameof(RegisterTerminal), terminalId));
                }

                // The decision uses AllowMaster from settings, not from the XML. Example: XML
                // AllowMaster="False", no ExcludeFromTopology attribute and AllowMaster false in
                // settings, so the register becomes excluded.
                if (!((RegisterTerminal)(register.Value)).AllowMaster)
                {
                    ((RegisterTerminal)(register.Value)).ExcludeFromTopology = true;
                    _changed = true;
                }
            });
        }

        private void SetDefaultPanelNameLayout(ILocationSettings settings, XmlReader xmlReader)
        {
            // Only null names count, so an empty name is left as it is. Renaming does not set
            // _changed.
            var panelsWithNoName = settings.Panels?.Values.Where(l => l.Name == null).ToList();
            if (panelsWithNoName.Any())
            {
                // Each panel is named from its Id, so panel 12 becomes "Undefined - 12".
                foreach (var panel in panelsWithNoName)
                {
                    //set Name to a generic layout
                    panel.Name = $"Undefined - {panel.Id}";
                }
            }
        }
    }
}
