using System;


namespace Syrator.SecurityAuditing.Persistence.Entities
{
	/// <summary>
	/// SecurityAudit Interface.
	/// </summary>
	public interface ISecurityAudit
	{
		/// <summary>
		/// Gets or sets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		SecurityAuditEventType EventType { get; set; }

		/// <summary>
		/// Gets or sets the group.
		/// </summary>
		/// <value>The group.</value>
		Guid GroupId { get; set; }

		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		/// <value>The location.</value>
		Guid LocationId { get; set; }
		
		/// <summary>
		/// Gets or sets the result.
		/// </summary>
		/// <value>The result.</value>
		SecurityAuditResult Result { get; set; }
		
		/// <summary>
		/// Gets or sets the user session.
		/// </summary>
		/// <value>The user session.</value>
		int UserSessionId { get; set; }

		/// <summary>
		/// Gets or sets the details.
		/// </summary>
		/// <value>The details.</value>
		string Details { get; set; }

		/// <summary>
		/// Gets or sets the terminal.
		/// </summary>
		/// <value>The terminal.</value>
		string Terminal { get; set; }
		
		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		/// <value>The time.</value>
		DateTime Time { get; set; }
		
		/// <summary>
		/// Gets or sets the user.
		/// </summary>
		/// <value>The user.</value>
		string User { get; set; }
	}
}
