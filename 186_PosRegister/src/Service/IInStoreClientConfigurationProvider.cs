/*
 * Supplies the current in-store client configuration and raises ConfigurationChanged with event
 * arguments when it changes.
 */
using Syrator.InStoreFrontendService.Contracts;
using Microsoft.Extensions.Options;
using System;

namespace Pos.Register.Service
{
    public interface IInStoreClientConfigurationProvider
    {
        event EventHandler<InStoreClientConfigurationChangedEventArgs> ConfigurationChanged;

        InStoreClientConfiguration GetCurrentConfiguration();
    }
}
