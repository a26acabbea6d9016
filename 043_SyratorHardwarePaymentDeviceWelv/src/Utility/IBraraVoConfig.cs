/*
 * Configuration lookup by key, with overloads that take a string or integer default.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Utility
{
    internal interface IBraraVoConfig
    {
        string GetValue(string key);
        string GetValue(string key, string defaultValue);
        int GetValue(string key, int defaultValue);
    }
}
