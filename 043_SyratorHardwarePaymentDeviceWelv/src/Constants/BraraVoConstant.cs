namespace Syrator.Hardware.PaymentDevice.WelvaVio.Constants
{
    internal static class BraraVoConstant
    {
        /// <summary>
        /// Keys looked up through IBraraVoConfig, not timeout values themselves.
        /// </summary>
        internal const string HttpClientTimeOut = "TimeOut.HttpClient";
        internal const string SyratorTimeOut = "TimeOut.Syrator";
    }
}
