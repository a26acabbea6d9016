namespace Pos.Windows.Controls.Panels.AdjustTips
{
    /// <summary>
    /// Defines the methods implemented by objects (typically a window) that host, or otherwise contain, a
    /// Pos.Windows.Controls.Panels.AdjustTips.AdjustTipsUIPanel.
    /// </summary>

    public interface IAdjustTipsUIPanelHost
    {
        /// <summary>
        /// Tries to update a sales tip amount displayed by an AdjustTipsUIPanel.
        /// </summary>
        /// <param name="tippableSale">The sale whose tip is to be adjusted.</param>
        /// <param name="tipAmount">The tip amount to be set.</param>
        /// <returns>True if the tip amount was updated successfully; otherwise, it is false.</returns>

        bool AdjustTip(TippableSale tippableSale, ref decimal tipAmount);

        /// <summary>
        /// Gets the collection of tippable sales that is shown by a Pos.Windows.Controls.Panels.AdjustTips.AdjustTipsUIPanel. Each of
        /// tippable sales is paired with a payment record.
        /// </summary>
        /// <returns>The array of tippables paired with payments.</returns>

        TippablePaymentTuple[] GetTippableSales();
    }
}
