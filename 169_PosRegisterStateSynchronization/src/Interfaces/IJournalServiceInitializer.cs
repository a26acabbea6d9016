using System;

namespace Pos.Register.StateSynchronization.Interfaces
{

    /// <summary>
    /// Interface for the JournalServiceInitializer
    /// Handles the listening for site state initialize, listening for authorization token, ensuring re-authentication, and initialize of the token
    /// </summary>
    public interface IJournalServiceInitializer
    {
        /// <summary>
        /// Event handlers with the standard sender and event-args signature, so they can be
        /// attached directly to events.
        /// </summary>
        void OnStateInitialized(object sender, EventArgs e);
        void OnAuthorizationToken(object sender, EventArgs e);

    }
}
