/*
 * Declares a processor that is set up with location settings and then handles POS events.
 */
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State.Events;

namespace Syrator.Integration.OrderEvents.Interfaces
{
    public interface IOrderStatusEventProcessor
    {
        void Initialize(ILocationSettings locationSettings);

        void ProcessEvent(EventBase eventBase);
    }
}
