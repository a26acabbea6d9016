/*
 * Declares how to handle a SessionM outage on an order, with an optional message, and how to
 * handle general exceptions.
 */
using Pos.State;
using System;

namespace Pos.Loyalty.SessionM.Handlers.Exceptions
{
    public interface IExceptionHandler
    {
        void HandleSessionMOffline(Order order, string callingMethodName, bool showMessage = true);
        void HandleException(Exception exception);
    }
}
