/*
 * Opens and closes an interprocess channel and exposes its WCF CommunicationState.
 */
using System;
using System.ServiceModel;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IInterprocessController : IDisposable
    {
        CommunicationState CommunicationState { get; }
        void CloseCommunication();
        void OpenCommunication();
    }
}
