/*
 * Groups the register's dialog-driven checks: a business-date mismatch alert, free-disk warnings
 * for the application's drive, and a refund-reason picker. Alerts are shown through the injected
 * message box service, and disk problems are also logged. Each method runs its own check when
 * called and does not depend on the others.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State;
using Pos.Windows.Controls;
using Pos.Windows.Enums;
using Pos.Windows.Resources;

namespace Pos.Windows.Service
{
    public class PosDialogHelperService : IPosDialogHelperService
    {
        // 100 MB storage left that we warn about low storage
        private const long LowDiskStorageWarningThreshold = 100 * 1024 * 1024;

        // 20 MB storage left that we warn about critical storage
        private const long CriticalDiskStorageWarningThreshold = 20 * 1024 * 1024;

        private readonly ILogger<PosDialogHelperService> _logger;

        public IPosMessageBoxService MessageBoxService { get; private set; }

        public PosDialogHelperService(IPosMessageBoxService posMessageBoxService, ILogger<PosDialogHelperService> logger)
        {
            MessageBoxService = posMessageBoxService ?? throw new ArgumentNullException(nameof(posMessageBoxService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void CheckBusinessDate(IClientInterface clientInterface)
        {
            IState state = clientInterface.State;
            ILocationSettings settings = clientInterface.Settings;
            // This is the gap in days between the business date the state calculates and the one
            // it holds. A gap of zero or less shows nothing.
            double diff = (state.CalculateBusinessDate() - state.BusinessDate).TotalDays;

            if (diff > 0)
            {
                // A gap over one day always warns. A gap of up to one day warns only after the
                // configured end-of-day time. For example, with end of day at 22:00 and a one-day
                // gap, 23:00 warns but 21:00 does not.
                if (diff > 1 || DateTime.Now.TimeOfDay > settings.Options.System.EndOfDayTime.TimeOfDay)
                {
                    string message = String.Format(UserMessages.BusinessCalendarDateMismatch, state.BusinessDate.ToShortDateString());
                    MessageBoxService.Show(message, MessageBoxIconType.Alert);
                }
            }
        }

        public void CheckAvailableDiskStorage()
        {
            // DriveInfo is built from the application's base directory, so free space is measured
            // on the drive the application runs from.
            var driveInfo = new System.IO.DriveInfo(AppDomain.CurrentDomain.BaseDirectory);

            // The critical threshold is tested first, so below 20 MB only the critical message
            // shows. For example, 50 MB free gives the low warning and 10 MB gives the critical
            // one.
            if (driveInfo.AvailableFreeSpace < CriticalDiskStorageWarningThreshold)
            {
                _logger.LogError("Available storage is at critical level");
                MessageBoxService.Show(UserMessages.CrirticalStorageWarning, MessageBoxIconType.Alert);
            }
            else if (driveInfo.AvailableFreeSpace < LowDiskStorageWarningThreshold)
            {
                _logger.LogWarning("Available storage is running low");
                MessageBoxService.Show(UserMessages.LowStorageWarning, MessageBoxIconType.Alert);
            }
        }

        /// <summary>
        /// Returns 0 in three cases: no undeleted reasons exist, the dialog returns false, or the
        /// selection is not an int. Otherwise it returns the chosen value, and each button is
        /// tagged with a reason Id.
        /// </summary>
        public int PromptForRefundReason(ILocationSettings settings)
        {
            int refundReasonId = 0;

            if (settings.RefundReasons.Values.Count(x => !x.IsDeleted) > 0)
            {
                // Open the refund dialog
                ButtonChooserDlg refundReasonDialog = new ButtonChooserDlg();

                // Don't show OK or Cancel buttons
                refundReasonDialog.ShowOKButton = false;

                // Set the Dialog Title
                refundReasonDialog.Title = UserMessages.SelectRefundReason;

                // Pass in the refund reasons
                foreach (var refundReason in settings.RefundReasons.Values.Where(s => !s.IsDeleted))
                {
                    var button = new ButtonChoice();
                    button.Label = refundReason.Name;
                    // The reason Id goes in the button tag. Below, a selection is accepted only
                    // when it is an int.
                    button.Tag = refundReason.Id;
                    refundReasonDialog.ButtonChoices.Add(button);
                }

                // See if the person selected a button and a valid one
                if (refundReasonDialog.Show())
                {
                    // A null or non-int selection leaves the result at 0.
                    if ((refundReasonDialog.SelectedItem != null) && (refundReasonDialog.SelectedItem is int))
                    {
                        refundReasonId = (int)refundReasonDialog.SelectedItem;
                    }
                }
            }

            return refundReasonId;
        }
    }
}
