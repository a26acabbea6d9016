namespace Syrator.Hardware.PaymentDevice.FiPay.Utilities
{
    /// <summary>
    /// The action codes (field 3) of the terminal's replies, as FiPayActionCode and 076's
    /// FIPAY_ACTION_CODE_ENUM number them; Canceled is 076's ACTION_REJECT.
    /// </summary>
    public enum FiPayResponseCodes
    {
        Approved = 0,
        Declined = 1,
        CommunicationError = 3,
        Error = 8,
        Canceled = 9,
        Timeout = 10
    }
}
