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
        Ethernet = 1,
        DirectIO = 2,
        Network = 3,
        DigitalIO = 4,
    }
}
