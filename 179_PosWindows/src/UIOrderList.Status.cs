namespace Pos.Windows
{
    public partial class UIOrderList
    {
        /// <summary>
        /// Shows the given status in the list's header ("No Current Order", "Order Closed"), or,
        /// without one, the terminal's connection and synchronization status.
        /// </summary>
        private void UpdateStatusIndicator(bool overrideStatus = false, string statusText = null)
        {
            StatusText = overrideStatus ? statusText : InStoreStatusService?.TerminalStatusText;
        }
    }
}
