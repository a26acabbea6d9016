/*
 * Fills in the SecureDevice string for Datacap US EMV payment devices that have none, choosing a
 * fixed value from each device's processor type. It is the only step in Execute, so Execute
 * returns true whenever such devices exist and false otherwise.
 */
namespace Pos.Settings.Conversion.V29
{
    using PaymentDeviceModel = Pos.PaymentDeviceModel;
    using PaymentDeviceProcessorType = Pos.PaymentDeviceProcessorType;

    using Syrator.Foundation;
    using Pos.Clients;
    using System.Linq;

    /// <summary>
    ///  Converts settings from 28's to 29's version
    /// </summary>
    internal class From28To29Converter : ISettingsConverter
    {
        private bool _changed = false;
        
        ///<inheritdoc cref="ISettingsConverter"/>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new XmlReader();
            xmlReader.Load(xml);
            UpdateProcessorSecureDeviceValue(settings, xmlReader);

            return this._changed;
        }

        private void UpdateProcessorSecureDeviceValue(ILocationSettings settings, XmlReader xmlReader)
        {
            // Get Device Setting for Datacap
            var paymentDevices = settings.PaymentDevices.Values.Where(value => value.GetType().GetProperty("ProcessorType") != null && value.Model == PaymentDeviceModel.DatacapUSEmv).ToList();
            // The list holds only devices whose runtime type has a ProcessorType property and
            // whose model is DatacapUSEmv.
            if (paymentDevices.Count > 0)
            {
                foreach (var terminal in paymentDevices)
                {
                    // A device that already has a SecureDevice value, including an empty
                    // string, is skipped. Later devices are still processed.
                    if (terminal.SecureDevice != null)
                    {
                        continue;
                    }

                    // After the skip above, only null values reach this test, so it always passes
                    // here.
                    if (string.IsNullOrEmpty(terminal.SecureDevice))
                    {
                        // Processor types that are not listed leave SecureDevice null.
                        switch(terminal.ProcessorType)
                        {
                            case PaymentDeviceProcessorType.ChasePaymentech:
                                terminal.SecureDevice = "EMV_VX805_PAYMENTECH";
                                break;
                            case PaymentDeviceProcessorType.GlobalPaymentsInc:
                                terminal.SecureDevice = "EMV_VX805_GLOBALPAY";
                                break;
                            case PaymentDeviceProcessorType.MercuryPaymentSystems:
                                terminal.SecureDevice = "EMV_VX805_MERCURY";
                                break;
                            case PaymentDeviceProcessorType.DrameMexRapidConnect:
                                terminal.SecureDevice = "EMV_VX805_RAPIDCONNECT";
                                break;
                            case PaymentDeviceProcessorType.HeartlandPaymentSystems:
                                terminal.SecureDevice = "EMV_IPP320_HEARTLAND";
                                break;
                            case PaymentDeviceProcessorType.Tsys:
                                terminal.SecureDevice = "EMV_VX805_TSYS";
                                break;
                            case PaymentDeviceProcessorType.Vantiv:
                                terminal.SecureDevice = "EMV_VX805_VANTIV";
                                break;
                            case PaymentDeviceProcessorType.Worldpay:
                                terminal.SecureDevice = "EMV_VX805_WORLDPAY";
                                break;
                        }
                    }
                }

                // Reached whenever Datacap devices exist, even if the switch
                // assigned nothing.
                this._changed = true;
            }
            else
            {
                // Overwrites _changed; because this is the only step, Execute then returns false.
                this._changed = false;
            }
        }
    }
}
