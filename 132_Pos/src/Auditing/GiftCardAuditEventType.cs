namespace Pos.Auditing {
	#region GiftCardAuditEventType

	public enum GiftCardAuditEventType : byte {
		/// <summary>
		/// Members are stored by position; append new events at the end only.
		/// </summary>
		None = 0,
		CashOut,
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
		GetBalance,
		Issue,
		Reload,
		VoidIssue,
		VoidReload,
		VoidCashOut,
		Adjust,
		VoidAdjust,
		// named by 128's AdjustTask and 033's PaymentDeviceService (a gift card amount raised or lowered)
		Activation,
		Deactivation
	}

	#endregion
}
