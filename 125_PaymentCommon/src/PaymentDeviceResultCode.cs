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
        TimedOut = Timeout,
        // the spellings the drivers and services use for the same results
        Accept = Success,
        Approved = Success,
        Authorized = Success,
        Okay = Success,
        Successful = Success,
        CardDeclined = Declined,
        DeclineCard = Declined,
        NotApproved = Declined,
        TimeOut = Timeout,
        CommunicationFailure = CommunicationError,
        ConnectionLost = CommunicationError,
        Fault = DeviceError,
        // results of their own
        ConfigurationFailure = 100,
        InvalidPin,
        DeclinedOffline,
        Registration,
        RegistrationRequired,
        HostDeviceRegistrationRequired,
        TransactionExistsIssue,
        VeriFonePointNotMxReader
    }
}
