/*
 * Declares a disposable monitor that exposes its response queue address, registers pending
 * responses by correlation id with an optional wait limit, and starts monitoring.
 */
using System;
using System.Threading.Tasks;

namespace Syrator.Messaging.Sqs.Client
{
    public interface IResponseQueueMonitor : IDisposable
    {
        string ResponseQueueAddress { get; }
        Task AddPendingResponseAsync(string correlationId, TaskCompletionSource<IMessageReceipt> completionSource, TimeSpan? maxWaitTime = null);
        Task StartMonitoringAsync();
    }
}
