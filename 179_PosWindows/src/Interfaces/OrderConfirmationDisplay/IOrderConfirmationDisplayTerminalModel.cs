using System.ComponentModel;

namespace Pos.Windows.Interfaces.OrderConfirmationDisplay
{
    public interface IOrderConfirmationDisplayTerminalModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns whether the terminal will be displayed in the OCD claimable terminals button.
        /// </summary>
        bool IsClaimable { get; set; }

        /// <summary>
        /// Returns whether the terminal will be claimed automatically by the selected OCD.
        /// </summary>
        bool IsAutoClaimable { get; set; }

        /// <summary>
        /// Read only; a terminal row belongs to a single display.
        /// </summary>
        int OrderConfirmationDisplayId { get; }

        /// <summary>
        /// Terminal that this row describes.
        /// </summary>
        int TerminalId { get; set; }

        /// <summary>
        /// Name shown on the button.
        /// </summary>
        string TerminalName { get; set; }
    }
}
