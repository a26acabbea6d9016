namespace Pos
{
    /// <summary>
    /// Defines a set of options for drive thru timers.
    /// </summary>
    public interface IDriveThruTimerOptions : IDisplayOptions
    {
        /// <summary>
        /// Gets the interface type.
        /// </summary>
        DriveThruTimerInterfaceType InterfaceType { get; }

        /// <summary>
        /// Gets the drive thru timer model.
        /// </summary>
        DriveThruTimerModel Model { get; }

        /// <summary>
        /// Gets the Drive Thru Timer (Direxxion) Terminal ID.
        /// </summary>
        int TerminalId { get; }
    }
}
