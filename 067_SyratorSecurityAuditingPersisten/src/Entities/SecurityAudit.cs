using System;
using System.Collections.Generic;
using System.Text;
using Syrator.Collections.Generic;


namespace Syrator.SecurityAuditing.Persistence.Entities
{
	/// <summary>
	/// SecurityAudit class.
	/// </summary>
	public class SecurityAudit : ISecurityAudit
	{
		/// <summary>
		/// Gets or sets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public SecurityAuditEventType EventType { get; set; }

		/// <summary>
		/// Gets or sets the group.
		/// </summary>
		/// <value>The group.</value>
		public Guid GroupId { get; set; }

		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		/// <value>The location.</value>
		public Guid LocationId { get; set; }
		
		/// <summary>
		/// Gets or sets the result.
		/// </summary>
		/// <value>The result.</value>
		public SecurityAuditResult Result { get; set; }
		
		/// <summary>
		/// Gets or sets the user session.
		/// </summary>
		/// <value>The user session.</value>
		public int UserSessionId { get; set; }

		/// <summary>
		/// Gets or sets the details.
		/// </summary>
		/// <value>The details.</value>
		public string Details { get; set; }

		/// <summary>
		/// Gets or sets the terminal.
		/// </summary>
		/// <value>The terminal.</value>
		public string Terminal { get; set; }
		
		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		/// <value>The time.</value>
		public DateTime Time { get; set; }
		
		/// <summary>
		/// Gets or sets the user.
		/// </summary>
		/// <value>The user.</value>
		public string User { get; set; }

		/// <summary>
		/// Create details from name/value pairs.
		/// </summary>
		/// <param name="pairs">The pairs.</param>
		/// <returns></returns>
		internal static string CreateDetails(List<NameValuePair> pairs)
		{
			// Null and empty lists both yield null, so an entry without details never stores an
			// empty string.
			if (pairs.IsNullOrEmpty())
				return null;

			var sb = new StringBuilder();
			foreach (NameValuePair pair in pairs)
			{
				// The separator goes only between pairs; for example, {user=a, role=b} becomes
				// "user=a; role=b".
				if (sb.Length > 0)
					sb.Append("; ");

				// Names and values are written without escaping, so a value that holds "; " or "="
				// cannot be split back into its original pairs.
				sb.AppendFormat("{0}={1}", pair.Name, pair.Value);
			}
			return sb.ToString();
		}
	}
}
