using System;
using System.ComponentModel;
using InStoreFrontendService.TerminalClient;
using Pos.InStoreClientService.Message;

namespace Pos.Register.DataPublisher.Interfaces.Order
{
    /// <summary>
    /// Interface for ISFS communication and handling for Order Data Feed settings.
    /// </summary>
    public interface IOrderDataFeedConfigurationRepository : IDisposable
    {
        /// <summary>
        /// The communication library for ISFS calls.
        /// </summary>
        ITerminalInStoreFrontendService TerminalInStoreFrontendService { get; } 
        
        /// <summary>
        /// Event handler for <see cref="INotifyPropertyChanged"/> to be sent to subscribers.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes the terminal in-store frontend service.
        /// </summary>
        /// <param name="terminalInStoreFrontendService">The ISFS service.</param>
        void Initialize(ITerminalInStoreFrontendService terminalInStoreFrontendService);

        /// <summary>
        /// Loads the data feed settings from the ISFS.
        /// </summary>
        /// <param name="locationId">The terminal's location id</param>
        /// <returns>The data feed settings from the ISFS.</returns>
        OrderDataFeedConfiguration LoadConfigurations(Guid locationId);
    }
}
