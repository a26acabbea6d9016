namespace Pos
{
    /// <summary>
    /// Defines a set of options for displaying information.
    /// </summary>
    public interface IDisplayOptions
    {
        /// <summary>
        /// Gets the IpAddress of the display.
        /// </summary>
        string IpAddress { get; }

        /// <summary>
        /// Gets the IP port of the display.
        /// </summary>
        int IpPort { get; }
    }
}
