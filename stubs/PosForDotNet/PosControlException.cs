// Stand-in for POS for .NET (Microsoft.PointOfService): the device error.
using System;

namespace Microsoft.PointOfService
{
    public class PosControlException : Exception
    {
        public PosControlException(string message, ErrorCode errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; }
    }
}
