/*
 * Contract that returns one flag's boolean value, looked up by its name.
 */
namespace Syrator.FeatureFlags.Abstractions
{
    public interface IFeatureFlagValueService
    {
        bool GetValue(string featureFlagName);
    }
}
