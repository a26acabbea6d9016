/*
 * Disposable contract limited to Initialize and Terminate for endpoint connectivity status.
 */
using System;
using Pos.Messages;
using Pos.Register.Hosting;
using Pos.State;
using Pos.State.Events;
using Pos.Windows;

namespace Pos.Register.Service
{
    public interface IEndpointConnectivityStatusService : IDisposable
    {
        void Initialize();
        void Terminate();
    }
}
