using System.Collections.Generic;

namespace Pos.Windows.Enums
{
    /// <summary>
    /// Defines the state of an incoming event in the context of the client process.
    /// </summary>
    public enum EventState
    {
        /// <summary>
        /// The event should be ignored by the client because it is not applicable
        /// for the type, e.g., a station event received by a terminal that has no
        /// such station.
        /// </summary>
        Ignore,

        /// <summary>
        /// The event should be queued because it arrived before the state has been
        /// initialized.
        /// </summary>
        Queue,

        /// <summary>
        /// The event should be processed and applied to the state.
        /// </summary>
        Process
    }
}
