namespace Syrator.Hardware.PaymentDevice.Core.Constants
{
    /// <summary>
    /// Relative folders and assembly file names for the BraraVo payment device modules; assembly
    /// names build on the common prefix.
    /// </summary>
    public class PathConstants
    {
        public const string BraraVoPaymentDirectory = @"PaymentDevice\BraraVo";
        public const string PaymentDeviceAssemblyPrefix = @"Syrator.Hardware.PaymentDevice";
        public const string PayPayAssemblyName = PaymentDeviceAssemblyPrefix + @".BraraVo.dll";
        public const string WelvaVioPaymentDirectory = @"PaymentDevice\WelvaVio";
        public const string PayPay2AssemblyName = PaymentDeviceAssemblyPrefix + @".WelvaVio.dll";
    }
}
