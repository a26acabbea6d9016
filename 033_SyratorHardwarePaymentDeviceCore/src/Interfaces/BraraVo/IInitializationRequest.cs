using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;

namespace Syrator.Hardware.PaymentDevice.Core.Interfaces.BraraVo
{
    /// <summary>
    ///     A request to initialize the server
    /// </summary>
    public interface IInitializationRequest : IBaseListenerRequest
    {
        /// <summary>
        /// The device to initialize, this contains the network information
        /// </summary>
        IPaymentDeviceListener PaymentDeviceListener { get; }
    }
}
