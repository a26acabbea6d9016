using System;
using Pos.InStoreClientService.Message;
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.DataPublisher.Interfaces.Order
{
    /// <summary>
    /// Interface for the Order Event data feed.
    /// </summary>
    public interface IOrderDataFeedClient : IDisposable
    {
        /// <summary>
        /// Initialize the service to prepare for operation.
        /// </summary>
        /// <param name="posWindowsClient">The <see cref="IPosWindowsClient"/> to subscribe to events.</param>
        /// <param name="inStoreFeatureFlagsService">The <see cref="InStoreFeatureFlagsService"/> providing feature flags.</param>
        void Initialize(IPosWindowsClient posWindowsClient, InStoreFeatureFlagsService inStoreFeatureFlagsService);
    }
}
