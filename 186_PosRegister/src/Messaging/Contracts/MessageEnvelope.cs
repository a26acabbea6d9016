/*
 * Wraps any message as an untyped object with string ids, a nullable creation time, a type string
 * and an unsigned version number.
 */
using System;

namespace Pos.Register.Messaging.Contracts
{
	public class MessageEnvelope
	{
		public string CausationId { get; set; }

		public string CorrelationId { get; set; }

		public DateTime? CreatedTime { get; set; }

		public object Message { get; set; }

		public string MessageId { get; set; }

		public string MessageType { get; set; }
		
		public uint MessageVersion { get; set; }
	}
}
