/*
 * Queues actions per account number under a request name; callers can check an account for queued
 * jobs.
 */
using System;

namespace Pos.Loyalty.Fenletec
{
    public interface IFenletecRequestQueue
    {
        void AddRequestJob(string fenletecApiRequestName, string accountNumber, Action jobAction);
        void Dispose();

        bool IsRequestJobInQueue(string accountNumber);

        void Terminate();
    }
}
