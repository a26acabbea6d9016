/*
 * Upgrades location settings from version 26 to 27 in three independent passes. Each pass reads
 * the old XML through a Syrator XmlReader that Execute loads once, and writes into the
 * already-deserialized settings objects. Order-reduction promotions with a NewPrice reduction are
 * remapped. Payment-device buttons on panels that lack PromptForPayment parameters are filled from
 * the device used by register 1. Register terminals without an AllowMaster attribute get it set
 * when they are among the two lowest-numbered eligible registers. Each pass sets the shared
 * _changed flag when it alters something, and two passes throw InvalidOperationException when an
 * XML Id has no matching settings entry.
 */
namespace Pos.Settings.Conversion.V27
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using OrderReductionType = Pos.OrderReductionType;
    using PanelControlType = Pos.PanelControlType;
    using PaymentMethod = Pos.PaymentMethod;

    using Syrator.Foundation;
    using Pos.Clients;
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    ///     Converts settings from 26's to 27's version
    /// </summary>
    internal class From26To27Converter : ISettingsConverter
    {
        /// <summary>
        /// Set by any pass that modifies settings; it starts false, so Execute reports false when
        /// no pass changed anything.
        /// </summary>
        private bool _changed = false;

        /// <summary>
        /// Matched anywhere in a terminal name, ignoring case, so "Bar TBLT 3" or "Tablet2" marks a
        /// terminal as a tablet and keeps it out of the AllowMaster candidates.
        /// </summary>
        private const string TerminalNameRegexPattern = "(tablet|tblt)";

        private Regex TerminalNameRegex { get; } = new Regex(TerminalNameRegexPattern,
                                                        System.Text.RegularExpressions.RegexOptions.IgnoreCase
                                                        | System.Text.RegularExpressions.RegexOptions.Compiled
                                                        | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
        
        private const string XmlElementNamePromotions = "Promotions";        
        private const string XmlElementNamePaymentDevices = "PaymentDevices";
        private const string XmlElementNameTerminals = "Terminals";
        private const string XmlAttributeNameAllowMaster = "AllowMaster";
        private const string XmlAttributeNameReductionType = "ReductionType";
        private const string XmlAttributeNameId = "Id";
        private const string XmlAttributeNameName = "Name";
        private const string XmlAttributeNameType = "Type";
        private const string XmlAttributeNamePaymentMethods = "PaymentMethods";
        private const string XmlAttributeNamePromptForPayment = "PromptForPayment";
        private const string XmlAttributeNamePromptForPaymentMethod = "PromptForPaymentMethod";
        
        /// <summary>
        /// Only the register with this number supplies the payment device whose settings are copied
        /// onto payment-device buttons.
        /// </summary>
        private const int RegisterNumberWhichPaymentMethodIsExtracted = 1;

        ///<inheritdoc cref="ISettingsConverter"/>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new Syrator.Foundation.XmlReader();
            xmlReader.Load(xml);

            UpdatePromotionsOrderReductionOptionsReductionType(settings, xmlReader);
            UpdatePaymentMethod(settings, xmlReader);
            UpdateRegisterTerminalAllowMaster(settings, xmlReader);

            return this._changed;
        }

        private void UpdatePromotionsOrderReductionOptionsReductionType(ILocationSettings settings, XmlReader xmlReader)
        {
            const string baseErrorMsg = nameof(From26To27Converter) + ":" + nameof(UpdatePromotionsOrderReductionOptionsReductionType);
            // A missing Promotions element yields null here, and the ?. call then skips the whole
            // pass.
            XmlReader promotionsReader = xmlReader.GetObjectReader(XmlElementNamePromotions);
            
            promotionsReader?.ReadChildren(p =>
            {
                // The callback reads through promotionsReader, not p; a missing Id reads as -1,
                // which then fails the lookup below.
                var promotionId= promotionsReader.ReadInt32(XmlAttributeNameId, -1);
                // The lookup runs before the type filter, so every promotion in the XML, of any
                // type, must exist in settings or the whole conversion throws.
                if (!settings.Promotions.ContainsKey(promotionId))
                {
                    throw new InvalidOperationException(string.Format("{0} - {1} Id in XML {2} cannot be found.", baseErrorMsg, nameof(Promotion), promotionId));
                }

                if (!promotionsReader.ReadString(XmlAttributeNameType, "").Equals("OrderReductionPromotion"))
                {
                    return;
                }

                // Both string tests are exact and case-sensitive, so only ReductionType "NewPrice"
                // is remapped. The cast relies on the settings entry for this Id being an
                // OrderReductionPromotion.
                if (promotionsReader.ReadString(XmlAttributeNameReductionType, "").Equals("NewPrice"))
                {                    
                    ((OrderReductionPromotion)settings.Promotions[promotionId]).ReductionType = OrderReductionType.NewIndividualPrice;                 
                    _changed = true;
                }
            });
        }

        private void UpdatePaymentMethod(ILocationSettings settings, XmlReader xmlReader)
        {
            // If register 1 is missing or is not a RegisterTerminal, the as-cast yields null and
            // the whole pass is skipped.
            var register = settings.Terminals.Values.FirstOrDefault(x => x.TerminalType == TerminalType.Register
                                                                && x.Number == RegisterNumberWhichPaymentMethodIsExtracted);
            RegisterTerminal terminal = register as RegisterTerminal;
            if (terminal != null)
            {
                XmlReader paymentDevicesReader = xmlReader.GetObjectReader(XmlElementNamePaymentDevices);
                if (paymentDevicesReader == null || !settings.Panels.Any())
                {
                    return;
                }

                // One shared instance is filled from the XML and serialized onto every qualifying
                // button. If no device matches, it keeps its defaults; if several devices share
                // the Id, the last one read wins.
                var buttonParameter = new PaymentMethodParameters();
                paymentDevicesReader.ReadChildren(p =>
                {
                    // A device element without an Id reads as 0, so it matches only a register
                    // whose PaymentDeviceId is 0.
                    if (paymentDevicesReader.ReadInt32(XmlAttributeNameId, default(int)) == terminal.PaymentDeviceId)
                    {
                        // The value comes from the old PromptForPaymentMethod attribute and
                        // defaults to false when that attribute is absent.
                        buttonParameter.PromptForPayment = paymentDevicesReader.ReadBoolean(XmlAttributeNamePromptForPaymentMethod, false);

                        // Splits the attribute into word tokens: "CreditCard, GiftCard" gives
                        // ["CreditCard","GiftCard"], so CreditCard and GiftCard become true and
                        // DebitCard false. The list comparison is whole-token, so
                        // "ManualCreditCard" does not set CreditCard.
                        var paymentMethodRegex = new Regex(@"(\w+)");
                        var paymentMethods = paymentDevicesReader.ReadString(XmlAttributeNamePaymentMethods, string.Empty);
                        var matches = paymentMethodRegex.Matches(paymentMethods).Cast<Match>()
                            .Select(m => m.Value).ToList();
                        buttonParameter.CreditCard = matches.Contains(PaymentMethod.CreditCard.ToString());
                        buttonParameter.DebitCard = matches.Contains(PaymentMethod.DebitCard.ToString());
                        buttonParameter.GiftCard = matches.Contains(PaymentMethod.GiftCard.ToString());
                        buttonParameter.ManualCreditCard = matches.Contains(PaymentMethod.ManualCreditCard.ToString());
                    }
                });

                foreach (var panel in settings.Panels.Values)
                {
                    foreach (var panelButton in panel.Controls.Values.Where(x => x.ControlType == PanelControlType.Button).Select(x => x as PanelButton))
                    {
                        if (panelButton != null
                            && panelButton.Behavior == ButtonBehavior.PaymentDevice)
                        {
                            // A plain substring test: parameters that mention PromptForPayment
                            // anywhere count as converted and are kept, while null parameters
                            // count as unconverted.
                            if (!(panelButton.BehaviorParameters?.Contains(XmlAttributeNamePromptForPayment) ?? false))
                            {
                                panelButton.BehaviorParameters = buttonParameter.ToXml();
                                _changed = true;
                            }
                        }
                        else if (panelButton != null
                                 && panelButton.Behavior == ButtonBehavior.ExecuteMacro)
                        {
                            // Macro buttons are handled record by record, applying the same
                            // substring test to each PaymentDevice record.
                            var buttonParamaters = ExecuteMacroParameters.FromXml(panelButton.BehaviorParameters);
                            var records = buttonParamaters.Records.Where(i => i.ButtonBehavior == ButtonBehavior.PaymentDevice);
                            if (records.Count() > 0)
                            {
                                foreach (var record in records)
                                {
                                    if (!(record.ButtonParameters?.Contains(XmlAttributeNamePromptForPayment) ?? false))
                                    {
                                        record.ButtonParameters = buttonParameter.ToXml();
                                        _changed = true;
                                    }
                                }

                                // Written back whenever the macro has any PaymentDevice record,
                                // even if none changed; _changed is set only when a record was
                                // rewritten.
                                panelButton.BehaviorParameters = buttonParamaters.ToXml();
                            }
                        }
                    }
                }
            }
        }

        private void UpdateRegisterTerminalAllowMaster(ILocationSettings settings, XmlReader xmlReader)
        {
            const string baseErrorMsg = nameof(From26To27Converter) + ":" + nameof(UpdateRegisterTerminalAllowMaster);
            // Candidates are active, not-deleted, non-tablet registers, and only the two lowest
            // numbers are kept. Example: active registers 1, 2 and 3 plus tablet 4 give {1, 2},
            // and a single eligible register gives one entry.
            short[] allowableTerminalNumbers = settings.Terminals.Values.Where(i => i.Active && !i.IsDeleted 
                                                                                    && !TerminalNameRegex.IsMatch(i.Name) 
                                                                                    && i.TerminalType == TerminalType.Register)
                                                                                .OrderBy(i => i.Number).Take(2).Select(i => i.Number).ToArray(); 
                                                                                // being AllowMaster defaulted to TRUE. used to check only Terminal No. 2, but domain says otherwise. 
            XmlReader terminalsReader = xmlReader.GetObjectReader(XmlElementNameTerminals);
            terminalsReader?.ReadChildren(p =>
            {
                // Terminal elements whose Type is not Register are ignored.
                if (terminalsReader.ReadString(XmlAttributeNameType) != TerminalType.Register.ToString())
                {
                    return;
                }

                // Any explicit AllowMaster value, true or false, is kept as stored; only elements
                // without the attribute go on to the number test.
                var newCfgEmpty = terminalsReader.ReadBooleanNull(XmlAttributeNameAllowMaster);
                if (newCfgEmpty.HasValue)
                {
                    // does not use defaulting as we want the logic to determine the terminal 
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

                // Registers outside the two lowest eligible numbers keep their current AllowMaster
                // value.
                if (!allowableTerminalNumbers.Contains(register.Value.Number))
                {
                    return;
                }

                ((RegisterTerminal)(register.Value)).AllowMaster = true;
                _changed = true;
            });
        }
    }
}
