/*
 * Normalizes each payment device's nullable PromptForTip by model. Datacap Canadian EMV, Datacap
 * US EMV and PAX PosLink devices get true when the value is unset. Datacap PDCX, Tender Retail and
 * VeriFone Point devices have any set value cleared. Execute returns whether any device was
 * altered.
 */
using Pos.Clients;

namespace Pos.Settings.Conversion.V21
{
    using PaymentDevice = Pos.PaymentDevice;
    using PaymentDeviceModel = Pos.PaymentDeviceModel;

    internal class From20To21Converter : ISettingsConverter
    {
        private bool _changed;
        
        public bool Execute(ILocationSettings settings, string xml)
        {
            UpdatePaymentDevicePromptForTip(settings);

            return _changed;
        }

        private void UpdatePaymentDevicePromptForTip(ILocationSettings settings)
        {
            foreach (PaymentDevice paymentDevice in settings.PaymentDevices.Values)
            {
                if(paymentDevice.Model.Equals(PaymentDeviceModel.DatacapCanadianEmv) || 
                    paymentDevice.Model.Equals(PaymentDeviceModel.DatacapUSEmv) ||
                    paymentDevice.Model.Equals(PaymentDeviceModel.PaxPosLink))
                {
                    // An explicit true or false is kept; only an unset value is filled in.
                    if(!paymentDevice.PromptForTip.HasValue)
                    {
                        paymentDevice.PromptForTip = true;
                        _changed = true;
                    }
                }
                else if (paymentDevice.Model.Equals(PaymentDeviceModel.DatacapPdcx) ||
                    paymentDevice.Model.Equals(PaymentDeviceModel.TenderRetail) ||
                    paymentDevice.Model.Equals(PaymentDeviceModel.VeriFonePoint))
                {
                    // A stored true or false is cleared to null, so these models end with no
                    // value. Models in neither list keep whatever they had.
                    if (paymentDevice.PromptForTip.HasValue)
                    {
                        paymentDevice.PromptForTip = null;
                        _changed = true;
                    }
                }
            }
        }
    }
}
