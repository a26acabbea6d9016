/*
 * The payment processors a payment device can be set up for.
 */
namespace Syrator.Hardware.PaymentDevice.Core
{
    public enum PaymentDeviceProcessorType
    {
        /// <summary>
        /// Values are implicit and sequential from zero, so None is the default and inserting a
        /// member shifts every later value.
        /// </summary>
        None,
        ChasePaymentech,
        DrameMexRapidConnect,
        GlobalPaymentsInc,
        HeartlandPaymentSystems,
        MercuryPaymentSystems,
        MonerisSolutions,
        Tsys,
        Vantiv,
        Worldpay,
        BluePay,
        Elavon,
        Monetary,
        GlobalPaymentsInternational,
        BDOCanada,
        ChasePaymentechCanada,
        DigitalCash,
        EVOCanada,
        DrameMex,
    }
}
