namespace Pos
{
    /// <summary>
    /// The available drive thru timer models supported.
    /// </summary>
    public enum DriveThruTimerModel
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Hyperactive.
        /// </summary>
        Hyperactive = 1,
        NotApplicable = 2,
        Airstar = 3,
        CentroidAce = 4,
    }
}
