using System;
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Services
{
    [DataContract]
    public class InterprocessResult
    {
        public Exception Exception { get; }

        public bool WasSuccessful { get; }

        /// <summary>
        /// Both values are fixed at construction and cannot be changed afterwards.
        /// </summary>
        public InterprocessResult(bool wasSuccessful, Exception exception)
        {
            WasSuccessful = wasSuccessful;
            Exception     = exception;
        }
    }
}
