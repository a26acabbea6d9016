/*
 * Declares a queue that accepts named jobs for an offer and can be terminated.
 */
using System;

namespace Pos.Loyalty.SessionM
{
    public interface ISessionMRequestQueue
    {
        void AddRequestJob(string sessionMApiRequestName, string offerId, Action jobAction);

        void Terminate();
    }
}
