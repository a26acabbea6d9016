using System;

namespace Pos.Windows.Enums
{
    /// <summary>
    /// Values are powers of two, so options combine; for example ExcludePublic | CurrentTerminal is
    /// 6.
    /// </summary>
    [Flags]
    public enum EmployeeTillOptions
    {
        /// <summary>
        /// No options
        /// </summary>
        None = 0,
        /// <summary>
        /// When the till count is missing and this flag is passed then no error is returned by the server
        /// </summary>
        NoErrorIfMissing = 1,
        /// <summary>
        /// Skip till with public till type
        /// </summary>
        ExcludePublic = 2,
        /// <summary>
        /// Returns till count specific to the client terminal
        /// </summary>
        CurrentTerminal = 4,
        /// <summary>
        /// Returns checks till with unassigned terminal
        /// </summary>
        IncludeUnassigned = 8
    }
}
