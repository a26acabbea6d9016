/*
 * Declares a single callback that receives EventProcessingErrorArgs when event processing reports
 * an error.
 */
using System;
using Pos.State;

namespace Pos.State.Processing
{
    public interface IEventProcessingErrorHandler
    {
        void OnEventProcessingError(EventProcessingErrorArgs args);
    }
}
