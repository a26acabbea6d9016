using System;

namespace Pos.State
{
    /// <summary>Description.</summary>
    public static class StateDefines
    {
        /// <summary>
        /// Defines the source id of the host server.
        /// </summary>
        public const Int32 ServerSourceId = 0;
    }
}
