// Stand-in for POS for .NET (Microsoft.PointOfService): a device status change.
using System;

namespace Microsoft.PointOfService
{
    public delegate void StatusUpdateEventHandler(object sender, StatusUpdateEventArgs e);

    public class StatusUpdateEventArgs : EventArgs
    {
        public StatusUpdateEventArgs(int status)
        {
            Status = status;
        }

        public int Status { get; }
    }
}
