/*
 * Wraps an outside exception in OriginalException rather than InnerException, and sets no message.
 */
using System;

namespace Pos.State.Processing.CustomExceptions
{
    public class ExternallySourcedException : Exception
    {
        public Exception OriginalException { get; }

        public ExternallySourcedException(Exception originalException)
        {
            OriginalException = originalException;
        }
    }
}
