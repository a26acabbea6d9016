/*
 * Validates an order confirmation display settings node. First it checks that the default terminal
 * ID and the name are present. Next it reconciles the default terminal with the list of eligible
 * registers, depending on LimitRegisters. Last it checks the connection settings that the display
 * model and interface type call for. ValidateCore calls every private check, and each check only
 * appends an error through AddSimpleValidationMessage. So nothing stops early, and one node can
 * report several errors at once. The checks share the Target cast and the filtered
 * eligible-terminal list, and both are re-evaluated on every access.
 */
namespace Pos.Settings.Validation.Validators
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using Messages;
    #endregion

    public class OrderConfirmationDisplayValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Inclusive upper bound for the Ethernet port. Any value from 0 to 65535 passes, so port 0
        /// is accepted.
        /// </summary>
        private const int SettingsEditorMaxIpPort = 65535;
        /// <summary>
        /// Inclusive upper bound for the serial COM port. Any value from 0 to 32 passes.
        /// </summary>
        private const int SettingsEditorMaxComPort = 32;
        /// <summary>
        /// Exact baud rates accepted for the serial interface, filled once in the constructor. A
        /// value such as 57600 is rejected because Contains needs an exact match.
        /// </summary>
        private readonly List<int> SettingsEditorAllowedBaudRates;

        #region Properties

        /// <summary>
        /// Yields null when Target is not an OrderConfirmationDisplayOptions instance. The checks
        /// below read it without a null test.
        /// </summary>
        private OrderConfirmationDisplayOptions OrderConfirmationDisplay => Target as OrderConfirmationDisplayOptions;

        /// <summary>
        /// Builds a new list on every access, dropping deleted entries, so Any and Count in the
        /// checks below count only live registers. A null EligibleTerminalIds becomes an empty
        /// list.
        /// </summary>
        private List<EligibleTerminal> _eligibleTerminals => 
            OrderConfirmationDisplay?.EligibleTerminalIds == null 
            ? new List<EligibleTerminal>() 
            : OrderConfirmationDisplay.EligibleTerminalIds.Where(et => !et.IsDeleted).ToList();

        #endregion

        #region Constructors

        public OrderConfirmationDisplayValidator(IValidationContext validationContext) : base(validationContext)
        {
            SettingsEditorAllowedBaudRates = new List<int>
            {
                9600,
                19200,
                38400,
                115200
            };
        }

        #endregion

        #region Methods
        protected override void ValidateCore()
        {
            // A null default terminal maps to -1, so only null or a negative ID counts as
            // undefined. Zero is a defined value and takes the no-specific-register paths below.
            var defaultTerminalId = OrderConfirmationDisplay.DefaultTerminalId ?? -1;
            var isTerminalIdDefined = defaultTerminalId >= 0;

            if (!isTerminalIdDefined)
            {
                AddSimpleValidationMessage(OrderConfirmationDisplay,
                    ValidationMessages.OrderConfirmationDisplayTerminalIdInvalid, ValidationMessageSeverity.Error);
            }

            if (string.IsNullOrWhiteSpace(OrderConfirmationDisplay.Name))
            {
                AddSimpleValidationMessage(OrderConfirmationDisplay,
                    ValidationMessages.OrderConfirmationDisplayNameInvalid, ValidationMessageSeverity.Error);
            }

            // Worked cases: LimitRegisters on with default 5 needs a non-empty list that contains
            // 5. LimitRegisters on with default 0 needs only a non-empty list. LimitRegisters off
            // with default 5 needs the list to be exactly [5]. LimitRegisters off with default 0
            // needs an empty list.
            if (isTerminalIdDefined)
            {
                if (OrderConfirmationDisplay.LimitRegisters)
                {
                    ValidateLimitedRegistersListIsNotEmpty();

                    if (OrderConfirmationDisplay.DefaultTerminalId.Value > 0)
                    {
                        ValidateDefaultRegisterIsInLimitedRegistersList();
                    }
                }
                else
                {
                    if (OrderConfirmationDisplay.DefaultTerminalId.Value > 0)
                    {
                        ValidateLimitedRegistersListIsNotEmpty();
                        // With an empty list, both checks fire, so the node gets two errors.
                        ValidateLimitedRegistersListOnlyContainsDefaultRegister();
                    }
                    else
                    {
                        ValidateLimitedRegistersListIsEmpty();
                    }
                }
            }

            // A display with no model must not carry an interface type. Any other model has its
            // interface settings checked by type.
            if (OrderConfirmationDisplay.Model == OrderConfirmationDisplayModel.None)
            {
                ValidateInterfaceTypeNotSet();
            }
            else
            {
                ValidateInterfaceType();
            }
        }

        private void ValidateInterfaceTypeNotSet()
        {
            if (OrderConfirmationDisplay.InterfaceType != OrderConfirmationDisplayInterfaceType.None)
            {
                AddSimpleValidationMessage(OrderConfirmationDisplay,
                            ValidationMessages.OrderConfirmationDisplayInterfaceTypeCannotBeSetForNoModel, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateInterfaceType()
        {
            var interfaceType = OrderConfirmationDisplay.InterfaceType;

            switch (interfaceType)
            {
                case OrderConfirmationDisplayInterfaceType.Ethernet:
                    // Null is replaced by an empty string so TryParse gets a string. The
                    // whitespace test on the next line rejects blank input on its own.
                    var isIpParsed = IPAddress.TryParse(OrderConfirmationDisplay.IpAddress ?? string.Empty, out _);
                    var isValidIpAddr = !string.IsNullOrWhiteSpace(OrderConfirmationDisplay.IpAddress) && isIpParsed;
                    if (!isValidIpAddr)
                    {
                        AddSimpleValidationMessage(OrderConfirmationDisplay,
                            ValidationMessages.OrderConfirmationDisplayIPAddressInvalid, ValidationMessageSeverity.Error);
                    }

                    // A missing port maps to -1 and fails the range test.
                    var ipPort = OrderConfirmationDisplay.IpPort ?? -1;
                    if (ipPort < 0 || ipPort > SettingsEditorMaxIpPort)
                    {
                        AddSimpleValidationMessage(OrderConfirmationDisplay,
                            ValidationMessages.OrderConfirmationDisplayIPPortInvalid, ValidationMessageSeverity.Error);
                    }
                    break;
                case OrderConfirmationDisplayInterfaceType.Serial:
                    var comPort = OrderConfirmationDisplay.ComPort ?? -1;
                    if (comPort < 0 || comPort > SettingsEditorMaxComPort)
                    {
                        AddSimpleValidationMessage(OrderConfirmationDisplay,
                            ValidationMessages.OrderConfirmationDisplayComPortInvalid, ValidationMessageSeverity.Error);
                    }

                    // A missing baud rate maps to -1, which is not in the allowed list, so it is
                    // rejected.
                    var baudRate = OrderConfirmationDisplay.BaudRate ?? -1;
                    if (baudRate < 0 || !SettingsEditorAllowedBaudRates.Contains(baudRate))
                    {
                        AddSimpleValidationMessage(OrderConfirmationDisplay,
                            ValidationMessages.OrderConfirmationDisplayBaudRateInvalid, ValidationMessageSeverity.Error);
                    }
                    break;
                // A model with interface type None passes here with no message.
                case OrderConfirmationDisplayInterfaceType.None:
                    break;
                // Reached only for an enum value outside the three named cases. Such a value is
                // reported as an unset interface type.
                default:
                    AddSimpleValidationMessage(
                        OrderConfirmationDisplay,
                        ValidationMessages.OrderConfirmationDisplayInterfaceTypeIsNotSet,
                        ValidationMessageSeverity.Error);
                    break;
            }
        }

        private void ValidateLimitedRegistersListIsEmpty()
        {
            if (_eligibleTerminals.Any())
            {
                AddSimpleValidationMessage(OrderConfirmationDisplay,
                    ValidationMessages.OrderConfirmationDisplayLimitedRegistersListShouldBeEmpty, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateLimitedRegistersListIsNotEmpty()
        {
            if (!_eligibleTerminals.Any())
            {
                AddSimpleValidationMessage(OrderConfirmationDisplay,
                    ValidationMessages.OrderConfirmationDisplayLimitedRegistersListIsEmpty, ValidationMessageSeverity.Error);
            }
        }

        /// <summary>
        /// Called only when the default ID is above 0. Example: default 5 with registers [3, 7]
        /// fails, while [3, 5] passes.
        /// </summary>
        private void ValidateDefaultRegisterIsInLimitedRegistersList()
        {   
            if (!OrderConfirmationDisplay.DefaultTerminalId.HasValue)
            {
                return;
            }

            if (!_eligibleTerminals.Any(terminal => terminal.TerminalId == OrderConfirmationDisplay.DefaultTerminalId.Value))
            {
                AddSimpleValidationMessage(OrderConfirmationDisplay,
                    ValidationMessages.OrderConfirmationDisplayLimitedRegistersListMissingDefaultTerminal, ValidationMessageSeverity.Error);
            }
        }

        /// <summary>
        /// Example with default 5: [5] passes, [] fails, [5, 7] fails because Count is above 1, and
        /// [7] fails the All test.
        /// </summary>
        private void ValidateLimitedRegistersListOnlyContainsDefaultRegister()
        {   
            if (!OrderConfirmationDisplay.DefaultTerminalId.HasValue)
            {
                return;
            }

            // If No register or more than 1 register or only register is not default
            if (!_eligibleTerminals.Any() ||
                 _eligibleTerminals.Count > 1 ||
                 !_eligibleTerminals.All(register => register.TerminalId == OrderConfirmationDisplay.DefaultTerminalId.Value))
            {
                AddSimpleValidationMessage(OrderConfirmationDisplay,
                    ValidationMessages.OrderConfirmationDisplayLimitedRegistersListShouldOnlyContainDefaultTerminal,
                    ValidationMessageSeverity.Error);
            }
        }

        #endregion
    }
}
