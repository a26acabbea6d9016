namespace Pos.Settings.Interfaces
{
    /// <summary>
    /// Indicates that an object can report its modified status.
    /// </summary>
    public interface IModifiedStatus
    {
        /// <summary>
        /// Gets whether or not the object is considered "modified".
        /// </summary>
        bool IsModified { get; }
    }
}
