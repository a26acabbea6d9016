using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Provides access to BraraVo client functionality.
    /// </summary>
    public partial class BraraVoPaymentDeviceListenerClient : PaymentDeviceListenerClient
    {
        /// <summary>
        /// Struct used for suggested tip percent parameters.
        /// </summary>
        private struct SuggestedTipPercentParameters
        {
            /// <summary>
            /// Each of the three values is nullable, so a suggested tip percent can be left unset
            /// independently of the other two.
            /// </summary>
            public short? suggestedTipPercent1;
            public short? suggestedTipPercent2;
            public short? suggestedTipPercent3;
        }
    }
}
