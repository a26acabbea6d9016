/*
 * Defines an alert service initialized with a POS client and feature-flag service that handles
 * processed state events, stops listening and disposes.
 */
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.Alerting.Interfaces
{
    public interface IAlertService
    {
        void Dispose();
        void Initialize(IPosWindowsClient posWindowsClient, InStoreFeatureFlagsService inStoreFeatureFlagsService);
        void OnStateEventProcessedAsync(object sender, PosEventArgs e);
        void StopListening();
    }
}
