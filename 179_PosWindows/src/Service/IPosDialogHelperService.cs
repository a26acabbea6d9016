using Pos.Settings;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the functionality that is available to the presentation layer to support display of various
    /// pop-up dialog messages within the POS application. Such dialogs are frequently initiated by backend
    /// services, but must be invoked at the presentation tier.
    /// </summary>

    public interface IPosDialogHelperService
    {
        /// <summary>
        /// Validates the local business date with the business date on the Location and displays a message to the
        /// user if the dates don't match.
        /// </summary>
        void CheckBusinessDate(IClientInterface clientInterface);
        /// <summary>
        /// Check if there is enough disk storage space available
        /// </summary>
        void CheckAvailableDiskStorage();

        /// <summary>
        /// Shows the list of refund reasons and returns the chosen one.
        /// </summary>
        int PromptForRefundReason(ILocationSettings settings);
    }
}
