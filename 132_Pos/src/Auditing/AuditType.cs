/*
 * Audit categories with explicit values 0 to 2; the zero default is Security.
 */
namespace Pos.Auditing {
	#region AuditType

	public enum AuditType {
		Security = 0,
		CreditCard = 1,
		GiftCard = 2
	}

	#endregion
}
