namespace Pos
{
    /// <summary>
    /// Something with a display name
    /// </summary>
    public interface IDisplayName
    {
        /// <summary>
        /// Gets the name to display for the object.
        /// Must be overridden base on what is will be displayed.
        /// </summary>
        string DisplayName { get; }
    }
}
