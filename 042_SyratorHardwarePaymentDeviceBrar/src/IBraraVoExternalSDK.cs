using System.Threading;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Interface for BraraVoExternalSDK
    /// </summary>
    public interface IBraraVoExternalSDK : System.IDisposable
    {
        /// <summary>
        /// Gets the lastRequestComplete
        /// </summary>
        ManualResetEvent LastRequestComplete { get; }

        /// <summary>
        /// Initialization operation
        /// </summary>
        string Initialize();

        /// <summary>
        /// Process converts the request to Xml, makes a call to telbedor and parses braravo response
        /// </summary>
        /// <typeparam name="T1">BraraVoBaseRequest</typeparam>
        /// <typeparam name="T2">BraraVoBaseResponse</typeparam>
        /// <param name="request">Request to be sent to ADSDK</param>
        /// <returns>ADSDK response</returns>
        T2 ProcessRequest<T1, T2>(T1 request) where T1 : BraraVoBaseRequest where T2 : BraraVoBaseResponse;

        /// <summary>
        /// Exit operation
        /// </summary>
        void Exit();
    }
}
