/*
 * Void replies parse exactly like sale replies, with no extra fields.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Responses
{
    public class FiPayVoidResponse : FiPaySaleResponse
    {
    }
}
