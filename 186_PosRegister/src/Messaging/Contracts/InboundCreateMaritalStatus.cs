/*
 * Marital status for inbound creation, with implicit values 0 to 2; None is the default.
 */
namespace Pos.Register.Messaging.Contracts
{
	public enum InboundCreateMaritalStatus
	{
		None,
		Single,
		Married
	}
}
