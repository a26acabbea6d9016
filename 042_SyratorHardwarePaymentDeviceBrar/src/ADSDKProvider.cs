/*
 * Thin wrapper that creates one ADSDKAPI instance per provider and forwards the init, request and
 * exit calls to it, passing each request string through and returning the SDK's reply unchanged.
 */
using ADSDK;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public class ADSDKProvider : IADSDKProvider
    {
        private readonly ADSDKAPI _sdk;
        public ADSDKProvider()
        {
            _sdk = new ADSDKAPI();
        }

        public string ExitADSDK(string reqStr)
        {
            return _sdk.ExitADSDK(reqStr);
        }

        public string InitADSDK(string reqStr)
        {
            return _sdk.InitADSDK(reqStr);
        }

        public string ProcessRequest(string reqStr)
        {
            return _sdk.ProcessRequest(reqStr);
        }
    }
}
