using System;
using Syrator.Data.Legacy;
using Syrator.Extensions.SqlClient;
using Syrator.SecurityAuditing.Persistence.Entities;

namespace Syrator.SecurityAuditing.Persistence
{
	/// <summary>
	/// Security audit repository using SQL stored procedures.
	/// </summary>
	public class SecurityAuditRepository : ISecurityAuditRepository
	{
		private readonly ILegacyDatabaseConnectionFactory _dataAccessProvider; 

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityAuditRepository"/> class.
		/// </summary>
		/// <param name="dataAccessProvider">The data access provider.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dataAccessProvider"/> is <c>null</c>.</exception>
		public SecurityAuditRepository(ILegacyDatabaseConnectionFactory dataAccessProvider)
		{
			// A missing factory fails here at construction instead of on the first audit write.
			_dataAccessProvider = dataAccessProvider ?? throw new ArgumentNullException(nameof(dataAccessProvider));
		}

		/// <summary>
		/// Creates an audit.
		/// </summary>
		/// <param name="audit">The audit.</param>
		/// <exception cref="ArgumentNullException"><paramref name="audit"/> is <c>null</c>.</exception>
		public void CreateAudit(ISecurityAudit audit)
		{
			if (audit == null)
				throw new ArgumentNullException(nameof(audit));

			// Parameters are added positionally, so their order must match the AddSecurityAudit
			// procedure: time, session, group, location, event type, result, details.
			_dataAccessProvider.ExecuteNonQueryStoredProcedureForGlobal(
				"AddSecurityAudit",
				command =>
					{
						command.AddParameter(audit.Time);
						command.AddParameter(audit.UserSessionId);
						command.AddParameter(audit.GroupId);
						command.AddParameter(audit.LocationId);
						// Both enums are byte-backed, so the cast sends the raw value; renumbering
						// a member changes what the stored rows mean.
						command.AddParameter((byte) audit.EventType);
						command.AddParameter((byte) audit.Result);
						// Details may be null when no pairs were given; Terminal and User are
						// never sent by this call.
						command.AddParameter(audit.Details);
					});
		}
	}
}
