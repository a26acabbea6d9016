/*
 * Event data carrying the integer reason a connection failed, set once by code in this assembly
 * and readable anywhere.
 */
using System;

namespace Pos.Windows.Connectivity
{
    public class ConnectionFailedEventArgs : EventArgs
    {
        private readonly int _reason;

        public int Reason
        {
            get { return _reason; }
        }

        internal ConnectionFailedEventArgs(int reason)
        {
            _reason = reason;
        }
    }
}
