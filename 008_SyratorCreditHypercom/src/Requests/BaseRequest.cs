using Syrator.Credit.Core.Attributes;

namespace Syrator.Credit.Hypercom.Requests
{
    /// <summary>
    /// What every gateway call carries: the merchant credentials and the transaction type.
    /// </summary>
    public abstract class BaseRequest
    {
        public string Username { get; set; }

        [Mask(false)]
        public string Password { get; set; }

        public string TransType { get; set; }

        public string ExtData { get; set; }
    }
}
