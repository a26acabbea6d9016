using System.Collections.Generic;
using System.ComponentModel;

namespace Pos.Windows.Interfaces.OrderConfirmationDisplay
{
    /// <summary>
    /// One display with all of its terminal rows.
    /// </summary>
    public interface IOrderConfirmationDisplayTerminalsModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Id of the display.
        /// </summary>
        int OrderConfirmationDisplayId { get; set; }
        /// <summary>
        /// Display name.
        /// </summary>
        string OrderConfirmationDisplayName { get; set; }
        /// <summary>
        /// The terminal rows; the list itself is read only.
        /// </summary>
        List<IOrderConfirmationDisplayTerminalModel> OrderConfirmationDisplayTerminalModels { get; }

        /// <summary>
        /// Changes the claimable flag for one terminal only.
        /// </summary>
        void UpdateClaimableTerminal(int terminalId, bool isClaimable);

        /// <summary>
        /// Updates the auto - claimable terminal for the received terminalId. Will set IsAutoClaimable to
        /// true for the existing terminal - any other terminal currently claimable for this OCD will be set
        /// to false.
        /// </summary>
        /// <param name="terminalId">Terminal Id to set as auto-claimable for the OCD</param>
        void UpdateAutoClaimableTerminal(int terminalId);
    }
}
