/*
 * Checks on-premise paging settings only when a paging type other than None is chosen, and then
 * requires the fields that type's transport needs. Every enabled type needs a register and an
 * interface type. TCP also needs a parseable IP address and a port, and Serial needs a baud rate,
 * COM port, handshake and parity. Each missing item adds its own error, so one pass can report
 * several.
 */
using System.Net;
using Syrator;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class OnPremisePagingOptionsValidator : NodeSettingsValidator
    {
        private OnPremisePagingOptions Options
        {
            get
            {
                return Target as OnPremisePagingOptions;
            }
        }

        public OnPremisePagingOptionsValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            // With Type set to None the other fields are not examined, so incomplete values are
            // accepted.
            if (Options.Type != OnPremisePagingType.None)
            {
                // Casting to decimal? lets one IsNullOrZero check treat an unset value and 0 alike
                // as missing.
                if (((decimal?)Options.TerminalId).IsNullOrZero())
                { 
                    AddSimpleValidationMessage(ValidationMessages.RegisterRequired, ValidationMessageSeverity.Error);
                }

                if (Options.InterfaceType == null)
                {
                    AddSimpleValidationMessage(ValidationMessages.InterfaceTypeRequired, ValidationMessageSeverity.Error);
                }

                // Types other than TCP and Serial get only the two common checks above.
                if (Options.Type == OnPremisePagingType.TCP)
                {
                    IPAddress ipAddress;
                    // The empty check short-circuits before IPAddress.TryParse is called. Text
                    // that fails to parse gets the same required message as empty text.
                    if (string.IsNullOrEmpty(Options.IPAddress) || !IPAddress.TryParse(Options.IPAddress, out ipAddress))
                    {
                        AddSimpleValidationMessage(ValidationMessages.TcpIPAddressRequired, ValidationMessageSeverity.Error);
                    }
                    if (((decimal?)Options.IPPort).IsNullOrZero())
                    {
                        AddSimpleValidationMessage(ValidationMessages.TcpIPPortRequired, ValidationMessageSeverity.Error);
                    }
                }
                else if (Options.Type == OnPremisePagingType.Serial)
                {
                    if (((decimal?)Options.BaudRate).IsNullOrZero())
                    {
                        AddSimpleValidationMessage(ValidationMessages.BaudRateRequired, ValidationMessageSeverity.Error);
                    }
                    if (((decimal?)Options.ComPort).IsNullOrZero())
                    {
                        AddSimpleValidationMessage(ValidationMessages.ComPortRequired, ValidationMessageSeverity.Error);
                    }
                    if (Options.Handshake == null)
                    {
                        AddSimpleValidationMessage(ValidationMessages.HandshakeRequired, ValidationMessageSeverity.Error);
                    }
                    if (Options.Parity == null)
                    {
                        AddSimpleValidationMessage(ValidationMessages.ParityRequired, ValidationMessageSeverity.Error);
                    }
                }
            }
        }
    }
}
