namespace Payment.Common
{
    /// <summary>
    /// Outcome of a single device request. Only Success means the device completed the request.
    /// </summary>
    public enum PaymentDeviceResultCode
    {
        Success,
        Error,
        Exception,
        CommunicationError,
        Busy,
        Unregistered,
        Declined,
        Cancelled,
        Timeout,
        Failure,
        Invalid,
        Expired,
        DeviceError,
        InternalError,
        Ok = Success,
        Failed = Failure,
        Decline = Declined,
        Canceled = Cancelled,
        Communication = CommunicationError,
        TimedOut = Timeout
    }
}
