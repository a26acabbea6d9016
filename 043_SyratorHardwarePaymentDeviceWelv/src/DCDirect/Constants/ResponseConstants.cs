namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Constants
{
    /// <summary>
    /// DC Direct Response Constants 
    /// </summary>
    internal class ResponseConstants
    {
        /// <summary>
        /// Response value compared against the terminal reply.
        /// </summary>
        public const string SIGN = "SIGN";
    }
}
