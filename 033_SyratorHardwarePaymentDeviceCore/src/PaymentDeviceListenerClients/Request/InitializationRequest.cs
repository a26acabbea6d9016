/*
 * Initialization request data: identifier and version strings set by the caller, a listener fixed
 * at construction, and an XML root name taken from RequestConstants.
 */
using Syrator.Hardware.PaymentDevice.Core.Constants;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.Interfaces.BraraVo;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Request
{
    public class InitializationRequest : IInitializationRequest
    {
        #region Public Properties

        public string ApplicationId { get; set; }
        public string BeltetraId { get; set; }
        /// <summary>
        /// This property is get-only, so it stays null when the parameterless constructor is used.
        /// </summary>
        public IPaymentDeviceListener PaymentDeviceListener { get; }
        public string PosId { get; set; }
        public string SdkVersion { get; set; }
        public string SessionId { get; set; }

        #endregion

        #region public properties

        public string XmlRootName => RequestConstants.InitializationRequestXmlRoot;

        #endregion

        #region Constructors

        public InitializationRequest(IPaymentDeviceListener paymentDeviceListener)
        {
            PaymentDeviceListener = paymentDeviceListener;
        }

        /// <summary>
        /// Leaves every property null; all values except the listener can be assigned afterwards.
        /// </summary>
        public InitializationRequest()
        {
        }

        #endregion
    }
}
