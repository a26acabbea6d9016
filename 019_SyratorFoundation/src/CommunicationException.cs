using System;

namespace Syrator.Foundation
{
    /// <summary>
    /// Base communication error class.
    /// </summary>
    public abstract class CommunicationException : Exception
    {
        /// <summary>
        /// The endpoint involved is kept for callers that log or retry. The message is left as null
        /// so the base default is used.
        /// </summary>
        private readonly string _address;

        /// <summary>
        /// Gets address.
        /// </summary>
        public string Address => _address;

        /// <summary>
        /// Initializes a communication exception instance.
        /// </summary>
        /// <param name="address">Endpoint address</param>
        /// <param name="inner">Inner exception</param>
        protected CommunicationException(string address, Exception inner = null)
            : base(null, inner)
        {
            // Set address
            _address = address;
        }
    }
}
