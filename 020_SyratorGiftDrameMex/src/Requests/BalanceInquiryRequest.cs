/*
 * Adds nothing to PrepaidRequest, so only the parameterless base constructor runs.
 */
namespace Syrator.Gift.DrameMex.Requests
{
    public class BalanceInquiryRequest : PrepaidRequest
    {
    }
}
