using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Windows.Controls;

namespace Pos.Windows.Ordering.Tasks
{
    /// <summary>
    /// Asks the user for the tender of a payment: one button per tender, and one for the payment
    /// device when the credit processor is up. A tender choice gives a manual entry with its
    /// TenderId; the device choice gives ExternalDevice and no tender.
    /// </summary>
    public class SelectTenderTask
    {
        private readonly bool _isCreditProcessorInitialized;
        private readonly string _title;

        public PaymentSource PaymentSource { get; private set; }

        public int TenderId { get; private set; }

        internal SelectTenderTask(string title, bool isCreditProcessorInitialized)
        {
            _title = title;
            _isCreditProcessorInitialized = isCreditProcessorInitialized;
        }

        /// <summary>
        /// Offers the active tenders of the location.
        /// </summary>
        public bool Execute()
        {
            return Execute(PosWindowsClient.ClientInterface.Settings.Tenders.Values.Where(i => i.Active && !i.IsDeleted));
        }

        /// <summary>
        /// False when the user cancels.
        /// </summary>
        public bool Execute(IEnumerable<Tender> tenders)
        {
            var choices = tenders.Select(i => new ButtonChoice(i.Name, i)).ToList();
            if (_isCreditProcessorInitialized)
                choices.Add(new ButtonChoice(Pos.Resources.Names.PaymentDevices, PaymentSource.PaymentDevice));

            var chooser = new ButtonChooserDlg(_title, choices);
            if (!chooser.Show() || chooser.SelectedItem == null)
                return false;

            var tender = chooser.SelectedItem as Tender;
            PaymentSource = tender == null ? PaymentSource.PaymentDevice : PaymentSource.Default;
            TenderId = tender?.Id ?? 0;
            return true;
        }
    }
}
