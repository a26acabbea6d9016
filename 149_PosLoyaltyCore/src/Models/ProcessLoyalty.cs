/*
 * Outcomes of loyalty processing; Success is 0 as the first member.
 */
namespace Pos.Loyalty.Core.Models
{
	public enum ProcessLoyalty
	{
		Success,
		DoesNotImplement,
		Failure,
		Abort,
	}
}
