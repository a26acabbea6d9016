/*
 * Defines the template that event processors follow. Execute runs Validate and then Process, each
 * passed to Profiling.LogMethodAndTiming under the concrete type's name, and then calls
 * AfterProcess. Execute is virtual, so a subclass can replace this sequence.
 */
using Pos.State.Events;

namespace Pos.State.Processing
{
    public interface IEventProcessor
    {
        void Execute();
    }
}

namespace Pos.State.Processing.EventProcessors
{
    public abstract class EventProcessor : IEventProcessor
    {
        public virtual void Execute()
        {
            Profiling.LogMethodAndTiming(EventProcessingContext.Logger, this.GetType().Name, Validate);
            Profiling.LogMethodAndTiming(EventProcessingContext.Logger, this.GetType().Name, Process);
            AfterProcess();
        }

        /// <summary>
        /// Override to perform any work after the process method
        /// is called.
        /// </summary>
        protected virtual void AfterProcess()
        {

        }

        protected abstract void Process();

        protected abstract void Validate();
    }
}
