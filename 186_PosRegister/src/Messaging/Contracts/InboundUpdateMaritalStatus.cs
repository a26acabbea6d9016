/*
 * Marital status for inbound updates, with implicit values 0 to 2; None is the default.
 */
namespace Pos.Register.Messaging.Contracts
{
	public enum InboundUpdateMaritalStatus
	{
		None,
		Single,
		Married
	}
}
