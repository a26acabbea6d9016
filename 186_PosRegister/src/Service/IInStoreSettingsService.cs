/*
 * Returns integration settings as a single string.
 */
namespace Pos.Register.Service
{
    public interface IInStoreSettingsService
    {
        string GetIntegrationSettings();
    }
}
