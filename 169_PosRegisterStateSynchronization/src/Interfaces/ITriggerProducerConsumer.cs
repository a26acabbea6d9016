using System;
using Pos.Register.StateSynchronization.Triggers;

namespace Pos.Register.StateSynchronization.Interfaces
{
    /// <summary>
    /// Interface to expose a handy consumer queue for background invocations
    /// Exposes `AddTriggerJob` method for consuming for application-level triggers
    /// </summary>
    public interface ITriggerProducerConsumer : IDisposable
    {
        /// <summary>
        /// Adding trigger jobs on the producer-consumer queue.
        /// The job shall be executed based on priority and queued time if received the empty slot on 
        /// the producer-consumer queue 
        /// </summary>
        /// <param name="triggerJob"></param>
        void AddTriggerJob(TriggerJob triggerJob);

        /// <summary>
        /// Adding trigger jobs on the producer-consumer queue with high priority level 
        /// for immediate invocation
        /// </summary>
        /// <param name="triggerJob"></param>
        void RunTriggerJobNow(TriggerJob triggerJob);

        /// <summary>
        /// Stop is separate from Dispose so the queue can be halted before it is released.
        /// </summary>
        void Stop();
    }
}
