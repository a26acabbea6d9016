/*
 * Wraps a single exception in a holder whose value is set only through the constructor.
 */
using System;

namespace Syrator.Foundation.Services
{
    public class ExceptionContainer
    {
        private readonly Exception _exception;

        public Exception Exception => _exception;

        public ExceptionContainer(Exception exception)
        {
            _exception = exception;
        }
    }

}
