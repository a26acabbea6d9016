namespace Payment.ExternalProcessor
{
    /// <summary>
    /// The keys of the values the external processor keeps in an order's additional data.
    /// </summary>
    public enum ExternalProcessorField
    {
        /// <summary>
        /// The adjust-tips menu's mark on an order; a gift card adjust (AdjustTask) reads and
        /// clears it.
        /// </summary>
        AdjustTipsMenu
    }
}
