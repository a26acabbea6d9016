using Pos.Contactless.Providers.Enums;

namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// The outcome of a provider call: its status and the message that goes with it.
    /// </summary>
    public class BaseResponse
    {
        public OperationStatus Status { get; set; }

        public string Message { get; set; }
    }
}
