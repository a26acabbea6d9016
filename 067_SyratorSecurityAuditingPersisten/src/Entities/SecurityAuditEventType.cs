namespace Syrator.SecurityAuditing.Persistence.Entities
{
	/// <summary>
	/// Security audit event types.
	/// </summary>
	public enum SecurityAuditEventType : byte
	{
		/// <summary>
		/// Not provided.
		/// </summary>
		None = 0,
		/// <summary>
		/// Access the log
		/// </summary>
		AccessLog = 1,
		/// <summary>
		/// Clear the log
		/// </summary>
		ClearLog = 2,
		/// <summary>
		/// Login attempt.
		/// </summary>
		Login = 3,
		/// <summary>
		/// Logout attempt.
		/// </summary>
		Logout = 4,
		/// <summary>
		/// Save global settings
		/// </summary>
		SaveSettings = 5,
		/// <summary>
		/// Publish global settings
		/// </summary>
		PublishSettings = 6,
		/// <summary>
		/// Save group settings
		/// </summary>
		SaveGroupSettings = 7,
		/// <summary>
		/// Publish group settings
		/// </summary>
		PublishGroupSettings = 8,
		/// <summary>
		/// Account locked for too many attempts.
		/// </summary>
		Lockout = 9,
		/// <summary>
		/// These values are stored as bytes, so existing numbers must never be reused or reordered;
		/// new members go after 39 and must stay below 256.
		/// </summary>
		AddRole = 10,
		AddUser = 11,
		UpdateRole = 12,
		UpdateUser = 13,
		PasswordChange = 14,
		UserRightsChange = 15,
		LockoutClear = 16,
		PasswordReset = 17,
		DeleteUser = 18,
		DeleteRole = 19,
		AccessRoles = 20,
		AccessUsers = 21,
		ConfigurationAccess = 22,
		ClearState = 23,
		SaveGlobalSettings = 24,
		ClearData = 25,
		AddAdminRole = 26,
		UpdateAdminRole = 27,
		DeleteAdminRole = 28,
		AccessAdminRole = 29,
		StageLocationSettings = 30,
		PromoteLocationSettings = 31,
		SplitBusinessDateData = 32,
		RestartTerminals = 33,
		RepopulateHistoricalData = 34,
		InsertJournalEvents = 35,
		CreateApiAccount = 36,
		DeleteApiAccount = 37,
		EditApiAccount = 38,
		/// <summary>
		/// Any new member also has to be understood by whatever reads the stored rows, since only
		/// the number is saved.
		/// </summary>
		ApiAccountFailure = 39,
	}
}
