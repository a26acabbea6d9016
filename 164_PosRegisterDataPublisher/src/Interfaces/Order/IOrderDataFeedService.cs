using System;
using System.Collections.Generic;
using Pos.Register.DataPublisher.Data.Models;
using Pos.Windows;

namespace Pos.Register.DataPublisher.Interfaces.Order
{
    /// <summary>
    /// Interface for the Order Event data feed implementations.
    /// </summary>
    public interface IOrderDataFeedService : IDisposable
    {
        /// <summary>
        /// List of packages to be sent to the OEB.
        /// </summary>
        List<OrderPackageModel> OrderPackages { get; }

        /// <summary>
        /// Removes a specific order package from the queue.
        /// </summary>
        /// <param name="id">The order package id.</param>
        void RemovePackage(Guid id);

        /// <summary>
        /// Retrieves the data stored in the database.
        /// </summary>
        void RetrieveOrderPackagesFromDatabase();

        /// <summary>
        /// Start the order data feed service for monitoring Syrator events.
        /// </summary>
        /// <param name="posWindowsClient">The <see cref="IPosWindowsClient"/> to listen for Syrator events.</param>
        void StartMonitoring(IPosWindowsClient posWindowsClient);

        /// <summary>
        /// Stop the service from monitoring Syrator events.
        /// </summary>
        void StopMonitoring();
    }
}
