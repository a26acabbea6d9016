/*
 * Carries a StateErrorMessage for a pipeline failure and copies its details into the wrapped inner
 * exception's Data dictionary, so that exception carries source, sequence, event type and similar
 * context. The constructor copies the details once. Setting IsOrderEvent to true afterwards adds
 * order_id to the same dictionary. Every write goes through AddIfNew, so a key already on the
 * inner exception, or added earlier from the message's own Properties, is never overwritten.
 */
using System;
using System.Collections.Generic;
using Pos.Messages;

namespace Pos.State.Processing.CustomExceptions
{
    /// <summary>
    /// Exception raised by the state processing services pipeline.
    /// </summary>
    public class StateProcessingException : Exception
    {
        public StateErrorMessage ErrorMessage { get; set; }
        /// <summary>
        /// If IsOrderEvent is true, then the exception will include the order_id value in the generated error event.
        /// </summary>
        public bool IsOrderEvent
        {
            get { return _isOrderEvent; }
            set
            {
                _isOrderEvent = value;
                // order_id is added only when there is an inner exception, the message's
                // Properties is non-null and OrderId has a value. Setting the flag back to false
                // leaves an order_id that was already added in place.
                if (value && InnerException != null && ErrorMessage?.Properties != null && ErrorMessage.OrderId.HasValue)
                {
                    AddIfNew(InnerException, StateExceptionProperties.OrderId, ErrorMessage.OrderId.Value);
                }
            }
        }
        private bool _isOrderEvent;
        public bool ShouldTerminateProcessing { get; set; }

        /// <summary>
        /// shouldTerminateProcessing defaults to true. ApplyProperties runs here while IsOrderEvent
        /// still holds its default of false.
        /// </summary>
        public StateProcessingException(StateErrorMessage errorMessage, string message, Exception exception, bool shouldTerminateProcessing = true)
            : base(message, exception)
        {
            ErrorMessage = errorMessage;
            ShouldTerminateProcessing = shouldTerminateProcessing;

            if (InnerException != null)
            {
                ApplyProperties(InnerException);
            }
        }

        /// <summary>
        /// Custom Properties are copied first, so a message property stored under a standard key
        /// such as type takes precedence over the EventType value added below.
        /// </summary>
        private void ApplyProperties(Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            if (ErrorMessage?.Properties != null)
            {
                foreach (KeyValuePair<string, string> property in ErrorMessage.Properties)
                {
                    AddIfNew(exception, property.Key, property.Value);
                }

                // Only argument exceptions also get location_id and source_sequence, which joins
                // source and sequence with a slash. For example, Source A and Sequence 12 give
                // A/12.
                if (exception is ArgumentException)
                {
                    AddIfNew(exception, StateExceptionProperties.LocationId, ErrorMessage.LocationId);
                    AddIfNew(exception, StateExceptionProperties.SourceSequence, $"{ErrorMessage.Source}/{ErrorMessage.Sequence}");
                }

                AddIfNew(exception, StateExceptionProperties.BusinessDate, ErrorMessage.BusinessDate);
                AddIfNew(exception, StateExceptionProperties.Source, ErrorMessage.Source);
                AddIfNew(exception, StateExceptionProperties.Sequence, ErrorMessage.Sequence);
                AddIfNew(exception, StateExceptionProperties.Type, ErrorMessage.EventType);
                // Order Id is added only when the flag is set; when the flag is set after
                // construction, the IsOrderEvent setter adds it.
                if (IsOrderEvent)
                {
                    if (ErrorMessage.OrderId.HasValue)
                        AddIfNew(exception, StateExceptionProperties.OrderId, ErrorMessage.OrderId.Value);
                }
            }
        }

        /// <summary>
        /// Data keys and values are plain objects. The Contains check is needed because
        /// IDictionary.Add throws ArgumentException on a duplicate key.
        /// </summary>
        private void AddIfNew(Exception exception, object key, object value)
        {
            if (!exception.Data.Contains(key))
            {
                exception.Data.Add(key, value);
            }
        }
    }
}
