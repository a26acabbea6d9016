/*
 * Exception for a failed message handler; ShouldRetry defaults to true in both constructors, so a
 * caller must opt out of retrying explicitly.
 */
using System;
namespace Syrator.Messaging.Sqs.Client
{
	public class MessageHandlerFaultException : Exception
	{
		public bool ShouldRetry { get; set; }
		public MessageHandlerFaultException(string message, bool shouldRetry = true) : base(message)
		{
			ShouldRetry = shouldRetry;
		}

		public MessageHandlerFaultException(string message, Exception innerException, bool shouldRetry = true) : base(message, innerException)
		{
			ShouldRetry = shouldRetry;
		}
	}
}
