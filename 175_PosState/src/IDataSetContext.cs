namespace Pos.State
{
    /// <summary>
    ///     Provides information about the current state of the application for making decisions about when to access the
    ///     underlying Self Service database.
    /// </summary>
    public interface IDataSetContext
    {
        /// <summary>
        ///     Current logged in employee
        /// </summary>
        int EmployeeId { get; }

        /// <summary>
        ///     Current terminal id
        /// </summary>
        int TerminalId { get; }
    }
}
