/*
 * Login outcomes; Success is 0, and each failure has its own nonzero value.
 */
namespace Pos.Groups {
	#region LoginStatus

	public enum LoginStatus {
		Success = 0,
		UserNotFound,
		IncorrectPassword,
		AccountLocked,
		AccountInActive,
		InvalidAccessToken,
		UserIsRegisteredForSso
	}

	#endregion
}
