using System.Diagnostics.CodeAnalysis;
using Par.DalneTo.TerminalComponents;
using Pos.Clients;
using Pos.State.Events;
using Pos.Windows;

namespace Pos.Register.DalneTo
{
    /// <summary>
    /// Provides functionality for working with the DalneTo service for the Register Application.
    /// </summary>
    public interface IRegisterDataFeedController
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        void Terminate();

        /// <summary>
        /// Updates the outbox.
        /// </summary>
        void UpdateOutboxForEndOfDay();
    }
}
