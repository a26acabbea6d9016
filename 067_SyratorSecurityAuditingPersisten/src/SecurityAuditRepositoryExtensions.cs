using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.SecurityAuditing.Persistence.Entities;


namespace Syrator.SecurityAuditing.Persistence
{
	/// <summary>
	/// ISecurityAuditRepository extensions.
	/// </summary>
	public static class SecurityAuditRepositoryExtensions
	{
		/// <summary>
		/// Creates an audit with user session and filter.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="userSessionId">The user session.</param>
		/// <param name="eventType">Type of the event.</param>
		/// <param name="result">The result.</param>
		public static void CreateAudit(this ISecurityAuditRepository repository, int userSessionId,
			SecurityAuditEventType eventType, SecurityAuditResult result)
		{
			// GroupId and LocationId stay Guid.Empty and Details stays null, so the stored row
			// carries only session, event, result and time.
			var audit = new SecurityAudit
			            	{
			            		EventType = eventType,
			            		Result = result,
			            		Time = DateTime.UtcNow,
			            		UserSessionId = userSessionId
			            	};

			// The time is taken in UTC at the moment the entry is built, not when the database
			// call finishes.
			repository.CreateAudit(audit);
		}

		/// <summary>
		/// Creates an audit with user session, filter and name/values.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="userSessionId">The user session.</param>
		/// <param name="eventType">Type of the event.</param>
		/// <param name="result">The result.</param>
		/// <param name="details">The details enumerable.</param>
		public static void CreateAudit(this ISecurityAuditRepository repository, int userSessionId,
			SecurityAuditEventType eventType, SecurityAuditResult result, IEnumerable<NameValuePair> details)
		{
			// The pairs are copied into a list before formatting; a null or empty sequence leaves
			// Details null instead of an empty string.
			var audit = new SecurityAudit
			            	{
								Details = SecurityAudit.CreateDetails(details == null ? null : details.ToList()),
			            		EventType = eventType,
			            		Result = result,
			            		Time = DateTime.UtcNow,
			            		UserSessionId = userSessionId
			            	};

			repository.CreateAudit(audit);
		}

		/// <summary>
		/// Creates an audit with user session, group, and filter.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="userSessionId">The user session.</param>
		/// <param name="groupId">The group.</param>
		/// <param name="eventType">Type of the event.</param>
		/// <param name="result">The result.</param>
		public static void CreateAudit(this ISecurityAuditRepository repository, int userSessionId, Guid groupId,
			SecurityAuditEventType eventType, SecurityAuditResult result)
		{
			// Only LocationId stays Guid.Empty here, which separates a group-level event from a
			// location-level one.
			var audit = new SecurityAudit
			            	{
			            		EventType = eventType,
			            		GroupId = groupId,
			            		Result = result,
			            		Time = DateTime.UtcNow,
			            		UserSessionId = userSessionId
			            	};

			repository.CreateAudit(audit);
		}
	}
}
