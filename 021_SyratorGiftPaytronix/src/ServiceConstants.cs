/*
 * Names the service argument Paytronix passes to its provider with each request.
 */
namespace Syrator.Gift.Paytronix
{
    public class ServiceConstants
    {
        public const string Transaction = "transaction";
        public const string Guest = "guest";
    }
}
