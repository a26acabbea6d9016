namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// The list of the request types sent to the ADSDK.
    /// </summary>
    public enum BraraVoRequestType
    {
        /// <summary>
        /// Exits the SDK.
        /// </summary>
        ExitSDK = 0,

        /// <summary>
        /// Initializes the SDK.
        /// </summary>
        Initialization = 1,

        /// <summary>
        /// Refund request.
        /// </summary>
        Refund = 2,

        /// <summary>
        /// Sale request.
        /// </summary>
        Sale = 3,

        /// <summary>
        /// Adjust tip request.
        /// </summary>
        AdjustTip = 4,

        /// <summary>
        /// Void request.
        /// </summary>
        Void = 5
    }
}
