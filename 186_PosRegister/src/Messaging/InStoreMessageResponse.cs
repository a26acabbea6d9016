using System;

namespace Pos.Register.Messaging
{
    /// <summary>
    /// A handler's reply for a location: a result code (0 when done) and, on failure, its details.
    /// </summary>
    public class InStoreMessageResponse
    {
        public InStoreMessageResponse(Guid locationId)
        {
            LocationId = locationId;
        }

        public string Details { get; set; }
        public Guid LocationId { get; set; }
        public int ResultCode { get; set; }

        public InStoreMessageResponse WithDetails(string details)
        {
            Details = details;
            return this;
        }

        public InStoreMessageResponse WithResultCode(int resultCode)
        {
            ResultCode = resultCode;
            return this;
        }
    }
}
