namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Outcome of asking for an item weight from the scale.
    /// </summary>
    public enum GetScaleWeightResult
    {
        /// <summary>
        /// Only with this value is the returned weight meant to be used.
        /// </summary>
        Success,      // The result return from GetScaleWeight should be used
        Manual,       // The user wants to enter the weight manually instead
        Abort         // The user has cancelled order item selections
    }
}
