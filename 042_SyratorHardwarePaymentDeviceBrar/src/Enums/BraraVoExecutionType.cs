/*
 * How ADSDK calls run: simulator, in-process DLL, or Windows service.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo.Enums
{
    public enum BraraVoExecutionType
    {
        Simulator = 0,
        DLL = 1,
        EXE = 2
    }
}
