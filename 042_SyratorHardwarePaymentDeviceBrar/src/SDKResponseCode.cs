/*
 * Names the result code strings a response may carry, from approval and host decline to customer
 * cancellation, timeout and device readiness.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class SDKResponseCode
{
    public const string APPROVAL = "00000";
    public const string HOST_DECLINE = "10006";
    public const string CUSTOM_ERROR = "999999";
    public const string CUSTOMER_CANCELLED = "30001";
    public const string TRANSACTION_TIMEOUT = "40003";
    public const string BELTETRA_NOT_READY = "40099";
    public const string CHIP_CARD_NOT_REMOVED = "30203";
}
