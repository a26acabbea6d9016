namespace Pos
{
    /// <summary>
    /// Determines which type of GL Exports are needed.
    /// </summary>
    public enum GLExportType : byte
    {
        /// <summary>
        /// The sales.
        /// </summary>
        Sales = 1,
        Generic = 2,
        CSV = 3,
    }
}
