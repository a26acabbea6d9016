using System;

namespace Syrator
{
    /// <summary>
    /// A failure of the Syrator libraries, with the exception that caused it.
    /// </summary>
    public class SyratorException : Exception
    {
        public SyratorException(string message)
            : base(message)
        {
        }

        public SyratorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
