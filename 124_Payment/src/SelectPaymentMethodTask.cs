using System.Collections.Generic;
using System.Linq;
using Syrator.Integration.Settings;
using Pos;
using Pos.Windows.Controls;

namespace Payment
{
    /// <summary>
    /// Asks the user which of the payment device's configured methods to take, one button per method.
    /// </summary>
    internal class SelectPaymentMethodTask
    {
        private readonly IEnumerable<PaymentMethod> _paymentMethods;
        private readonly IPaymentDeviceSettings _paymentDeviceSettings;

        internal SelectPaymentMethodTask(IEnumerable<PaymentMethod> paymentMethods, IPaymentDeviceSettings paymentDeviceSettings)
        {
            _paymentMethods = paymentMethods;
            _paymentDeviceSettings = paymentDeviceSettings;
        }

        /// <summary>The chosen method, once Execute has returned true.</summary>
        internal PaymentMethod? SelectedPaymentMethod { get; private set; }

        /// <summary>
        /// Shows the choice, titled with the device model; false when the user cancels or picks nothing.
        /// </summary>
        internal bool Execute()
        {
            var dialog = new ButtonChooserDlg { ShowOKButton = false, Title = _paymentDeviceSettings?.Model };
            dialog.ButtonChoices.AddRange(_paymentMethods.Select(paymentMethod => new ButtonChoice { Label = paymentMethod.ToString(), Tag = paymentMethod }));

            if (dialog.Show() && dialog.SelectedItem is PaymentMethod paymentMethod)
            {
                SelectedPaymentMethod = paymentMethod;
                return true;
            }

            return false;
        }
    }
}
