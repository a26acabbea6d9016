using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.State
{
	/// <summary>
	/// Error report carrying location, terminal, business date and event details. GroupId,
	/// GroupName, StackName and WebPortalUrl start as empty strings, so an unset value reads as ""
	/// rather than null, while the other strings start null. Properties starts as an empty
	/// dictionary, and OrderId is nullable.
	/// </summary>
	public class StateErrorMessage
	{
		public string Body { get; set; }
		public DateTime BusinessDate { get; set; }

		/// <summary>
		/// The Group identifier associated with the location or terminal. This is useful if you need to join alerts together
		/// that occur for terminals or stores between different Cloud to Site to Edge events.  Each events gets assigned 
		/// a new GroupId.  Every wrapping site action gets a new GroupId so the subsequent edge events share the same
		/// <see cref="GroupId"/>.
		/// </summary>
		public string GroupId { get; set; } = string.Empty;

		/// <summary>
		/// This is the friendly name of the person or process that approved this transaction to execute.  If the network 
		/// operator had a separate UI that was considered the action source then this would be filled in.  If manager
		/// approval (or higher) was used to issue the request then it is filled in.
		/// </summary>
		public string GroupName { get; set; } = string.Empty;

		public string EventType { get; set; }
		public string ExceptionJson { get; set; }
		public Guid LocationId { get; set; }
		public string LocationName { get; set; }
		public string NotificationSource { get; set; }
		public long? OrderId { get; set; }

		/// <summary>
		/// Any ancillary information related to the error that is helpful such as edge event sequence number, store
		/// identifier and other pertinent information, as raw key value pairs.
		/// </summary>
		public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

		/// <summary>
		/// The name of the stack executing this functionality, which is set to the Lambda Alias used for deployment.
		/// If this is being fired from a local Cloud or Site proxy then the name should be empty.
		/// </summary>
		public string StackName { get; set; } = string.Empty;

		public int Sequence { get; set; }
		public int Source { get; set; }
		public int TerminalId { get; set; }
		public DateTime Timestamp { get; set; }
		public string Title { get; set; }

		/// <summary>
		/// An optional URL which should launch to the web side portal to provide additional debugging information
		/// related to this error/warning.  If this is "" then none is provided.
		/// </summary>
		public string WebPortalUrl { get; set; } = string.Empty;
	}
}
