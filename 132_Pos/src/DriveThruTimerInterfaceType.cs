namespace Pos
{
    /// <summary>
    /// The available interface types for communicating with drive thru timers.
    /// </summary>
    public enum DriveThruTimerInterfaceType
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Ethernet.
        /// </summary>
        Ethernet = 1
    }
}
