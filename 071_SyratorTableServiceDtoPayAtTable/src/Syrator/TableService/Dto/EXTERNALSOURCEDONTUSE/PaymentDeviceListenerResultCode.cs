/*
 * Success is 0, so an unset or default value reads as Success.
 */
namespace Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE
{
    public enum PaymentDeviceListenerResultCode
    {
        Success = 0,

        Failed = 1,
    }
}
