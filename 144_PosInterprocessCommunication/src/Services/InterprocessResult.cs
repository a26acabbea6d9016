/*
 * Outcome returned by SendMessage.
 */
using System;
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Services
{
    [DataContract]
    public class InterprocessResult
    {
        [DataMember]
        public Exception Exception { get; private set; }

        [DataMember]
        public bool WasSuccessful { get; private set; }

        /// <summary>
        /// Setters are private, so the constructor is the only place the flag and exception are
        /// assigned; it does not check them against each other.
        /// </summary>
        public InterprocessResult(bool wasSuccessful, Exception exception)
        {
            WasSuccessful = wasSuccessful;
            Exception     = exception;
        }
    }
}
