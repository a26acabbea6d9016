/*
 * Connectivity status contract: a current Status, a StatusChanged event carrying the change
 * arguments, and Start and Stop calls.
 */
using System;
using Pos.Windows.Interfaces;

namespace Pos.Register.Service
{
    public interface IAwsConnectivityStatusService
    {
        AwsConnectivityStatus Status { get; }

        event EventHandler<AwsConnectivityStatusChangedEventArgs> StatusChanged;

        void Start();

        void Stop();
    }
}
