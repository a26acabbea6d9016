/*
 * Credit card audit event kinds stored in a byte; None is 0, and the rest count up implicitly to
 * Settle at 15.
 */
namespace Pos.Auditing {
	#region CreditCardAuditEventType

	public enum CreditCardAuditEventType : byte {
		None = 0,
		Adjust,
		PreAuth,
		PreAuthCapture,
		Refund,
		Sale,
		VoidRefund,
		VoidSale,
		AccessLog,
		ClearLog,
		CloseBatch,
		CancelAuthorization,
		ForceCapture,
		VoidPostTransaction,
		VoiceAuthorization,
		Settle
	}

	#endregion
}
