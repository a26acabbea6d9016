using System.Collections.Generic;
using System.Linq;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Controls;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Asks the user which of the device's payment types to take, one button per type.
    /// </summary>
    internal class SelectPaymentTypeTask
    {
        private readonly IEnumerable<PaymentType> _paymentTypes;

        internal SelectPaymentTypeTask(ClientInterface clientInterface, IEnumerable<PaymentType> paymentTypes)
        {
            _paymentTypes = paymentTypes;
        }

        /// <summary>The chosen type, once Execute has returned true.</summary>
        internal PaymentType? PaymentType { get; private set; }

        /// <summary>
        /// Shows the choice; false when the user cancels or picks nothing.
        /// </summary>
        internal bool Execute()
        {
            var dialog = new ButtonChooserDlg { ShowOKButton = false };
            dialog.ButtonChoices.AddRange(_paymentTypes.Select(paymentType => new ButtonChoice { Label = paymentType.ToString(), Tag = paymentType }));

            if (dialog.Show() && dialog.SelectedItem is PaymentType paymentType)
            {
                PaymentType = paymentType;
                return true;
            }

            return false;
        }
    }
}
