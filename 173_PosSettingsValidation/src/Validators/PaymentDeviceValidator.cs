/*
 * Validates a payment device settings node by branching on its model. Each model in the switch
 * gets its own set of required-field checks. The tip and line-item rules then run for every model,
 * including None and models with no case. All checks only append error messages, so several can be
 * reported together. ValidateHostList also rewrites HostList on the node by removing one trailing
 * semicolon, so validation can change the data it checks.
 */
namespace Pos.Settings.Validation.Validators
{
    #region Using Directives

    using System;
    using System.Net;

    using Pos.Settings.Validation.Messages;

    #endregion

    internal class PaymentDeviceValidator : NodeSettingsValidator
    {
        #region Properties

        private PaymentDevice PaymentDevice => Target as PaymentDevice;

        #endregion

        #region Constructors

        public PaymentDeviceValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Separates a missing COM port from one outside the inclusive range 0 to 255, so each case
        /// gets its own message.
        /// </summary>
        private void ValidateComPort()
        {
            if (!PaymentDevice.ComPort.HasValue)
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceComPortRequired, ValidationMessageSeverity.Error);
            }
            else if (PaymentDevice.ComPort.Value < 0 || PaymentDevice.ComPort.Value > 255)
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceComPortInvalid, ValidationMessageSeverity.Error);
            }
        }

        protected override void ValidateCore()
        {
            // A model with no case here, such as Verifone, gets no per-field checks. Only the two
            // checks after the switch apply to it.
            switch (PaymentDevice.Model)
            {
                case PaymentDeviceModel.None:
                    AddSimpleValidationMessage(ValidationMessages.PaymentDeviceModelRequired, ValidationMessageSeverity.Error);
                    break;
                case PaymentDeviceModel.AccuMed:
                case PaymentDeviceModel.Heartland:
                case PaymentDeviceModel.Tms:
                    ValidateComPort();
                    ValidateHostList();
                    ValidateMerchantId();
                    ValidateTerminalId();
                    // AccuMed, Heartland and Tms share the COM port, host list, merchant and
                    // terminal checks. Only Heartland and Tms also need a processor type, and only
                    // Tms needs a secure device.
                    if (PaymentDevice.Model == PaymentDeviceModel.Heartland)
                    {
                        ValidateProcessorType();
                    }

                    if (PaymentDevice.Model == PaymentDeviceModel.Tms)
                    {
                        ValidateProcessorType();
                        ValidateSecureDevice();
                    }

                    break;
                case PaymentDeviceModel.TooHey:
                    ValidatePort(PaymentDevice.Port);
                    ValidateTcpIpAddress();
                    ValidateTerminalId();
                    break;
                case PaymentDeviceModel.Peek:
                    ValidateGetCustomerInformationType();
                    ValidatePort(PaymentDevice.Port);
                    ValidateTcpIpAddress();
                    break;
                case PaymentDeviceModel.Nets:
                    ValidatePort(PaymentDevice.Port);
                    // Nets needs both the primary and the secondary port to be present.
                    ValidatePort(PaymentDevice.SecondaryPort);
                    ValidateAddress();
                    ValidateTimeout();
                    ValidateMerchantId();
                    ValidateTerminalId();
                    break;
            }

            // These run after the switch for every model, because both rules are defined by model
            // membership rather than by the branch taken.
            ValidateShowLineItemsLabel();
            ValidatePromptForTip();
        }

        private void ValidateAddress()
        {
            // The address must be present and must be an absolute URI. A relative value such as
            // "/pay" fails the second test. Both messages are formatted with the device name.
            if (string.IsNullOrEmpty(PaymentDevice.UriAddress))
            {
                string message = string.Format(ValidationMessages.PaymentDeviceAddressRequired, PaymentDevice.Name);
                AddSimpleValidationMessage(message, ValidationMessageSeverity.Error);
            }
            else if (!Uri.IsWellFormedUriString(PaymentDevice.UriAddress, UriKind.Absolute))
            {
                string message = string.Format(ValidationMessages.PaymentDeviceAddressIsNotWellFormed, PaymentDevice.Name);
                AddSimpleValidationMessage(message, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateSecureDevice()
        {
            if (string.IsNullOrEmpty(PaymentDevice.SecureDevice))
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceSecureDeviceRequired, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateGetCustomerInformationType()
        {
            if (!PaymentDevice.GetCustomerInformationType.HasValue)
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceGetCustomerInformationTypeRequired, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateHostList()
        {
            // The segment count is taken before any trailing semicolon is stripped. Example: ten
            // hosts followed by ";" split into 11 pieces and are rejected with the "required"
            // message.
            if (string.IsNullOrWhiteSpace(PaymentDevice.HostList) || PaymentDevice.HostList.Split(';').Length > 10)
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceHostListRequired, ValidationMessageSeverity.Error);
                return;
            }

            // Writes the trimmed value back into the device, and removes only one semicolon.
            // Example: "a;;" becomes "a;", which then splits into "a" and "" and flags the empty
            // entry.
            if (PaymentDevice.HostList.EndsWith(";"))
            {
                PaymentDevice.HostList = PaymentDevice.HostList.Substring(0, PaymentDevice.HostList.Length - 1);
            }

            var hostListData = PaymentDevice.HostList.Split(';');
            foreach (var hostName in hostListData)
            {
                // Every bad entry adds its own message, so one list can report the same error
                // several times. Uri.CheckHostName returns Unknown for text that is neither a DNS
                // name nor an IP address.
                if (string.IsNullOrEmpty(hostName) || Uri.CheckHostName(hostName) == UriHostNameType.Unknown)
                {
                    AddSimpleValidationMessage(ValidationMessages.PaymentDeviceInvalidHostListEntryFound, ValidationMessageSeverity.Error);
                }
            }
        }

        private void ValidateMerchantId()
        {
            if (string.IsNullOrWhiteSpace(PaymentDevice.MerchantId))
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceInvalidMerchantId, ValidationMessageSeverity.Error);
            }
        }

        /// <summary>
        /// Only presence is checked. The ushort type already keeps any value between 0 and 65535.
        /// </summary>
        private void ValidatePort(ushort? port)
        {
            if (!port.HasValue)
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDevicePortRequired, ValidationMessageSeverity.Error);
            }
        }

        /// <summary>
        /// A null processor type and None get the same "required" message, and then the method
        /// returns. A set value must then appear in the list for its model.
        /// </summary>
        private void ValidateProcessorType()
        {
            if (!PaymentDevice.ProcessorType.HasValue || PaymentDevice.ProcessorType.Value == PaymentDeviceProcessorType.None)
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceProcessorTypeRequired, ValidationMessageSeverity.Error);
                return;
            }

            var isValid = false;
            // The lists differ by model. Global is valid only for Heartland, while TD, RBC, Vital,
            // Moneris, Elavon, DrameMex and Chase are valid only for Tms. For any other model,
            // isValid stays false.
            if (PaymentDevice.Model == PaymentDeviceModel.Heartland)
            {
                switch (PaymentDevice.ProcessorType.Value)
                {
                    case PaymentDeviceProcessorType.ETS:
                    case PaymentDeviceProcessorType.HeartlandUS:
                    case PaymentDeviceProcessorType.HeartlandCanada:
                    case PaymentDeviceProcessorType.Global:
                        isValid = true;
                        break;
                }
            }
            else if (PaymentDevice.Model == PaymentDeviceModel.Tms)
            {
                switch (PaymentDevice.ProcessorType.Value)
                {
                    case PaymentDeviceProcessorType.ETS:
                    case PaymentDeviceProcessorType.HeartlandUS:
                    case PaymentDeviceProcessorType.HeartlandCanada:
                    case PaymentDeviceProcessorType.TDOntario:
                    case PaymentDeviceProcessorType.TDAtlantic:
                    case PaymentDeviceProcessorType.RBCDirectionPay:
                    case PaymentDeviceProcessorType.VitalMerchant:
                    case PaymentDeviceProcessorType.Moneris:
                    case PaymentDeviceProcessorType.Elavon:
                    case PaymentDeviceProcessorType.DrameMex:
                    case PaymentDeviceProcessorType.Chase:
                        isValid = true;
                        break;
                }
            }

            if (!isValid)
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceInvalidProcessorType, ValidationMessageSeverity.Error);
            }
        }

        private void ValidatePromptForTip()
        {
            // AccuMed, TooHey and Peek must leave PromptForTip null. Heartland, Tms and Verifone
            // must set it. Other models, such as Nets and None, are not constrained either way.
            if (PaymentDevice.Model == PaymentDeviceModel.AccuMed ||
                PaymentDevice.Model == PaymentDeviceModel.TooHey ||
                PaymentDevice.Model == PaymentDeviceModel.Peek)
            {
                if (PaymentDevice.PromptForTip.HasValue)
                {
                    AddSimpleValidationMessage(ValidationMessages.PromptForTipMustBeNull, ValidationMessageSeverity.Error);
                    return;
                }
            }

            if (PaymentDevice.Model == PaymentDeviceModel.Heartland ||
                PaymentDevice.Model == PaymentDeviceModel.Tms ||
                PaymentDevice.Model == PaymentDeviceModel.Verifone)
            {
                if (!PaymentDevice.PromptForTip.HasValue)
                {
                    AddSimpleValidationMessage(ValidationMessages.PromptForTipRequired, ValidationMessageSeverity.Error);
                }
            }
        }

        private void ValidateShowLineItemsLabel()
        {
            // Only Peek and Nets may enable ShowLineItems. For any other model, turning it on is
            // an error that names the device.
            if (PaymentDevice.Model != PaymentDeviceModel.Peek &&
                PaymentDevice.Model != PaymentDeviceModel.Nets &&
                PaymentDevice.ShowLineItems)
            {
                AddSimpleValidationMessage(
                    string.Format(ValidationMessages.PaymentDeviceDoesntSupportShowLineItems, PaymentDevice.Name),
                    ValidationMessageSeverity.Error);
            }
        }

        private void ValidateTcpIpAddress()
        {
            // The IP address must be present and must parse as an IPv4 or IPv6 address. Both
            // failures share one message.
            if (string.IsNullOrEmpty(PaymentDevice.TcpIpAddress) || !IPAddress.TryParse(PaymentDevice.TcpIpAddress, out _))
            {
                AddSimpleValidationMessage(ValidationMessages.TcpIPAddressRequired, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateTerminalId()
        {
            if (string.IsNullOrWhiteSpace(PaymentDevice.TerminalId))
            {
                AddSimpleValidationMessage(ValidationMessages.PaymentDeviceInvalidTerminalId, ValidationMessageSeverity.Error);
            }

            // The 12-character limit applies only to TooHey. A whitespace-only ID of 13 characters
            // gets both this message and the empty-ID message.
            if (PaymentDevice.Model == PaymentDeviceModel.TooHey && PaymentDevice.TerminalId?.Length > 12)
            {
                const int MaxTerminalIDWidth = 12;
                string message = string.Format(ValidationMessages.PaymentDeviceTerminalIdExceedsMaximumLength, MaxTerminalIDWidth);
                AddSimpleValidationMessage(message, ValidationMessageSeverity.Error);
            }
        }

        private void ValidateTimeout()
        {
            // Timeout is optional. When it is set it must be above 0, so 0 or a negative value
            // fails and null passes.
            if (PaymentDevice.Timeout.HasValue)
            {
                if (PaymentDevice.Timeout.Value <= 0)
                {
                    string message = string.Format(ValidationMessages.PaymentDeviceTimeoutRequired, PaymentDevice.Name);
                    AddSimpleValidationMessage(message, ValidationMessageSeverity.Error);
                }
            }
        }
        #endregion
    }
}
