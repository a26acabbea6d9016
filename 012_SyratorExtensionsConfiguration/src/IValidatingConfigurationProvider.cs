/*
 * Contract for types that hand out a loaded, validated configuration object.
 */
namespace Syrator.Extensions.Configuration
{
    public interface IValidatingConfigurationProvider<T>
    {
        T GetConfiguration();
    }
}
