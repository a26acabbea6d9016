using System;
using System.ComponentModel;
using Pos.InStoreClientService.Message;

namespace Pos.Register.DataPublisher.Interfaces.Order
{
    /// <summary>
    /// Interface for managing Order Data Feed configuration related services.
    /// </summary>
    public interface IOrderDataFeedConfigurationService : IDisposable
    {
        /// <summary>
        /// The order data feed configuration settings obtained from Frontend Server.
        /// </summary>
        OrderDataFeedConfiguration OrderDataFeedConfiguration { get; set; }
        
        /// <summary>
        /// Event handler for <see cref="INotifyPropertyChanged"/> to be sent to subscribers.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns if the configuration is valid
        /// </summary>
        bool IsValidConfiguration();

        /// <summary>
        /// Loads the order data feed settings from the Frontend Server.
        /// </summary>
        void LoadConfigurations();
    }
}
