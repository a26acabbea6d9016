namespace Pos.State.Processing
{
    /// <summary>
    /// Values the state processor compares ids with.
    /// </summary>
    public static class Constants
    {
        /// <summary>No id: no table, no video group.</summary>
        public const int NONE = 0;
    }
}
