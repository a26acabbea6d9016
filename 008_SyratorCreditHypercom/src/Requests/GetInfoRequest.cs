/*
 * Request for the GetInfo operation, adding nothing to BaseRequest.
 */
namespace Syrator.Credit.Hypercom.Requests
{
    public class GetInfoRequest : BaseRequest
    {
    }
}
