/*
 * Event data carrying the BeginSessionResult for IClientInterface.SessionBegun; the constructor
 * sets the result once.
 */
using System;

using Pos.InStoreClientService.Data;

namespace Pos.Windows.Interfaces
{
    public class SessionBegunEventArgs : EventArgs
    {
        public BeginSessionResult BeginSessionResult { get; }

        public SessionBegunEventArgs(BeginSessionResult result)
        {
            BeginSessionResult = result;
        }
    }
}
