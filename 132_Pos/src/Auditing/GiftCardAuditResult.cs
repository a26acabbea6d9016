/*
 * Gift card audit outcome in a byte: Success is 0, Fail is 1.
 */
namespace Pos.Auditing {
	#region GiftCardAuditResult

	public enum GiftCardAuditResult : byte {
		Success = 0,
		Fail = 1
	}

	#endregion
}
