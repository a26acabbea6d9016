using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    /// <summary>
    /// Provides a means to make requests to the Elavon payment device server.
    /// </summary>
    public interface IElavonNetworkClient
    {
        #region Methods

        /// <summary>
        /// Sends one request and returns every parsed message the server sends back.
        /// </summary>
        List<BaseElavonRequestResponse> GetServerResponse(string orderId, BaseElavonRequestResponse request);

        #endregion
    }
}
