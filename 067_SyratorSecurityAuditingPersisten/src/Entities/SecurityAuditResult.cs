namespace Syrator.SecurityAuditing.Persistence.Entities
{
	/// <summary>
	/// Security audit event result.
	/// </summary>
	public enum SecurityAuditResult : byte
	{
		/// <summary>
		/// Audit event was successful.
		/// </summary>
		Success = 0,
		/// <summary>
		/// Audit event failed due to an invalid user name.
		/// </summary>
		InvalidUserName = 1,
		/// <summary>
		/// Audit event failed due to an invalid password.
		/// </summary>
		InvalidPassword = 2,
		/// <summary>
		/// Audit event failed due to the account being locked.
		/// </summary>
		AccountLocked = 3,
		/// <summary>
		/// Audit event failed due to the account being inactive.
		/// </summary>
		AccountInactive = 4,
		/// <summary>
		/// Duplicate account (username or email address)
		/// </summary>
		Duplicate = 5,
		/// <summary>
		/// Email required
		/// </summary>
		NoEmailAddress = 6,
		/// <summary>
		/// Invalid change password key.
		/// </summary>
		InvalidChangePasswordKey = 7,
		/// <summary>
		/// Password reuse.
		/// </summary>
		PreviouslyUsedPassword = 8,
		/// <summary>
		/// Result specific to audit event.
		/// </summary>
		Failure = 9
	}
}
