/*
 * Declares a disposable queue of IJobRunner jobs with a nullable TimeInterval, adding and
 * stopping, and a TryRunJobNow that reports success.
 */
using Pos.Register.StateSynchronization.Services.Interfaces;
using System;

namespace Pos.Register.StateSynchronization
{
    public interface IJobProducerConsumer<T> : IDisposable where T : IJobRunner
    {
        int? TimeInterval { get; set; }
        void AddJob(T job);
        void Stop();
        bool TryRunJobNow(T job);
    }
}
