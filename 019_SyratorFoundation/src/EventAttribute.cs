namespace Syrator.Foundation
{
    using System;

    /// <summary>
    ///     Specifies that a delegate is an event and optionally explicitly sets its identifier and scope.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate)]
    public class EventAttribute : Attribute
    {
        /// <summary>
        ///     Gets or sets event identifier.
        /// </summary>
        /// <value>
        ///     The identifier of the event.
        /// </value>
        public byte Id { get; set; }

        /// <summary>
        ///     Gets or sets scope in which Foundation will route the event for publication.
        /// </summary>
        /// <value>
        ///     The scope of the event.
        /// </value>
        public EventScope Scope { get; set; }
    }
}
