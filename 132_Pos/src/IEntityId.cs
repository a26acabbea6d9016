namespace Pos
{
    using System;

    /// <summary>
    /// An object that is stored with an external identifier.
    /// </summary>
    public interface IEntityId
    {
        /// <summary>
        /// Gets or sets the entity id.
        /// An externally known identifier.
        /// Useful for transferring and storing data in different databases or systems.
        /// Gift Cards will use this id for Checkin and Load.
        /// </summary>
        Guid EntityId { get; set; }
    }
}
