/*
 * Reads configuration values by key, as strings or as booleans with a default.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo.Interfaces
{
    public interface IBraraVoConfig
    {
        string GetValue(string key);
        bool GetValue(string key, bool defaultValue);
    }
}
