/*
 * Exception types for scale failures, all deriving from ScaleException. The subclasses add no
 * members and differ only by type, which names the status or communication fault. The constructors
 * taking a message or an inner exception are internal.
 */
using System;

namespace Syrator.Hardware
{
    public class ScaleException : Exception
    {
        public ScaleException()
        {
        }

        internal ScaleException(string message)
            : base(message)
        {
        }

        internal ScaleException(Exception inner)
            : base(null, inner)
        {
        }
    }

    public class ScaleInMotionException : ScaleException
    {
    }

    public class OverCapacityException : ScaleException
    {
    }

    public class UnderZeroException : ScaleException
    {
    }

    public class OutsideZeroCaptureRangeException : ScaleException
    {
    }

    public class NotAtCenterOfZeroException : ScaleException
    {
    }

    public class ScaleCommunicationException : ScaleException
    {
    }
}
