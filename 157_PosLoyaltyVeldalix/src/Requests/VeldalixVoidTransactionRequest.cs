/*
 * Adds nothing to VeldalixTransactionRequest; it only names the void request type.
 */
namespace Pos.Loyalty.VELDALIX.Requests
{
    using Newtonsoft.Json;

    public class VeldalixVoidTransactionRequest : VeldalixTransactionRequest
    {
    }
}
