namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect
{
    internal static class DCDirectConstant
    {
        /// <summary>
        /// Configuration keys, read through IBraraVoConfig.
        /// </summary>
        internal const string DCDirectRetry = "DCDirect.Retry";
        internal const string RetryOnFindDevice = "DCDirect.RetryOnFindDevice";
    }
}
