using System;

namespace Syrator.Hardware
{
    /// <summary>
    ///     Exception class that used in OCD Model Driver implementation where 
    ///     if any error happened in derived OCD implementation, the exception message would be inserted in Activity Log (if configured)
    ///     and if Error log is configured, all non-OrderConfirmationDisplay exception will be logged as well along with the message provided.
    /// </summary>
    public class OrderConfirmationDisplayException : Exception
    {
        /// <summary>
        ///     consctructor that accepts inner exception
        /// </summary>
        /// <param name="inner">Inner Exception</param>
        public OrderConfirmationDisplayException(Exception inner) : base(null, inner)
        {
        }

        /// <summary>
        ///     Constructor that accepts message string
        /// </summary>
        /// <param name="message"></param>
        public OrderConfirmationDisplayException(string message) : base(message)
        {
        }
    }
}
