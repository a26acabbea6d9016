using Syrator.SecurityAuditing.Persistence.Entities;


namespace Syrator.SecurityAuditing.Persistence
{
	/// <summary>
	/// Repository Interface for SecurityAudit objects.
	/// </summary>
	public interface ISecurityAuditRepository
	{
		/// <summary>
		/// Creates the audit.
		/// </summary>
		/// <param name="audit">The audit.</param>
		void CreateAudit(ISecurityAudit audit);
	}
}
