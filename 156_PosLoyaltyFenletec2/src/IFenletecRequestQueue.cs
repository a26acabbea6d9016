/*
 * Runs background Fenletec API jobs tagged with an account number, so callers can check whether
 * work is pending for that account.
 */
using System;

namespace Pos.Loyalty.Fenletec2
{
    public interface IFenletecRequestQueue
    {
        void AddRequestJob(string fenletecApiRequestName, string accountNumber, Action jobAction );
        void Dispose();
        bool IsRequestJobInQueue(string accountNumber);
        void Terminate();
    }
}
